/*
 * Lets UI raycasts hit this Image only where a mask sprite's texture has a red value above zero.
 * Start checks once: a non-Simple image or an unreadable mask texture removes this component, and
 * a missing mask falls back to the Image's own sprite. Each raycast point is turned into
 * rect-local coordinates and then scaled into the sprite's texture rectangle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Mathf;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter {
    public Sprite maskImage;
    private Image _image;
    
    void Start() {
        _image = GetComponent<Image>();
        if(_image.type != Image.Type.Simple) {
            Debug.LogError("Only 'Simple' images are supported");
            Destroy(this);
            return;
        }
        if(!maskImage) {
            Debug.LogWarning(name + " should get a low resolution mask image (b/w, white = hit)", gameObject);
            maskImage = _image.sprite;
        }
        try { maskImage.texture.GetPixels32(); } catch(UnityException e) {
            Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled' - original message = " + e.Message, maskImage);
            Destroy(this);
        }
    }

    public Boolean IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
        var rt = (RectTransform)transform;
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, sp, eventCamera, out localPos);
        // Moves the origin to the rect's bottom-left corner; with pivot 0.5 and width 200, local x
        // -100 becomes 0.
        var center = new Vector2(localPos.x + rt.pivot.x * rt.rect.width, localPos.y + rt.pivot.y * rt.rect.height);
        var t = maskImage.textureRect;
        var r = rt.rect;
        var x = FloorToInt(t.x + t.width * center.x / r.width);
        var y = FloorToInt(t.y + t.height * center.y / r.height);
        return maskImage.texture.GetPixel(x, y).r > 0;
    }
}
