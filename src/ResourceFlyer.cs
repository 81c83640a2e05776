/*
 * Shows or hides the flyer by switching its own game object on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceFlyer : MonoBehaviour
{
    public Text flyerText;
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
