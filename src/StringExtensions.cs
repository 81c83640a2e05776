/*
 * Wraps strings in Unity rich-text tags for bold, italic, size and color. Each call adds an outer
 * tag, so calls can be chained.
 */
using System;
using UnityEngine;

public static class StringExtensions
{
	public static string Bold(this string str)
	{
		return "<b>" + str + "</b>";
	}

	public static string Italic(this string str)
	{
		return "<i>" + str + "</i>";
	}

	public static string Size(this string str, int size)
	{
		return "<size=" + size + ">" + str + "</size>";
	}

	public static string Color(this string str, string hexColor)
	{
		// The '#' is added only when the string has none anywhere, so "ff0000" becomes "#ff0000".
		if (hexColor.IndexOf("#", StringComparison.Ordinal) == -1)
		{
			hexColor = "#" + hexColor;
		}

		return "<color=" + hexColor + ">" + str + "</color>";
	}

	public static string Color(this string str, Color color)
	{
		// ToHtmlStringRGB gives six hex digits with no alpha, so the color's transparency is
		// dropped.
		var hexColor = "#" + ColorUtility.ToHtmlStringRGB(color);
		return "<color=" + hexColor + ">" + str + "</color>";
	}
}
