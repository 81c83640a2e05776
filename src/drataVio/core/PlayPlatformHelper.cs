/*
 * Manages Google Play Games sign-in and links the signed-in account to the game server.
 * GetPlayPlatform lazily creates one GooglePlay instance, whose constructor configures and
 * activates Play Games. Connect authenticates only when the user is not yet authenticated. On
 * success, LinkAccount runs unless auto-linking is disabled for that account. LinkAccount asks the
 * server for the account status and then registers, migrates after a yes/no dialog, or reports the
 * achievements and rankings the server returned.
 */
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using RSG;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace drataVio.core
{
	public static class PlayPlatformHelper
	{
		public class PlayPlatformAchievement {
			public string id;
			public double percentCompleted;

			/// <summary>
			/// Copies the id and progress into a fresh Unity social achievement so it can be
			/// reported.
			/// </summary>
			public IAchievement ToSocialAchievement() {
				IAchievement achievement = Social.CreateAchievement();
				achievement.id = id;
				achievement.percentCompleted = percentCompleted;
				return achievement;
			}
		}

		public abstract class PlayPlatform
		{
			public abstract void Connect ();
			public abstract void LinkAccount ();

			protected void AutoLinkAccount()
			{
				// The flag is stored per Play account id, so disabling one account leaves others
				// linking automatically. A missing key reads as 0, which means enabled.
				bool isAutoLinkDisabled = DataStore.GetInt("disableAutoLink." + Social.localUser.id, 0) != 0;
				if (!isAutoLinkDisabled) {
					LinkAccount();
				}
			}

			public virtual bool IsConnected ()
			{
				return Social.localUser.authenticated;
			}

			public virtual void ReportAchievements(PlayPlatformAchievement[] achievements)
			{
				foreach(PlayPlatformAchievement achievement in achievements) {
					// Each achievement is reported on its own, and the success flag is ignored.
					achievement.ToSocialAchievement().ReportProgress(success => {
					});
				}
			}

			public virtual void ReportRankings(Dictionary<string, long> rankings)
			{
				foreach(KeyValuePair<string, long> ranking in rankings) {
					// Keys are used as leaderboard IDs and values as scores. Results are ignored.
					Social.ReportScore(ranking.Value, ranking.Key, success => {
					});
				}
			}

			public static void ShowAchievements ()
			{
				Social.ShowAchievementsUI();
			}

			public static void DisableAutoLinkForCurrentAccount()
			{
				DataStore.SetInt("disableAutoLink." + Social.localUser.id, 1);
			}

			public static void EnableAutoLinkForCurrentAccount()
			{
				// Deleting the key brings back the default of 0 that AutoLinkAccount reads as
				// enabled.
				DataStore.DeleteKey("disableAutoLink." + Social.localUser.id);
			}
		}

		private class GooglePlay : PlayPlatform {
			public GooglePlay()
			{
				PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
					.Builder()
					.RequestServerAuthCode(false)
					.Build();

				PlayGamesPlatform.InitializeInstance(config);
				PlayGamesPlatform.Activate();
			}

			public override void Connect ()
			{
				Social.localUser.Authenticate(OnUserAuthenticate);
			}

			private void OnUserAuthenticate(bool success)
			{
				if (success) {
					AutoLinkAccount();
				}
			}

			/// <summary>
			/// Static, so the first-call state is shared by all calls.
			/// </summary>
			private static bool _firstServerAuthCall = true;

			private static IPromise<string> RequestServerAuthToken()
			{
				// The first call returns the code from sign-in as an already resolved promise.
				// Later calls ask Play Games for another code and resolve when its callback fires.
				if (_firstServerAuthCall) {
					_firstServerAuthCall = false;
					return Promise<string>.Resolved(PlayGamesPlatform.Instance.GetServerAuthCode());
				} else {
					Promise<string> promise = new Promise<string>();
					PlayGamesPlatform.Instance.GetAnotherServerAuthCode(true, i => promise.Resolve(i));
					return promise;
				}
			}

			public override void LinkAccount ()
			{
				new CheckGooglePlayConnection(Social.localUser.id).Run(result => {
					// "migration" and "notregistered" need a server auth code, and an empty code
					// stops the flow. "otherAccount" does nothing. Any other status is treated as
					// linked, and the server's achievements and rankings are reported.
					if (result.accountStatus == "migration") {
						RequestServerAuthToken().Then(serverAuthCode => {
							if (!string.IsNullOrEmpty(serverAuthCode)) {
								MigrateAccount(serverAuthCode);
							}
						}).Done();
					} else if (result.accountStatus == "notregistered") {
						RequestServerAuthToken().Then(serverAuthCode => {
							if (!string.IsNullOrEmpty(serverAuthCode)) {
								RegisterAccount(serverAuthCode);
							}
						}).Done();
					} else if (result.accountStatus == "otherAccount") {
					} else {
						if (result.achievements != null) {
							ReportAchievements(result.achievements);
						}
						if (result.rankings != null) {
							ReportRankings(result.rankings);
						}
					}
				});
			}

			private void RegisterAccount(string serverAuthCode)
			{
				new AddCredentialsGooglePlay(Social.localUser.id, serverAuthCode).Run(result => {
					// Registration can still report another account or a needed migration. For a
					// migration, a fresh code is requested instead of reusing the one just sent.
					if (result.accountStatus == "otherAccount") {
					} else if (result.accountStatus == "migration") {
						RequestServerAuthToken().Then(newServerAuthCode => {
							if (!string.IsNullOrEmpty(newServerAuthCode)) {
								MigrateAccount(newServerAuthCode);
							}
						}).Done();
					} else {
						if (result.achievements != null) {
							ReportAchievements(result.achievements);
						}
						if (result.rankings != null) {
							ReportRankings(result.rankings);
						}
					}
				});
			}

			private void MigrateAccount(string serverAuthCode)
			{
				// The device is added only if the player confirms the dialog. Declining does
				// nothing.
				Dialog.YesNo(
					Models.i18n.Get("googlePlayMigrationTitle"),
					Models.i18n.Get("googlePlayMigrationText"),
					() => {
						new AddDeviceWithGooglePlay(Social.localUser.id, serverAuthCode).Run(result => {
							if (result.achievements != null) {
								ReportAchievements(result.achievements);
							}
							if (result.rankings != null) {
								ReportRankings(result.rankings);
							}
						});
					}
				);
			}
		}

		/// <summary>
		/// Created on first use and kept afterwards. This is always the GooglePlay implementation.
		/// </summary>
		private static PlayPlatform instance;
		public static PlayPlatform GetPlayPlatform ()
		{
			if (instance == null) {
				instance = new GooglePlay();
			}
			return instance;
		}

		public static void Connect()
		{
			PlayPlatform playPlatform = GetPlayPlatform();
			if (playPlatform == null || playPlatform.IsConnected()) {
				return;
			}
			playPlatform.Connect();
		}
	}
}
