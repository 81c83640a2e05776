/*
 * Achievement ID with its stage; its configuration is looked up in Models.con by ID, either from
 * an instance or statically.
 */
namespace drataVio.models.types {

    /* Achievement type */
    public class Achievement {
        public int acvID;
        public int stage;

        public Constants.Achievement GetCon() {
            return Models.con.achievements[acvID];
        }

        /* helper methods */
        public static Constants.Achievement GetAcvCon(int acvID) {
            return Models.con.achievements[acvID];
        }
    }

}
