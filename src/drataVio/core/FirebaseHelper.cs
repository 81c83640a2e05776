/*
 * Wraps Firebase Analytics behind one shared promise. Init checks the Firebase dependencies and,
 * if needed, tries to fix them. It then enables collection, sets the user ID and the partner and
 * group properties, logs a login event and resolves the promise. A failure rejects the promise
 * instead. Every Fire method chains its event or user-property call onto that promise. Calls made
 * before Init therefore wait and run once it resolves, and they never run if it was rejected. Use
 * returns the same promise to other code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase;
using Firebase.Analytics;
using RSG;
using drataVio.models;
using UnityEngine;

namespace drataVio.core
{
	public static class FirebaseHelper
	{
		/// <summary>
		/// Shared by all Fire methods. Its state decides whether their queued analytics calls run,
		/// wait or are skipped.
		/// </summary>
		private static readonly Promise _initializedPromise = new Promise();

		public static void Init (models.User user)
		{
			CheckDependencies()
				.Then(() => {
					FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
					FirebaseAnalytics.SetUserId(user.userID.ToString());
					FirebaseAnalytics.SetUserProperty("partnerID", user.partnerID.ToString());
					// groupID is only set for users in a group. FireJoinGroup sets it later when a
					// group is joined.
					if (user.hasGroup) {
						FirebaseAnalytics.SetUserProperty("groupID", user.groupID.ToString());
					}
					FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
					_initializedPromise.Resolve();
				}, error => {
					// After a rejection, every pending and future Fire call is skipped.
					_initializedPromise.Reject(error);
				}).Done();
		}

		private static IPromise CheckDependencies()
		{
			Promise promise = new Promise();
			// Fast path: if the dependencies are already available, the promise resolves at once
			// and no fix is attempted.
			DependencyStatus checkDependencies = FirebaseApp.CheckDependencies();
			if (checkDependencies == DependencyStatus.Available) {
				promise.Resolve();
				return promise;
			}
			// The continuation runs once the fix attempt ends and checks the status again. Any
			// result other than Available rejects, with that status included in the message.
			FirebaseApp.FixDependenciesAsync().ContinueWith(delegate(Task task) {
				checkDependencies = FirebaseApp.CheckDependencies();
				if (checkDependencies == DependencyStatus.Available) {
					promise.Resolve();
				} else {
					promise.Reject(new PromiseCancelledException("Could not resolve all Firebase dependencies: " + checkDependencies));
				}
			});
			return promise;
		}

		public static IPromise Use()
		{
			return _initializedPromise;
		}

		public static void FireEarnVirtualCurrency(int coin, string itemName, string itemVariant)
		{
			_initializedPromise.Then(() => {
				FirebaseAnalytics.LogEvent(
					FirebaseAnalytics.EventEarnVirtualCurrency,
					new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "coin"),
					new Parameter(FirebaseAnalytics.ParameterValue, coin),
					new Parameter(FirebaseAnalytics.ParameterItemName, itemName),
					new Parameter(FirebaseAnalytics.ParameterItemVariant, itemVariant)
				);
			}).Done();
		}

		/// <summary>
		/// Extra parameters are added as string parameters after the four standard ones. Null means
		/// there are none.
		/// </summary>
		public static void FireSpendVirtualCurrency(string currency, int price, string name, string variant, Dictionary<string, string> extraParams = null)
		{
			 _initializedPromise.Then( () => {
				List<Parameter> paramlist = new List<Parameter>() {
					new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currency),
					new Parameter(FirebaseAnalytics.ParameterValue, price),
					new Parameter(FirebaseAnalytics.ParameterItemName, name),
					new Parameter(FirebaseAnalytics.ParameterItemVariant, variant)
				};
				if (extraParams != null) {
					foreach(KeyValuePair<string, string> pair in extraParams) {
						paramlist.Add(new Parameter(pair.Key, pair.Value));
					}
				}
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, paramlist.ToArray());
			}).Done();
		}

		public static void FireTutorialBegin()
		{
			_initializedPromise.Then( () => {
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin);
			}).Done();
		}

		public static void FireTutorialComplete()
		{
			_initializedPromise.Then( () => {
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
			}).Done();
		}

		public static void FireJoinGroup(int groupID)
		{
			_initializedPromise.Then(() => {
				FirebaseAnalytics.LogEvent(
					FirebaseAnalytics.EventJoinGroup,
					new Parameter(FirebaseAnalytics.ParameterGroupId, groupID)
				);
				// Also updates the groupID user property, so later events carry the new group just
				// as Init would have set it.
				FirebaseAnalytics.SetUserProperty("groupID", groupID.ToString());
			}).Done();
		}

		public static void FireUnlockAchievement(int achievementID)
		{
			_initializedPromise.Then(() => {
				FirebaseAnalytics.LogEvent(
					FirebaseAnalytics.EventUnlockAchievement,
					new Parameter(FirebaseAnalytics.ParameterAchievementId, achievementID)
				);
			}).Done();
		}

		public static void FireLevelUp(int newRank)
		{
			_initializedPromise.Then(() => {
				FirebaseAnalytics.LogEvent(
					FirebaseAnalytics.EventLevelUp,
					new Parameter(FirebaseAnalytics.ParameterLevel, newRank)
				);
			}).Done();
		}

		public static void FireSignUp(string usedSignUpMethod)
		{
			_initializedPromise.Then(() => {
				FirebaseAnalytics.LogEvent(
					FirebaseAnalytics.EventSignUp,
					new Parameter(FirebaseAnalytics.ParameterSignUpMethod, usedSignUpMethod)
				);
			}).Done();
		}

		/// <summary>
		/// Stored as a string user property, so 499 becomes "499". FireCoins and FireQuestsReady
		/// store their counts the same way.
		/// </summary>
		public static void FirePaidCent(int paidCent)
		{
			_initializedPromise.Then( () => {
				FirebaseAnalytics.SetUserProperty("paidCent", paidCent.ToString());
			}).Done();
		}

		public static void FireFirstInAppPurchase()
		{
			_initializedPromise.Then( () => {
				// Uses custom event names instead of Firebase's predefined constants.
				// FireMainLevel2 does the same.
				FirebaseAnalytics.LogEvent("First_InApp_Purchase");
			}).Done();
		}

		public static void FireMainLevel2()
		{
			_initializedPromise.Then( () => {
				FirebaseAnalytics.LogEvent("Main_Level_2");
			}).Done();
		}

        public static void FireCoins(int coins)
        {
            _initializedPromise.Then( () => {
                FirebaseAnalytics.SetUserProperty("coins", coins.ToString());
            }).Done();
        }

        public static void FireQuestsReady(int questsReadyCount)
        {
            _initializedPromise.Then( () => {
                FirebaseAnalytics.SetUserProperty("questsReadyCount", questsReadyCount.ToString());
            }).Done();
        }
	}
}
