/*
 * Turns sprite arrays assigned in the Unity inspector into static lookup tables keyed by each
 * asset's name, so other code can fetch sprites without a reference to this component. Awake
 * builds every table once. String-keyed tables use the name as is, while integer-keyed tables
 * parse it and log and skip entries that fail. An unknown key is logged and answered with the
 * empty fallback sprite. The static tables stay null until an instance's Awake has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using drataVio.models;
using UnityEngine;

namespace scene {
    public class ResourceHolder : MonoBehaviour {
        [Header("Key By Integer")]
        public Sprite[] achievements; public static Bundle<int, Sprite> achievementsNamed;
        public Sprite[] challengeRanks; public static Bundle<int, Sprite> challengeRanksNamed;
        public Sprite[] townDecorations; public static Bundle<int, Sprite> townDecorationsNamed;
        public Sprite[] mapImages; public static Bundle<int, Sprite> mapImagesNamed;
        public Sprite[] quests; public static Bundle<int, Sprite> questsNamed;
        public Sprite[] ranks; public static Bundle<int, Sprite> ranksNamed;
        
        [Header("Avatar (Integer-Keys)")]
        public Sprite[] avatarFrame; public static Bundle<int, Sprite> avatarFrameNamed;
        public Sprite[] avatarItems; public static Bundle<int, Sprite> avatarItemsNamed;
        public Sprite[] avatarIcons; public static Bundle<int, Sprite> avatarIconsNamed;
        public Sprite[] logoGroupSigns; public static Bundle<int, Sprite> logoGroupSignsNamed;

        [Header("NPC (Integer-Keys)")]
        public Sprite[] npcShield; public static Bundle<int, Sprite> npcShieldNamed;

        [Header("Key By String")]
        public Sprite[] boosterIcons; public static Bundle<string, Sprite> boosterIconsNamed;
        public Sprite[] groupMemberStatus; public static Bundle<string, Sprite> groupMemberStatusNamed;
        /// <summary>
        /// Unlike its neighbours under this header, this table is integer-keyed, so these sprite
        /// names must parse as integers.
        /// </summary>
        public Sprite[] positionIcons; public static Bundle<int, Sprite> positionIconsNamed;
        public Sprite[] questRewards; public static Bundle<string, Sprite> questRewardsNamed;

        [Header("Buildings (String-Keys)")]
        public Sprite[] buildings; public static Bundle<string, Sprite> buildingsNamed;
        public Sprite[] buildingGold; public static Bundle<string, Sprite> buildingGoldNamed;
        public Sprite[] buildingWhite; public static Bundle<string, Sprite> buildingWhiteNamed;

        [Header("Resourcen (String-Keys)")]
        public Sprite[] resources; public static Bundle<string, Sprite> resourcesNamed;
        public Sprite[] resourcesGold; public static Bundle<string, Sprite> resourcesGoldNamed;
        public Sprite[] resourcesWhite; public static Bundle<string, Sprite> resourcesWhiteNamed;
        public Sprite[] productions; public static Bundle<string, Sprite> productionsNamed;

        [Header("Units (String-Keys)")]
        public Sprite[] unitFaceActiveIcons; public static Bundle<string, Sprite> unitFaceActiveIconsNamed;
        public Sprite[] unitIcons; public static Bundle<string, Sprite> unitIconsNamed;
        public Sprite[] unitIconsRed; public static Bundle<string, Sprite> unitIconsRedNamed;

        [Header("Payment (String-Keys)")]
        public Sprite[] paymentBgCoins; public static Bundle<string, Sprite> paymentBgCoinsNamed;
        public Sprite[] premiumIcons; public static Bundle<string, Sprite> premiumIconsNamed;
        public Sprite[] durationIcons; public static Bundle<string, Sprite> durationIconsNamed;
        public Sprite[] skinImages; public static Bundle<string, Sprite> skinImagesNamed;
        public Sprite[] skinIcons; public static Bundle<string, Sprite> skinIconsNamed;
        
        [Header("Fallbacks")]
        public Sprite _emptySprite; public static Sprite emptySprite;
        public Texture2D _emptyTexture2D; public static Texture2D emptyTexture2D;

        /// <summary>
        /// Set first in Awake, because the Translate helpers read the fallback through it and would
        /// fail if run before that.
        /// </summary>
        private static ResourceHolder _instance;

        public void Awake() {
            _instance = this;

            TranslateSprites(achievements, ref achievementsNamed);
            TranslateSprites(quests, ref questsNamed);
            TranslateSprites(questRewards, ref questRewardsNamed);
            TranslateSprites(ranks, ref ranksNamed);
            TranslateSprites(challengeRanks, ref challengeRanksNamed);
            TranslateSprites(resources, ref resourcesNamed);
            TranslateSprites(resourcesGold, ref resourcesGoldNamed);
            TranslateSprites(resourcesWhite, ref resourcesWhiteNamed);
            TranslateSprites(productions, ref productionsNamed);
            TranslateSprites(mapImages, ref mapImagesNamed);
            TranslateSprites(buildings, ref buildingsNamed);
            TranslateSprites(buildingGold, ref buildingGoldNamed);
            TranslateSprites(buildingWhite, ref buildingWhiteNamed);
            TranslateSprites(unitFaceActiveIcons, ref unitFaceActiveIconsNamed);
            TranslateSprites(unitIcons, ref unitIconsNamed);
            TranslateSprites(unitIconsRed, ref unitIconsRedNamed);
            TranslateSprites(paymentBgCoins, ref paymentBgCoinsNamed);
            TranslateSprites(boosterIcons, ref boosterIconsNamed);
            TranslateSprites(logoGroupSigns, ref logoGroupSignsNamed);
            TranslateSprites(premiumIcons, ref premiumIconsNamed);
            TranslateSprites(durationIcons, ref durationIconsNamed);
            TranslateSprites(skinImages, ref skinImagesNamed);
            TranslateSprites(skinIcons, ref skinIconsNamed);
            TranslateSprites(groupMemberStatus, ref groupMemberStatusNamed);
            TranslateSprites(townDecorations, ref townDecorationsNamed);
            TranslateSprites(positionIcons, ref positionIconsNamed);
            TranslateSprites(avatarFrame, ref avatarFrameNamed);
            TranslateSprites(avatarItems, ref avatarItemsNamed);
            TranslateSprites(avatarIcons, ref avatarIconsNamed);
            TranslateSprites(npcShield, ref npcShieldNamed);

            emptySprite = _emptySprite;
            emptyTexture2D = _emptyTexture2D;

            // On each Awake, subscribes a handler that re-runs InitializeResources on Models.con
            // whenever ChangeEventSource<Constants>.Changed fires.
            ChangeEventSource<Constants>.Changed += () => { Models.con.InitializeResources(); };
        }

        /// <summary>
        /// String-keyed variant: the sprite's name is used unchanged, so lookups must match it
        /// exactly. A duplicate name throws from Add and is not caught here. Awake then stops, and
        /// the tables after this one are left as they were.
        /// </summary>
        private static void TranslateSprites(Sprite[] origin, ref Bundle<string, Sprite> target) {
            target = new Bundle<string, Sprite>(origin.Length, _instance._emptySprite);
            foreach(var s in origin) target.Add(s.name, s);
        }
        
        /// <summary>
        /// Integer-keyed variant: each name has to parse as a whole number with Int32.Parse.
        /// </summary>
        private static void TranslateSprites(Sprite[] origin, ref Bundle<int, Sprite> target) {
            target = new Bundle<int, Sprite>(origin.Length, _instance._emptySprite);
            foreach(var s in origin) {
                try {
                    // A sprite named "12" is stored under key 12. A name like "12a" makes
                    // Int32.Parse throw FormatException, which is logged, and that sprite is left
                    // out. A second sprite named "12" throws from Add instead and is logged with
                    // the same parse-failure wording.
                    target.Add(Int32.Parse(s.name), s);
                } catch(Exception e) {
                    Debug.LogError("ResourceHolder Sprite Int32.Parse(" + s.name + ") FAILED: " + e.Message);
                }
            }
        }

        private static void TranslateTextures(Texture2D[] origin, ref Bundle<int, Texture2D> target) {
            target = new Bundle<int, Texture2D>(origin.Length, _instance._emptyTexture2D);
            foreach(var t in origin) {
                try {
                    target.Add(Int32.Parse(t.name), t);
                } catch(Exception e) {
                    Debug.LogError("ResourceHolder Texture Int32.Parse(" + t.name + ") FAILED: " + e.Message);
                }
            }
        }

        private static void TranslateTextures(Texture2D[] origin, ref Bundle<string, Texture2D> target) {
            target = new Bundle<string, Texture2D>(origin.Length, _instance._emptyTexture2D);
            foreach(var t in origin) target.Add(t.name, t);
        }

        /// <summary>
        /// Dictionary wrapper whose indexer never throws for a missing key. It logs the key and
        /// returns the fallback, which is null when no fallback was given.
        /// </summary>
        public class Bundle<K, V> : IEnumerable<KeyValuePair<K, V>> where V : class {
            private readonly Dictionary<K, V> _dict;
            private readonly V                _fallback;

            public Bundle(V fallback = null) {
                _dict = new Dictionary<K, V>();
                _fallback = fallback;
            }

            public Bundle(int capacity, V fallback = null) {
                _dict = new Dictionary<K, V>(capacity);
                _fallback = fallback;
            }

            /// <summary>
            /// Keeps the passed dictionary itself, not a copy, so later changes to it show through
            /// this bundle.
            /// </summary>
            public Bundle(Dictionary<K, V> dict, V fallback = null) {
                _dict = dict;
                _fallback = fallback;
            }

            /// <summary>
            /// Throws on a duplicate key, as Dictionary.Add does.
            /// </summary>
            public void Add(K k, V v) => _dict.Add(k, v);

            public V this[K k] {
                get {
                    V v;
                    // A missing key yields the fallback: the empty sprite for the tables built
                    // above, or null where no fallback was passed.
                    if(!_dict.TryGetValue(k, out v)) {
                        Debug.LogError("couldn't find key '" + (k) + "'");
                        return _fallback;
                    }
                    return v;
                }
            }

            public Int32 Count => _dict.Count;

            /// <summary>
            /// Enumerates only the stored pairs; the fallback is never yielded.
            /// </summary>
            public IEnumerator<KeyValuePair<K, V>> GetEnumerator() => _dict.GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => _dict.GetEnumerator();
        }
    }
}
