/*
 * Button handler on the blocked-user screen that opens the external support site and then quits
 * the app.
 */
using drataVio;
using UnityEngine;

namespace scene {
    public class UserBlocked : MonoBehaviour {
        
        public void OnClick() {
            App.OpenExternalSite("support");
            App.Quit();
        }
        
    }
}
