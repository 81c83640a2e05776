/*
 * Resource name lists; ILLEGAL holds every entry of ALL except money.
 */
namespace drataVio.models.types {
	public static class WareTypes {
		public static readonly string[] ILLEGAL = new [] { "amber", "cloth", "iron", "silver" };
		public static readonly string[] ALL = new [] { "money", "amber", "cloth", "iron", "silver" };
    }
}
