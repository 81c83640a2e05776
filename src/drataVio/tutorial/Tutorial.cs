using System;
using drataVio.models;

namespace drataVio.tutorial
{
	public static class Tutorial
	{
		/// <summary>
		/// Step builds a tutorial step from two delegates, so each factory below fits on one line.
		/// </summary>
		private sealed class Step : ATutorialStep
		{
			private readonly Func<bool> _applies;
			private readonly Func<bool> _done;

			public Step(string name, bool noSound, Func<bool> applies, Func<bool> done = null) : base(name, noSound)
			{
				_applies = applies;
				_done = done;
			}

			protected override bool Applies()
			{
				// A null condition means the step always applies. The shop, pvp, profile and
				// avatar steps rely on this, since their pages decide when to show them.
				return _applies == null || _applies();
			}

			public override bool IsCompleted()
			{
				// Base completion is checked first, so the done delegate runs only if base has not
				// already marked the step. A null done leaves completion to base alone.
				return base.IsCompleted() || (_done != null && _done());
			}
		}

		/// <summary>
		/// A building missing from the town reads as level 0, the same as an unbuilt one.
		/// </summary>
		private static int Level(string building)
		{
			Town.Building b;
			return Models.town.buildings.TryGetValue(building, out b) ? b.level : 0;
		}

		// training grounds built, points not spent yet
		public static ATutorialStep TrainingStep()
		{
			return new Step("training", false,
				() => Level("trainingGrounds") > 0 && Models.town.trainingPointsFree > 0,
				() => Models.town.HasTrainingPointsSpent());
		}

		// clan tent built, no clan joined yet
		public static ATutorialStep ClanTentReadyStep()
		{
			return new Step("clanTentReady", false, () => Models.user.CanJoinGroup(), () => Models.user.hasGroup);
		}

		// the town uses more energy than it produces: production drops
		public static ATutorialStep EnergyStep()
		{
			// Applies while GetEnergyLevel is under 0.9. Having no done check, it completes only
			// through base.
			return new Step("energy", false, () => Models.town.GetEnergyLevel() < 0.9f);
		}

		// the pages that show these apply them whenever they open: the coin shop for lack of coins, pvp, profile, avatar
		public static ATutorialStep ShopStep()
		{
			return new Step("shop", true, null);
		}

		public static ATutorialStep PVPStep()
		{
			return new Step("pvp", true, null);
		}

		public static ATutorialStep ProfileStep()
		{
			return new Step("profile", true, null);
		}

		public static ATutorialStep AvatarStep()
		{
			return new Step("avatar", true, null);
		}

		// training opened before the training grounds are built
		public static ATutorialStep NoTrainingGroundsStep()
		{
			// The condition and the done check are exact opposites, so building the training
			// grounds completes this step.
			return new Step("noTrainingGrounds", true, () => Level("trainingGrounds") == 0, () => Level("trainingGrounds") > 0);
		}

		// group war region opened without a clan
		public static ATutorialStep GroupWarSectorSoloStep()
		{
			return new Step("groupWarSectorSolo", false, () => !Models.user.hasGroup);
		}

		// group war region opened as clan member
		public static ATutorialStep GroupWarSectorGroupedStep()
		{
			return new Step("groupWarSectorGrouped", false, () => Models.user.hasGroup);
		}
	}
}
