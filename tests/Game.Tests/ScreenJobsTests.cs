using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // Jobs inside the screens of the started program (see GameFixture), done as the player does them with the scene's
    // controls: each reaches the server with its action(s).
    public class ScreenJobsTests : IClassFixture<GameFixture>
    {
        readonly GameFixture game;

        public ScreenJobsTests(GameFixture game) => this.game = game;

        [Theory]
        [InlineData("call HudAvatar.OnClick; call MyProfilePageController.OnEditNameClick; set MyProfilePageController.usernameInput NewName; call MyProfilePageController.OnSaveNameClick", "modifyUser")]
        [InlineData("call HudMainMenu.OnShowSupportClick; set SupportPage.inputMail a@b.de; set SupportPage.inputMessage Hello; set SupportPage.categories 2; call SupportPage.OnSubmitTicketClick; set Dialog.btn1 click", "requestSupport")]
        [InlineData("call HudMainMenu.OnShowFriendlistClick; set FriendlistPageController.searchInput Rival; call FriendlistPageController.OnStartSearchClick; call PlayerSearchResultEntry.OnAddFriendClick", "searchUsers addFriend")]
        [InlineData("call HudSidebar.OnGroupClick; call GroupPageController.ShowSearch; set GroupSearchPage.searchInput Clan; call GroupSearchPage.OnStartSearchClick", "searchGroup")]
        [InlineData("call HudMainMenu.OnShowSettingsClick; call FullscreenSubpageNavigation.OnClickSubpageNavItem 3; call DeviceEntry.OnEditDeviceNameClick; set DeviceEntry.newName MyPhone; call DeviceEntry.OnSubmitDeviceNameClick", "renameDevice")]
        [InlineData("call HudResources.OnShowMoneyInfoClick; call MoneyPage.OnFetchAllClick", "transferAllWares")]
        [InlineData("call HudMainMenu.OnShowRankingsClick; call RankingPageController.ShowHappening", "getRankingHappening")]
        [InlineData("call HudSidebar.OnTrainingClick; call TrainingUnit.OnClick; call SkillManager.OnPowerUpClick; call SkillManager.OnSaveButtonClick", "setTraining")]
        public void JobReachesTheServer(string steps, string actions)
        {
            game.BackToTown(); // after a failed case
            var before = actions.Split(' ').Select(game.Received).ToArray();
            game.WithoutErrors(() =>
            {
                foreach (var step in steps.Split("; "))
                {
                    Do(step.Split(' '));
                    var frames = 0;
                    game.Until(() => ++frames > 30, "frames after " + step);
                }
            });
            foreach (var (action, i) in actions.Split(' ').Select((a, i) => (a, i)))
                Assert.True(game.Received(action) > before[i], "the server received no " + action);
            game.BackToTown();
        }

        // A player's command: call TYPE.METHOD ARGS (a public method of the first active component, waited for; a component argument given by its index) or
        // set TYPE.FIELD VALUE (typed into the InputField or chosen in the Dropdown, with its events, or "click" on the Button).
        void Do(string[] words)
        {
            var m = Regex.Match(words[1], @"^(\w+)\.(\w+)$");
            var type = new[] { typeof(drataVio.App).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == m.Groups[1].Value);
            var name = m.Groups[2].Value;
            var target = Find(type, 0);
            if (words[0] == "call")
            {
                var method = type.GetMethods().First(x => x.Name == name && !x.ContainsGenericParameters && x.GetParameters().Length == words.Length - 2);
                method.Invoke(target, method.GetParameters().Select((p, i) => typeof(Component).IsAssignableFrom(p.ParameterType)
                    ? Find(p.ParameterType, int.Parse(words[i + 2])) : Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                return;
            }
            switch (type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target))
            {
                case InputField f: f.text = words[2]; f.onEndEdit.Invoke(f.text); break;
                case Dropdown d: d.value = int.Parse(words[2]); break;
                case Button b: b.onClick.Invoke(); break;
                case var ui: throw new ArgumentException(type.Name + "." + name + " is a " + ui);
            }
        }

        // The n-th (from 0) active component of the type, once there is one.
        Object Find(Type type, int n)
        {
            Object[] all = null;
            game.Until(() => (all = GameFixture.Active(type)).Length > n,
                type.Name + " #" + n + " to show", 10);
            return all[n];
        }
    }
}
