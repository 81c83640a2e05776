using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using BestHTTP.SocketIO;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using Newtonsoft.Json.Linq;
using prefabs.settings;
using prefabs.ui.overlay.animated;
using scene;
using scene.audio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The settings, sound, intro, quest, Advent and special-event jobs of the started program (see GameFixture), done as the
    // player does them with the scene's controls.
    public class SettingsIntroJobsTests : IClassFixture<GameFixture>
    {
        // the settings' subpages
        const string Settings = "call HudMainMenu.OnShowSettingsClick; call FullscreenSubpageNavigation.OnClickSubpageNavItem ",
            General = Settings + "0", Account = Settings + "1", Audio = Settings + "2";
        readonly GameFixture game;

        public SettingsIntroJobsTests(GameFixture game) => this.game = game;

        [Theory]
        [InlineData(General + "; call ToggleSetting.OnToggleClick", "modifyUserSystem")]
        [InlineData(Account + "; call WebAccountSettingEntity.OnButtonClick; set AddCredentials.emailInput a@b.de; call AddCredentials.OnAddCredentialsClick; set Dialog.btn1 click", "addCredentials")]
        public void SettingReachesTheServer(string steps, string action)
        {
            // Each test starts from the town and leaves it there, since all jobs tests share one
            // started program through the fixture.
            game.BackToTown();
            // The fixture's server counts stay across tests, so a request shows up only as a rise
            // over the count taken before the steps.
            var before = game.Received(action);
            game.WithoutErrors(() => game.Steps(steps));
            Assert.True(game.Received(action) > before, "the server received no " + action);
            game.BackToTown();
        }

        // Each ends, after its dialog, in App.Reload or App.Quit, which the player ends with.
        [Theory]
        [InlineData(Account + "; call ResetAccountSettingEntity.OnButtonClick", "resetUser")]
        [InlineData(Account + "; call DeleteAccountSettingEntity.OnButtonClick", "deleteUser")]
        [InlineData(Account + "; call PlayAccountSettingEntity.OnButtonClick", "removeCredentialsGooglePlay")]
        [InlineData(General + "; set LanguageSetting.languages 1", null)]
        public void ConfirmedSettingEndsTheProgram(string steps, string action)
        {
            game.BackToTown();
            // The stored language is kept so it can be set back afterwards. A null action marks
            // the language case, which sends nothing to the server.
            var (before, language) = (action == null ? 0 : game.Received(action), DataStore.GetString("language"));
            game.WithoutErrors(() =>
            {
                game.Steps(steps);
                ConfirmUntilQuit();
            });
            if (action != null) Assert.True(game.Received(action) > before, "the server received no " + action);
            else Assert.Equal("de", DataStore.GetString("language")); // saved for the next start
            // This sets back the language the program had, so later tests and starts do not run in
            // the newly chosen one.
            DataStore.SetString("language", language);
            game.BackToTown();
        }

        // Confirms the dialog; the answers are dispatched here, outside the frame, so that the quit the job asks for
        // (Application.Quit) is taken back before the frame's end would end the program.
        void ConfirmUntilQuit()
        {
            // The field is private and found by name, so renaming it in EngineLoop makes this null
            // and the loop below throws.
            var quit = typeof(EngineLoop).GetField("quitRequested", BindingFlags.NonPublic | BindingFlags.Static);
            App.instance.dialog.btn1.onClick.Invoke();
            // This polls every 2 ms for up to 10 seconds. No frame runs meanwhile, so the socket's
            // queued answers are dispatched here, and the dialog's job can go on to ask for the
            // quit.
            for (var clock = Stopwatch.StartNew(); !(bool)quit.GetValue(null); Thread.Sleep(2))
            {
                Assert.True(clock.Elapsed.TotalSeconds < 10, "the program did not quit");
                SocketManager.DispatchQueued();
            }
            // Clearing the request keeps the program alive for the tests that follow.
            quit.SetValue(null, false);
        }

        [Fact]
        public void VolumeIsSavedAndShownAgain()
        {
            game.BackToTown();
            var volume = SoundSetting.GetVolume();
            game.WithoutErrors(() => game.Steps(Audio + "; call RangeSetting.OnButtonUpClick"));
            game.BackToTown();
            // Opening the audio page again builds its display from the saved value, not from the
            // one the click left on screen.
            game.WithoutErrors(() => game.Steps(Audio));
            // One click up raises the volume by one step, so a saved 5 must now read 6, both in
            // the store and on the display.
            Assert.Equal(volume + 1, DataStore.GetInt(drataVio.models.types.Settings.SOUND.dataStoreName));
            Assert.Equal((volume + 1).ToString(), ((RangeSetting)game.Find(typeof(RangeSetting), 0)).display.text);
            game.BackToTown();
        }

        // The Facebook stand-in answers the login cancelled: the game leaves its promise's rejection to the unhandled handler.
        [Fact]
        public void LinkFacebookEndsWithTheStandInsAnswer()
        {
            game.BackToTown();
            var e = Assert.ThrowsAny<System.Exception>(() => game.WithoutErrors(() => game.Steps(Account + "; call FacebookSettingEntity.OnButtonClick")));
            Assert.Contains("user cancelled login", e.Message);
            game.BackToTown();
        }

        [Fact]
        public void TownMusicPlays()
        {
            game.BackToTown();
            Assert.True(Music("default").isPlaying);
        }

        [Fact]
        public void QuestRewardIsClaimedAndItsPopupCloses()
        {
            game.BackToTown();
            var before = game.Received("claimQuestReward");
            game.WithoutErrors(() =>
            {
                game.Steps("call HudSidebar.OnQuestsClick; call QuestEntry.OnClaimRewardClick");
                // Without waiting for the popup to show first, the wait for it to close could pass
                // at once, before it ever opened.
                game.Until(AnimatedOverlay.IsVisible, "the reward's popup to show");
                game.Until(() =>
                {
                    if (AnimatedOverlay.IsVisible()) AnimatedOverlay.Close(); // once it has shown its items
                    return !AnimatedOverlay.IsVisible();
                }, "the reward's popup to close");
            });
            Assert.True(game.Received("claimQuestReward") > before, "the server received no claimQuestReward");
            game.BackToTown();
        }

        [Fact]
        public void QuestsShowTheirObjectives()
        {
            game.BackToTown();
            game.WithoutErrors(() => game.Steps("call HudSidebar.OnQuestsClick"));
            // Every objective of every served quest gets one active row. For example, quests with
            // 2 and 3 objectives give 5 QuestObjective objects.
            Assert.Equal(game.Data("models.json")["user"]["quests"].Sum(q => q["objectives"].Count()), GameFixture.Active(typeof(prefabs.QuestObjective)).Length);
            game.BackToTown();
        }

        // The HUD's Advent button, shown while the calendar runs, opens it; a door unlocked today (the third) is opened.
        [Fact]
        public void AdventDoorIsOpened()
        {
            game.BackToTown();
            var before = game.Received("claimAdventCalendarReward");
            Assert.True(((AdventHandler)game.Find(typeof(AdventHandler), 0)).adventButton.gameObject.activeInHierarchy, "the Advent button is hidden");
            // The door index is zero-based, so 2 is the third door.
            game.WithoutErrors(() => game.Steps("set HudSpecials._adventButton click; call AdventPage.OnDoorClick 2; call AdventPage.OnRewardLayerClick"));
            Assert.True(game.Received("claimAdventCalendarReward") > before, "the server received no claimAdventCalendarReward");
            game.BackToTown();
        }

        // The special events' pages, which a tap on their sign in the town opens: the reward claimed and shown; the bosses'.
        [Theory]
        [InlineData("EasterEventPage", "OnClaimRewardClick", "claimEasterReward", typeof(prefabs.EasterRewardFeedback))]
        [InlineData("XmasEventPage", "OnClaimRewardClick", "claimXmasReward", typeof(prefabs.XmasRewardFeedback))]
        [InlineData("HalloweenEventPage", "OnClaimBatRewardClick", "claimHalloweenReward", typeof(prefabs.HalloweenRewardFeedback))]
        public void SpecialEventRewardIsClaimed(string page, string claim, string action, System.Type reward)
        {
            game.BackToTown();
            var before = game.Received(action);
            game.WithoutErrors(() =>
            {
                game.Steps("call Window.Show<" + page + ">; call " + page + "." + claim);
                // This first taps through until the reward's feedback shows, then taps everything
                // left away, so nothing stays queued for the next test.
                TapFeedbacksAway(reward);
                TapFeedbacksAway(null);
            });
            Assert.True(game.Received(action) > before, "the server received no " + action);
            game.BackToTown();
        }

        [Theory]
        [InlineData(typeof(prefabs.specialEvents.EasterBossDetailsPage))]
        [InlineData(typeof(prefabs.specialEvents.XmasBossDetailsPage))]
        [InlineData(typeof(prefabs.specialEvents.HalloweenBossDetailsPage))]
        public void SpecialEventBossPageOpens(System.Type page)
        {
            game.BackToTown();
            game.WithoutErrors(() => game.Steps("call Window.Show<" + page.Name + ">"));
            Assert.NotEmpty(GameFixture.Active(page));
            game.BackToTown();
        }

        // A new user (the server's user with no name yet) names themself and runs the intro, the guide's messages tapped on,
        // through its battle (its music playing) and report, the map and the HUD's hints, to its end.
        [Fact]
        public void NewUserNamesThemselfAndRunsTheIntro()
        {
            game.BackToTown();
            var before = game.Received("reportTutorialFinished");
            // An empty name is what makes the served user new, so the name page comes first.
            game.GiveModels(JObject.Parse("{'user': {'name': ''}}")); // a new user, without a name
            // The finally gives the served user back even when a step fails, so later tests do not
            // start with a nameless user.
            try
            {
                game.WithoutErrors(() =>
                {
                    game.Steps("set NameOrLogin.input Newbie; call NameOrLogin.OnSubmitUsernameClick; call IntroGuide.OnButtonClick; call IntroGuide.OnButtonClick; "
                        + "call IntroGuide.OnButtonClick");
                    // This private field is read by name, so renaming it breaks the wait with a
                    // null field.
                    var transitioning = typeof(GameController).GetField("_transitionIsRunning", BindingFlags.NonPublic | BindingFlags.Instance);
                    game.Until(() => !(bool)transitioning.GetValue(GameController.instance), "the fade to the battle"); // as a player sees it end
                    game.Steps("call IntroGuide.OnButtonClick");
                    // The battle's music shows the battle has started before the report's button
                    // is used.
                    game.Until(() => Music("battle").isPlaying, "the battle's music");
                    game.Steps("call BattleReport.OnIntroContinueClick; call IntroGuide.OnButtonClick; call IntroGuide.OnButtonClick; call IntroGuide.OnButtonClick");
                    // Tapping away feedbacks only begins once the server has the intro's end,
                    // since the rank-up comes from that answer.
                    game.Until(() => game.Received("reportTutorialFinished") > before, "the intro's end");
                    TapFeedbacksAway(typeof(prefabs.RankUpFeedback)); // the tutorial's hints, then the rank-up of the fixture's answer
                    TapFeedbacksAway(null);
                });
                Assert.True(Music("default").isPlaying);
            }
            finally
            {
                game.GiveModels(JObject.Parse("{'user': {}}")); // the served user again
            }
            game.BackToTown();
        }

        // The PvP page's tutorial hint (not yet shown to the user), opened while a rank-up shows, follows it once its button
        // closed it.
        [Fact]
        public void TutorialHintFollowsAFeedbackClosedByItsButton()
        {
            game.BackToTown();
            // Deleting the stored flag makes the PvP hint unseen again, even if an earlier test
            // already showed it.
            DataStore.DeleteKey("tutorial." + drataVio.models.Models.user.userID + ".pvp");
            // Served for markNewsRead, this answer queues a rank-up feedback.
            game.Answer("markNewsRead", JObject.Parse("{'events': [{'$type': 'rankUpEvent', 'newRank': 2}]}"));
            game.WithoutErrors(() =>
            {
                game.Run(new MarkNewsRead());
                TapFeedbacksAway(typeof(prefabs.RankUpFeedback));
                // Opening the PvP page while the rank-up still shows queues the hint behind it.
                // OnNextClick then closes the rank-up with its own button.
                game.Steps("call HudSteady.OnPvpClick; call FeedbackController.OnNextClick");
                TapFeedbacksAway(typeof(prefabs.TutorialFeedback));
                TapFeedbacksAway(null);
            });
            // Taking the rank-up answer back keeps later markNewsRead calls from raising another
            // rank-up.
            game.Answer("markNewsRead", null);
            game.BackToTown();
        }

        // Taps the feedbacks away, as their button does, until one of that type shows (null: until none does).
        void TapFeedbacksAway(System.Type until) => game.Until(() =>
        {
            // The wanted type is checked before any tap, so the feedback waited for is never
            // tapped away itself.
            if (until != null && GameFixture.Active(until).Length > 0) return true;
            if (App.instance.feedback.gameObject.activeSelf) App.instance.feedback.OnNextClick();
            // With a type, the wait ends only through the check above. With null, it ends once the
            // feedback object is hidden.
            return until == null && !App.instance.feedback.gameObject.activeSelf;
        }, until?.Name ?? "the feedbacks to end");

        // The sound controller's audio source of that music track.
        static AudioSource Music(string track) => ((SoundController)GameFixture.Active(typeof(SoundController))[0]).musicSources.Single(s => s.name == track);
    }
}
