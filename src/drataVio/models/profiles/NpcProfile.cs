/*
 * Describes computer-controlled opponents by faction and region, and derives display name and
 * shield sprite from those two values. ByRegion maps a region ID to a profile, and the named
 * factories build the other factions with region 0. The profile is read-only: the setters of name
 * and image throw. Accept lets a profile view dispatch on the NPC type.
 */
using UnityEngine;

using drataVio.core;
using scene;

using Newtonsoft.Json;


namespace drataVio.models.profiles {
    /* NPC profile */
    public class NpcProfile : INpcProfile {
        // constructor called by json loading, see http://stackoverflow.com/a/4054694
        [JsonConstructor]
        public NpcProfile(string faction, int region) {
            this.faction = faction;
            this.region = region;
        }

        /* get npc profile by region ID */
        public static NpcProfile ByRegion(int region) {
            if (region > 0 && region < 21) {
                return NpcProfile.Regional(region);
            }
            switch (region) {
            case 11000:
                return NpcProfile.Wessex();
            case 10200:
                return NpcProfile.Harald();
            default:
                throw new System.NotImplementedException("region '" + region + "' doesn't exist");
            }
        }

        public static NpcProfile Regional(int region) { return new NpcProfile("regional", region); }
        public static NpcProfile Wessex() { return new NpcProfile("wessex", 0); }
        public static NpcProfile Harald() { return new NpcProfile("harald", 0); }
        public static NpcProfile Scarecrow() { return new NpcProfile("scarecrow", 0); }
        public static NpcProfile Frosty() { return new NpcProfile("frosty", 0); }
        public static NpcProfile Bunny() { return new NpcProfile("bunny", 0); }

        /* view accepting */
        public void Accept(IProfileView view) { view.Visit(this); }

        /* dynamically created properties */
        public string name {
            // Each faction has its own i18n key; regional names use the region number, e.g. region
            // 5 reads "map.region.5". Unknown factions throw.
            get {
                switch (faction) {
                case "regional":
                    return Models.i18n.Get("map.region." + region);
                case "wessex":
                    return Models.i18n.Get("map.region.11000");
                case "harald":
                    return Models.i18n.Get("occupant_npc");
                case "scarecrow":
                    return Models.i18n.Get("HalloweenEvent.bossSector.bossName");
                case "frosty":
                    return Models.i18n.Get("XmasEvent.bossSector.bossName");
                case "bunny":
                    return Models.i18n.Get("easterEvent.bossSector.bossName");
                default:
                    throw new System.NotImplementedException("faction '" + faction + "' doesn't exist");
                }
            }

            set {
                throw new System.NotImplementedException();
            }
        }
        public string image {
            get {
                // The same image value for every NPC.
                return "1.1.1";
            }

            set {
                throw new System.NotImplementedException();
            }
        }
        public Sprite shieldSprite {
            get {
                // Regional shields are indexed by region and the two named factions by fixed keys;
                // every other faction falls back to the empty sprite.
                switch (faction) {
                case "regional":
                    return ResourceHolder.npcShieldNamed[region];
                case "wessex":
                    return ResourceHolder.npcShieldNamed[11000];
                case "harald":
                    return ResourceHolder.npcShieldNamed[10200];
                default:
                    return ResourceHolder.emptySprite;
                }
            }
        }

        /// <summary>
        /// Private setters: only the constructor assigns faction and region, JSON loading included.
        /// </summary>
        public string faction { get; private set; }
        public int region { get; private set; }

    }

}
