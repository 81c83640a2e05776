/*
 * Shows a transport's state as a sprite, mirrored when returning, and opens the outposts page for
 * its type when clicked.
 */
using prefabs;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.map
{
  public class TransportIcon : MonoBehaviour
  {
    static readonly Quaternion RETURNING_ROTATION = Quaternion.Euler(new Vector3(0, 180, 0));
    static readonly Quaternion DEFAULT_ROTATION = Quaternion.identity;

    public string type;

    public Image icon;

    public Sprite transporting;
    public Sprite returning;
    public Sprite blocked;

    public void SetTransporting()
    {
      icon.sprite                  = transporting;
      icon.transform.localRotation = DEFAULT_ROTATION;
    }

    public void SetReturning()
    {
      icon.sprite                  = returning;
      icon.transform.localRotation = RETURNING_ROTATION;
    }

    public void SetBlocked()
    {
      // Only the sprite changes here, so the icon keeps whatever rotation the previous state left.
      icon.sprite = blocked;
    }

    public void OnClick()
    {
      // The page is set up with this icon's type string.
      Fullscreen.Show<OutpostsPageController>(p => p.SetType(type));
    }
  }
}
