/*
 * Sets only an Image's alpha and keeps its RGB channels unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UiExtensions
{
    public static void SetAlpha(this Image image, float alpha)
    {
        var color = image.color;
        color.a = alpha;
        image.color = color;
    }
}
