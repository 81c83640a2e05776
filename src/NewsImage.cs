/*
 * Loads a remote image into a UI Image and sizes its layout slot to fit. SetImage returns early
 * with a warning when the object is inactive, because Unity cannot start a coroutine there.
 * Otherwise it starts the download and, if a link is given, turns the image into a tinted button
 * that opens the link. When the download ends, the texture becomes a centered sprite, and
 * CalcPreferredHeight sets the layout height from it.
 */
using System.Collections;
using prefabs;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

public class NewsImage : MonoBehaviour
{
	
	public Image img;
	public LayoutElement layoutElement;

	public void SetImage(string imageUrl, float width = -1, float height = -1, string linkUrl = null)
	{
		if (!gameObject.activeSelf || !gameObject.activeInHierarchy)
		{
			Debug.LogWarning("news page already closed - isShowing = " + Fullscreen.IsShowing<NewsPageController>());
			return;
		}

		StartCoroutine(download(imageUrl));

		if (!string.IsNullOrEmpty(linkUrl))
		{
			Button btn = gameObject.AddComponent<Button>();
			btn.colors = UiController.DEFAULT_COLORS;
			btn.transition = Selectable.Transition.ColorTint;
			btn.targetGraphic = img;
			btn.onClick.AddListener(() => Application.OpenURL(linkUrl));
		}
	}

	private void CalcPreferredHeight()
	{
		var rectTransform = transform as RectTransform;
		float pixWidth = rectTransform.sizeDelta.x;
		Texture2D imageTexture = img.sprite.texture;
		int imageWidth = imageTexture.width;
		int imageHeight = imageTexture.height;

		// An image no wider than the rect keeps its own height. A wider one is scaled to the rect
		// width: an 800x400 image in a 400-wide rect gives 400 * (400 / 800) = 200.
		if (imageWidth <= pixWidth)
		{
			layoutElement.preferredHeight = imageHeight;
		}
		else
		{
			layoutElement.preferredHeight = imageHeight * (pixWidth / imageWidth);
		}
	}

	private IEnumerator download(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		Texture2D texture = new Texture2D(1, 1);
		www.LoadImageIntoTexture(texture);
		img.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		CalcPreferredHeight();
	}

}
