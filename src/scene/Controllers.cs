/*
 * Static shortcuts to the scene's controllers. Each property reads GameController.instance on
 * every access, so it only works after GameController's Awake has assigned the instance. Nothing
 * is cached here.
 */
using battle;
using drataVio.map;
using drataVio.town;
using prefabs.intro;

namespace scene {
	public static class Controllers {

		public static BattleController battle { get { return GameController.instance.battle; } }
		public static TownController town { get { return GameController.instance.town; } }
		public static NpcTownController npc { get { return GameController.instance.npc; } }
		public static ChallengeTownController challenge { get { return GameController.instance.challenge; } }
		public static GroupWarTownController groupWar { get { return GameController.instance.groupWar; } }
		public static OutpostTownController outpost { get { return GameController.instance.outpost; } }
		public static MapController map { get { return GameController.instance.map; } }
		public static SpecialEventsController specialEvents { get { return GameController.instance.specialEvents; } }
		public static IntroController intro { get { return GameController.instance.intro; } }

	}
}
