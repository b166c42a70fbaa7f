/*
 * Builds Unity UI hierarchies from code through chainable Transform extension methods. BuildCanvas
 * creates a root canvas, and BuildRect adds child RectTransforms placed by packed anchor and
 * offset vectors. The Add methods attach images, text, buttons, sliders, toggles, scroll views and
 * layout groups to an existing transform. The Add methods other than AddScroll return the
 * transform they were given, so calls chain; BuildRect returns the new child and AddScroll returns
 * the scroll content. Methods that take a UIStyle create a default one when none is passed.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using SVGImporter;

namespace RalvoVel
{
	/// <summary>
	/// extension methods library
	/// </summary>
	public static class UIExtensions
	{
		/// <summary>
		/// The size of a RectTransform built by these methods, through its Transform.
		/// </summary>
		extension(Transform t)
		{
			// Reads and writes RectTransform.sizeDelta through a plain Transform reference; when
			// the transform is not a RectTransform the as-cast gives null and the access throws a
			// NullReferenceException.
			public Vector2 sizeDelta
			{
				get { return (t as RectTransform).sizeDelta; }
				set { (t as RectTransform).sizeDelta = value; }
			}
		}

		/// <summary>
		/// create a canvas with a eventsystem if none already exist
		/// </summary>
		/// <param name="canvasname">name of the new canvas</param>
		/// <returns>the new canvas</returns>
		public static Transform BuildCanvas(string canvasname = "Canvas")
		{
			GameObject go = new GameObject(canvasname);

			// The search runs before the new object has its Canvas, so the new canvas ends one
			// sortingOrder above the highest one found and draws on top; orders 3 and -5 give 4,
			// and no canvases, or only negative orders, give 1.
			Canvas[] c = UnityEngine.Object.FindObjectsOfType<Canvas>();
			int layer = 0;
			foreach (Canvas e in c)
			{
				layer = Mathf.Max(layer, e.sortingOrder);
			}

			Canvas canvas = go.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			canvas.sortingOrder = layer + 1;
			CanvasScaler cs = go.AddComponent<CanvasScaler>();
			// With ScaleWithScreenSize and a 0.5 match, UI laid out for 800 by 480 is scaled by a
			// blend of the screen's width and height ratios.
			cs.referenceResolution = new Vector2(800, 480);
			cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			cs.matchWidthOrHeight = 0.5f;
			GraphicRaycaster gr = go.AddComponent<GraphicRaycaster>();

			// The check uses only the object name, so an event system on an object with another
			// name is not found and a second one is created.
			if (GameObject.Find("EventSystem") == null)
			{
				GameObject go2 = new GameObject("EventSystem");
				EventSystem es = go2.AddComponent<UnityEngine.EventSystems.EventSystem>();
				StandaloneInputModule sim = go2.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
			}
			return go.transform;
		}

		/// <summary>
		/// Anchors and Offsets are both packed as (left, right, bottom, top): FillRect (0,1,0,1)
		/// with ZeroOffset covers the parent exactly, and Offsets (10,-10,0,0) on stretched anchors
		/// inset the child 10 units on each side.
		/// </summary>
		public static Transform BuildRect(this Transform parent, String name, Vector4 Anchors, Vector4 Offsets = default(Vector4))
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent);

			// Adding a RectTransform replaces the plain Transform, so the go.transform returned
			// below is the RectTransform and callers can cast it with as.
			RectTransform rt = go.AddComponent<RectTransform>();
			//Anchors : left,right,bottom,up : 0 to 1. w is width, z is height
			rt.anchorMax = new Vector2(Anchors.y, Anchors.w);
			rt.anchorMin = new Vector2(Anchors.x, Anchors.z);
			//Offsets : left,right,bottom,up : left<right, bottom<up
			rt.offsetMax = new Vector2(Offsets.y, Offsets.w);
			rt.offsetMin = new Vector2(Offsets.x, Offsets.z);
			return go.transform;
		}

		/// <summary>
		/// Sets the pivot first because the offsetMin and offsetMax setters work from the current
		/// pivot, so this order keeps the edges where Offsets put them. Offsets has no default
		/// here, which keeps calls with two Vector4 arguments on the first overload.
		/// </summary>
		public static Transform BuildRect(this Transform parent, String name, Vector2 pivot, Vector4 Anchors, Vector4 Offsets)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent);
			RectTransform rt = go.AddComponent<RectTransform>();
			rt.pivot = pivot;
			//Anchors : left,right,bottom,up : 0 to 1. w is width, z is height
			rt.anchorMax = new Vector2(Anchors.y, Anchors.w);
			rt.anchorMin = new Vector2(Anchors.x, Anchors.z);
			//Offsets : left,right,bottom,up : left<right, bottom<up
			rt.offsetMax = new Vector2(Offsets.y, Offsets.w);
			rt.offsetMin = new Vector2(Offsets.x, Offsets.z);
			return go.transform;
		}

		/// <summary>
		/// The image always keeps the sprite's aspect ratio; a null sprite draws a plain rectangle
		/// in the given color.
		/// </summary>
		public static Transform AddImage(this Transform t, Color color, Sprite sprite = null, Image.Type type = Image.Type.Simple)
		{
			Image i = t.gameObject.AddComponent<Image>();
			i.color = color;
			i.sprite = sprite;
			i.preserveAspect = true;
			i.type = type;
			return t;
		}

		public static Transform AddImage(this Transform t, Color color, SVGAsset sprite, bool preserveRatio = true, SVGImage.Type type = SVGImage.Type.Simple)
		{
			SVGImage i = t.gameObject.AddComponent<SVGImage>();
			i.color = color;
			i.vectorGraphics = sprite;
			i.preserveAspect = preserveRatio;
			i.type = type;
			return t;
		}

		/// <summary>
		/// The text color comes from the style's HighlightColor, and a null MainFont leaves the
		/// component's own font in place. Auto-sizing lets the size shrink from fontsize down to 1
		/// to fit the rect.
		/// </summary>
		public static Transform AddText(this Transform t, String text, UIStyle style = null)
		{
			if (style == null)
			{
				style = new UIStyle();
			}
			TextMeshProUGUI tmp = t.gameObject.AddComponent<TextMeshProUGUI>();
			tmp.color = style.HighlightColor;
			if (style.MainFont != null)
			{
				tmp.font = style.MainFont;
			}
			tmp.enableAutoSizing = true;
			tmp.fontSizeMin = 1f;
			tmp.fontSizeMax = style.fontsize;
			tmp.fontSize = style.fontsize;
			tmp.alignment = GetAligmentFromTextObject(style.tAnchor);
			// Toggling the object runs its disable and enable callbacks before the text is set,
			// and leaves the object active even if it was inactive before.
			t.gameObject.SetActive(false);
			t.gameObject.SetActive(true);
			tmp.text = text;
			(t as RectTransform).sizeDelta = Vector2.zero;
			return t;
		}

		/// <summary>
		/// Legacy Text version: best fit shrinks from fontSize down to 1, and alignByGeometry
		/// aligns by glyph extents rather than by font metrics. Unlike the TextMeshPro versions, it
		/// leaves sizeDelta unchanged.
		/// </summary>
		public static Transform AddTextLegacy(this Transform t, String text, Color color, Font font, int fontSize, TextAnchor alignment)
		{
			Text tmp = t.gameObject.AddComponent<Text>();
			tmp.color = color;
			tmp.font = font;
			tmp.alignByGeometry = true;
			tmp.resizeTextForBestFit = true;
			tmp.resizeTextMinSize = 1;
			tmp.resizeTextMaxSize = fontSize;
			tmp.fontSize = fontSize;
			tmp.alignment = alignment;
			t.gameObject.SetActive(false);
			t.gameObject.SetActive(true);
			tmp.text = text;
			return t;
		}

		/// <summary>
		/// Explicit-argument form of AddText; the font is assigned even when it is null, whereas
		/// the UIStyle form skips a null font.
		/// </summary>
		public static Transform AddText(this Transform t, String text, Color color, TMP_FontAsset font, int fontSize = 20, TextAnchor anchor = TextAnchor.MiddleCenter)
		{
			TextMeshProUGUI tmp = t.gameObject.AddComponent<TextMeshProUGUI>();
			tmp.color = color;
			tmp.font = font;
			tmp.enableAutoSizing = true;
			tmp.fontSizeMin = 1f;
			tmp.fontSizeMax = fontSize;
			tmp.fontSize = fontSize;
			tmp.alignment = GetAligmentFromTextObject(anchor);
			t.gameObject.SetActive(false);
			t.gameObject.SetActive(true);
			tmp.text = text;
			(t as RectTransform).sizeDelta = Vector2.zero;
			return t;
		}

		/// <summary>
		/// The background image takes the style's BackgroundColor, and a child named Text, inset
		/// 10% on each side, shows the label in HighlightColor.
		/// </summary>
		public static Transform AddButton(this Transform t, String text, UIStyle style = null, UnityAction onClick = null)
		{
			if (style == null)
			{
				style = new UIStyle();
			}
			// The null is cast to Sprite because a bare null would match both the Sprite and the
			// SVGAsset overloads of AddImage.
			t.AddImage(style.BackgroundColor, (Sprite)null);
			Button b = t.gameObject.AddComponent<Button>();
			// A listener is attached only when onClick is given.
			if (onClick != null)
			{
				b.onClick.AddListener(onClick);
			}
			t.BuildRect("Text", UIStyleDefault.Inner_10, UIStyleDefault.ZeroOffset).AddText(text, style);
			return t;
		}

		/// <summary>
		/// Tints the sprite with HighlightColor rather than BackgroundColor and adds no label; type
		/// is passed on to Image.type, for example Sliced or Tiled.
		/// </summary>
		public static Transform AddButton(this Transform t, Sprite image, UIStyle style = null, UnityAction onClick = null, Image.Type type = Image.Type.Simple)
		{
			if (style == null)
			{
				style = new UIStyle();
			}
			t.AddImage(style.HighlightColor, image, type);
			Button b = t.gameObject.AddComponent<Button>();
			if (onClick != null)
			{
				b.onClick.AddListener(onClick);
			}
			return t;
		}

		/// <summary>
		/// A plain button filled with HighlightColor, with no label.
		/// </summary>
		public static Transform AddButton(this Transform t, UIStyle style = null, UnityAction onClick = null)
		{
			if (style == null)
			{
				style = new UIStyle();
			}
			t.AddImage(style.HighlightColor, (Sprite)null);
			Button b = t.gameObject.AddComponent<Button>();
			if (onClick != null)
			{
				b.onClick.AddListener(onClick);
			}
			return t;
		}

		public static Transform AddButton(this Transform t, SVGAsset image, UIStyle style = null, UnityAction onClick = null)
		{
			if (style == null)
			{
				style = new UIStyle();
			}
			t.AddImage(style.HighlightColor, image);
			Button b = t.gameObject.AddComponent<Button>();
			if (onClick != null)
			{
				b.onClick.AddListener(onClick);
			}
			return t;
		}

		/// <summary>
		/// Adds only the Button and its listener, with no image.
		/// </summary>
		public static Transform AddButton(this Transform t, UnityAction onClick = null)
		{
			Button b = t.gameObject.AddComponent<Button>();
			if (onClick != null)
			{
				b.onClick.AddListener(onClick);
			}
			return t;
		}

		public static Transform AddButton(this Transform t, bool isInteractable, UnityAction onClick = null)
		{
			Button b = t.gameObject.AddComponent<Button>();
			b.interactable = isInteractable;
			if (onClick != null)
			{
				b.onClick.AddListener(onClick);
			}
			return t;
		}

		/// <summary>
		/// colors replaces the whole ColorBlock of state tints at once.
		/// </summary>
		public static Transform AddButton(this Transform t, bool isInteractable, ColorBlock colors, UnityAction onClick = null)
		{
			Button b = t.gameObject.AddComponent<Button>();
			b.interactable = isInteractable;
			b.colors = colors;
			if (onClick != null)
			{
				b.onClick.AddListener(onClick);
			}
			return t;
		}

		/// <summary>
		/// Builds a full-size Background child, a Fill child whose anchors the Slider drives from
		/// its value, and an optional Handle, colored with the style's background, foreground and
		/// highlight colors.
		/// </summary>
		public static Transform AddSlider(this Transform t, float minValue = 0, float maxValue = 1f, float value = 0f, Boolean hasHandle = true, UIStyle style = null, UnityAction<float> onValueChanged = null)
		{
			if (style == null)
			{
				style = new UIStyle();
			}
			// The background is created first, so as the first child it draws beneath Fill and
			// Handle.
			t.BuildRect("Background", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset)
				.AddImage(style.BackgroundColor, (Sprite)null);
			Slider s = t.gameObject.AddComponent<Slider>();
			RectTransform fillrt = t.BuildRect("Fill", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset) as RectTransform;
			fillrt.AddImage(style.ForegroundColor, (Sprite)null);
			s.fillRect = fillrt;

			if (hasHandle)
			{
				// Handle anchors (0,0,0,1) pin it to the left edge at full height, and offsets
				// (-17.5,17.5,-5,5) make it 35 units wide and 5 units taller at top and bottom;
				// the Slider then moves its x anchors to follow the value.
				RectTransform handlert = t.BuildRect("Handle", new Vector4(0, 0, 0, 1), new Vector4(-17.5f, 17.5f, -5f, 5f)).AddImage(style.HighlightColor, (Sprite)null) as RectTransform;
				s.handleRect = handlert;
			}
			s.transition = Selectable.Transition.None;
			// The range is set before the value because Slider clamps the value to its current
			// range; with maxValue 10 and value 5, setting the value first would clamp it to the
			// default maximum of 1.
			s.minValue = minValue;
			s.maxValue = maxValue;
			s.value = value;
			// The listener is added after the initial value is set, so that value does not call
			// it.
			if (onValueChanged != null)
			{
				s.onValueChanged.AddListener(onValueChanged);
			}
			return t;
		}

		public static Transform AddCheckbox(this Transform t, Boolean isOn = false, UIStyle style = null, UnityAction<Boolean> onValueChanged = null)
		{
			if (style == null)
			{
				style = new UIStyle();
			}
			// Handle is nested inside Background, both at full size, and its Image becomes the
			// Toggle graphic that is shown when on and hidden when off.
			Transform handle = t.BuildRect("Background", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset)
										.AddImage(style.BackgroundColor, (Sprite)null)
										.BuildRect("Handle", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset)
										.AddImage(style.HighlightColor, (Sprite)null);
			Toggle tog = t.gameObject.AddComponent<Toggle>();
			tog.graphic = handle.gameObject.GetComponent<Image>();
			// isOn is set before the listener is added, so the starting state does not fire
			// onValueChanged.
			tog.isOn = isOn;
			tog.transition = Selectable.Transition.None;
			if (onValueChanged != null)
			{
				tog.onValueChanged.AddListener(onValueChanged);
			}
			return t;
		}

		/// <summary>
		/// Returns the Content transform, not t, so callers add children to the returned object.
		/// </summary>
		public static Transform AddScroll(this Transform t, float contentsize, Boolean vscroll = true, Boolean hscroll = true, UIStyle style = null)
		{
			if (style == null)
			{
				style = new UIStyle();
			}
			ScrollRect sr = t.gameObject.AddComponent<ScrollRect>();
			Transform viewport = t.BuildRect("Viewport", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset);
			viewport.AddImage(style.BackgroundColor, (Sprite)null);
			// The viewport image only defines the mask area; with showMaskGraphic false it is not
			// drawn.
			viewport.gameObject.AddComponent<Mask>().showMaskGraphic = false;
			// Content anchors (0,1,1,1) stretch it along the viewport's top edge; offsets
			// (10,-10,0,contentsize) inset it 10 units left and right and make it contentsize
			// units tall.
			Transform content = viewport.BuildRect("Content", new Vector4(0, 1, 1, 1), new Vector4(10, -10, 0, contentsize));

			// The scrollbars are children of t, not of the viewport, so the mask does not clip
			// them; VScroll is 35 units wide, centred on the right edge at full height, and
			// HScroll is 35 units tall, centred on the bottom edge.
			Transform vscrollt = t.BuildRect("VScroll", new Vector4(1f, 1f, 0f, 1f), new Vector4(-17.5f, 17.5f, 0f, 0f));
			vscrollt.AddImage(style.ForegroundColor, (Sprite)null);
			Scrollbar vscrolls = vscrollt.gameObject.AddComponent<Scrollbar>();
			vscrolls.direction = Scrollbar.Direction.BottomToTop;
			vscrolls.transition = Selectable.Transition.None;
			Transform vscrollhandle = vscrollt.BuildRect("Handle", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset);
			vscrollhandle.AddImage(style.ForegroundColor, (Sprite)null);
			vscrolls.handleRect = vscrollhandle as RectTransform;

			Transform hscrollt = t.BuildRect("HScroll", new Vector4(0, 1, 0, 0), new Vector4(0f, 0f, -17.5f, 17.5f));
			hscrollt.AddImage(style.ForegroundColor, (Sprite)null);
			Scrollbar hscrolls = hscrollt.gameObject.AddComponent<Scrollbar>();
			hscrolls.direction = Scrollbar.Direction.LeftToRight;
			hscrolls.transition = Selectable.Transition.None;
			Transform hscrollhandle = hscrollt.BuildRect("Handle", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset);
			hscrollhandle.AddImage(style.ForegroundColor, (Sprite)null);
			hscrolls.handleRect = hscrollhandle as RectTransform;

			sr.content = content as RectTransform;
			sr.verticalScrollbar = vscrolls;
			sr.horizontalScrollbar = hscrolls;
			sr.viewport = viewport as RectTransform;
			// With AutoHideAndExpandViewport, a bar hides when the content fits and the viewport
			// grows into its space. Both bars are built whatever vscroll and hscroll are; those
			// flags only enable scrolling in each direction.
			sr.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
			sr.horizontalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
			sr.vertical = vscroll;
			sr.horizontal = hscroll;

			// A value of 1 puts the vertical bar at its top end (BottomToTop) and the horizontal
			// bar at its right end (LeftToRight).
			vscrolls.value = 1f;
			hscrolls.value = 1f;

			return content;
		}

		/// <summary>
		/// -1 means leave the value unset; the test x + 1 &gt; Epsilon passes only above -1, so -1
		/// gives 0 and is skipped, 0 gives 1 and is applied, and values below -1 are skipped.
		/// </summary>
		public static Transform AddLayoutElement(this Transform t, float minw = -1, float minHeight = -1, float prew = -1, float preh = -1, float flexw = -1, float flexh = -1)
		{
			LayoutElement l = t.gameObject.AddComponent<LayoutElement>();
			if (minw + 1 > Mathf.Epsilon)
			{
				l.minWidth = minw;
			}
			if (minHeight + 1 > Mathf.Epsilon)
			{
				l.minHeight = minHeight;
			}
			if (prew + 1 > Mathf.Epsilon)
			{
				l.preferredWidth = prew;
			}
			if (preh + 1 > Mathf.Epsilon)
			{
				l.preferredHeight = preh;
			}
			if (flexw + 1 > Mathf.Epsilon)
			{
				l.flexibleWidth = flexw;
			}
			if (flexh + 1 > Mathf.Epsilon)
			{
				l.flexibleHeight = flexh;
			}
			return t;
		}

		/// <summary>
		/// offset pads all four sides equally, and space is the gap between children.
		/// </summary>
		public static Transform AddHLayout(this Transform t, int space, int offset, bool expandw = true, bool expandh = true, TextAnchor alignement = TextAnchor.MiddleCenter)
		{
			HorizontalLayoutGroup layout = t.gameObject.AddComponent<HorizontalLayoutGroup>();
			layout.spacing = space;
			layout.childForceExpandWidth = expandw;
			layout.childForceExpandHeight = expandh;
			layout.childAlignment = alignement;
			layout.padding = new RectOffset(offset, offset, offset, offset);
			return t;
		}

		/// <summary>
		/// Same as above, with per-side padding taken from the given RectOffset.
		/// </summary>
		public static Transform AddHLayout(this Transform t, int space, RectOffset offset, bool expandw = true, bool expandh = true, TextAnchor alignement = TextAnchor.MiddleCenter)
		{
			HorizontalLayoutGroup layout = t.gameObject.AddComponent<HorizontalLayoutGroup>();
			layout.spacing = space;
			layout.childForceExpandWidth = expandw;
			layout.childForceExpandHeight = expandh;
			layout.childAlignment = alignement;
			layout.padding = offset;
			return t;
		}

		public static Transform AddVLayout(this Transform t, int space, int offset, bool expandw = true, bool expandh = true, TextAnchor alignement = TextAnchor.MiddleCenter)
		{
			VerticalLayoutGroup layout = t.gameObject.AddComponent<VerticalLayoutGroup>();
			layout.spacing = space;
			layout.childForceExpandWidth = expandw;
			layout.childForceExpandHeight = expandh;
			layout.childAlignment = alignement;
			layout.padding = new RectOffset(offset, offset, offset, offset);
			return t;
		}

		public static Transform AddVLayout(this Transform t, int space, RectOffset offset, bool expandw = true, bool expandh = true, TextAnchor alignement = TextAnchor.MiddleCenter)
		{
			VerticalLayoutGroup layout = t.gameObject.AddComponent<VerticalLayoutGroup>();
			layout.spacing = space;
			layout.childForceExpandWidth = expandw;
			layout.childForceExpandHeight = expandh;
			layout.childAlignment = alignement;
			layout.padding = offset;
			return t;
		}

		/// <summary>
		/// convert a vertical wrap mode into a TextOverflowMode for TMPro
		/// </summary>
		private static TextOverflowModes GetOverflowMode(VerticalWrapMode verticalOverflow)
		{
			// Only Truncate maps to Truncate; every other wrap mode gives Overflow.
			if (verticalOverflow == VerticalWrapMode.Truncate)
			{
				return TextOverflowModes.Truncate;
			}
			return TextOverflowModes.Overflow;
		}

		/// <summary>
		/// Maps each of the nine TextAnchor positions to the TMP option at the same place, with the
		/// middle row going to the Midline options; the default branch is reached only by values
		/// outside the nine named anchors.
		/// </summary>
		private static TextAlignmentOptions GetAligmentFromTextObject(TextAnchor alignment)
		{
			switch (alignment)
			{
				case TextAnchor.LowerCenter:
					return TextAlignmentOptions.Bottom;
				case TextAnchor.LowerLeft:
					return TextAlignmentOptions.BottomLeft;
				case TextAnchor.LowerRight:
					return TextAlignmentOptions.BottomRight;
				case TextAnchor.MiddleCenter:
					return TextAlignmentOptions.Midline;
				case TextAnchor.MiddleLeft:
					return TextAlignmentOptions.MidlineLeft;
				case TextAnchor.MiddleRight:
					return TextAlignmentOptions.MidlineRight;
				case TextAnchor.UpperCenter:
					return TextAlignmentOptions.Top;
				case TextAnchor.UpperLeft:
					return TextAlignmentOptions.TopLeft;
				case TextAnchor.UpperRight:
					return TextAlignmentOptions.TopRight;
				default:
					return TextAlignmentOptions.Center;
			}
		}
	}
}
