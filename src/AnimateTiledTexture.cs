/*
 * Plays a horizontal strip animation on a shared material by scaling its main texture to one
 * column and moving the X offset one column per frame at a fixed rate; the offset is set back to
 * zero when the component is destroyed.
 */
using System.Collections;
using UnityEngine;

internal class AnimateTiledTexture : MonoBehaviour
{
    static readonly int mainTexID = Shader.PropertyToID("_MainTex");

    public Material mat;
    public int columns = 32;
    public float framesPerSecond = 10f;

    // *** End of Tweakables ***

    void Awake()
    {
        // Shows exactly one column; e.g. 32 columns gives a scale of 1/32 on X.
        mat.SetTextureScale(mainTexID, new Vector2(1 / (float)columns, 1));
    }

    void OnEnable()
    {
        StartCoroutine(UpdateTiling());
    }

    void OnDestroy()
    {
        mat.SetTextureOffset(mainTexID, new Vector2(0, 0));
    }

    IEnumerator UpdateTiling()
    {
        float invColumns = 1 / (float)columns;
        WaitForSeconds yieldInstruction = new WaitForSeconds(1 / framesPerSecond);
        for (int i = 0; true; i++)
        {
            // Wraps after the last column; with 32 columns the offsets run 0, 1/32, and so on up
            // to 31/32, then back to 0.
            if (i >= columns) { i = 0; }
            mat.SetTextureOffset(mainTexID, new Vector2(i * invColumns, 0));
            yield return yieldInstruction;
        }
    }
}
