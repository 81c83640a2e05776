/*
 * Limits Camera.main to the part of the screen that a reference UI element leaves free, cropping
 * the camera's full-screen view to that region rather than squeezing the whole view into it. Awake
 * computes the normalized viewport rect once from the canvas and reference sizes. OnEnable applies
 * that rect, and OnDisable resets both the projection and the viewport to full screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScissorRect : MonoBehaviour {
    [Tooltip("this object is used to determine the remaining screen space to be used by the cam")]
    public RectTransform referenceTransform;

    [Tooltip("if checked, screen parts are positioned next to each other instead of beneath each other")]
    public bool useVSplitInsteadOfHSplit;

    Vector2 _canvasSize;
    Rect _scissorRect;
    static readonly Rect DEFAULT_RECT = new Rect(Vector2.zero, Vector2.one);

    void Awake () {
        _canvasSize = transform.GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta;
        if(useVSplitInsteadOfHSplit) {
            // Example: a 1000-wide canvas with a 400-wide reference gives width 0.6, placed at x
            // 0.4 on the right.
            float scissorWidth = (_canvasSize.x - referenceTransform.sizeDelta.x) / _canvasSize.x;
            _scissorRect = new Rect(1 - scissorWidth, 0f, scissorWidth, 1);
        } else {
            float scissorHeight = (_canvasSize.y - referenceTransform.sizeDelta.y) / _canvasSize.y;
            _scissorRect = new Rect(0, 1 - scissorHeight, 1, scissorHeight);
        }
    }

    void OnEnable() {
        SetScissorRect(Camera.main, _scissorRect);
    }

    void OnDisable() {
        ClearScissorRect(Camera.main);
    }

    static void ClearScissorRect(Camera cam) {
        cam.ResetProjectionMatrix();
        cam.rect = DEFAULT_RECT;
    }

    static void SetScissorRect(Camera cam, Rect rect) {
        // Clips the rect into the 0..1 viewport before the multipliers are derived; a zero width
        // or height would make them infinite.
        if(rect.x < 0) {
            rect.width += rect.x;
            rect.x = 0;
        }

        if(rect.y < 0) {
            rect.height += rect.y;
            rect.y = 0;
        }

        rect.width = Mathf.Min(1 - rect.x, rect.width);
        rect.height = Mathf.Min(1 - rect.y, rect.height);

        float widthMult = 1 / rect.width;
        float heightMult = 1 / rect.height;
            
        Matrix4x4 scaleMatrix = Matrix4x4.TRS(
            new Vector3(widthMult - 1, heightMult - 1, 0), 
            Quaternion.identity, 
            new Vector3(widthMult, heightMult, 1));
        Matrix4x4 translationMatrix = Matrix4x4.TRS(
            new Vector3(-rect.x * 2 * widthMult, -rect.y * 2 * heightMult, 0), 
            Quaternion.identity, 
            Vector3.one);

        // This multiplies onto the current projection, so it has to be reset before it is applied
        // again, which ClearScissorRect does on disable.
        cam.projectionMatrix = translationMatrix * scaleMatrix * cam.projectionMatrix;
        cam.rect = rect;
    }
}
