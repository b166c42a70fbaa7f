/*
 * Holds the shared colors and layout vectors for the UI builders, plus a mutable style object that
 * is passed to them. UIStyle's defaults equal UIStyleDefault's Black background, MainBack
 * foreground and White highlight. The UIStyleTools setters change a style in place and return it
 * so calls chain. Clone makes an independent copy first, so a shared style is not altered for
 * everyone who holds it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RalvoVel
{
	/// <summary>
	/// all default style for the UI
	/// </summary>
	public static class UIStyleDefault
	{
		public static Color Black = new Color(0, 0, 0, 1);
		public static Color BlackBack = new Color(0, 0, 0, 0.5f);
		public static Color WhiteBack = new Color(1, 1, 1, 0.5f);
		public static Color White = new Color(1, 1, 1, 1);
		/// <summary>
		/// Main is an opaque yellow, and MainBack is the same color at alpha 150/255, about 0.59.
		/// </summary>
		public static Color Main = new Color(250.0f / 255.0f, 220.0f / 255.0f, 20.0f / 255.0f, 1.0f);
		public static Color MainBack = new Color(250.0f / 255.0f, 220.0f / 255.0f, 20.0f / 255.0f, 150.0f / 255.0f);

		/// <summary>
		/// These vectors use the BuildRect packing (left, right, bottom, top); Inner_N anchors
		/// leave an N% margin on each side, so Inner_20 keeps the middle 60%.
		/// </summary>
		public static Vector4 ZeroOffset = new Vector4(0, 0, 0, 0);
		public static Vector4 FillRect = new Vector4(0, 1, 0, 1);
		public static Vector4 Inner_10 = new Vector4(0.1f, 0.9f, 0.1f, 0.9f);
		public static Vector4 Inner_20 = new Vector4(0.2f, 0.8f, 0.2f, 0.8f);
		public static Vector4 Inner_30 = new Vector4(0.3f, 0.7f, 0.3f, 0.7f);
	}

	/// <summary>
	/// simple class to contain style info (font color background color etc...)
	/// </summary>
	public class UIStyle
	{
		public Color BackgroundColor = new Color(0, 0, 0, 1);
		public Color ForegroundColor = new Color(250.0f / 255.0f, 220.0f / 255.0f, 20.0f / 255.0f, 150.0f / 255.0f);
		public Color HighlightColor = new Color(1, 1, 1, 1);
		public TMP_FontAsset MainFont = null;
		/// <summary>
		/// fontsize is the largest size; auto-sizing text may shrink below it, down to 1.
		/// </summary>
		public int fontsize = 14;
		public TextAnchor tAnchor = TextAnchor.MiddleCenter;
	}

	/// <summary>
	/// modifiers for UIStyle
	/// </summary>
	public static class UIStyleTools
	{
		public static UIStyle Clone(this UIStyle style)
		{
			// Copies all six fields; the font asset is shared by reference, not duplicated.
			UIStyle s = new UIStyle();
			s.BackgroundColor = style.BackgroundColor;
			s.ForegroundColor = style.ForegroundColor;
			s.HighlightColor = style.HighlightColor;
			s.MainFont = style.MainFont;
			s.fontsize = style.fontsize;
			s.tAnchor = style.tAnchor;
			return s;
		}

		public static UIStyle SetBackColor(this UIStyle style, Color back)
		{
			style.BackgroundColor = back;
			return style;
		}

		public static UIStyle SetFrontColor(this UIStyle style, Color front)
		{
			style.ForegroundColor = front;
			return style;
		}

		public static UIStyle SetHighlightColor(this UIStyle style, Color high)
		{
			style.HighlightColor = high;
			return style;
		}

		public static UIStyle SetFont(this UIStyle style, TMP_FontAsset font)
		{
			style.MainFont = font;
			return style;
		}

		public static UIStyle SetFontSize(this UIStyle style, int size)
		{
			style.fontsize = size;
			return style;
		}

		public static UIStyle SetAlignement(this UIStyle style, TextAnchor alignement)
		{
			style.tAnchor = alignement;
			return style;
		}
	}
}
