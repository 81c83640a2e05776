// The scenes, as the host's part builds them: the root objects and the components the code reaches through a static
// instance, shown or hidden as the scene holds them; the engine's filler supplies what their serialized fields reference.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using battle;
using battle.defense;
using battle.play;
using battle.start;
using Cinemachine;
using drataVio;
using drataVio.animations;
using drataVio.core;
using drataVio.map;
using drataVio.models;
using drataVio.models.types;
using drataVio.scene.ui;
using prefabs;
using prefabs.ui;
using prefabs.menu;
using prefabs.shop.page;
using prefabs.ui.hud;
using town.building;
using scene;
using scene.audio;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Cameras;
using Chat = drataVio.models.types.Chat;
using Object = UnityEngine.Object;

static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("App", () =>
        {
            var app = EngineLoop.Build("App", false, typeof(Request), typeof(SceneController), typeof(App)).GetComponent<App>();
            // The dialog's background animator is on the dialog, its fade-out clip ends with an event calling MaybeHide.
            Object.DestroyImmediate(app.dialog.bgAnimator.gameObject);
            app.dialog.bgAnimator = app.dialog.gameObject.AddComponent<Animator>();
            var fadeOut = app.dialog.gameObject.AddComponent<ClipEndEvent>();
            (fadeOut.clip, fadeOut.function) = ("DialogFadeOut", nameof(Dialog.MaybeHide));
            // Its coin price in a box of its own, which HideCoins hides.
            var coins = new GameObject("coins").transform;
            coins.SetParent(app.dialog.transform, false);
            app.dialog.coinsNum.transform.SetParent(coins, false);
            foreach (var popup in new Component[] { app.dialog, app.feedback, app.updateWarning, app.userBlocked }) popup.gameObject.SetActive(false);
            app.lowMemoryWarning.SetActive(false);
            // The sound controller beside it: an audio source a sound, ambient sound and music track, named after it.
            var sound = EngineLoop.Build("SoundController", false, typeof(SoundController)).GetComponent<SoundController>();
            (sound.soundSources, sound.ambientSources, sound.musicSources) = (Sources<Sound>(sound), Sources<AmbientSound>(sound), Sources<MusicTrack>(sound));
            sound.gameObject.SetActive(true);
            app.gameObject.SetActive(true);
        });
        // Loaded by SceneController, its root inactive until SceneController.StartGameScene. Window and Fullscreen, which
        // hide their own object on Awake, stand in the UI's content beside each other.
        SceneManager.Register("Game", () =>
        {
            // The subpages, the battle HUDs and the entries of "my range" are prefab instances: each holds its own parts.
            EngineLoop.HoldAsInstances(typeof(AFullscreenSubpage), typeof(BattleStartHud), typeof(BattlePlayHud), typeof(BattleDefenseHud),
                typeof(prefabs.rankings.MyRangeEntry));
            var game = EngineLoop.Build("Game", false, typeof(BlankArt), typeof(ResourceHolder), typeof(SceneLists), typeof(UiController), typeof(GameController), typeof(Switcher), typeof(PerformanceController));
            var gc = game.GetComponent<GameController>();
            var ui = game.GetComponent<UiController>();
            var hud = ui._headUpDisplay;
            var content = ui._content;
            var fullscreen = new GameObject("fullscreen", typeof(RectTransform)); // a UI object, as its pages and their prefabs are
            fullscreen.transform.SetParent(content.transform, false);
            var fs = fullscreen.AddComponent<Fullscreen>();
            if (fs.windows != content.window)
            {
                Object.DestroyImmediate(fs.windows.gameObject);
                fs.windows = content.window;
            }
            // As the scene is saved: the town in view under the main HUD; the other views, battles and overlays hidden.
            foreach (var view in gc.views) view.SetActive(view == gc.town);
            foreach (var battle in game.GetComponentsInChildren<ABattleController>(true)) battle.HideViews();
            foreach (var page in content.window.pages) page.gameObject.SetActive(false);
            foreach (var page in fs.pages) page.gameObject.SetActive(false);
            // The HUD's battle views are the battle HUDs.
            foreach (var placeholder in new[] { hud.battleStart, hud.battlePlay, hud.battleDefence }) Object.DestroyImmediate(placeholder);
            (hud.battleStart, hud.battlePlay, hud.battleDefence) = (ui._battleStart.gameObject, ui._battlePlay.gameObject, ui._battleDefense.gameObject);
            foreach (var hidden in new Component[] { ui._battleStart, ui._battlePlay, ui._battleDefense, ui._fader, gc.animatedOverlay, ui.renderUnitsContainer }) hidden.gameObject.SetActive(false);
            // A unit amount selector's slider calls OnSliderChange.
            foreach (var selector in game.GetComponentsInChildren<prefabs.battle.UnitAmountSelector>(true)) selector.slider.onValueChanged.AddListener(_ => selector.OnSliderChange());
            // The animated overlay's targets, where its items fly to, each hidden until one flies there.
            var targets = Child<prefabs.ui.overlay.animated.AnimatedOverlayTarget>(gc.animatedOverlay, "targets");
            foreach (var spot in typeof(prefabs.ui.overlay.animated.AnimatedOverlayTarget).GetFields().Where(f => f.FieldType == typeof(RectTransform)))
                ((RectTransform)spot.GetValue(targets)).gameObject.SetActive(false);
            // A visited town's HUD: its owner, and the exit button going back to the last view.
            Child<TownOwner>(hud.exitTown.transform, "townOwner");
            Child<Button>(hud.exitTown.transform, "exitButton").onClick.AddListener(gc.OnLastViewInstantClick);
            // The main HUD's parts that only the scene holds (their buttons call them).
            foreach (var part in new[] { typeof(HudAvatar), typeof(HudMainMenu), typeof(HudAnimationLeft), typeof(HudAnimationRight), typeof(HudChat), typeof(HudSpecials), typeof(HudBuildMenuScroller) })
            {
                var go = EngineLoop.Build(part.Name, false, part);
                go.transform.SetParent(hud.main.transform, false);
                go.SetActive(true);
            }
            // The build menu item's upgrade button beside its upgrade box (the code shows the button while it hides the box).
            foreach (var item in hud.main.GetComponentsInChildren<HudBuildMenuScroller>(true).Select(s => (HudBuildMenuItem)s.entryPrefab)) Into(item.gameObject, item.upgradeButton);
            // The wares' flight from a building to the HUD's resources, with its fade (it hides itself on Start).
            var transferWares = EngineLoop.Build(nameof(HudTransferWaresAni), false, typeof(CanvasGroup), typeof(HudTransferWaresAni));
            transferWares.transform.SetParent(hud.transform, false);
            transferWares.SetActive(true);
            // A window's subpages, hidden children of it: the one of the window's namespace named after a nav item shows with it
            // (myGroupButton: MyGroupPage); a subpage navigation lists an item for each, the one named as the window first.
            var subpages = typeof(AFullscreenSubpage).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(AFullscreenSubpage)) && !t.IsAbstract).ToArray();
            foreach (var window in fs.pages)
            {
                var own = subpages.Where(t => t.Namespace == window.GetType().Namespace).OrderBy(t => !window.GetType().Name.StartsWith(t.Name)).ThenBy(t => t.Name).ToArray();
                var items = window.GetType().GetFields().Where(f => f.FieldType == typeof(NavItem)).Select(f =>
                {
                    var item = (NavItem)f.GetValue(window);
                    var stem = Regex.Replace(f.Name, "(Button|NavItem)$", "");
                    item.payload = Subpage(window, own.Single(t => t.Name.IndexOf(stem, StringComparison.OrdinalIgnoreCase) >= 0)).gameObject;
                    return item;
                }).ToArray();
                foreach (var group in window.GetComponentsInChildren<NavItemGroup>(true)) group.navItems = items;
                foreach (var nav in window.GetComponentsInChildren<FullscreenSubpageNavigation>(true))
                    nav.navItems = own.Select(t =>
                    {
                        var item = Child<FullscreenNavItemForSubpage>(nav, t.Name);
                        item.targetSubpage = Subpage(window, t);
                        return item;
                    }).ToArray();
            }
            // The shop's pages, one a page type, keyed as the code shows them (ShopPageCoins: "coins"), each with its nav button; an
            // item prefab's highlight hidden until its item is chosen.
            const BindingFlags nonPublic = BindingFlags.NonPublic | BindingFlags.Instance;
            var shopPages = typeof(AShopPage).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(AShopPage))).OrderBy(t => t.Name).ToArray();
            foreach (var shop in game.GetComponentsInChildren<prefabs.shop.Shop>(true))
            {
                var keys = shopPages.Select(t => Regex.Replace(t.Name, "Shop|Page", "").ToLowerInvariant()).ToArray();
                typeof(prefabs.shop.Shop).GetField("_pages", nonPublic).SetValue(shop, shopPages.Select((t, i) =>
                {
                    var page = (AShopPage)Child(shop, t.Name, t);
                    typeof(AShopPage).GetField("_key", nonPublic).SetValue(page, keys[i]);
                    foreach (var item in t.GetFields(BindingFlags.Public | nonPublic).Select(f => f.GetValue(page)).OfType<prefabs.shop.item.AShopItem>()) item.highlightImage.gameObject.SetActive(false);
                    page.gameObject.SetActive(false);
                    return page;
                }).ToArray());
                typeof(prefabs.shop.Shop).GetField("_navButtons", nonPublic).SetValue(shop, keys.Select(k =>
                {
                    var nav = Child<prefabs.shop.ShopNavButton>(shop, k + "Button");
                    typeof(prefabs.shop.ShopNavButton).GetField("_key", nonPublic).SetValue(nav, k);
                    return nav;
                }).ToArray());
            }
            // The shop's detail view: the icon and description under its default view, the effects under its skins view, the
            // button's label on it; the coin item's highlight hidden until it is chosen, its loading overlay and indicator until a
            // purchase shows them.
            foreach (var detail in game.GetComponentsInChildren<prefabs.shop.ItemDetailView>(true))
            {
                foreach (var part in new Component[] { detail.iconImage, detail.iconText, detail.description }) part.transform.SetParent(detail.defaultView.transform, false);
                foreach (var part in new Component[] { detail.powerText, detail.healthText, detail.medEvacText }) part.transform.SetParent(detail.skinsView.transform, false);
                Into(detail.button.gameObject, detail.buttonText);
            }
            foreach (var coins in game.GetComponentsInChildren<ShopPageCoins>(true))
                foreach (var hidden in new[] { coins.itemPrefab.loading.gameObject, coins.itemPrefab.highlightImage.gameObject, coins.itemPrefab.loadingIndicator }) hidden.SetActive(false);
            // The outposts' navigation, one item a trade ware and the reports, tagged as the page selects them.
            foreach (var outposts in game.GetComponentsInChildren<OutpostsPageController>(true))
                outposts.navigation.navItems = WareTypes.ILLEGAL.Append("reports").Select(t =>
                {
                    var item = Child<NavItem>(outposts.navigation, t);
                    item.tag = t;
                    return item;
                }).ToArray();
            // The rankings' tabs, one a ranking but the happening (the menu opens that).
            foreach (var nav in game.GetComponentsInChildren<prefabs.rankings.Navigation>(true))
                nav.navItems = new[] { Ranking.Type.Battle, Ranking.Type.Challenge, Ranking.Type.Town, Ranking.Type.Group, Ranking.Type.Hof, Ranking.Type.HofGroups }.Select(t =>
                {
                    var item = Child<prefabs.rankings.RankingNavItem>(nav, t.ToString());
                    item.type = t;
                    return item;
                }).ToArray();
            // My range's entries in a row, the user's own first, then four of the players around the user (the user's moves
            // among them); its hint apart from them.
            foreach (var range in game.GetComponentsInChildren<prefabs.rankings.MyRange>(true))
            {
                foreach (var placeholder in range.myRangeOthers.Where(e => e != range.myRangeMe)) Object.DestroyImmediate(placeholder.gameObject);
                range.myRangeOthers = Enumerable.Range(0, 4).Select(i => Child<prefabs.rankings.MyRangeOther>(range, "myRangeOther" + i)).ToArray();
                range.noGroupHint.transform.SetAsLastSibling();
            }
            // The new message's form, beside the thread list.
            foreach (var threads in game.GetComponentsInChildren<prefabs.messaging.ThreadListPage>(true)) Child<prefabs.messaging.MessageForm>(threads, "messageForm");
            // The medal prefab fades by its CanvasGroup.
            foreach (var medals in game.GetComponentsInChildren<prefabs.profile.MedalsPageController>(true)) medals.medalPrefab.gameObject.AddComponent<CanvasGroup>();
            // The outposts' transport and sell sections in the box the page hides; the building page's costs in theirs.
            foreach (var outposts in game.GetComponentsInChildren<OutpostsPageController>(true)) Into(outposts.transportAndSell, outposts.transport, outposts.sell);
            foreach (var page in game.GetComponentsInChildren<BuildingUpgradePage>(true)) Into(page.costsContainer, page.money, page.time);
            // The group war registration's text in a box of its own, which the page hides.
            foreach (var page in game.GetComponentsInChildren<GroupWarRegistrationPage>(true)) Into(Child<RectTransform>(page, "registration").gameObject, page.regText);
            // The group-war sector page's start button fades with a canvas group.
            foreach (var page in game.GetComponentsInChildren<GroupWarSectorDetailsPage>(true)) page.startBattle.gameObject.AddComponent<CanvasGroup>();
            // The settings' subpages: General holds the language (a flag a language, its change wired) and the notifications,
            // Audio a range a channel (its model beside it), Account the web account, Facebook, Play account, reset and delete.
            foreach (var general in game.GetComponentsInChildren<prefabs.settings.SettingsPage>(true))
            {
                var language = Child<prefabs.settings.LanguageSetting>(general, "language");
                language.languages.options = BlankArt.Blanks(new[] { "en", "de", "fr", "it", "pt", "ru", "es", "tr", "pl", "nl" })
                    .Select(flag => new Dropdown.OptionData(flag.name) { image = flag }).ToList();
                language.languages.onValueChanged.AddListener(language.OnValueChanged);
                var notifications = Child<prefabs.settings.ToggleSetting>(general, "notifications");
                notifications.settingName = Settings.PUSH_MESSAGES.ToString();
                notifications.gameObject.AddComponent<prefabs.settings.GenericToggleSetting>();
            }
            foreach (var audio in game.GetComponentsInChildren<prefabs.settings.AudioPage>(true))
                foreach (var (setting, model) in new[] { (Settings.SOUND, typeof(prefabs.settings.SoundSetting)), (Settings.MUSIC, typeof(prefabs.settings.MusicSetting)),
                    (Settings.AMBIENCE, typeof(prefabs.settings.AmbienceSetting)) })
                    Child(audio, setting.ToString(), model).gameObject.AddComponent<prefabs.settings.RangeSetting>().settingName = setting.ToString();
            foreach (var account in game.GetComponentsInChildren<prefabs.settings.AccountPage>(true))
                foreach (var entity in new[] { typeof(prefabs.settings.WebAccountSettingEntity), typeof(prefabs.settings.FacebookSettingEntity),
                    typeof(prefabs.settings.PlayAccountSettingEntity), typeof(prefabs.settings.ResetAccountSettingEntity), typeof(prefabs.settings.DeleteAccountSettingEntity) })
                    Child(account, entity.Name, entity);
            // The intro guide's messages, one a screen position, and the intro HUD's overlays, one a HUD part, hidden (the guide
            // too) until shown.
            foreach (var guide in game.GetComponentsInChildren<prefabs.intro.IntroGuide>(true))
            {
                typeof(prefabs.intro.IntroGuide).GetField("_messages", nonPublic).SetValue(guide, Enum.GetValues<prefabs.intro.IntroMessage.MsgPosition>().Select(p =>
                {
                    var message = Child<prefabs.intro.IntroMessage>(guide, p.ToString());
                    typeof(prefabs.intro.IntroMessage).GetField("_position", nonPublic).SetValue(message, p);
                    return message;
                }).ToArray());
                guide.gameObject.SetActive(false);
            }
            foreach (var introHud in game.GetComponentsInChildren<prefabs.intro.IntroHud>(true))
            {
                typeof(prefabs.intro.IntroHud).GetField("_overlays", nonPublic).SetValue(introHud, Enum.GetValues<prefabs.intro.IntroOverlay.OverlayType>().Select(t =>
                {
                    var overlay = Child<prefabs.intro.IntroOverlay>(introHud, t.ToString());
                    typeof(prefabs.intro.IntroOverlay).GetField("_type", nonPublic).SetValue(overlay, t);
                    overlay.gameObject.SetActive(false);
                    return overlay;
                }).ToArray());
                introHud.transform.SetParent(hud.introUi.transform, false); // the HUD's intro view
            }
            // The intro's battle is against a sector's npcs: its battle controllers are the npc town's.
            foreach (var intro in game.GetComponentsInChildren<prefabs.intro.IntroController>(true))
            {
                typeof(prefabs.intro.IntroController).GetField("battleStartController", nonPublic).SetValue(intro, gc.npc.battleController.battleStart);
                typeof(prefabs.intro.IntroController).GetField("battlePlayController", nonPublic).SetValue(intro, gc.npc.battleController.battlePlay);
            }
            // A quest entry's objective rows; its progress text on its progress slider.
            foreach (var quests in game.GetComponentsInChildren<QuestScroller>(true))
            {
                var entry = (QuestEntry)quests.entryPrefab;
                entry.objectives = Enumerable.Range(0, 3).Select(i => Child<QuestObjective>(entry, "objective" + i)).ToArray();
                Into(entry.progress.gameObject, entry.progressText);
            }
            // The Advent calendar's doors, one a day, and its reward in a box hidden until one is claimed; the Advent handler shows
            // the HUD's Advent button.
            foreach (var advent in game.GetComponentsInChildren<prefabs.specialEvents.AdventPage>(true))
            {
                advent.doors = Enumerable.Range(1, 24).Select(day =>
                {
                    var door = Child<prefabs.specialEvents.AdventDoor>(advent, "door" + day);
                    door.day = day;
                    return door;
                }).ToArray();
                advent.rewardContainer.SetActive(false);
            }
            foreach (var advent in game.GetComponentsInChildren<AdventHandler>(true))
            {
                Object.DestroyImmediate(advent.adventButton.gameObject);
                advent.adventButton = (Button)typeof(HudSpecials).GetField("_adventButton", nonPublic).GetValue(hud.main.GetComponentInChildren<HudSpecials>(true));
            }
            // The ship under construction, a renderer a stage of it.
            foreach (var ship in game.GetComponentsInChildren<town.environment.ShipConstruction>(true))
                typeof(town.environment.ShipConstruction).GetField("stages", nonPublic).SetValue(ship, Enumerable.Range(0, 3).Select(i => Child<MeshRenderer>(ship, "stage" + i)).ToArray<Renderer>());
            // The chat's tabs; the town camera's hand-held shake, off until the defense view.
            foreach (var nav in game.GetComponentsInChildren<prefabs.chat.ChatNavigation>(true))
                nav.navItems = new[] { Chat.Channel.lang, Chat.Channel.global, Chat.Channel.group }.Select(c =>
                {
                    var item = Child<ChatNavItem>(nav, c.ToString());
                    item.channel = c;
                    return item;
                }).ToArray();
            foreach (var town in game.GetComponentsInChildren<drataVio.town.TownController>(true))
                town.cameraController.camera.gameObject.AddComponent<HandHeldCam>().enabled = false;
            // The main camera of each town view (in the town's fights its Cinemachine brain's), with the overlay of a unit's
            // death; the damage a battle HUD's unit takes, shown by its damage prefab.
            var mains = game.GetComponentsInChildren<ATownCameraController>(true).Select(c => c.camera.gameObject)
                .Concat(game.GetComponentsInChildren<drataVio.town.TownController>(true).Select(t => t.cmBrain.gameObject));
            foreach (var main in mains)
            {
                if (!main.GetComponent<Camera>()) main.AddComponent<Camera>();
                main.AddComponent<DeathOverlay>();
                main.tag = "MainCamera";
            }
            foreach (var actor in game.GetComponentsInChildren<BattleUIActor>(true)) actor.damagePrefab.AddComponent<BattleUiDamage>();
            hud.Show(HUDView.MAIN);
            hud.main.Show(MainHUD.STANDARD_VIEW);
        });
        SceneManager.LoadSceneAsync("App", LoadSceneMode.Single);
    }

    // A new child of the parent with that name, carrying the component.
    internal static T Child<T>(Component parent, string name) where T : Component => (T)Child(parent, name, typeof(T));

    internal static Component Child(Component parent, string name, Type type)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent(type);
    }

    // An audio source for each of T's constants (Sound.BUTTON ...), named as it.
    static AudioSource[] Sources<T>(Component owner) => typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(T))
        .Select(f => Child<AudioSource>(owner, (string)typeof(T).GetField("name").GetValue(f.GetValue(null)))).ToArray();

    // The parts moved into the box.
    static void Into(GameObject box, params Component[] parts)
    {
        foreach (var part in parts) part.transform.SetParent(box.transform, false);
    }

    static AFullscreenSubpage Subpage(FullscreenWindow window, Type type)
    {
        var go = new GameObject(type.Name);
        go.transform.SetParent(window.transform, false);
        go.SetActive(false);
        return (AFullscreenSubpage)go.AddComponent(type);
    }
}

// Missing art: blank sprites named after what the scene's ResourceHolder holds and the code asks for by name, given to it
// when the Game scene starts (this Awake runs before ResourceHolder's), once the constants have arrived.
sealed class BlankArt : MonoBehaviour
{
    void Awake()
    {
        var holder = GetComponent<ResourceHolder>();
        var con = Models.con;
        holder.ranks = Blanks(Enumerable.Range(1, con.ranks.Length + 1).Select(r => r.ToString()));
        holder.buildings = Blanks(con.buildings.Keys);
        holder.resources = holder.resourcesGold = Blanks(new[] { "money", "energy", "coin", "rankpoints" }.Concat(con.tradeWares.Keys));
        holder.groupMemberStatus = Blanks(new[] { "online", "offline", "applicant" });
        holder.logoGroupSigns = Blanks(Enumerable.Range(1, 10).Select(sign => sign.ToString())); // a group logo's signs, numbered from 1
        foreach (var sell in GetComponentsInChildren<OutpostSectionSell>(true)) sell.resources = Blanks(con.tradeWares.Keys);
        foreach (var ranking in GetComponentsInChildren<prefabs.rankings.RankingScroller>(true))
            ((prefabs.rankings.RankingEntry)ranking.entryPrefab).rewardSprites = Blanks(new[] { "first", "second", "third", "other" });
        // the unit renders the prefabs hold, one a unit type, named after it
        var renders = con.units.Keys.Select(u => new RenderTexture(1, 1, 0) { name = u }).ToArray();
        App.instance.feedback.unlockUnitFeedbackPrefab.unitRendertextures = renders;
        foreach (var display in GetComponentsInChildren<prefabs.UnitDisplay>(true)) display.unitRenderTextures = renders;
    }

    internal static Sprite[] Blanks(IEnumerable<string> names) => names.Select(n =>
    {
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = n;
        return sprite;
    }).ToArray();
}

// What the scene holds one of for each building, battle position and unit type of the constants, given to it when the
// Game scene starts (this Awake runs first after the art's), once the constants have arrived.
sealed class SceneLists : MonoBehaviour
{
    void Awake()
    {
        var con = Models.con;
        var town = GetComponent<GameController>().town;
        // A building: an object named after its type holding its controller and handlers (the wares' for a production
        // building, the transport's for a ware building), its stage and construction stage renderers children of it; its
        // signs as their prefab holds them: the resource sign hidden, the mesh with two materials.
        town.buildingControllers = con.buildings.Keys.Select(type =>
        {
            var handler = con.buildings[type].clazz == "production" ? typeof(BuildingWaresHandler) : Constants.Outpost.SHOP_TO_WARETYPE[type] != null ? typeof(BuildingTransportHandler) : null;
            var building = EngineLoop.Build(type, false, new[] { typeof(BuildingController), typeof(BuildingStageHandler), typeof(BuildingConstructionHandler), handler }.Where(t => t != null).ToArray());
            building.transform.SetParent(town.transform, false);
            var stage = Scenes.Child<MeshRenderer>(building.transform, "stage");
            stage.gameObject.AddComponent<RenderCamDefinition>();
            building.GetComponent<BuildingStageHandler>().stages = new Renderer[] { stage };
            building.GetComponent<BuildingConstructionHandler>().stages = new Renderer[] { Scenes.Child<MeshRenderer>(building.transform, "constructionStage") };
            var signs = building.GetComponent<BuildingController>().buildingSignsPrefab;
            signs.resourceSign.gameObject.SetActive(false);
            signs.meshRenderer.sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
            building.SetActive(true);
            return building.GetComponent<BuildingController>();
        }).ToArray();
        foreach (var start in GetComponentsInChildren<BattleStartController>(true))
        {
            start.attackerPositions = Items<PositionController>(start, "attackerPosition", con.battlePositions.Length);
            start.defenderPositions = Items<PositionController>(start, "defenderPosition", con.defensePositions.Length);
            start.cmStateCam.gameObject.AddComponent<Animator>();
        }
        foreach (var play in GetComponentsInChildren<BattlePlayController>(true))
        {
            play.actionPositions = Items<PlayPositionController>(play, "actionPosition", System.Math.Max(con.battlePositions.Length, con.defensePositions.Length));
            play.cmFocusCams = Items<CinemachineVirtualCamera>(play, "cmFocusCam", 1);
            play.cmStateCam.gameObject.AddComponent<Animator>();
        }
        foreach (var defense in GetComponentsInChildren<BattleDefenseController>(true))
            defense.positions = Items<DefensePositionController>(defense, "position", con.defensePositions.Length);
        foreach (var preview in GetComponentsInChildren<prefabs.rankings.Preview>(true))
            preview.previewProfiles = Items<prefabs.rankings.RankingPreviewProfile>(preview.previewProfilesContainer.transform, "previewProfile", 3);
        foreach (var friends in GetComponentsInChildren<FriendlistScroller>(true))
            ((FriendlistRowEntity)friends.entryPrefab).friendlistItems = Items<FriendlistItem>(friends.entryPrefab, "friend", 5);
        var battleUnits = con.battleUnits.Select(u => u.type).ToArray();
        GetComponent<UiController>()._battleStart.unitSelectors = Items<UnitSelector>(GetComponent<UiController>()._battleStart.attackers.transform, battleUnits);
        GetComponent<UiController>()._battleDefense.unitSelectors = Items<UnitSelector>(GetComponent<UiController>()._battleDefense.defenders.transform, con.defenseUnits.Select(u => u.type));
        // the opponent's units on a battle's details page, an image a defense unit type
        var detailsPages = new[] { typeof(SectorDetailsPage), typeof(PvPDetailsPage), typeof(OutpostDetailsPage), typeof(RevengeDetailsPage), typeof(GroupWarSectorDetailsPage) };
        foreach (var page in GetComponentsInChildren<Page>(true).Where(p => detailsPages.Contains(p.GetType())))
            page.GetType().GetField("unitImages").SetValue(page, Items<UnitImage>(page, con.defenseUnits.Select(u => u.type)).Select(i => { i.type = i.name; return i; }).ToArray());
        // a battle result's remaining units, a row a unit type of each side
        foreach (var report in GetComponentsInChildren<BattleReport>(true))
            (report.myRemainingUnits, report.opponentRemainingUnits) = (Items<RemainingUnit>(report, "myRemainingUnit", battleUnits.Length), Items<RemainingUnit>(report, "opponentRemainingUnit", battleUnits.Length));
        foreach (var party in GetComponentsInChildren<BattlePartyOverlayController>(true)) Items<Image>(party.boosterContainer, "booster", 4);
        // a booster's buttons, one a booster item, named after it
        foreach (var booster in GetComponentsInChildren<BoosterController>(true)) booster.boosterButtons = Items<BoosterButtonController>(booster, con.boosterItems.Keys);
        var unitPrefabs = con.battleUnits.Concat(con.defenseUnits).Select(u => Resources.Load<GameObject>("units/" + u.type)).ToArray();
        // each with its Animator, its controller and what its clips do
        foreach (var prefab in unitPrefabs)
            foreach (var part in new[] { typeof(Animator), typeof(UnitController), typeof(UnitClips) }) prefab.AddComponent(part);
        foreach (var battle in GetComponentsInChildren<ABattleController>(true)) battle.unitPrefabs = battle.unitNpcPrefabs = unitPrefabs;
        // The units the UI renders, one a unit type; the training's navigation and the recruit page's units, one a battle
        // unit type; the training's unit display is no navigation item (its clicks do nothing).
        Items<RenderUnit>(GetComponent<UiController>().renderUnitsContainer, con.units.Keys);
        foreach (var skills in GetComponentsInChildren<SkillManager>(true))
        {
            skills.navigation = Items<TrainingUnit>(skills.naviDisplay.transform, battleUnits);
            foreach (var item in skills.navigation) item.SetUnitType(item.name);
            skills.unitDisplay.unit.parent = null;
        }
        foreach (var recruit in GetComponentsInChildren<RecruitUnitsPage>(true)) Items<RawImage>(recruit.unitContainer, battleUnits);
        // The challenge's ranking: the podium's three entries and five of the nearby players; a unit a defense unit; its
        // level slider calls OnSliderChanged.
        foreach (var challenge in GetComponentsInChildren<Challenge>(true))
        {
            challenge.rankingTopThree = Items<RankingChallengeEntry>(challenge.rankingContainer.transform, "top", 3);
            challenge.rankingMyRange = Items<RankingChallengeEntry>(challenge.rankingContainer.transform, "range", 5);
            challenge.units = Items<ChallengeUnit>(challenge, con.defenseUnits.Select(u => u.type));
            challenge.levelSlider.onValueChanged.AddListener(_ => challenge.OnSliderChanged());
        }
        // The map's regions, one an iteration (where an outpost lies, its outpost region), each with a square a town sector;
        // the group war's region, a square a group-war sector; the transports' icons, one a trade ware, their paths (four
        // points), each holding its display, one an outpost. Squares, icons and displays hidden, as the scene is saved. Each
        // region's art (its Region) and each icon tagged as touches tell them apart.
        foreach (var map in GetComponentsInChildren<MapController>(true))
        {
            map.mapRegions.regions = Enumerable.Range(1, Map.ITERATIONS_PER_MAP).Select(id =>
            {
                var region = (RegionController)Scenes.Child(map.mapRegions, "region" + id, con.outposts.ContainsKey(id) ? typeof(OutpostRegionController) : typeof(RegionController));
                region.regionID = id;
                region.region.tag = "region";
                region.sectors = Squares(region, "sector", Constants.Sector.TOWN_SECTOR_END_ID - Constants.Sector.TOWN_SECTOR_START_ID + 1);
                return region;
            }).ToArray();
            foreach (var (region, tag) in new (ARegionController, string)[] { (map.challengeRegion, "challengeRegion"), (map.happeningRegion, "happeningRegion"), (map.groupWarRegion, "groupWarRegion") })
                region.region.tag = tag;
            map.groupWarRegion.sectors = Squares(map.groupWarRegion, "groupWarSector", Constants.Sector.GROUPWAR_SECTOR_END_ID - Constants.Sector.GROUPWAR_SECTOR_START_ID + 1);
            map.mapOutposts.outposts = map.mapRegions.regions.OfType<OutpostRegionController>().ToArray();
            var transports = map.mapTransports;
            transports.transportIcons = Items<TransportIcon>(transports, WareTypes.ILLEGAL);
            foreach (var icon in transports.transportIcons)
            {
                icon.type = icon.name;
                icon.tag = "transportIcon";
                icon.SetActive(false);
            }
            transports.transportPaths = Items<vTween>(transports, con.outposts.Keys.Select(id => id.ToString()));
            transports.transportPathDisplay = transports.transportPaths.Select(path =>
            {
                path.controlPoints = new Vector3[4];
                var display = new GameObject(path.name);
                display.transform.SetParent(path.transform, false);
                display.SetActive(false);
                return display;
            }).ToArray();
        }
    }

    // A region's squares, tagged as touches find them, hidden.
    static Sector[] Squares(Component region, string tag, int n) => Items<Sector>(region, "sector", n).Select(sector =>
    {
        sector.tag = tag;
        sector.SetActive(false);
        return sector;
    }).ToArray();

    static T[] Items<T>(Component owner, string name, int n) where T : Component => Items<T>(owner, Enumerable.Range(0, n).Select(i => name + i));

    // New children of the owner with these names, each carrying T.
    static T[] Items<T>(Component owner, IEnumerable<string> names) where T : Component => names.Select(name => Scenes.Child<T>(owner, name)).ToArray();
}

// An animation clip that ends with an event (the engine's Animator plays no clips): once the Animator on this object has
// been told to play it, the clip ends within the frame and its event calls the function on this object's components.
sealed class ClipEndEvent : MonoBehaviour
{
    public string clip, function;

    void LateUpdate()
    {
        var animator = GetComponent<Animator>();
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(clip) || animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) return;
        animator.Play(clip, 0, 1);
        var e = new AnimationEvent { animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0) };
        foreach (var c in GetComponents<MonoBehaviour>()) c.GetType().GetMethod(function, new[] { typeof(AnimationEvent) })?.Invoke(c, new object[] { e });
    }
}

// A unit's animation states and clips (the engine's Animator plays no clips), on the unit with its Animator: once the
// Animator is triggered to attack, the attack clip's event hits the target and the state's exit ends the shot; once it is
// set to die, the die state has reached its end.
sealed class UnitClips : MonoBehaviour
{
    void LateUpdate()
    {
        var animator = GetComponent<Animator>();
        if (animator.GetBool("attack"))
        {
            animator.ResetTrigger("attack");
            GetComponent<UnitController>().HitTargetWithDamage();
            new AnimationExitStateMachine().OnStateExit(animator, new AnimatorStateInfo(Animator.StringToHash("attack"), 1), 0);
        }
        if (animator.GetBool("die")) new AnimationUpdateStateMachine().OnStateUpdate(animator, new AnimatorStateInfo(Animator.StringToHash("die"), 1), 0);
    }
}
