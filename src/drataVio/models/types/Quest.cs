/*
 * Quest ID with a lookup of its configuration in Models.con.
 */
namespace drataVio.models.types {

    /* Quest type */
    public class Quest {
        public int questID;

        public Constants.Quest GetCon() {
            return Models.con.quests[questID];
        }
    }

}
