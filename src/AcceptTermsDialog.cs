/*
 * Handles the terms dialog buttons: accepting runs the accept action and hides the dialog, and
 * viewing opens the terms site.
 */
using drataVio.core;
using drataVio.core.actions;
using scene.audio;
using UnityEngine;

public class AcceptTermsDialog : MonoBehaviour
{
    public void OnAcceptTermsClick()
    {
        Sound.BUTTON.Play();
        new AcceptTerms().Run(_ => this.SetActive(false));
    }

    public void OnViewTermsClick()
    {
        Sound.BUTTON.Play();
        // A culture such as de-AT gives "de" and opens terms_de; any other language opens terms.
        drataVio.App.OpenExternalSite(drataVio.App.Culture.TwoLetterISOLanguageName == "de" ? "terms_de" : "terms");
    }
}
