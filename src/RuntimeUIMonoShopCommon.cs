/*
 * Abstract base for shop screens that builds its UGUI hierarchy in code by chaining BuildRect,
 * AddImage, AddText and layout calls, then keeps the created texts, buttons and images in fields
 * or in Slot and Tab holders. The builders only create objects and store references; the
 * FillTopRow, FillInfo, FillStats and FillAttachments methods later write current data into those
 * references, so builders must run before fills. Player choices made in the scroll lists or
 * through the plus buttons update PlayerBinaryDataManager, save it and call the subclass's
 * FillData so the screen redraws from the new state. Several fill methods skip their work when
 * references are null, which lets screens build only part of the layout.
 */
using System;
using System.Collections.Generic;
using RalvoVel;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using TMPro;

/// <summary>
/// Subclasses build their own layout from these helpers and put all data refresh in FillData, which
/// list clicks and item purchases call back into.
/// </summary>
public abstract class RuntimeUIMonoShopCommon : RuntimeMonoUI
{
	#region Fields

	/// <summary>
	/// Field initializers run when an instance is constructed, so the RuntimeUIManager singleton
	/// must already exist then; Color is a struct, so these colors are copies taken at that moment
	/// and later changes on the manager are not seen here.
	/// </summary>
	protected Color MainYellow = Singleton<RuntimeUIManager>.GetInstance().MainYellow;
	protected Color Green = Singleton<RuntimeUIManager>.GetInstance().Green;
	protected TMP_FontAsset DefaultFont = Singleton<RuntimeUIManager>.GetInstance().DefaultFont;
	protected Font DefaultFontLegacy = Singleton<RuntimeUIManager>.GetInstance().DefaultFontLegacy;
	
	protected SVGAsset Coins = Singleton<RuntimeUIManager>.GetInstance().Coins;
	protected SVGAsset Video = Singleton<RuntimeUIManager>.GetInstance().Video;
	protected SVGAsset Grenade = Singleton<RuntimeUIManager>.GetInstance().Grenade;
	protected SVGAsset Medkit = Singleton<RuntimeUIManager>.GetInstance().Medkit;
	protected SVGAsset MedkitBox = Singleton<RuntimeUIManager>.GetInstance().MedkitBox;
	protected SVGAsset ArrowSprite = Singleton<RuntimeUIManager>.GetInstance().ArrowSprite;
	protected SVGAsset SvgButton = Singleton<RuntimeUIManager>.GetInstance().SvgButton;
	protected SVGAsset SvgCheckmark = Singleton<RuntimeUIManager>.GetInstance().SvgCheckmark;
	protected SVGAsset SvgBorder = Singleton<RuntimeUIManager>.GetInstance().SvgBorder;
	protected SVGAsset SvgTabActive = Singleton<RuntimeUIManager>.GetInstance().SvgTabActive;
	protected SVGAsset SvgTabFilled = Singleton<RuntimeUIManager>.GetInstance().SvgTabFilled;
	protected SVGAsset SvgFill = Singleton<RuntimeUIManager>.GetInstance().SvgFill;
	
	protected Sprite CoinsSprite = Singleton<RuntimeUIManager>.GetInstance().CoinsSprite;
	
	protected Sprite ShopGLauncher = Singleton<RuntimeUIManager>.GetInstance().ShopGLauncher;
	protected Sprite ShopLaser = Singleton<RuntimeUIManager>.GetInstance().ShopLaser;
	protected Sprite ShopSilencer = Singleton<RuntimeUIManager>.GetInstance().ShopSilencer;
	protected Sprite ShopCP70301 = Singleton<RuntimeUIManager>.GetInstance().ShopCP70301;
	protected Sprite ShopCP2ST = Singleton<RuntimeUIManager>.GetInstance().ShopCP2ST;
	protected Sprite ShopACOG = Singleton<RuntimeUIManager>.GetInstance().ShopACOG;
	
	/// <summary>
	/// Reloaded from the shop after each weapon selection in a Left or Right list, so subclasses
	/// reading it in FillData see the saved choice.
	/// </summary>
	protected List<StoreItem> AllItems;

	/// <summary>
	/// Each of these three holds the highlighted row of one list type, so the next click in that
	/// list can clear the old highlight and re-enable its button.
	/// </summary>
	protected Transform ActiveItemDown;
	protected Transform ActiveItemLeft;
	protected Transform ActiveItemRight;

	/// <summary>
	/// Stays null when the player services were not connected during BuildTopRow, which is why
	/// FillTopRow checks it before use.
	/// </summary>
	protected UnityEngine.UI.Button PlusBalance;
	protected UnityEngine.UI.Button PlusGrenade;
	protected UnityEngine.UI.Button PlusMedkit;

	/// <summary>
	/// Filled by FillTopRow; BalanceValue is also only set when connected at build time.
	/// </summary>
	protected TextMeshProUGUI BalanceValue;
	protected TextMeshProUGUI GrenadesValue;
	protected TextMeshProUGUI MedkitsValue;

	#endregion

	#region Main Calls

	/// <summary>
	/// Called after a list item is picked and after grenades or medkits are granted, so it must be
	/// able to run repeatedly on an already built screen.
	/// </summary>
	protected abstract void FillData();

	#endregion

	#region Builders

	/// <summary>
	/// Builds the header band across the top 10% of the canvas: three dark background panels, a
	/// back button, an optional coin balance, grenade and medkit counters with plus buttons, two
	/// yellow dividers and the title tab. Anchor rectangles here read as (xMin, xMax, yMin, yMax),
	/// so for example Back2 covers 65% to 80% of the row width.
	/// </summary>
	protected void BuildTopRow(Transform canvas, string title, System.Action onExit)
	{
		// Black at alpha 100/255, about 39% opacity, shared by the three background panels.
		var _backgroundColor = new Color(0, 0, 0, 100f / 255f);
		var TopRow = canvas.BuildRect("TopRow", new Vector4(0.0f, 1.0f, 0.9f, 1.0f), UIStyleDefault.ZeroOffset);

		var TopRowBack1 = TopRow.BuildRect("Back1", new Vector4(0.0f, 0.65f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset).AddImage(_backgroundColor, null, Image.Type.Sliced);
		var TopRowBack2 = TopRow.BuildRect("Back2", new Vector4(0.65f, 0.8f, 0.0f, 1.0f), new Vector4(3, -3, 0, 0)).AddImage(_backgroundColor, null, Image.Type.Sliced);
		var TopRowBack3 = TopRow.BuildRect("Back3", new Vector4(0.8f, 1f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset).AddImage(_backgroundColor, null, Image.Type.Sliced);

		var ExitButton = TopRow.BuildRect("ExitButton", new Vector4(0.0f, 0.15f, 0.0f, 1.0f), new Vector4(10, 0, 7, -7)).AddImage(MainYellow, SvgButton, false, SVGImage.Type.Sliced).AddLayoutElement(100, 38, 100, 38, 0, 0).AddButton(() =>
		{
			// The callback is optional; a null onExit leaves the back button with no effect.
			if (onExit != null)
				onExit();
		});

		var ExitButtonText = ExitButton.BuildRect("Text",UIStyleDefault.FillRect,UIStyleDefault.ZeroOffset).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Back>"), new Color(0, 0, 0, 255/255f), DefaultFont);
		
		// The balance widget is built only while the player services report a connection, leaving
		// PlusBalance and BalanceValue null otherwise.
		if (Singleton<Dispather>.GetInstance().PlayerServices.ConnectedNow)
		{
			var BalanceTogbutton = TopRow.BuildRect("Balance", new Vector4(0.3875f, 0.6125f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset).AddImage(new Color(0, 0, 0, 0)).AddHLayout(10, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.MiddleCenter);

			var BalanceCoinImage = BalanceTogbutton.BuildRect("BalanceCoinImage", new Vector4(0f, 0f, 1f, 1f), new Vector4(9, 39, -39, -9)).AddImage(MainYellow, Coins, true, SVGImage.Type.Simple).AddLayoutElement(30, 30, 30, 30, 0, 0);
			// The initial number is overwritten by FillTopRow with the shop balance.
			var BalanceText = BalanceTogbutton.BuildRect("BalanceText", new Vector4(0f, 0f, 1f, 1f), new Vector4(49, 39+92, -39, -9)).AddText("100500", new Color(1, 1, 1, 255/255f), DefaultFont).AddLayoutElement(-1, 30, -1, -1, -1, -1);
			
			// References to the TextMeshProUGUI components are kept so FillTopRow can change the
			// text without searching the hierarchy.
			BalanceValue = BalanceText.GetComponent<TextMeshProUGUI>();

			PlusBalance = BuildPlusButton(BalanceTogbutton, new Vector4(0, 0f, 1f, 1f), new Vector4(-80, 0, -10, 10));
		}

		var GrenadesButton = TopRow.BuildRect("GrenadesButton", new Vector4(0.65f, 0.8f, 0.0f, 1.0f), new Vector4(5, -5, 5, -5)).AddImage(new Color(0, 0, 0, 0), null, Image.Type.Sliced);

		var GrenadesButtonText = GrenadesButton.BuildRect("GrenadesButtonText", new Vector4(0.33f, 0.66f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset).AddText("5" + "\u0003", new Color(1, 1, 1, 255/255f), DefaultFont,anchor:TextAnchor.MiddleLeft);

		GrenadesValue = GrenadesButtonText.GetComponent<TextMeshProUGUI>();

		var grenadesButtonImage = GrenadesButton.BuildRect("GrenadesButtonImage", new Vector4(0.0f, 0.3f, 0.0f, 1.0f),  new Vector4(5, -5, 5, -5)).AddImage(MainYellow, Grenade, true, SVGImage.Type.Simple);

		// The anchor (0.825, 0.825, 0.5, 0.5) is a single point near the right side of the
		// counter, vertically centred, and BuildPlusButton sizes the button around it.
		PlusGrenade = BuildPlusButton(GrenadesButton, new Vector4(0.825f, 0.825f, 0.5f, 0.5f), new Vector4(-80, 0, -10, 10));
		
		var MedkitgButton = TopRow.BuildRect("MedkitButton", new Vector4(0.8f, 0.95f, 0.0f, 1.0f), new Vector4(5, -5, 5, -5)).AddImage(new Color(0, 0, 0, 0), null, Image.Type.Sliced);

		var MedkitgButtonText = MedkitgButton.BuildRect("MedkitButtonText", new Vector4(0.33f, 0.66f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset).AddText("5" + "\u0003", new Color(1, 1, 1, 255/255f), DefaultFont,anchor:TextAnchor.MiddleLeft);

		MedkitsValue = MedkitgButtonText.GetComponent<TextMeshProUGUI>();

		var medkitButtonImage = MedkitgButton.BuildRect("MedkitButtonImage", new Vector4(0.0f, 0.3f, 0.0f, 1.0f),  new Vector4(3, -3, 3, -3)).AddImage(MainYellow, MedkitBox, true, SVGImage.Type.Simple);

		PlusMedkit = BuildPlusButton(MedkitgButton, new Vector4(0.825f, 0.825f, 0.5f, 0.5f), new Vector4(-80, 0, -10, 10));

		var TopDivider2 = TopRow.BuildRect("TopDivider2", new Vector2(0.5f, 0.0f), new Vector4(0.375f, 1.0f, 0.0f, 0.0f), new Vector4(0, 0, 0, 1)).AddImage(MainYellow, SvgFill, false, SVGImage.Type.Simple);

		var TopDivider1 = TopRow.BuildRect("TopDivider1", new Vector2(0.5f, 0.0f), new Vector4(0.0f, 0.175f, 0.0f, 0.0f), new Vector4(0, 0, 0, 1)).AddImage(MainYellow, SvgFill, false, SVGImage.Type.Simple);

		// BuildTab needs an out target; the returned Tab is not kept here.
		Tab titleTab;
		BuildTab(TopRow, new Vector4(0.175f, 0.375f, 0.0f, 1.0f), new Vector4(0, 0, 0, -5), title, SvgTabActive, out titleTab);
	}

	/// <summary>
	/// Creates a tab with a title text and a button image over it, and returns the text, button and
	/// image through newTab so callers can restyle or wire the tab later. The button is created
	/// with an empty handler, so any click behaviour must be added by the caller through
	/// newTab.button.
	/// </summary>
	protected void BuildTab(Transform parent, Vector4 rect, Vector4 offset, string text, SVGAsset image, out Tab newTab)
	{
		newTab = new Tab();

		var Tab = parent.BuildRect("Tab", rect, offset).AddLayoutElement(180, 30, -1, -1, -1, -1);
		var TabTitle = Tab.BuildRect("Title", UIStyleDefault.Inner_10, UIStyleDefault.ZeroOffset).AddText(text, MainYellow, DefaultFont, 17);
		newTab.title = TabTitle.gameObject.GetComponent<TextMeshProUGUI>();

		var TabTitleImage = Tab.BuildRect("TitleImage", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset).AddImage(MainYellow, image, false, SVGImage.Type.Sliced).AddButton(() =>
		{
		});
		newTab.back = TabTitleImage.gameObject.GetComponent<SVGImage>();
		newTab.button = TabTitleImage.gameObject.GetComponent<UnityEngine.UI.Button>();

	}

	/// <summary>
	/// Builds a 28 by 28 square with a green border and an inner icon, plus a transparent child
	/// "Button" that receives clicks. FillTopRow hides the whole widget through the returned
	/// button's parent, which is the "PlusButton" rect created here.
	/// </summary>
	protected UnityEngine.UI.Button BuildPlusButton(Transform parent, Vector4 rect, Vector4 offset)
	{
		var r = 28;

		// r / 2 is integer division, so the square spans -14 to 14 around the anchor point.
		var Plus = parent.BuildRect("PlusButton", rect, new Vector4(-r / 2, r / 2, -r / 2, r / 2)).AddLayoutElement(r, r, r, r, 0, 0);
		var balanceSqBack = Plus.BuildRect("Back", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset).AddImage(Green, SvgBorder, false, SVGImage.Type.Sliced);
		// The icon inside the plus square is drawn from the Medkit vector asset tinted green.
		var balancePlusImage = Plus.BuildRect("PlusButtonImage", UIStyleDefault.FillRect, new Vector4(8, -8, 8, -8)).AddImage(Green, Medkit, true, SVGImage.Type.Simple);

		// The offset argument sets only the click area of this child, so callers can make it
		// larger or smaller than the visible square.
		var BalancePlusButton = Plus.BuildRect("Button", UIStyleDefault.FillRect, offset).AddImage(Color.clear).gameObject.AddComponent<UnityEngine.UI.Button>();
		return BalancePlusButton;
	}

	/// <summary>
	/// Creates a fresh list of items for one side of the screen, first destroying a previously
	/// built list passed as rebuild. Left and Right give a vertical list and Down a horizontal one;
	/// a type outside these three returns null.
	/// </summary>
	protected Transform BuildScroollView(Transform parent, Vector4 rect, ScrollBarType type, List<StoreItem> items, Slot CurrentSlot, Transform rebuild = null)
	{
		if (rebuild != null)
		{
			// Object.Destroy takes effect at the end of the frame, so the old list still exists
			// while the new one is being built beside it.
			UnityEngine.Object.Destroy(rebuild.gameObject);
		}
		switch (type)
		{
			case ScrollBarType.Left:
			case ScrollBarType.Right:
				return BuildVerticalScrollView(parent, rect, type, items, CurrentSlot);				
			case ScrollBarType.Down:
				return BuildHorizontalScrollView(parent, rect, type, items, CurrentSlot);
		}

		return null;

	}
	
		/// <summary>
		/// Builds a horizontal ScrollRect with a dark frame, a masked viewport, a content row laid
		/// out by a horizontal layout group and a yellow scrollbar along the bottom.
		/// </summary>
		protected Transform BuildHorizontalScrollView(Transform parent, Vector4 rect, ScrollBarType type, List<StoreItem> items, Slot CurrentSlot)
	{
		var scrollView = parent.BuildRect("ScrollView", rect, UIStyleDefault.ZeroOffset).AddImage(new Color(13f/255f, 13f/255f, 13f/255f, 1f));
		var scrollViewport = scrollView.BuildRect("Viewport", UIStyleDefault.FillRect, new Vector4(0, 2, 0, 0)).AddImage(new Color(1, 1, 1, 1));
		var scrollContent = scrollViewport.BuildRect("Content", new Vector2(0, 1f), new Vector4(0, 0, 0, 1f), new Vector4(0, 0, -1000, 0)).AddHLayout(0, new RectOffset(0, 0, 0, 0), false, true, TextAnchor.UpperLeft);

		// Rows are ordered equipped first, then bought but not equipped, then not bought; an item
		// that is not bought but marked equipped matches none of the three filters and gets no
		// row.
		List<StoreItem> equippedItems = items.FindAll((item) => { return item.isBuyed && item.isEquiped; });

		List<StoreItem> availableItems = items.FindAll((item) => { return item.isBuyed && !item.isEquiped; });

		List<StoreItem> nonavailableItems = items.FindAll((item) => { return !item.isBuyed && !item.isEquiped; });

		// Counts the rows added so the content width can be computed afterwards.
		int i = 0;
		foreach (var item in equippedItems)
		{
			AddScrollListItem(scrollContent, item, type, CurrentSlot);
			i++;
		}

		foreach (var item in availableItems)
		{
			AddScrollListItem(scrollContent, item, type, CurrentSlot);
			i++;
		}

		foreach (var item in nonavailableItems)
		{
			AddScrollListItem(scrollContent, item, type, CurrentSlot);
			i++;
		}
		
		// Each row is 129 units wide, and the content is never narrower than the screen; for
		// example 10 rows give max(1290, Screen.width), which is the screen width on a 1920 pixel
		// display.
		scrollContent.sizeDelta = new Vector2(Mathf.Max(129 * i, Screen.width), 0);

		var scrollbarHorizontal = scrollView.BuildRect("Scrollbar", new Vector2(0.0f, 0f), new Vector4(0f, 1f, 0f, 0f), new Vector4(0, 0, 0, 1f)).AddImage(new Color(250f/255f, 220f/255f, 20f/255f, 150/255f), SvgFill, false, SVGImage.Type.Simple);
		var scrollbarHorizontalHandle = scrollbarHorizontal.BuildRect("Handle", new Vector4(0f, 1f, 0.568f, 1f), UIStyleDefault.ZeroOffset).AddImage(new Color(250f/255f, 220f/255f, 20f/255f, 255/255f), SvgFill, false, SVGImage.Type.Simple);

		// The mask uses the white viewport image only as a clipping shape; showMaskGraphic false
		// keeps it from being drawn.
		scrollViewport.gameObject.AddComponent<UnityEngine.UI.Mask>().showMaskGraphic = false;	

		var scrollbarHorizontalHandleScrollbarComponent  = scrollbarHorizontal.gameObject.AddComponent<UnityEngine.UI.Scrollbar>();
		scrollbarHorizontalHandleScrollbarComponent.handleRect = scrollbarHorizontalHandle as RectTransform;
		scrollbarHorizontalHandleScrollbarComponent.direction = UnityEngine.UI.Scrollbar.Direction.LeftToRight;
				
		var scrollViewComponent = scrollView.gameObject.AddComponent<ScrollRect>();
		scrollViewComponent.content = scrollContent as RectTransform;
		scrollViewComponent.horizontal = true;
		scrollViewComponent.vertical = false;
		scrollViewComponent.movementType = ScrollRect.MovementType.Elastic;
		scrollViewComponent.inertia = true;
		scrollViewComponent.decelerationRate = 0.135f;
		scrollViewComponent.scrollSensitivity = 1f;
		scrollViewComponent.viewport = scrollViewport as RectTransform;
		scrollViewComponent.verticalScrollbar = null;
		scrollViewComponent.horizontalScrollbar = scrollbarHorizontalHandleScrollbarComponent;
		// With AutoHideAndExpandViewport the scrollbar hides when the content fits inside the
		// viewport.
		scrollViewComponent.horizontalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
		scrollViewComponent.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
		scrollViewComponent.horizontalScrollbarSpacing = 0;
		scrollViewComponent.verticalScrollbarSpacing = 0;

		// Forces unit scale so the list is not shrunk or stretched by whatever scale the new
		// object was created with.
		scrollView.localScale = Vector3.one;

		return scrollView;
	}
	
	/// <summary>
	/// Builds a vertical ScrollRect that lists only bought items, equipped ones first, with a
	/// scrollbar on the side chosen by type.
	/// </summary>
	protected Transform BuildVerticalScrollView(Transform parent, Vector4 rect, ScrollBarType type, List<StoreItem> items, Slot CurrentSlot)
	{
		var scrollView = parent.BuildRect("ScrollView", new Vector2(0, 1), rect, UIStyleDefault.ZeroOffset).AddImage(new Color(13f/255f, 13f/255f, 13f/255f, 1f));
		var scrollViewport = scrollView.BuildRect("Viewport", new Vector2(0, 1), UIStyleDefault.FillRect, new Vector4(0, 2, 0, 0)).AddImage(new Color(1, 1, 1, 1));
		var scrollContent = scrollViewport.BuildRect("Content", new Vector2(0, 1f), new Vector4(0, 1, 1, 1), new Vector4(0, 0, -1000, 0)).AddVLayout(0, new RectOffset(0, 0, 0, 0), true, false, TextAnchor.UpperLeft);

		List<StoreItem> equippedItems = items.FindAll((item) => { return item.isBuyed && item.isEquiped; });

		List<StoreItem> availableItems = items.FindAll((item) => { return item.isBuyed && !item.isEquiped; });
		
		int i = 0;
		foreach (var item in equippedItems)
		{
			AddScrollListItem(scrollContent, item, type, CurrentSlot);
			i++;
		}

		foreach (var item in availableItems)
		{
			AddScrollListItem(scrollContent, item, type, CurrentSlot);
			i++;
		}
		
		// Each row is 64 units high and the content is never shorter than the screen; for example
		// 20 rows give max(1280, Screen.height).
		scrollContent.sizeDelta = new Vector2(0,Mathf.Max(64 * i, Screen.height));

		// These stay zero unless type is Left or Right, which is always the case when this is
		// reached through BuildScroollView.
		Vector4 h = Vector4.zero;
		Vector4 v = Vector4.zero;
		Vector2 s = Vector2.zero;

		// For a Right list the scrollbar anchors on the left edge at x = 0 with pivot (0, 1), the
		// side facing the middle of the screen.
		if (type == ScrollBarType.Right)
		{
			h = new Vector4(0, 0, 0, 1);
			v = new Vector4(0, 1, 0, 0);
			s = new Vector2(0, 1);
		}
		
		// For a Left list the scrollbar anchors on the right edge at x = 1 with pivot (1, 1).
		if (type == ScrollBarType.Left)
		{
			h = new Vector4(1, 1, 0, 1);
			v = new Vector4(-1, 0, 0, 0);
			s = new Vector2(1, 1);
		}
		

		var scrollbarVertical = scrollView.BuildRect("ScrollbarVertical", s, h,v).AddImage(new Color(250f/255f, 220f/255f, 20f/255f, 150/255f), SvgFill, false, SVGImage.Type.Simple);
		var scrollbarVerticalHandle = scrollbarVertical.BuildRect("Handle", new Vector4(0f, 1f, 0.568f, 1f), UIStyleDefault.ZeroOffset).AddImage(new Color(250f/255f, 220f/255f, 20f/255f, 255/255f), SvgFill, false, SVGImage.Type.Simple);

		scrollViewport.gameObject.AddComponent<UnityEngine.UI.Mask>().showMaskGraphic = false;	

		var scrollbarVerticalHandleScrollbarComponent  = scrollbarVertical.gameObject.AddComponent<UnityEngine.UI.Scrollbar>();
		scrollbarVerticalHandleScrollbarComponent.handleRect = scrollbarVerticalHandle as RectTransform;
		scrollbarVerticalHandleScrollbarComponent.direction = UnityEngine.UI.Scrollbar.Direction.BottomToTop;
				
		var scrollViewComponent = scrollView.gameObject.AddComponent<ScrollRect>();
		scrollViewComponent.content = scrollContent as RectTransform;
		scrollViewComponent.horizontal = false;
		scrollViewComponent.vertical = true;
		scrollViewComponent.movementType = ScrollRect.MovementType.Elastic;
		scrollViewComponent.inertia = true;
		scrollViewComponent.decelerationRate = 0.135f;
		scrollViewComponent.scrollSensitivity = 1f;
		scrollViewComponent.viewport = scrollViewport as RectTransform;
		scrollViewComponent.horizontalScrollbar = null;
		scrollViewComponent.verticalScrollbar = scrollbarVerticalHandleScrollbarComponent;
		scrollViewComponent.horizontalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
		scrollViewComponent.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
		scrollViewComponent.horizontalScrollbarSpacing = 0;
		scrollViewComponent.verticalScrollbarSpacing = 0;

		scrollView.localScale = Vector3.one;

		return scrollView;
	}

	/// <summary>
	/// Adds one selectable row showing the item icon, its name, a thin yellow edge line and, for
	/// bought items, an Equip or Armed label. A click makes the row the slot's current item, moves
	/// the highlight, and for side lists saves the chosen weapon before calling FillData.
	/// </summary>
	protected void AddScrollListItem(Transform parent, StoreItem item, ScrollBarType type, Slot CurrentSlot)
	{
		Transform Item = parent.BuildRect("Item", new Vector4(0, 0, 1, 1), new Vector4(0, 128, -64, 0)).AddImage(new Color(1, 1, 1, 1), item.ItemObject.WeaponShopIcon).AddLayoutElement(129, 64, 129, 64, 0, 0);

		
		// The overlay must be the first child built under Item, because the click handler clears
		// an old highlight through GetChild(0).
		var ItemOverlay = Item.BuildRect("Overlay", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset).AddImage(new Color(MainYellow.r, MainYellow.g, MainYellow.b, 0.25f));
		// Only the row matching the slot's current item starts highlighted.
		ItemOverlay.gameObject.SetActive(CurrentSlot.CurrentItem == item);

		// Records the initially selected row in the field for this list type so the first click
		// can un-highlight it.
		if (CurrentSlot.CurrentItem == item)
		{
			switch (type)
			{
				case ScrollBarType.Left:
					ActiveItemLeft = Item;
					break;
				case ScrollBarType.Right:
					ActiveItemRight = Item;
					break;
				case ScrollBarType.Down:
					ActiveItemDown = Item;
					break;
			}
		}

		var SelectItem = Item.gameObject.AddComponent<UnityEngine.UI.Button>();
		// The selected row is made non-interactable so clicking it again does nothing.
		SelectItem.interactable = CurrentSlot.CurrentItem != item;
		SelectItem.onClick.AddListener(() =>
			{
				// The closure captures this row's item, type and slot, so each row's handler
				// changes the same Slot instance that the caller passed in.
				CurrentSlot.CurrentItem = item;
				switch (type)
				{
					case ScrollBarType.Left:
						if (ActiveItemLeft != null)
						{
							// Clears the previously highlighted row in the same list and makes it
							// clickable again before the new row takes over.
							ActiveItemLeft.GetChild(0).gameObject.SetActive(false);
							ActiveItemLeft.GetComponent<UnityEngine.UI.Button>().interactable = true;
						}

						ActiveItemLeft = Item;
						// The weapon's slot decides which saved field receives the SKU; any slot
						// other than LightWeapon is stored as the heavy weapon.
						if (CurrentSlot.CurrentItem.ItemObject.Slot == Weapon._Slot.LightWeapon)
						{
							PlayerBinaryDataManager.WeaponsData.LightWeapon = CurrentSlot.CurrentItem.SKU;
						}
						else
						{
							PlayerBinaryDataManager.WeaponsData.HeavyWeapon = CurrentSlot.CurrentItem.SKU;
						}

						// The choice is written to storage and the shop items are reloaded, so
						// AllItems reflects the new equipped state before FillData runs.
						PlayerBinaryDataManager.SaveBinaryPrefs();
						AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
						break;
					case ScrollBarType.Right:
						if (ActiveItemRight != null)
						{
							ActiveItemRight.GetChild(0).gameObject.SetActive(false);
							ActiveItemRight.GetComponent<UnityEngine.UI.Button>().interactable = true;
						}

						ActiveItemRight = Item;
						if (CurrentSlot.CurrentItem.ItemObject.Slot == Weapon._Slot.LightWeapon)
						{
							PlayerBinaryDataManager.WeaponsData.LightWeapon = CurrentSlot.CurrentItem.SKU;
						}
						else
						{
							PlayerBinaryDataManager.WeaponsData.HeavyWeapon = CurrentSlot.CurrentItem.SKU;
						}

						PlayerBinaryDataManager.SaveBinaryPrefs();
						AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
						break;
					// Selection in the Down list only moves the highlight and updates CurrentSlot;
					// nothing is saved here.
					case ScrollBarType.Down:

						if (ActiveItemDown != null)
						{
							ActiveItemDown.GetChild(0).gameObject.SetActive(false);
							ActiveItemDown.GetComponent<UnityEngine.UI.Button>().interactable = true;
						}

						ActiveItemDown = Item;
						break;
				}

				SelectItem.interactable = false;
				ItemOverlay.gameObject.SetActive(true);


				// Runs after the highlight and slot are updated so the subclass redraws from the
				// newly chosen item.
				FillData();
			}
		
		);
		
		var ItemName = Item.BuildRect("ItemName", new Vector4(0.05f, 0.95f, 0.1f, 0.3f), UIStyleDefault.ZeroOffset)
			.AddText(item.ItemObject.WeaponName, new Color(180f / 255f, 180f / 255f, 180f / 255f, 255 / 255f), DefaultFont, 11, anchor: TextAnchor.MiddleRight);

		// Side lists get the yellow edge line along the top of the row, while the horizontal list
		// gets it along the right edge.
		if (type == ScrollBarType.Left || type == ScrollBarType.Right)
		{
			var ItemImage = Item.BuildRect("ItemImage", new Vector4(0f, 1f, 0.99f, 1.0f), UIStyleDefault.ZeroOffset).AddImage(
				new Color(250f / 255f, 220f / 255f, 20f / 255f, 0.3f), SvgFill, false, SVGImage.Type.Simple);
		}
		else
		{
			var ItemImage = Item.BuildRect("ItemImage", new Vector4(0.99f, 1f, 0f, 1.0f), UIStyleDefault.ZeroOffset).AddImage(
				new Color(250f / 255f, 220f / 255f, 20f / 255f, 0.3f), SvgFill, false, SVGImage.Type.Simple);
		}


		var _labelBackColor = Color.black;
		var _labelText = string.Empty;

		// Items that are neither bought nor equipped get no label at all.
		if (!item.isBuyed && !item.isEquiped)
		return;

		if (item.isBuyed && !item.isEquiped)
		{
			_labelBackColor = MainYellow;
			_labelText = "<Equip>";
		}
		
		// This check runs after the Equip case, so a bought pistol is always labelled Armed even
		// when it is not equipped.
		if (item.isBuyed)
		{
			if (item.isEquiped || item.ItemObject.WeaponClass == Weapon.WeaponClassType.Pistol)
			{
				_labelBackColor = Green;
				_labelText = "<Armed>";
			}
		}
			

		var ItemLabel = Item.BuildRect("ItemLabel", new Vector4(0.05f, 0.45f, 0.7f, 0.95f), UIStyleDefault.ZeroOffset).AddImage(_labelBackColor, SvgButton, false, SVGImage.Type.Sliced);
		var ItemLabelText = ItemLabel.BuildRect("ItemName", UIStyleDefault.FillRect, UIStyleDefault.Inner_10).AddText(Singleton<LocalizationManager>.GetInstance().Localize(_labelText), Color.black, DefaultFont, 10, anchor:TextAnchor.MiddleCenter);

	}

	#region Stats

	/// <summary>
	/// Builds a two-column stats row with a localized name on the left and a value on the right,
	/// and returns the value text for later updates. Names longer than lengthLimit are cut to
	/// lengthLimit - 2 characters plus a colon; for example a localized "Reload time" (11
	/// characters) with the default limit of 8 becomes "Reload:".
	/// </summary>
	protected void BuildItemProperty(Transform parent, string propertyName, string value, out TextMeshProUGUI text, int lengthLimit = 8, int fontsize = 11)
	{
		propertyName = Singleton<LocalizationManager>.GetInstance().Localize(propertyName);

		if(propertyName.Length > lengthLimit) {
			propertyName = propertyName.Substring(0, lengthLimit - 2) + ":";
		}

		var item = parent.BuildRect("ItemDataRow", new Vector4(0f, 0f, 1f, 1f), new Vector4(10, 111.5f, -26, -10)).AddHLayout(0, new RectOffset(0, 0, 0, 0), true, false, TextAnchor.UpperLeft);
		var ItemTitle = item.BuildRect("DataName", new Vector4(0f, 0f, 1, 1f), new Vector4(0, 54.25f, -16, 0f)).AddText(propertyName, new Color(128 / 255f, 128 / 255f, 128 / 255f, 1f), DefaultFont, fontsize, anchor: TextAnchor.UpperLeft).AddLayoutElement(-1, 13, -1, 13, -1, -1);
		var ItemValue = item.BuildRect("DataValue", new Vector4(0f, 0f, 1, 1f), new Vector4(54.25f, 101.5f, -16, 0f)).AddText(value, new Color(128 / 255f, 128 / 255f, 128 / 255f, 1f), DefaultFont, fontsize, anchor: TextAnchor.UpperRight).AddLayoutElement(-1, 13, -1, 13, -1, -1);

		text = ItemValue.GetComponent<TextMeshProUGUI>();
	}

	#endregion

	#region Tabs

	/// <summary>
	/// Adds an attachment icon sized through its layout element, 33 by 25 by default, and returns
	/// its GameObject so callers can show or hide it.
	/// </summary>
	protected GameObject BuildAttachment(Transform parent, Sprite icon, float w = 33, float h = 25)
	{
		var Tab = parent.BuildRect("Attachment", new Vector4(0, 0, 1, 1), new Vector4(72, 105, -25, 0)).AddImage(new Color(1, 1, 1, 1), icon).AddLayoutElement(w, h, w, h, -1, -1);

		return Tab.gameObject;
	}
	
	/// <summary>
	/// Builds a legacy UnityEngine.UI Dropdown for sight choices next to a plus button, and returns
	/// the dropdown and the button through out parameters along with the group object.
	/// </summary>
	protected GameObject BuildSightDropDown(Transform parent, out Dropdown dropdown, out UnityEngine.UI.Button plusButton)
	{
		var group = parent.BuildRect("DropdownGroup", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset).AddLayoutElement(-1, 30, -1, 30, -1, -1);
		var dropDownBack = group.BuildRect("Dropdown", new Vector4(0.0f, 0.7f, 0.0f, 1.0f), UIStyleDefault.ZeroOffset).AddImage(MainYellow, SvgBorder, false, SVGImage.Type.Sliced);
		plusButton = BuildPlusButton(group, new Vector4(0.9f, 0.9f, 0.5f, 0.5f), UIStyleDefault.ZeroOffset);
		

		var Label = dropDownBack.BuildRect("Label", UIStyleDefault.FillRect, new Vector4(10, -25, 6, -7)).AddTextLegacy(string.Empty, MainYellow, DefaultFontLegacy, 14, TextAnchor.MiddleLeft);
		var Arrow = dropDownBack.BuildRect("Arrow", new Vector4(1.0f, 1f, 0.5f, 0.5f), new Vector4(-25f, -5, -10, 10)).AddImage(MainYellow, ArrowSprite, true, SVGImage.Type.Simple);
		// A y scale of -1 flips the arrow vector vertically.
		Arrow.localScale = new Vector3(1, -1, 1);

		var Template = dropDownBack.BuildRect("Template", new Vector2(0.5f, 1), new Vector4(0.0f, 1.0f, 0.0f, 0.0f), new Vector4(0.0f, 0.0f, -148.0f, 2.0f)).AddImage(MainYellow, null, Image.Type.Sliced);

		// The template is kept inactive; Dropdown clones it to show the options when opened.
		Template.gameObject.SetActive(false);
		var Viewport = Template.BuildRect("Viewport", new Vector2(0.0f, 1.0f), UIStyleDefault.FillRect, new Vector4(1.0f, -1.0f, 1.0f, -1.0f)).AddImage(new Color(0/255f, 0/255f, 0/255f, 255/255f), null, Image.Type.Sliced);

		var vierportMask = Viewport.gameObject.AddComponent<UnityEngine.UI.Mask>();
		vierportMask.showMaskGraphic = true;

		// Item, with its Toggle, checkmark and label, is the row the Dropdown copies for each
		// option, so these child names and components must stay in place.
		var Content = Viewport.BuildRect("Content", new Vector2(0.5f, 1), new Vector4(0.0f, 1.0f, 1.0f, 1.0f), new Vector4(0.0f, 0.0f, -28.0f, 0.0f));
		var Item = Content.BuildRect("Item", new Vector4(0f, 1f, 0.5f, 0.5f), new Vector4(0.0f, 0.0f, -15, 15));
		var ItemCheckmark = Item.BuildRect("Item Checkmark", new Vector4(0f, 0f, 0.5f, 0.5f), new Vector4(2.5f, 17.5f, -7.5f, 7.5f)).AddImage(MainYellow, SvgCheckmark, true, SVGImage.Type.Simple);
		var ItemLabel = Item.BuildRect("Item Label", UIStyleDefault.FillRect, new Vector4(20.0f, -10.0f, 0.0f, 0.0f)).AddTextLegacy(string.Empty, MainYellow, DefaultFontLegacy, 12, TextAnchor.MiddleLeft);

		var itemToggle = Item.gameObject.AddComponent<Toggle>();
		itemToggle.isOn = true;
		itemToggle.graphic = ItemCheckmark.gameObject.GetComponent<Graphic>();

		var dd = dropDownBack.gameObject.AddComponent<Dropdown>();
		// captionText shows the selected option and itemText is the text set on each copied row.
		dd.template = Template as RectTransform;
		dd.captionText = Label.gameObject.GetComponent<Text>();
		dd.itemText = ItemLabel.gameObject.GetComponent<Text>();

		dropdown = dd;
		return group.gameObject;
	}

	/// <summary>
	/// Builds a toggle with a yellow box, checkmark and localized label, plus a plus button, and
	/// returns both through out parameters. The toggle starts off and non-interactable, so it only
	/// displays state that callers set in code.
	/// </summary>
	protected GameObject BuildToggle(Transform parent, string toggleName, out Toggle toggle, out UnityEngine.UI.Button plusButton)
	{
		var group = parent.BuildRect("ToggleGroup", new Vector4(0.0f, 0.0f, 1.0f, 1.0f), new Vector4(0.0f, 138.5f, -85f, -55f)).AddLayoutElement(-1, 30, -1, 30, -1, -1);
		var toggleComponent = group.BuildRect("ToggleComponent", new Vector4(0.0f, 0.8f, 0.0f, 1.0f), new Vector4(0.0f, 0.0f, -5, 5)).AddHLayout(10, new RectOffset(0, 5, 0, 0), false, false, TextAnchor.MiddleLeft);

		var checkmarkParent = toggleComponent.BuildRect("ToggleBackground", new Vector4(0.0f, 0.0f, 1f, 1f), new Vector4(0, 30, -30, 0)).AddImage(new Color(250/255f,220/255f,20/255f,1f), SvgBorder, true, SVGImage.Type.Simple).AddLayoutElement(30, 40, 30, 40, 0, 0);
		var ToggleCheckmark = checkmarkParent.BuildRect("Toggle11Checkmark", UIStyleDefault.FillRect, new Vector4(5, -5, 5, -5)).AddImage(new Color(250/255f,220/255f,20/255f,1f), SvgCheckmark, true, SVGImage.Type.Simple);
		var ToggleLabel = toggleComponent.BuildRect("ToggleLabel", new Vector4(0.0f, 0f, 1, 1f), new Vector4(40, 105.8f, -30, 0)).AddText(Singleton<LocalizationManager>.GetInstance().Localize(toggleName), new Color(250/255f,220/255f,20/255f,1f), DefaultFont, 12, anchor: TextAnchor.MiddleLeft).AddLayoutElement(-1, 40, -1, -1, -1, -1);

		toggle = toggleComponent.gameObject.AddComponent<Toggle>();
		toggle.isOn = false;
		toggle.interactable = false;
		// The checkmark's active state is matched to isOn when the toggle is created.
		ToggleCheckmark.gameObject.SetActive(toggle.isOn);
		toggle.graphic = ToggleCheckmark.gameObject.GetComponent<Graphic>();

		plusButton = BuildPlusButton(group, new Vector4(0.9f, 0.9f, 0.5f, 0.5f), new Vector4(-80, 0, -10, 10));

		return group.gameObject;
	}

	/// <summary>
	/// Adds a thin yellow horizontal line used to separate groups inside a layout.
	/// </summary>
	protected void BuildSpacer(Transform parent)
	{
		var SpaceLine2 = parent.BuildRect("Spacer", new Vector4(0.0f, 0f, 1.0f, 1.0f), new Vector4(0, 8.890311f, -36, -35)).AddImage(new Color(250/255f,220/255f,20/255f,1f), SvgFill, false, SVGImage.Type.Simple).AddLayoutElement(-1, 1f, -1, 1f, -1, -1);
	}

	protected string Localize(string text)
	{
		return Singleton<LocalizationManager>.GetInstance().Localize(text);
	}

	/// <summary>
	/// Picks the filled tab vector for an active tab and the border vector otherwise.
	/// </summary>
	protected SVGAsset GetTabVector(bool isOn)
	{
		return isOn ? SvgTabActive : SvgBorder;
	}

	/// <summary>
	/// Returns true as soon as any argument is null, and false for an empty argument list. Because
	/// the elements are typed object, == here is plain reference comparison and not
	/// UnityEngine.Object's overloaded equality.
	/// </summary>
	protected bool IsNull(params object[] testarray)
	{
		for(int i = 0; i < testarray.Length; i++) {
			if(testarray[i] == null) {
				return true;
			}
		}

		return false;
	}

	#endregion

	#endregion

	#region WeaponField

	/// <summary>
	/// Holds the chosen item and every UI reference for one weapon panel; builders fill the
	/// references and the Fill methods read CurrentItem to update them.
	/// </summary>
	protected class Slot
	{
		public StoreItem CurrentItem;

		public TextMeshProUGUI WeaponName;
		public TextMeshProUGUI WeaponClass;
		public Image WeaponImage;

		public TextMeshProUGUI Caliber;
		public TextMeshProUGUI Accuracy;
		public TextMeshProUGUI Firerate;
		public TextMeshProUGUI ReloadTime;
		public TextMeshProUGUI Ammunition;
		public TextMeshProUGUI Weight;

		public GameObject ALaser;  
		public GameObject ASilencer;  
		public GameObject AGlauncher;
		public GameObject APDP2ST; 
		public GameObject AACOG; 
		public GameObject ACP70301; 

		public GameObject Price;
		public TextMeshProUGUI PriceText;

		public UnityEngine.UI.Button ActionButton;
		public TextMeshProUGUI ActionButtonText;  

		public GameObject SightsDropdown;
		public Dropdown Sights;
		/// <summary>
		/// Holds the dropdown's previous value so a subclass can compare it against a new
		/// selection.
		/// </summary>
		public int DropDownOldValue;  

		public GameObject TLaser;
		public GameObject TSilencer;
		public GameObject TGLauncher;

		public Toggle Laser;
		public Toggle Silencer;
		public Toggle Glauncher;

		public UnityEngine.UI.Button PlusSight;
		public UnityEngine.UI.Button PlusSilencer;
		public UnityEngine.UI.Button PlusLaser;
		public UnityEngine.UI.Button PlusGLauncher;		
	}

	/// <summary>
	/// Returned by BuildTab so callers can change the title, react to clicks or swap the background
	/// vector.
	/// </summary>
	protected class Tab
	{
		public TextMeshProUGUI title;
		public UnityEngine.UI.Button button;
		public SVGImage back;
	}

	#endregion

	/// <summary>
	/// Left and Right select vertical lists and Down a horizontal one; the value also picks which
	/// ActiveItem field tracks the highlighted row.
	/// </summary>
	protected enum ScrollBarType
	{
		Left,
		Right,
		Down
	}

	/// <summary>
	/// Shows each attachment and sight icon only when the current weapon has a matching entry;
	/// CurrentItem and all six icon objects must be set before this is called.
	/// </summary>
	protected void FillAttachments(Slot CurrentWeaponSlot)
	{
		CurrentWeaponSlot.ASilencer.SetActive(CheckAttachment(Weapon.AttachmentType.Silencer, CurrentWeaponSlot));
		CurrentWeaponSlot.ALaser.SetActive(CheckAttachment(Weapon.AttachmentType.Laser, CurrentWeaponSlot));
		CurrentWeaponSlot.AGlauncher.SetActive(CheckAttachment(Weapon.AttachmentType.GrenadeLauncher, CurrentWeaponSlot));
		CurrentWeaponSlot.ACP70301.SetActive(CheckSight(Weapon.SightType.cp70301, CurrentWeaponSlot));
		CurrentWeaponSlot.APDP2ST.SetActive(CheckSight(Weapon.SightType.pdp2st, CurrentWeaponSlot));
		CurrentWeaponSlot.AACOG.SetActive(CheckSight(Weapon.SightType.acog, CurrentWeaponSlot));
	}

	protected bool CheckAttachment(Weapon.AttachmentType type, Slot CurrentWeaponSlot)
	{
		// List Find returns null when no entry has the requested type, which makes the result
		// false.
		return CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find((a) => { return a.Type == type; }) != null;
	}

	protected bool CheckSight(Weapon.SightType type, Slot CurrentWeaponSlot)
	{
		return CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find((a) => { return a.Type == type; }) != null;
	}

	/// <summary>
	/// Writes the localized model and class lines, and does nothing when either text is missing.
	/// </summary>
	protected void FillInfo(Slot CurrentWeaponSlot)
	{
		if(IsNull(CurrentWeaponSlot.WeaponName, CurrentWeaponSlot.WeaponClass)) {
			return;
		}

		CurrentWeaponSlot.WeaponName.text = Localize("<Model>") + " " +  CurrentWeaponSlot.CurrentItem.ItemObject.WeaponName;
		// The class enum name is wrapped in angle brackets to form a localization key; for example
		// a Pistol class is looked up as "<Pistol>".
		CurrentWeaponSlot.WeaponClass.text = Localize("<Class>") + " " + Localize("<" + CurrentWeaponSlot.CurrentItem.ItemObject.WeaponClass.ToString() + ">");
	}

	/// <summary>
	/// Shows the stat rows suited to the current weapon class and writes every stat value; it
	/// returns early when the item or any stat text is missing.
	/// </summary>
	protected void FillStats(Slot CurrentWeaponSlot)
	{
		if(IsNull(CurrentWeaponSlot.CurrentItem, CurrentWeaponSlot.Caliber, CurrentWeaponSlot.Accuracy, CurrentWeaponSlot.Firerate, CurrentWeaponSlot.ReloadTime, CurrentWeaponSlot.Ammunition,CurrentWeaponSlot.Weight)) {
			return;
		}

		// All five rows are reactivated first so that rows hidden for a previous pistol or
		// projectile weapon come back for other classes; the Weight row is never hidden.
		CurrentWeaponSlot.Caliber.transform.parent.gameObject.SetActive(true);
		CurrentWeaponSlot.Accuracy.transform.parent.gameObject.SetActive(true);
		CurrentWeaponSlot.Firerate.transform.parent.gameObject.SetActive(true);
		CurrentWeaponSlot.ReloadTime.transform.parent.gameObject.SetActive(true);
		CurrentWeaponSlot.Ammunition.transform.parent.gameObject.SetActive(true);

		if(CurrentWeaponSlot.CurrentItem.ItemObject.WeaponClass == Weapon.WeaponClassType.Pistol || CurrentWeaponSlot.CurrentItem.ItemObject.WeaponClass == Weapon.WeaponClassType.Melee) {
			CurrentWeaponSlot.Caliber.transform.parent.gameObject.SetActive(false);
			CurrentWeaponSlot.Accuracy.transform.parent.gameObject.SetActive(false);
			CurrentWeaponSlot.Firerate.transform.parent.gameObject.SetActive(false);
			CurrentWeaponSlot.ReloadTime.transform.parent.gameObject.SetActive(false);
			CurrentWeaponSlot.Ammunition.transform.parent.gameObject.SetActive(false);
		}

		// Projectile weapons keep only the reload time and ammunition rows.
		if(CurrentWeaponSlot.CurrentItem.ItemObject.WeaponClass == Weapon.WeaponClassType.Projectile) {
			CurrentWeaponSlot.Caliber.transform.parent.gameObject.SetActive(false);
			CurrentWeaponSlot.Accuracy.transform.parent.gameObject.SetActive(false);
			CurrentWeaponSlot.Firerate.transform.parent.gameObject.SetActive(false);
		}

		Weapon weapon = CurrentWeaponSlot.CurrentItem.ItemObject;
		CurrentWeaponSlot.Caliber.text = weapon.Caliber.ToString("N");

		// Maps spread to a percentage between 10 and 100: spread 0 gives 100, and spread 5 gives 1
		// / 2 * 90 + 10 = 55; the int cast then truncates any fraction.
		float Accuracy = 1 / (weapon.Spread * 0.2f + 1) * 90 + 10;
		CurrentWeaponSlot.Accuracy.text = ((int)Accuracy).ToString() + "%";
		CurrentWeaponSlot.Firerate.text = weapon.FireRate.ToString("N0");
		CurrentWeaponSlot.ReloadTime.text = weapon.ReloadTime.ToString("N");
		// Shows clip size over total ammunition, or ∞ when the total is below Mathf.Epsilon; for
		// example clip 30 with 4 clips gives "30/120", and clip 30 with 0 clips gives "30/∞".
		var _ammoText = weapon.ClipSize +
		                "/" + (weapon.ClipSize * weapon.MaxClips < Mathf.Epsilon ? "∞" : (weapon.ClipSize * weapon.MaxClips).ToString());
		                     
		CurrentWeaponSlot.Ammunition.text = _ammoText;
		CurrentWeaponSlot.Weight.text = weapon.Weight.ToString("N");
	}

	/// <summary>
	/// Wires the plus buttons and writes the balance, grenade and medkit counts, skipping each
	/// widget that was not built.
	/// </summary>
	protected void FillTopRow()
	{
		if(PlusBalance != null) {
			// Listeners are removed before adding so repeated FillData calls do not stack
			// duplicate handlers on the same button.
			PlusBalance.onClick.RemoveAllListeners();
			PlusBalance.onClick.AddListener(() =>
			                                {
				                                Singleton<RuntimeUIManager>.GetInstance().BuyCoins();
			                                });
		}
		if(PlusGrenade != null) {
			// The grenade plus widget is visible only below 5 grenades; a grant adds 3, so a count
			// of 4 becomes 7.
			PlusGrenade.transform.parent.gameObject.SetActive(PlayerBinaryDataManager.WeaponsData.Grenades < 5);
			PlusGrenade.onClick.RemoveAllListeners();
			PlusGrenade.onClick.AddListener(() =>
			                            {
				                            // Inventory is changed and saved only inside the
				                            // callback passed to GetItems, and FillData then
				                            // redraws the counters.
				                            Singleton<RuntimeUIManager>.GetInstance().GetItems(() =>
				                                                                               {
					                                                                               PlayerBinaryDataManager.WeaponsData.Grenades += 3;
					                                                                               PlayerBinaryDataManager.SaveBinaryPrefs();
					                                                                               FillData();
				                                                                               });
			                            });
		}
		if(PlusMedkit != null) {
			// The medkit plus widget is visible only below 5 medkits, and each grant adds one.
			PlusMedkit.transform.parent.gameObject.SetActive(PlayerBinaryDataManager.WeaponsData.Medkits < 5);
			PlusMedkit.onClick.RemoveAllListeners();
			PlusMedkit.onClick.AddListener(() =>
			                           {
				                           Singleton<RuntimeUIManager>.GetInstance().GetItems(() =>
				                                                                              {
					                                                                              PlayerBinaryDataManager.WeaponsData.Medkits++;
					                                                                              PlayerBinaryDataManager.SaveBinaryPrefs();
					                                                                              FillData();
				                                                                              });
			                           });
		}
		if(BalanceValue != null) {
			BalanceValue.text = Singleton<Dispather>.GetInstance().Shop.GetBalance().ToString();
		}
		if(GrenadesValue != null) {
			GrenadesValue.text = PlayerBinaryDataManager.WeaponsData.Grenades.ToString();
		}
		if(MedkitsValue != null) {
			MedkitsValue.text = PlayerBinaryDataManager.WeaponsData.Medkits.ToString();
		}
	}
}
