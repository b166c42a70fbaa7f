/*
 * Builds the game's Unity UI screens at runtime, entirely from code, by chaining UI extension
 * calls (BuildRect, AddImage, AddText, AddButton and the layout helpers) on transforms. It covers
 * the shop and loadout screens, the coin-pack and extra-item offers, the error and success
 * dialogs, the purchase confirmation and a loading overlay. Each public builder first calls
 * BuildStyles to create the shared UIStyle objects on demand. It then makes its own canvas and
 * closes it by destroying that canvas. The login part authenticates the device with GameSparks,
 * retrying while the service is unavailable. On success it stores the player ID and name, saves
 * them, and dispatches GS_AuthentificationDone before calling PlayerServices.Login. The loading
 * overlay has a single owner at a time, tracked by the Loader field and the static LoaderOwner
 * string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using SVGImporter;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using static Weapon;
using RalvoVel;

/// <summary>
/// Derives from Singleton, so other code reaches the one manager through its GetInstance, the same
/// way this class reaches LocalizationManager and TimeController.
/// </summary>
public class RuntimeUIManager : Singleton<RuntimeUIManager>
{
    /// <summary>
    /// TryToConnectInternal gives up after this many unavailable checks. InitOnAwake waits 5 s for
    /// the first check, and each later retry waits 1 s. So retrycount reaches 1 at about 5 s, 2 at
    /// 6 s and 5 at about 9 s. At that point the error dialog appears and the count resets.
    /// </summary>
    const int retrymax = 5;
    /// <summary>
    /// DefaultFont is the TextMeshPro font passed to every AddText call that names a font
    /// explicitly, and it is the font of MainStyle.
    /// </summary>
    [Header("Fonts")]
    public TMPro.TMP_FontAsset DefaultFont;
    public Font DefaultFontLegacy;
    [Header("Login Icons")]
    public SVGAsset GooglePlusIcon;
    public SVGAsset GooglePlayIcon;
    public SVGAsset FB_Icon;
    public SVGAsset Twitter_Icon;
    /// <summary>
    /// BuyCoins pairs Coins1 to Coins6, in order, with the lite, standart, medium, big, mega and
    /// ultra currency packs.
    /// </summary>
    [Header("Coins")]
    public Sprite Coins1;
    public Sprite Coins2;
    public Sprite Coins3;
    public Sprite Coins4;
    public Sprite Coins5;
    public Sprite Coins6;

    /// <summary>
    /// BuildAttachment draws these icons in the attachment rows. ShopCP2ST is the icon shown for
    /// the pdp2st sight type.
    /// </summary>
    [Header("Shop")]
    public Sprite ShopGLauncher;
    public Sprite ShopLaser;
    public Sprite ShopSilencer;
    public Sprite ShopCP70301;
    public Sprite ShopCP2ST;
    public Sprite ShopACOG;

    /// <summary>
    /// LoadingIcon spins in the loader. Coins appears in the balance and on the items-pack button,
    /// and Video on the ad button. Grenade and MedkitBox appear in the top row. Medkit is drawn as
    /// the glyph inside every plus button. CoinsSprite marks sight options that are not yet
    /// purchased.
    /// </summary>
    [Header("Misc Icons")]
    public SVGAsset LoadingIcon;
    public SVGAsset Coins;
    public SVGAsset Video;
    public SVGAsset Grenade;
    public SVGAsset Medkit;
    public SVGAsset MedkitBox;
    public Sprite CoinsSprite;

    /// <summary>
    /// Background skins the coin-pack buttons and ButtonSprite the GetItems offer panels.
    /// ArrowSprite is flipped vertically for the dropdown arrow. The Svg* assets are the sliced
    /// frames, checkmarks, tabs and solid fills used by the builders.
    /// </summary>
    [Header("UI Sprites")]
    public Sprite Background;
    public Sprite ButtonSprite;
    public Sprite CheckmarkBackground;
    public Sprite Checkmark;
    public SVGAsset ArrowSprite;
    public SVGAsset SvgButton;
    public SVGAsset SvgCheckmark;
    public SVGAsset SvgBorder;
    public SVGAsset SvgTabActive;
    public SVGAsset SvgTabFilled;
    public SVGAsset SvgFill;
    /// <summary>
    /// These styles stay null until BuildStyles runs. InvertStyle, SliderStyle and
    /// LoginButtonsStyle are derived from MainStyle, so any builder that touches a style must call
    /// BuildStyles first.
    /// </summary>
    private UIStyle MainStyle;
    private UIStyle InvertStyle;
    private UIStyle SliderStyle;
    private UIStyle LoginButtonsStyle;
    /// <summary>
    /// Inspector colours used by tabs, the top bar, the dropdown and the plus buttons. Many other
    /// elements hard-code the yellow as (250, 220, 20)/255, so changing MainYellow recolours only
    /// the first group.
    /// </summary>
    public Color MainYellow;
    public Color Green;
    /// <summary>
    /// This is static, so it counts across the retry chain regardless of instance. It returns to 0
    /// on a successful availability check and after the give-up error.
    /// </summary>
    private static int retrycount;
    /// <summary>
    /// Raised by one each time a rewarded ad started from GetItems reports completion.
    /// </summary>
    private static int ViewCount = 0;

    #region Test Menues
    /// <summary>
    /// Builds the full-screen shop: a detail panel in the upper part and a category bar with an
    /// item scroller in the bottom quarter. The detail panel always describes the store item whose
    /// SKUid is weapon_ar_scarh, so the shop list must contain it. Otherwise reading its ItemObject
    /// throws.
    /// </summary>
    public void BuildShop() {
        
        List<StoreItem> AllStoreItems = Dispather.GetInstance().Shop.LoadShopItems();
        // If the SKU saved as equipped is not in the shop list, ?? falls back to the item whose
        // SKUid is the slot's default weapon.
        StoreItem LightWeapon = AllStoreItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.LightWeapon) ?? AllStoreItems.Find(item => item.SKUid == IAPid.defaultLightWeapon);
        StoreItem HeavyWeapon = AllStoreItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.HeavyWeapon) ?? AllStoreItems.Find(item => item.SKUid == IAPid.defaultHeavyWeapon);
        StoreItem AllStoreItemScarH = AllStoreItems.Find(item => item.SKUid == IAPid.weapon_ar_scarh);

        // Safe to repeat, because BuildStyles creates each style only while it is still null.
        BuildStyles();
        Transform Canvas = UIExtensions.BuildCanvas("Canvas");

        // A near-black full-screen backdrop. It is built first so every later sibling draws over
        // it.
        Transform Back = Canvas.BuildRect("Back", UIStyleDefault.FillRect).AddImage( //Back
           new Color(13f / 255f, 13f / 255f, 13f / 255f, 1),//color 
           null ,//sprite 
           UnityEngine.UI.Image.Type.Tiled //type
           );

        // The exit action destroys the whole canvas, which removes everything this method built in
        // one step.
        BuildTopRow(Canvas, "Shop", () =>{
            Destroy(Canvas.gameObject);
        }); //TopRow

        // Rect vectors in this file read (xMin, xMax, yMin, yMax) as anchor fractions, as the top
        // bar's (0, 1, 0.9, 1) shows. Here the item panel spans the full width, from 25% to 87.5%
        // of the height.
        Transform Item = Canvas.BuildRect("Item", new Vector4(0f, 1f, 0.25f, 0.875f), UIStyleDefault.ZeroOffset);

        // The two slot tabs sit side by side across the top eighth of the panel: heavy from 0.3 to
        // 0.5 and light from 0.5 to 0.7. Heavy uses SvgTabActive, so it is drawn as the selected
        // tab.
        BuildTab(Item, new Vector4(0.5f, 0.7f, 0.875f, 1f), new Vector4(5f, 0f, -1f, 0f), "Light slot", SvgBorder);//Title1

        BuildTab(Item, new Vector4(0.3f, 0.5f, 0.875f, 1f), new Vector4(0f, -5f, -1f, 0f), "Heavy slot", SvgTabActive);//Title2

        Transform ItemInfo = Item.BuildRect("ItemInfo", new Vector4(0f, 1f, 0f, 0.875f), UIStyleDefault.ZeroOffset);
        // The yellow top edge has three pieces: 0 to 0.3, a short segment at the 0.5 anchor
        // between the tabs, and 0.7 to 1. This leaves the edge mostly open under the tab headers.
        Transform BorderTop1 = ItemInfo.BuildRect("BorderTop1", new Vector2(0.5f, 1f), new Vector4(0f, 0.3f, 1f, 1f), new Vector4(0f, 0f, -1f, 0f)).AddImage( //BorderTop1
           new Color(250f / 255f, 220f / 255f, 20f / 255f, 1),//color 
           SvgFill,//sprite 
           false,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
           );

        Transform BorderTop2 = ItemInfo.BuildRect("BorderTop2", new Vector2(0.5f, 1f), new Vector4(0.5f, 0.5f, 1f, 1f), new Vector4(-5f, 5f, -1f, 0f)).AddImage( //BorderTop2
           new Color(250f / 255f, 220f / 255f, 20f / 255f, 1f),//color 
           SvgFill,//sprite 
           false,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
           );

        Transform BorderTop3 = ItemInfo.BuildRect("BorderTop3", new Vector2(0.5f, 1f), new Vector4(0.7f, 1f, 1f, 1f), new Vector4(0f, 0f, -1f, 0f)).AddImage( //BorderTop3
           new Color(250f / 255f, 220f / 255f, 20f / 255f, 1),//color 
           SvgFill,//sprite 
           false,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
           );

        // The bottom, left and right edges are thin lines pivoted on their own edge. Together with
        // the top pieces they frame ItemInfo in yellow.
        Transform BorderBottom = ItemInfo.BuildRect("BorderBottom", new Vector2(0.5f, 0f), new Vector4(0f, 1f, 0f, 0f), new Vector4(0f, 0f, 0f, 1f)).AddImage(//BorderBottom
           new Color(250f / 255f, 220f / 255f, 20f / 255f, 1),//color 
           SvgFill,//sprite 
           false,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
        );

        Transform BorderLeft = ItemInfo.BuildRect("BorderLeft", new Vector2(0f, 0.5f), new Vector4(0f, 0f, 0f, 1f), new Vector4(0f, 1f, 0f, 0f)).AddImage( //BorderLeft
           new Color(250f / 255f, 220f / 255f, 20f / 255f, 1),//color 
           SvgFill,//sprite 
           false,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
        );

        Transform BorderRight = ItemInfo.BuildRect("BorderRight", new Vector2(1f, 0.5f), new Vector4(1f, 1f, 0f, 1f), new Vector4(-1f, 0f, 0f, 0f)).AddImage( //BorderRight
           new Color(250f / 255f, 220f / 255f, 20f / 255f, 1),//color 
           SvgFill,//sprite 
           false,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
        );

        // The left 30% of ItemInfo, inset 10 on each side, on half-transparent black. Its vertical
        // layout stacks the name, the class, the stat rows, a separator and two icon rows, in
        // sibling order.
        Transform ItemPropertiesList = ItemInfo.BuildRect("ItemPropertiesList", new Vector4(0f, 0.3f, 0f, 1f), new Vector4(10f, -10f, 10f, -10f))
            .AddImage(new Color(0f, 0f, 0f, 128f / 255f), null, UnityEngine.UI.Image.Type.Sliced)
            .AddVLayout(0, new RectOffset(10, 10, 10, 5), true, false);

        // The model and class lines are fixed strings; they are not read from the weapon.
        Transform ItemName = ItemPropertiesList.BuildRect("ItemName", new Vector4(0f, 0f, 1f, 1f), new Vector4(10f, 210f, - 45f, -10f)) //ItemNameListItem
            .AddText( //ItemName
                "model: Gavno",//text 
                new Color(1f, 1f, 1f, 1f),//color 
                DefaultFont,//font 
                18,//fontsize
                TextAnchor.UpperLeft //alignment
            ).AddLayoutElement(-1, 35, -1, -1, -1, -1);

        Transform ItemClass = ItemPropertiesList.BuildRect("ItemClass", new Vector4(0f, 0f, 1f, 1f), new Vector4(10f, 210f, - 80f, -45f)) //ItemClassListItem
            .AddText( //ItemClass
                "class: rifle",//text 
                new Color(0.5147059f, 0.5147059f, 0.5147059f, 1),//color 
                DefaultFont,//font 
                14,//fontsize
                TextAnchor.UpperLeft //alignment
            ).AddLayoutElement(-1, 35, -1, -1, -1, -1); 

        // Every stat and icon below is read from this Weapon object.
        Weapon ShopWeaponScarH = AllStoreItemScarH.ItemObject;

        // A length limit of 20 lets localized labels up to 20 characters show whole. The equip
        // screen passes 8 instead.
        BuildItemProperty(ItemPropertiesList, "<Caliber>", ShopWeaponScarH.Caliber.ToString("N"), 20, 11);

        // Maps Spread onto 10 to 100 percent. Spread 0 gives 1/1 × 90 + 10 = 100. Spread 1 gives
        // 0.833 × 90 + 10 = 85, and Spread 5 gives 0.5 × 90 + 10 = 55. Larger spreads approach 10.
        // The int cast truncates, so Spread 2 (74.29) shows as 74%.
        float accuracy = 1 / (ShopWeaponScarH.Spread * 0.2f + 1) * (100 - 10) + 10;
        BuildItemProperty(ItemPropertiesList, "<Accuracy>", ((int)accuracy).ToString() + "%", 20, 11);

        // "N0" prints the fire rate rounded to a whole number with culture group separators. "N"
        // above and below prints two decimals.
        BuildItemProperty(ItemPropertiesList, "<FireRate>", ShopWeaponScarH.FireRate.ToString("N0"), 20, 11);

        BuildItemProperty(ItemPropertiesList, "<ReloadTime>", ShopWeaponScarH.ReloadTime.ToString("N"), 20, 11);

        // Total reserve is ClipSize*MaxClips; a product of zero or less
        // is shown as "∞", so a weapon with MaxClips 0 reads e.g. "30/∞". With ClipSize 30 and
        // MaxClips 4 it reads "30/120".
        var ammunition = ShopWeaponScarH.ClipSize + "/" + (ShopWeaponScarH.ClipSize * ShopWeaponScarH.MaxClips < Mathf.Epsilon ? "∞" : (ShopWeaponScarH.ClipSize * ShopWeaponScarH.MaxClips).ToString());
        BuildItemProperty(ItemPropertiesList, "<Ammunition>", ammunition, 20, 11);

        BuildItemProperty(ItemPropertiesList, "<Weight>", ShopWeaponScarH.Weight.ToString("N"), 20, 11);

        // A 10-unit-tall layout row holding a grey line image, separating the stat rows from the
        // icon rows.
        Transform Spacer1 = ItemPropertiesList.BuildRect("Spacer1", new Vector4(0f, 0f, 1f, 1f), new Vector4(10f, 111.5f, -36f, -26f))
            .AddLayoutElement(-1,10,-1,10,0,0);
        Transform Image = Spacer1.BuildRect("Image", new Vector4(0f, 1f, 0f, 0f), new Vector4(0f, 0f, -0.5f, 0.5f)).AddImage( //Image
           new Color(128f / 255f, 128f / 255f, 128f / 255f, 1),//color 
           SvgFill,//sprite 
           false,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
           ).AddLayoutElement(-1, -1, -1, -1, -1, -1);

        // Row2 is created before Row1, so in the vertical layout the attachment icons sit above
        // the sight icons.
        Transform SlotWeaponAttachmentsRow2 = ItemPropertiesList.BuildRect("SlotWeaponAttachmentsRow2", new Vector4(0f, 0f, 1f, 1f), new Vector4(10f, 115f, -61f, -36f))
            .AddHLayout(3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft)
            .AddLayoutElement(-1, 20, -1, -1, -1, -1);

        // The icons are added in a fixed order (laser, silencer, grenade launcher), whatever order
        // the weapon's Attachments list has. Attachments without a match here get no icon.
        if (ShopWeaponScarH.Attachments.Find(att => att.Type == AttachmentType.Laser) != null)
            BuildAttachment(SlotWeaponAttachmentsRow2, ShopLaser, 40f, 30f);
        if (ShopWeaponScarH.Attachments.Find(att => att.Type == AttachmentType.Silencer) != null)
            BuildAttachment(SlotWeaponAttachmentsRow2, ShopSilencer, 40f, 30f);
        if (ShopWeaponScarH.Attachments.Find(att => att.Type == AttachmentType.GrenadeLauncher) != null)
            BuildAttachment(SlotWeaponAttachmentsRow2, ShopGLauncher, 40f, 30f);

        Transform SlotWeaponAttachmentsRow1 = ItemPropertiesList.BuildRect("SlotWeaponAttachmentsRow1", new Vector4(0f, 0f, 1f, 1f), new Vector4(10f, 115f, -86f, -61f))
            .AddHLayout(3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft)
            .AddLayoutElement(-1, 20, -1, -1, -1, -1);

        // Only the cp70301, pdp2st and acog sights have icons. Any other sight type on the weapon,
        // holo for example, is listed in the dropdown but shows no icon here.
        if (ShopWeaponScarH.Sights.Find(sight => sight.Type == SightType.cp70301) != null)
            BuildAttachment(SlotWeaponAttachmentsRow1, ShopCP70301, 40f, 30f);
        if (ShopWeaponScarH.Sights.Find(sight => sight.Type == SightType.pdp2st) != null)
            BuildAttachment(SlotWeaponAttachmentsRow1, ShopCP2ST, 40f, 30f);
        if (ShopWeaponScarH.Sights.Find(sight => sight.Type == SightType.acog) != null)
            BuildAttachment(SlotWeaponAttachmentsRow1, ShopACOG, 40f, 30f);

        // The right 30% of ItemInfo holds the sight dropdown and three attachment toggles, spaced
        // 20 apart.
        Transform ItemAttachmentsList = ItemInfo.BuildRect("ItemAttachmentsList", new Vector4(0.7f, 1f, 0f, 1f), new Vector4(10f, -10f, 10f, -10f))
            .AddImage(new Color(0f, 0f, 0f, 128f / 255f), null, UnityEngine.UI.Image.Type.Sliced).AddVLayout(20, new RectOffset(30, 30, 10, 5), true, false);

        // Passing null for onPlus leaves the dropdown's plus button with no action.
        BuildSightDropDown(ItemAttachmentsList, AllStoreItemScarH, null);
        // Each toggle starts on exactly when the weapon has an attachment of that type; the
        // ternary is the same as comparing Find's result with null.
        BuildToggle(ItemAttachmentsList, "<GrenadeLauncher>", ShopWeaponScarH.Attachments.Find(att => att.Type == AttachmentType.GrenadeLauncher) == null ? false : true);
        BuildToggle(ItemAttachmentsList, "<Silencer>", ShopWeaponScarH.Attachments.Find(att => att.Type == AttachmentType.Silencer) == null ? false : true);
        BuildToggle(ItemAttachmentsList, "<LaserSight>", ShopWeaponScarH.Attachments.Find(att => att.Type == AttachmentType.Laser) == null ? false : true);

        // The bottom quarter of the screen: the lower 70% is the item scroller and the upper 30%
        // is the category bar.
        Transform AllItems = Canvas.BuildRect("AllItems", new Vector4(0f, 1f, 0f, 0.25f), UIStyleDefault.ZeroOffset);

        // Down selects the horizontal scroller. Only items whose weapon class is Pistol are passed
        // in, matching the Pistols tab drawn as active.
        BuildScroollView(AllItems, new Vector4(0f, 1f, 0f, 0.7f), ScrollBarType.Down, AllStoreItems.FindAll(item => item.ItemObject.WeaponClass == Weapon.WeaponClassType.Pistol));

        // The categories run left to right. A spacer line is placed before each of the four tabs
        // and after the last, so there are five spacers.
        Transform Categories = AllItems.BuildRect("Categories", new Vector4(0f, 1f, 0.7f, 1f), UIStyleDefault.ZeroOffset)
            .AddHLayout(0, new RectOffset(0, 0, 0, 0), true, false, TextAnchor.LowerLeft);

        BuildSpacer(Categories);
        BuildTab(Categories, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "Pistols", SvgTabActive);
        BuildSpacer(Categories);
        BuildTab(Categories, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "SMG", SvgBorder);
        BuildSpacer(Categories);
        BuildTab(Categories, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "Extra", SvgBorder);
        BuildSpacer(Categories);
        BuildTab(Categories, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "Attachments", SvgBorder);
        BuildSpacer(Categories);
    }

    /// <summary>
    /// Builds the loadout screen: heavy weapons on the right, light weapons on the left, and a
    /// preview for each equipped slot. An equipped SKU missing from the shop list shows the slot's
    /// default weapon.
    /// </summary>
    public void BuildEquip() {
        // BuildSlotInfo dereferences both results. The shop list must therefore hold at least the
        // default light and heavy weapons whenever the saved SKUs are missing.
        List<StoreItem> shopItems = Dispather.GetInstance().Shop.LoadShopItems();
        StoreItem LightWeapon = shopItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.LightWeapon) ?? shopItems.Find(item => item.SKUid == IAPid.defaultLightWeapon);
        StoreItem HeavyWeapon = shopItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.HeavyWeapon) ?? shopItems.Find(item => item.SKUid == IAPid.defaultHeavyWeapon);

        // Harmless when the styles already exist. The styles are otherwise unused here, because
        // every element passes colours and fonts directly.
        BuildStyles();

        Transform Canvas = UIExtensions.BuildCanvas("Canvas");

        Transform Back = Canvas.BuildRect("Back", UIStyleDefault.FillRect).AddImage( //Back
           new Color(13f / 255f, 13f / 255f, 13f / 255f, 1),//color 
           null,//sprite 
           UnityEngine.UI.Image.Type.Tiled //type
        );

        // Same top bar as the shop, titled "equipment". Closing it destroys this canvas.
        BuildTopRow(Canvas, "equipment", () =>
        {
            Destroy(Canvas.gameObject);
        });

        // Heavy weapons scroll in the right column (x 0.8375 to 1) and light weapons in the left
        // column (x 0 to 0.1625). Both span the height up to 0.9, where the top bar begins.
        BuildScroollView(Canvas, new Vector4(0.8375f, 1f, 0f, 0.9f), ScrollBarType.Right, //AllItemsScrollViewItemRight
            shopItems.FindAll(item => item.ItemObject.Slot == Weapon._Slot.HeavyWeapon)
        );
        BuildScroollView(Canvas, new Vector4(0f, 0.1625f, 0f, 0.9f), ScrollBarType.Left, //AllItemsScrollViewItemLeft
            shopItems.FindAll(item => item.ItemObject.Slot == Weapon._Slot.LightWeapon)
        );
        
        // The two slot panels share the middle band between the columns, split at x = 0.5. They
        // run from 15% to 90% of the height, which leaves the bottom strip for the buttons.
        BuildSlotInfo(Canvas, new Vector4(0.1625f, 0.5f, 0.15f, 0.9f), LightWeapon);//SlotLight
        BuildSlotInfo(Canvas, new Vector4(0.5f, 0.8375f, 0.15f, 0.9f), HeavyWeapon);//SlotHeavy

        // Divider1 is a vertical grey line on the zero-width anchor at x = 0.5. Its -0.5/+0.5
        // offsets make it one unit wide. Divider2 uses the same trick horizontally at y = 0.14,
        // just under the panels.
        Transform Divider1 = Canvas.BuildRect("Divider1", new Vector4(0.5f, 0.5f, 0.14f, 0.9f), new Vector4(-0.5f, 0.5f, 0f, 0f)).AddImage( //Divider1
           new Color(128f / 255f, 128f / 255f, 128f / 255f, 1),//color 
           SvgFill,//sprite 
           false,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
        );

        Transform Divider2 = Canvas.BuildRect("Divider2", new Vector4(0.1625f, 0.8375f, 0.14f, 0.14f), new Vector4(0f, 0f, -0.5f, 0.5f)).AddImage( //Divider2
           new Color(128f / 255f, 128f / 255f, 128f / 255f, 1f),//color 
           SvgFill,//sprite 
           false,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
        );

        // The "armory" button sits at x 0.3 to 0.45 in the bottom strip, sized by its layout
        // element to 100 by 38. Its black caption is a child filling the button.
        Transform ShopButton = Canvas.BuildRect("ShopButton", new Vector4(0.3f, 0.45f, 0f, 0.15f), new Vector4(0f, 0f, 10f, -15f))
            .AddImage(//ShopButton
                new Color(250f / 255f, 220f / 255f, 20f / 255f, 1),//color 
                SvgButton,//sprite 
                false,//preserve ration 
                SVGImporter.SVGImage.Type.Sliced //type
            ).AddLayoutElement(100, 38, 100, 38, 0, 0)
            .AddButton(() => {
            });

        Transform ShopButtonText = ShopButton.BuildRect("ShopButtonText", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset) //ShopButtonText
            .AddText( //Text
                "armory",//text 
                new Color(0f, 0f, 0f, 1f),//color 
                DefaultFont,//font 
                20,//fontsize
                TextAnchor.MiddleCenter //alignment
        );

        // The start button mirrors the armory button at x 0.55 to 0.7, tinted green instead of
        // yellow.
        Transform StartButton = Canvas.BuildRect("StartButton", new Vector4(0.55f, 0.7f, 0f, 0.15f), new Vector4(0f, 0f, 10f, -15f))
            .AddImage(//StartButton
                new Color(0f, 220f / 255f, 20f / 255f, 1),//color 
                SvgButton,//sprite 
                false,//preserve ration 
                SVGImporter.SVGImage.Type.Sliced //type
            ).AddLayoutElement(100, 38, 100, 38, 0, 0)
            .AddButton(() => {
            });

        Transform StartButtonText = StartButton.BuildRect("StartButtonText", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset) //StartButtonText
            .AddText(//Text
                "start",//text 
                new Color(0f, 0f, 0f, 1f),//color 
                DefaultFont,//font 
                20,//fontsize
                TextAnchor.MiddleCenter //alignment
        );
    }


    // shared layout builders used by BuildShop and BuildEquip

    /// <summary>Builds the top bar shared by most scenes: back button, coin balance, utility buttons.</summary>
    void BuildTopRow(Transform canvas, string title, Action onExit) {
        // A black at about 39% opacity shared by the three background blocks: 0 to 0.65, 0.65 to
        // 0.8 (inset 3 on both sides) and 0.8 to 1.
        Color dark = new Color(0f, 0f, 0f, 0.392f);
        Transform TopRow = canvas.BuildRect("TopRow", new Vector4(0f, 1f, 0.9f, 1f), UIStyleDefault.ZeroOffset);

        Transform Back1 = TopRow.BuildRect("Back1", new Vector4(0f, 0.65f, 0f, 1f), UIStyleDefault.ZeroOffset)
            .AddImage(dark, null, UnityEngine.UI.Image.Type.Sliced);
        Transform Back2 = TopRow.BuildRect("Back2", new Vector4(0.65f, 0.8f, 0f, 1f), new Vector4(3f, -3f, 0f, 0f))
            .AddImage(dark, null, UnityEngine.UI.Image.Type.Sliced);
        Transform Back3 = TopRow.BuildRect("Back3", new Vector4(0.8f, 1f, 0f, 1f), UIStyleDefault.ZeroOffset)
            .AddImage(dark, null, UnityEngine.UI.Image.Type.Sliced);

        // Occupies the left 15% of the bar. onExit is null-checked, so callers may pass null. The
        // caption is the localized "<Back>" key.
        Transform ExitButton = TopRow.BuildRect("ExitButton", new Vector4(0f, 0.15f, 0f, 1f), new Vector4(10f, 0f, 7f, -7f))
            .AddImage(MainYellow, SvgButton, false, SVGImporter.SVGImage.Type.Sliced)
            .AddLayoutElement(100, 38, 100, 38, 0, 0)
            .AddButton(() => { if (onExit != null) onExit(); });
        Transform ExitButtonText = ExitButton.BuildRect("Text", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset)
            .AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Back>"), new Color(0f, 0f, 0f, 1f), DefaultFont, 20, TextAnchor.MiddleCenter);

        // A transparent image that only hosts a centred horizontal layout with spacing 10. The
        // layout holds the coin icon (30 by 30), the amount and a plus button. The amount is the
        // fixed text "100500", not a value read from player data.
        Transform Balance = TopRow.BuildRect("Balance", new Vector4(0.3875f, 0.6125f, 0f, 1f), UIStyleDefault.ZeroOffset)
            .AddImage(new Color(0f, 0f, 0f, 0f), null, UnityEngine.UI.Image.Type.Simple)
            .AddHLayout(10, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.MiddleCenter);

        Transform BalanceCoinImage = Balance.BuildRect("BalanceCoinImage", new Vector4(0f, 0f, 1f, 1f), new Vector4(9f, 39f, -39f, -9f))
            .AddImage(MainYellow, Coins, true, SVGImporter.SVGImage.Type.Simple)
            .AddLayoutElement(30, 30, 30, 30, 0, 0);

        Transform BalanceText = Balance.BuildRect("BalanceText", new Vector4(0f, 0f, 1f, 1f), new Vector4(49f, 131f, -39f, -9f))
            .AddText("100500", new Color(1f, 1f, 1f, 1f), DefaultFont, 20, TextAnchor.MiddleCenter)
            .AddLayoutElement(-1, 30, -1, -1, -1, -1);

        // The full-size anchors passed here matter little, because the plus button's 28-unit
        // layout element decides its size inside the Balance layout.
        BuildPlusButton(Balance, new Vector4(0f, 0f, 1f, 1f));

        // Grenades and medkits use the same pattern. Each is a transparent button with its icon in
        // the left 30%, a fixed count text in the middle third, and a plus button point-anchored
        // at (0.825, 0.5).
        Transform GrenadesButton = TopRow.BuildRect("GrenadesButton", new Vector4(0.65f, 0.8f, 0f, 1f), new Vector4(5f, -5f, 5f, -5f))
            .AddImage(new Color(0f, 0f, 0f, 0f), null, UnityEngine.UI.Image.Type.Sliced)
            .AddButton(() => { });

        Transform GrenadesButtonText = GrenadesButton.BuildRect("GrenadesButtonText", new Vector4(0.33f, 0.66f, 0f, 1f), UIStyleDefault.ZeroOffset)
            .AddText("5\u0003", new Color(1f, 1f, 1f, 1f), DefaultFont, 20, TextAnchor.MiddleLeft);

        Transform GrenadesButtonImage = GrenadesButton.BuildRect("GrenadesButtonImage", new Vector4(0f, 0.3f, 0f, 1f), new Vector4(5f, -5f, 5f, -5f))
            .AddImage(MainYellow, Grenade, true, SVGImporter.SVGImage.Type.Simple);

        BuildPlusButton(GrenadesButton, new Vector4(0.825f, 0.825f, 0.5f, 0.5f));

        Transform MedkitButton = TopRow.BuildRect("MedkitButton", new Vector4(0.8f, 0.95f, 0f, 1f), new Vector4(5f, -5f, 5f, -5f))
            .AddImage(new Color(0f, 0f, 0f, 0f), null, UnityEngine.UI.Image.Type.Sliced)
            .AddButton(() => { });

        Transform MedkitButtonText = MedkitButton.BuildRect("MedkitButtonText", new Vector4(0.33f, 0.66f, 0f, 1f), UIStyleDefault.ZeroOffset)
            .AddText("5\u0003", new Color(1f, 1f, 1f, 1f), DefaultFont, 20, TextAnchor.MiddleLeft);

        Transform MedkitButtonImage = MedkitButton.BuildRect("MedkitButtonImage", new Vector4(0f, 0.3f, 0f, 1f), new Vector4(3f, -3f, 3f, -3f))
            .AddImage(MainYellow, MedkitBox, true, SVGImporter.SVGImage.Type.Simple);

        BuildPlusButton(MedkitButton, new Vector4(0.825f, 0.825f, 0.5f, 0.5f));

        // Two one-unit yellow lines along the bar's bottom edge, from 0 to 0.175 and from 0.375 to
        // 1. The gap between them is where the title tab sits.
        Transform TopDivider2 = TopRow.BuildRect("TopDivider2", new Vector2(0.5f, 0f), new Vector4(0.375f, 1f, 0f, 0f), new Vector4(0f, 0f, 0f, 1f))
            .AddImage(MainYellow, SvgFill, false, SVGImporter.SVGImage.Type.Simple);

        Transform TopDivider1 = TopRow.BuildRect("TopDivider1", new Vector2(0.5f, 0f), new Vector4(0f, 0.175f, 0f, 0f), new Vector4(0f, 0f, 0f, 1f))
            .AddImage(MainYellow, SvgFill, false, SVGImporter.SVGImage.Type.Simple);

        // Fills the gap left by the bottom lines, so the active title tab looks open towards the
        // content below.
        BuildTab(TopRow, new Vector4(0.175f, 0.375f, 0f, 1f), new Vector4(0f, 0f, 0f, -5f), title, SvgTabActive);
    }

    /// <summary>Builds a titled tab button (used for page titles and tab selectors).</summary>
    void BuildTab(Transform parent, Vector4 rect, Vector4 offset, string text, SVGAsset image, Action onClick = null) {
        // The text object is both the layout element (180 by 30) and the tab's caption, coloured
        // MainYellow at size 20.
        Transform Title = parent.BuildRect("Title", rect, offset)
            .AddLayoutElement(180, 30, -1, -1, -1, -1)
            .AddText(text, MainYellow, DefaultFont, 20, TextAnchor.MiddleCenter);

        // The frame image is a child of the text object, so it renders above the caption. It
        // covers the whole tab, so it also receives the clicks, and onClick is null-checked before
        // it runs.
        Transform TitleImage = Title.BuildRect("TitleImage", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset)
            .AddImage(MainYellow, image, false, SVGImporter.SVGImage.Type.Sliced)
            .AddButton(() => { if (onClick != null) onClick(); });
    }

    /// <summary>Builds a green 28x28 plus button. onClick fires when pressed.</summary>
    void BuildPlusButton(Transform parent, Vector4 rect, Action onClick = null) {
        // Offsets of ±14 around a point anchor give a 28 by 28 square centred on that point, for
        // example (0.825, 0.825, 0.5, 0.5).
        float size = 28;
        Transform PlusButton = parent.BuildRect("PlusButton", rect, new Vector4(-size / 2, +size / 2, -size / 2, +size / 2))
            .AddImage(Green, SvgBorder, false, SVGImporter.SVGImage.Type.Sliced)
            .AddLayoutElement(size, size, size, size, 0, 0)
            .AddButton(() => { if (onClick != null) onClick(); });

        // The glyph is inset 8 on every side, which leaves a 12 by 12 green Medkit icon inside the
        // green frame.
        Transform PlusButtonImage = PlusButton.BuildRect("PlusButtonImage", UIStyleDefault.FillRect, new Vector4(8, -8, 8, -8))
            .AddImage(Green, Medkit, true, SVGImporter.SVGImage.Type.Simple);
    }

    /// <summary>Builds a scrollable item list; its orientation depends on type.</summary>
    void BuildScroollView(Transform parent, Vector4 rect, ScrollBarType type, List<StoreItem> items) {
        // Left and Right both make a vertical list and differ only in which edge holds the
        // scrollbar. Down makes the horizontal list. The enum has only these three values, so
        // every value builds a scroller.
        switch (type) {
            case ScrollBarType.Left:
            case ScrollBarType.Right:
                BuildVerticalScrollView(parent, rect, type, items);
                break;
            case ScrollBarType.Down:
                BuildHorizontalScrollView(parent, rect, type, items);
                break;
        }
    } 

    /// <summary>Builds a horizontal (bottom-bar) item scroller: equipped, then owned, then unowned.</summary>
    void BuildHorizontalScrollView(Transform parent, Vector4 rect, ScrollBarType type, List<StoreItem> items) {
        // Pivot (0, 1) pins the view at its top-left corner inside the rect given by the caller.
        Transform ScrollView = parent.BuildRect("ScrollView", new Vector2(0f, 1f), rect, UIStyleDefault.ZeroOffset)
            .AddImage(new Color(13f / 255f, 13f / 255f, 13f / 255f, 1), null, UnityEngine.UI.Image.Type.Simple);

        // The white image exists only to give the Mask added below a shape; showMaskGraphic =
        // false hides it while tiles are still clipped to it.
        Transform Viewport = ScrollView.BuildRect("Viewport", new Vector2(0f, 1f), UIStyleDefault.FillRect, new Vector4(0, 2, 0, 0))
            .AddImage(new Color(1f, 1f, 1f, 1), null, UnityEngine.UI.Image.Type.Simple);

        // Content anchors to the left edge with full height. Its width comes from the sizeDelta
        // set after the tiles are added, which replaces the -1000 used here.
        Transform Content = Viewport.BuildRect("Content", new Vector2(0f, 1f), new Vector4(0f, 0, 0, 1), new Vector4(0, 0, -1000, 0))
            .AddHLayout(0, new RectOffset(0, 0, 0, 0), false, true, TextAnchor.UpperLeft);

        // Three disjoint groups: bought and equipped, bought but not equipped, and neither. An
        // item marked equipped but not bought falls in none of them, so it is neither shown nor
        // counted.
        List<StoreItem> Equipped = items.FindAll(item => item.isBuyed && item.isEquiped == true);
        List<StoreItem> Owned = items.FindAll(item => item.isBuyed && item.isEquiped == false);
        List<StoreItem> Unowned = items.FindAll(item => item.isBuyed == false && item.isEquiped == false);

        // Sets Content's width below to max(129 × count, 800), where 129 is each tile's layout
        // width. Three tiles give 800 and ten tiles give 1290. Keep both numbers in step with the
        // tile size in AddScrollListItem.
        int ItemCount = 0;
        // The groups are added in order (equipped, owned, unowned), so in the horizontal layout
        // the equipped items appear first, on the left.
        foreach (var item in Equipped) {
            AddScrollListItem(Content, item, type);
            ItemCount++;
        }
        foreach (var item in Owned) {
            AddScrollListItem(Content, item, type);
            ItemCount++;
        }
        foreach (var item in Unowned) {
            AddScrollListItem(Content, item, type);
            ItemCount++;
        }

        // Content size needs to match the HLayout
        ((RectTransform)Content).sizeDelta = new Vector2(Mathf.Max(129 * ItemCount, 800), 0);

        // The track is a one-unit strip along the bottom edge in translucent yellow. The Handle's
        // anchors are only a starting point, because the Scrollbar component repositions its
        // handleRect from its value and size.
        Transform ScrollbarHorizontal = ScrollView.BuildRect("Scrollbar", new Vector2(0f, 0f), new Vector4(0, 1, 0, 0), new Vector4(0, 0, 0, 1))
            .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 150f / 255f), SvgFill, false, SVGImporter.SVGImage.Type.Simple);

        Transform Handle = ScrollbarHorizontal.BuildRect("Handle", new Vector4(0f, 1f, 0.568f, 1f), UIStyleDefault.ZeroOffset)
            .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 1), SvgFill, false, SVGImporter.SVGImage.Type.Simple);

        Viewport.gameObject.AddComponent<Mask>().showMaskGraphic = false;

        // The Scrollbar is created and given its handle before the ScrollRect, because the
        // ScrollRect is then pointed at it.
        Scrollbar scrollbarHorizontal = ScrollbarHorizontal.gameObject.AddComponent<Scrollbar>();
        scrollbarHorizontal.handleRect = Handle as RectTransform;
        scrollbarHorizontal.direction = Scrollbar.Direction.LeftToRight;

        // This ScrollRect scrolls horizontally only. It uses elastic edges and inertia with a
        // deceleration rate of 0.135. With AutoHideAndExpandViewport the bar hides, and the
        // viewport takes its space, whenever the content fits.
        ScrollRect scrollRect = ScrollView.gameObject.AddComponent<ScrollRect>();
        scrollRect.content = Content as RectTransform;
        scrollRect.horizontal = true;
        scrollRect.vertical = false;
        scrollRect.movementType = ScrollRect.MovementType.Elastic;
        scrollRect.inertia = true;
        scrollRect.decelerationRate = 0.135f;
        scrollRect.scrollSensitivity = 1;
        scrollRect.viewport = Viewport as RectTransform;
        scrollRect.verticalScrollbar = null;
        scrollRect.horizontalScrollbar = scrollbarHorizontal;
        scrollRect.horizontalScrollbarVisibility = UnityEngine.UI.ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
        scrollRect.verticalScrollbarVisibility = UnityEngine.UI.ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
        scrollRect.horizontalScrollbarSpacing = 0;
        scrollRect.verticalScrollbarSpacing = 0;
    }

    /// <summary>Builds a vertical item scroller on the left or right edge.</summary>
    void BuildVerticalScrollView(Transform parent, Vector4 rect, ScrollBarType type, List<StoreItem> items) {
        Transform ScrollView = parent.BuildRect("ScrollView", new Vector2(0f, 1f), rect, UIStyleDefault.ZeroOffset)
            .AddImage(new Color(13f / 255f, 13f / 255f, 13f / 255f, 1), null, UnityEngine.UI.Image.Type.Simple);

        Transform Viewport = ScrollView.BuildRect("Viewport", new Vector2(0f, 1f), UIStyleDefault.FillRect, new Vector4(0, 2, 0, 0))
            .AddImage(new Color(1f, 1f, 1f, 1), null, UnityEngine.UI.Image.Type.Simple);

        // Content stretches across the full width and hangs from the top edge with pivot (0, 1).
        // Its height comes from sizeDelta, so the list grows downwards.
        Transform Content = Viewport.BuildRect("Content", new Vector2(0f, 1f), new Vector4(0f, 1, 1, 1), new Vector4(0, 0, -1000, 0))
            .AddVLayout(0, new RectOffset(0, 0, 0, 0), true, false);

        // Same three-way split as the horizontal list, so the equipped items land at the top.
        List<StoreItem> Equipped = items.FindAll(item => item.isBuyed && item.isEquiped == true);
        List<StoreItem> Owned    = items.FindAll(item => item.isBuyed && item.isEquiped == false);
        List<StoreItem> Unowned  = items.FindAll(item => item.isBuyed == false && item.isEquiped == false);

        // The height becomes max(64 × count, 512), where 64 is each tile's layout height. Five
        // tiles give 512 and twelve give 768.
        int ItemCount = 0;
        foreach (var item in Equipped) {
            AddScrollListItem(Content, item, type);
            ItemCount++;
        }
        foreach (var item in Owned) {
            AddScrollListItem(Content, item, type);
            ItemCount++;
        }
        foreach (var item in Unowned) {
            AddScrollListItem(Content, item, type);
            ItemCount++;
        }

        // Content size needs to match the VLayout
        ((RectTransform)Content).sizeDelta = new Vector2(0, Mathf.Max(64 * ItemCount, 512));

        // These zero values stand only until one of the branches below replaces them;
        // BuildScroollView sends only Left or Right here.
        Vector4 ScrollbarVerticalRect = Vector4.zero;
        Vector4 ScrollbarVerticalOffset = Vector4.zero;
        Vector2 ScrollbarVerticalPivot = Vector2.zero;

        // A right-hand column puts its one-unit bar on its own left edge, and a left-hand column
        // puts it on its right edge. In BuildEquip both bars therefore face the centre of the
        // screen.
        if (type == ScrollBarType.Right) {
            ScrollbarVerticalRect = new Vector4(0f, 0f, 0f, 1f);
            ScrollbarVerticalOffset = new Vector4(0f, 1f, 0f, 0f);
            ScrollbarVerticalPivot = new Vector2(0f, 1f);
        }

        if (type == ScrollBarType.Left) {
            ScrollbarVerticalRect = new Vector4(1f, 1f, 0f, 1f);
            ScrollbarVerticalOffset = new Vector4(-1f, 0, 0f, 0f);
            ScrollbarVerticalPivot = new Vector2(1f, 1f);
        }

        Transform ScrollbarVertical = ScrollView.BuildRect("ScrollbarVertical", ScrollbarVerticalPivot, ScrollbarVerticalRect, ScrollbarVerticalOffset)
            .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 150f / 255f), SvgFill, false, SVGImporter.SVGImage.Type.Simple);

        Transform Handle = ScrollbarVertical.BuildRect("Handle", new Vector4(0f, 1f, 0.568f, 1f), UIStyleDefault.ZeroOffset)
            .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 1), SvgFill, false, SVGImporter.SVGImage.Type.Simple);

        Viewport.gameObject.AddComponent<Mask>().showMaskGraphic = false;

        Scrollbar scrollbarVertical = ScrollbarVertical.gameObject.AddComponent<Scrollbar>();
        scrollbarVertical.handleRect = Handle as RectTransform;
        // BottomToTop makes value 1 the top of the list.
        scrollbarVertical.direction = Scrollbar.Direction.BottomToTop;

        // The vertical counterpart of the horizontal ScrollRect: only vertical scrolling, wired to
        // the vertical bar, with the same elastic, inertia and auto-hide settings.
        ScrollRect scrollRect  = ScrollView.gameObject.AddComponent<ScrollRect>();
        scrollRect.content = Content as RectTransform;
        scrollRect.horizontal = false;
        scrollRect.vertical = true;
        scrollRect.movementType = ScrollRect.MovementType.Elastic;
        scrollRect.inertia = true;
        scrollRect.decelerationRate = 0.135f;
        scrollRect.scrollSensitivity = 1;
        scrollRect.viewport = Viewport as RectTransform;
        scrollRect.horizontalScrollbar = null;
        scrollRect.verticalScrollbar = scrollbarVertical;
        scrollRect.horizontalScrollbarVisibility = UnityEngine.UI.ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
        scrollRect.verticalScrollbarVisibility = UnityEngine.UI.ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
        scrollRect.horizontalScrollbarSpacing = 0;
        scrollRect.verticalScrollbarSpacing = 0;
    }

    /// <summary>Adds a single weapon/item tile into a scroller, tinted yellow/green depending on owned state.</summary>
    void AddScrollListItem(Transform parent, StoreItem item, ScrollBarType type) {
        // Each tile is a 129 by 64 layout element showing the weapon's shop icon as its
        // background. The scroll views size their Content from these two numbers.
        Transform ListItem = parent.BuildRect("Item", new Vector4(0f, 0f, 1f, 1f), new Vector4(0f, 128, -64, 0))
            .AddImage(new Color(1f, 1f, 1f, 1), item.ItemObject.WeaponShopIcon, UnityEngine.UI.Image.Type.Simple)
            .AddLayoutElement(129, 64, 129, 64, 0, 0);

        // The weapon name runs along the lower band of the tile (10% to 30% of the height),
        // right-aligned in grey at size 11.
        Transform ItemName = ListItem.BuildRect("ItemName", new Vector4(0.05f, 0.95f, 0.1f, 0.3f), UIStyleDefault.ZeroOffset)
            .AddText(item.ItemObject.WeaponName, new Color(180f / 255f, 180f / 255f, 180f / 255f, 1f), DefaultFont, 11, TextAnchor.MiddleRight);
        // A faint yellow separator 1% thick. Vertical lists draw it along the tile's top edge and
        // the horizontal list along its right edge, so it always divides tiles in the scrolling
        // direction.
        if (type == ScrollBarType.Left || type == ScrollBarType.Right) {
            Transform ItemImage = ListItem.BuildRect("ItemImage", new Vector4(0f, 1f, 0.99f, 1f),  UIStyleDefault.ZeroOffset)
                .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 0.3f), SvgFill, false, SVGImporter.SVGImage.Type.Simple);
        }
        else {
            Transform ItemImage = ListItem.BuildRect("ItemImage", new Vector4(0.99f, 1f, 0f, 1f),  UIStyleDefault.ZeroOffset)
                .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 0.3f), SvgFill, false, SVGImporter.SVGImage.Type.Simple);
        }

        // Unowned tiles return here with no badge. Owned tiles get a yellow "<Owned>" badge and
        // equipped tiles a green "<Equipped>" one. An equipped-but-unbought item would reach the
        // badge with black colour and empty text, but the scroll views filter such items out.
        Color stateColor = Color.black;
        string stateText = string.Empty;
        if (!item.isBuyed && !item.isEquiped) {
            return;
        }
        if (item.isBuyed && !item.isEquiped) {
            stateColor = MainYellow;
            stateText = "<Owned>";
        }
        if (item.isBuyed && item.isEquiped) {
            stateColor = Green;
            stateText = "<Equipped>";
        }

        // The badge sits in the top-left part of the tile (x 0.05 to 0.45, y 0.7 to 0.95).
        Transform ItemLabel = ListItem.BuildRect("ItemLabel", new Vector4(0.05f, 0.45f, 0.7f, 0.95f), UIStyleDefault.ZeroOffset)
            .AddImage(stateColor, SvgButton, false, SVGImporter.SVGImage.Type.Sliced);

        // The state key is localized at build time. The badge's text stays black on both the
        // yellow and the green badge.
        Transform ItemNameText = ItemLabel.BuildRect("ItemName", UIStyleDefault.FillRect, UIStyleDefault.Inner_10)
            .AddText(Singleton<LocalizationManager>.GetInstance().Localize(stateText), Color.black, DefaultFont, 10, TextAnchor.MiddleCenter);
    }

    /// <summary>Builds the per-slot preview panel (weapon image + attachment controls + stat readout) for LightWeapon/HeavyWeapon.</summary>
    void BuildSlotInfo(Transform parent, Vector4 rect, StoreItem item) {
        // The caller's rect places the panel. Inside it, the upper half shows the weapon icon, the
        // lower right the controls and the lower left the stats.
        Transform SlotInfo = parent.BuildRect("SlotInfo", rect, UIStyleDefault.ZeroOffset);

        // The icon fills the upper half, inset 10 on the left and right.
        Transform ItemImage = SlotInfo.BuildRect("ItemImage", new Vector4(0f, 1f, 0.5f, 1f), new Vector4(10f, -10f, 0f, 0f))
            .AddImage(new Color(1f, 1f, 1f, 1f), item.ItemObject.WeaponShopIcon);

        // The controls column covers x 0.45 to 1 of the lower half, with 10 units between the
        // dropdown and the toggles.
        Transform ItemAttachmentsList = SlotInfo.BuildRect("ItemAttachmentsList", new Vector4(0.45f, 1f, 0f, 0.5f), new Vector4(0, -5, 0, 0))
            .AddVLayout(10, new RectOffset(0, 5, 10, 5), true, false);

        // Same controls as the shop's attachment list: a sight dropdown with no plus action, and
        // three toggles preset from the weapon's Attachments.
        BuildSightDropDown(ItemAttachmentsList, item, null);
        BuildToggle(ItemAttachmentsList, "<GrenadeLauncher>", item.ItemObject.Attachments.Find(att => att.Type == AttachmentType.GrenadeLauncher) == null ? false : true);
        BuildToggle(ItemAttachmentsList, "<Silencer>", item.ItemObject.Attachments.Find(att => att.Type == AttachmentType.Silencer) == null ? false : true);
        BuildToggle(ItemAttachmentsList, "<LaserSight>", item.ItemObject.Attachments.Find(att => att.Type == AttachmentType.Laser) == null ? false : true);

        // The stats column covers x 0 to 0.45 between 20% and 50% of the panel height, with 3
        // units between rows.
        Transform ItemPropertiesList = SlotInfo.BuildRect("ItemPropertiesList", new Vector4(0f, 0.45f, 0.2f, 0.5f), new Vector4(0,0,-140,0)).AddVLayout(3, new RectOffset(10, 10, 10, 5), true, false);

        Weapon weaponObject = item.ItemObject;
        // A label limit of 8 cuts longer localized names down to 6 characters plus a colon (see
        // BuildItemProperty).
        BuildItemProperty(ItemPropertiesList, "<Caliber>", weaponObject.Caliber.ToString("N"), 8, 11);

        // Same Spread-to-percent mapping as the shop: Spread 0 shows 100%, Spread 5 shows 55%, and
        // large spreads approach 10%.
        float accuracy = 1 / (weaponObject.Spread * 0.2f + 1) * (100 - 10) + 10;
        BuildItemProperty(ItemPropertiesList, "<Accuracy>", ((int)accuracy).ToString() + "%", 8, 11);

        BuildItemProperty(ItemPropertiesList, "<FireRate>", weaponObject.FireRate.ToString("N0"), 8, 11);

        BuildItemProperty(ItemPropertiesList, "<ReloadTime>", weaponObject.ReloadTime.ToString("N"), 8, 11);

        // Reserve ammo is shown as ClipSize*MaxClips; a product of zero or below
        // prints "∞" instead of a number.
        var ammunition = weaponObject.ClipSize + "/" + (weaponObject.ClipSize * weaponObject.MaxClips < Mathf.Epsilon ? "∞" : (weaponObject.ClipSize * weaponObject.MaxClips).ToString());
        BuildItemProperty(ItemPropertiesList, "<Ammunition>", ammunition, 8, 11);

        BuildItemProperty(ItemPropertiesList, "<Weight>", weaponObject.Weight.ToString("N"), 8, 11);

        Transform Spacer1 = ItemPropertiesList.BuildRect("Spacer1", new Vector4(0f, 0f, 1f, 1f), new Vector4(10, 111.5f, -36, -26))
            .AddLayoutElement(-1, 10, -1, 10, 0, 0);
        Transform Image = Spacer1.BuildRect("Image", new Vector4(0f, 1f, 0f, 0f), new Vector4(0f, 0f, -0.5f, 0.5f)).AddImage( //Image
            new Color(128f / 255f, 128f / 255f, 128f / 255f, 1),//color 
            SvgFill,//sprite 
            false,//preserve ration 
            SVGImporter.SVGImage.Type.Simple //type
        ).AddLayoutElement(-1, -1, -1, -1, -1, -1);

        Transform SlotWeaponAttachmentsRow2 = ItemPropertiesList.BuildRect("SlotWeaponAttachmentsRow2", new Vector4(0f, 0f, 1f, 1f), new Vector4(10, 115, -61, -36))
            .AddHLayout(3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft)
            .AddLayoutElement(-1, 20, -1, -1, -1, -1);

        // The icons are 33 by 25 here, against 40 by 30 in the shop. The same presence checks and
        // fixed order apply.
        if (weaponObject.Attachments.Find(att => att.Type == AttachmentType.Laser) != null)       BuildAttachment(SlotWeaponAttachmentsRow2, ShopLaser, 33f, 25f);
        if (weaponObject.Attachments.Find(att => att.Type == AttachmentType.Silencer) != null)   BuildAttachment(SlotWeaponAttachmentsRow2, ShopSilencer, 33f, 25f);
        if (weaponObject.Attachments.Find(att => att.Type == AttachmentType.GrenadeLauncher) != null)    BuildAttachment(SlotWeaponAttachmentsRow2, ShopGLauncher, 33f, 25f);

        Transform SlotWeaponAttachmentsRow1 = ItemPropertiesList.BuildRect("SlotWeaponAttachmentsRow1", new Vector4(0f, 0f, 1f, 1f), new Vector4(10, 115, -86, -61))
            .AddHLayout(3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft)
            .AddLayoutElement(-1, 20, -1, -1, -1, -1);

        // Only these three sight types produce an icon. Any other sight on the weapon shows only
        // in the dropdown.
        if (weaponObject.Sights.Find(sight => sight.Type == SightType.cp70301) != null) BuildAttachment(SlotWeaponAttachmentsRow1, ShopCP70301, 33f, 25f);
        if (weaponObject.Sights.Find(sight => sight.Type == SightType.pdp2st) != null)  BuildAttachment(SlotWeaponAttachmentsRow1, ShopCP2ST, 33f, 25f);
        if (weaponObject.Sights.Find(sight => sight.Type == SightType.acog) != null)    BuildAttachment(SlotWeaponAttachmentsRow1, ShopACOG, 33f, 25f);
    }

    /// <summary>
    /// Adds one stat row: the localized name in grey, aligned top-left, and the value aligned
    /// top-right, each with a layout height of 13. A name longer than lengthLimit becomes its first
    /// lengthLimit - 2 characters plus ":". With the limit at 8, a 10-character name becomes a
    /// 7-character one such as "Reload:". Names that fit are shown whole with no colon. Truncation
    /// needs lengthLimit of at least 2, or Substring throws.
    /// </summary>
    void BuildItemProperty(Transform parent, string propertyName, string value, int lengthLimit = 8, int fontsize = 11) {

        propertyName = Singleton<LocalizationManager>.GetInstance().Localize(propertyName);

        if (propertyName.Length > lengthLimit) {
            propertyName = propertyName.Substring(0, lengthLimit - 2) + ":";
        }

        Transform ItemDataRow = parent.BuildRect("ItemDataRow", new Vector4(0f, 0f, 1f, 1f), new Vector4(10, 111.5f, -26, -10))
            .AddHLayout(0, new RectOffset(0, 0, 0, 0), true, false, TextAnchor.UpperLeft);
        Transform DataName = ItemDataRow.BuildRect("DataName", new Vector4(0f, 0f, 1f, 1f), new Vector4(0f, 54.25f, -16f, 0f)).AddText( //DataName
            propertyName,//text 
            new Color(128f / 255f, 128f / 255f, 128f / 255f, 1),//color 
            DefaultFont,//font 
            fontsize, //fontsize
            TextAnchor.UpperLeft //alignment
        ).AddLayoutElement(-1, 13, -1, 13, -1, -1);

        Transform DataValue = ItemDataRow.BuildRect("DataValue", new Vector4(0f, 0f, 1f, 1f), new Vector4(54.25f, 101.5f, - 16f, 0f)).AddText( //DataValue
                value,//text 
                new Color(128f / 255f, 128f / 255f, 128f / 255f, 1),//color 
                DefaultFont,//font 
                fontsize,//fontsize
                TextAnchor.UpperRight //alignment
        ).AddLayoutElement(-1, 13, -1, 13, -1, -1);
    }

    /// <summary>
    /// A single fixed-size icon, w by h (33 by 25 by default). Its layout element pins that size so
    /// the parent's horizontal layout lines icons up from the lower left.
    /// </summary>
    void BuildAttachment(Transform parent, Sprite icon, float w=33, float h=25) {
        Transform AttachmentItemRow = parent.BuildRect("Attachment", new Vector4(0f, 0f, 1f, 1f), new Vector4(72, 105, -25, 0))
            .AddImage(new Color(1f, 1f, 1f, 1), icon)
            .AddLayoutElement(w, h, w, h, -1, -1);
    }

    /// <summary>Builds the dropdown for choosing a sight attachment on a weapon preview.</summary>
    void BuildSightDropDown(Transform parent, StoreItem item, Action onPlus) {
        // The group claims 30 units of height in the parent layout. The dropdown itself takes the
        // left 70%, and the plus button is point-anchored at x = 0.9 in the remaining space.
        Transform DropdownGroup = parent.BuildRect("DropdownGroup", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset).AddLayoutElement(-1, 30, -1, 30, -1, -1);;

        Transform Dropdown = DropdownGroup.BuildRect("Dropdown", new Vector4(0f, 0.7f, 0f, 1f), UIStyleDefault.ZeroOffset).AddImage( //Dropdown
            MainYellow,//color 
            SvgBorder,//sprite 
            false,//preserve ration 
            SVGImporter.SVGImage.Type.Sliced //type
        );

        // The plus button runs onPlus only when one was supplied.
        BuildPlusButton(DropdownGroup, new Vector4(0.9f,0.9f,0.5f,0.5f), ()=> { if (onPlus != null) onPlus(); });

        // The caption starts empty. Once options and value are assigned below, the Dropdown
        // component writes the selected option's text into it.
        Transform Text = Dropdown.BuildRect("Label", UIStyleDefault.FillRect, new Vector4(10, -25, 6, -7)).AddText( //Text
           string.Empty,//text 
           MainYellow,//color 
           DefaultFont,//font 
           14,//fontsize
           TextAnchor.MiddleLeft //alignment
           );

        // The arrow's position is offset from the right-middle anchor. The y scale of -1 flips it
        // vertically.
        Transform Arrow = Dropdown.BuildRect("Arrow", new Vector4(1f, 1f, 0.5f, 0.5f), new Vector4(-25, -5, -10, 10)).AddImage( //Arrow
           MainYellow,//color 
           ArrowSprite,//sprite 
           true,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
           );
        Arrow.localScale = new Vector3(1, -1, 1);

        // The template is the list the Dropdown component copies when it opens. It is kept
        // inactive so it does not show on its own.
        Transform Template = Dropdown.BuildRect("Template", new Vector2(0.5f, 1), new Vector4(0f, 1, 0, 0), new Vector4(0, 0, -148, 2)).AddImage( //Template
           new Color( 250f / 255f, 220f / 255f, 20f / 255f, 150f / 255f),//color 
           null,//sprite 
           UnityEngine.UI.Image.Type.Sliced //type
        );
        Template.gameObject.SetActive(false);

        // The viewport's Mask clips the option rows; its own translucent yellow fill stays hidden.
        Transform Viewport = Template.BuildRect("Viewport", new Vector2(0f, 1), UIStyleDefault.FillRect, new Vector4(0, -17, 0, 0)).AddImage( //Viewport
           new Color( 250f / 255f, 220f / 255f, 20f / 255f, 150f / 255f),//color 
           null,//sprite 
           UnityEngine.UI.Image.Type.Sliced //type
        );
        Viewport.gameObject.AddComponent<Mask>().showMaskGraphic = false;

        Transform Content = Viewport.BuildRect("Content", new Vector2(0.5f, 1), new Vector4(0f , 1, 1, 1), new Vector4(0, 0, -28, 0)); //Content
        // The single Item row is the template for every option. The Dropdown component needs a
        // Toggle on it, and that Toggle is added below.
        Transform Item = Content.BuildRect("Item", new Vector4(0f, 1, 0.5f, 0.5f), new Vector4(0, 0, -10, 10)); //Item

        Transform ItemBackground = Item.BuildRect("Item Background", UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset) //Item Background
            .AddImage (
                new Color(0, 0, 0, 200f / 255f),//color 
                null,//sprite 
                UnityEngine.UI.Image.Type.Simple //type
            );

        // The checkmark is a small yellow icon near the row's left end. As the Toggle's graphic,
        // it marks the currently selected option.
        Transform ItemCheckmark = Item.BuildRect("Item Checkmark", new Vector4(0f,0f,0.5f,0.5f), new Vector4(2.5f, 17.5f, -7.5f, 7.5f)) //Item Checkmark
            .AddImage (
                MainYellow,//color 
                SvgCheckmark,//sprite 
                true,//preserve ration 
                SVGImporter.SVGImage.Type.Simple //type
            );

        // The option label is offset 20 from the left so it clears the checkmark. It becomes the
        // Dropdown's itemText.
        Transform ItemLabel = Item.BuildRect("Item Label", UIStyleDefault.FillRect, new Vector4(20, -10, 0, 0)).AddText( //Item Label
           string.Empty,//text 
           MainYellow,//color 
           DefaultFont,//font 
           12,//fontsize
           TextAnchor.MiddleLeft //alignment
           );

        // isOn = true keeps the template row's checkmark visible; the Dropdown sets each copied
        // row's state itself when it opens.
        Toggle itemToggle = Item.gameObject.AddComponent<Toggle>();
        itemToggle.isOn = true;
        itemToggle.graphic = ItemCheckmark.gameObject.GetComponent<SVGImage>();

        // A 20-wide translucent track on the template's right edge, with a white handle inside an
        // area inset by 10.
        Transform Scrollbar = Template.BuildRect("Scrollbar", new Vector2(1,1), new Vector4(1, 1, 0, 1), new Vector4(-20, 0, 0, 0)).AddImage( //Scrollbar
           new Color(250f / 255f, 220f / 255f, 20f / 255f, 150f / 255f),//color 
           null,//sprite 
           UnityEngine.UI.Image.Type.Sliced //type
        );

        Transform SlidingArea = Scrollbar.BuildRect("Sliding Area", UIStyleDefault.FillRect, new Vector4(10, -10, 10, -10)); //Sliding Area

        Transform Handle = SlidingArea.BuildRect("Handle", UIStyleDefault.FillRect, new Vector4(-10, 10, -10, 10)).AddImage( //Handle
           new Color(1f, 1f, 1f, 1f),//color 
           null,//sprite 
           UnityEngine.UI.Image.Type.Sliced //type
        );

        // The template, caption and item text are assigned before the options, so the caption can
        // be filled as soon as the options exist.
        Dropdown dropdown = Dropdown.gameObject.AddComponent<Dropdown>();
        dropdown.template = Template as RectTransform;
        dropdown.captionText = Text.gameObject.GetComponent<Text>();
        dropdown.itemText = ItemLabel.gameObject.GetComponent<Text>();

        var SightOptions = new List<Dropdown.OptionData>();

        // Adds one option per sight on the weapon, in list order, labelled with the enum name.
        // Holo sights, and sights whose "scope_" + name key passes CheckIAP, get a plain option;
        // acog, for instance, checks "scope_acog". Any other sight carries CoinsSprite to show it
        // still has to be bought.
        for (int i = 0; i < item.ItemObject.Sights.Count; i++) {
            SightType type = item.ItemObject.Sights[i].Type;

            bool iap = Dispather.GetInstance().Shop.CheckIAP("scope_"+type.ToString());

            if (type == SightType.holo || iap) {
                SightOptions.Add(new Dropdown.OptionData(type.ToString()));
            }
            else {
                SightOptions.Add(new Dropdown.OptionData(type.ToString(), CoinsSprite));
            }
        }

        dropdown.options = SightOptions;
        // Index 0 selects the first sight. A weapon with no sights ends with an empty option list.
        dropdown.value = 0;
        dropdown.onValueChanged.AddListener(delegate(int NewDropdown1DropdownValue) {
            
        });
    }

    /// <summary>Builds a labelled checkbox toggle with a plus button at the end of the row; onPlus fires when it is pressed.</summary>
    void BuildToggle(Transform parent, string toggleName, bool isOn, Action onChange=null, Action onPlus=null) {
        // The row claims 30 units of height. The left 80% holds the checkbox and label side by
        // side, and a plus button sits at x = 0.9.
        Transform ToggleGroup = parent.BuildRect("ToggleGroup", new Vector4(0f, 0f, 1f, 1f), new Vector4(0,138.5f,-85,-55)).AddLayoutElement(-1, 30, -1, 30, -1, -1);

        Transform ToggleComponent = ToggleGroup.BuildRect("ToggleComponent", new Vector4(0f, 0.8f, 0f, 1f), UIStyleDefault.ZeroOffset).AddHLayout(10, new RectOffset(0, 5, 0, 0), false, false, TextAnchor.UpperLeft);

        // The checkbox is a 30 by 30 yellow frame. The checkmark inside it is inset 5 on every
        // side.
        Transform ToggleBackground = ToggleComponent.BuildRect("ToggleBackground", new Vector2(0,0), new Vector4(0f, 0f, 1f, 1f), new Vector4(0,30,- 30,0)).AddImage( //ToggleBackground
             new Color( 250f / 255f, 220f / 255f, 20f / 255f, 1f ),//color 
             SvgBorder,//sprite 
             false,//preserve ration 
             SVGImporter.SVGImage.Type.Sliced //type
        ).AddLayoutElement(30, 30, 30, 30, 0, 0);

        Transform Toggle11Checkmark = ToggleBackground.BuildRect("Toggle11Checkmark", UIStyleDefault.FillRect, new Vector4(5, -5, 5, -5)).AddImage( //Toggle11Checkmark
           new Color(250f / 255f, 220f / 255f, 20f / 255f, 1f),//color 
           SvgCheckmark,//sprite 
           true,//preserve ration 
           SVGImporter.SVGImage.Type.Simple //type
        );

        // The label is localized from toggleName at build time and fills the rest of the row in
        // yellow at size 12.
        Transform ToggleLabel = ToggleComponent.BuildRect("ToggleLabel", new Vector4(0f, 0f, 1f, 1f), new Vector4(40,105.8f,-30,0)).AddText( //ToggleLabel
           Singleton<LocalizationManager>.GetInstance().Localize(toggleName),
           new Color(250f / 255f, 220f / 255f, 20f / 255f, 1f),//color 
           DefaultFont,//font 
           12,//fontsize
           TextAnchor.MiddleLeft //alignment
        ).AddLayoutElement(-1, 30, -1, -1, -1, -1);

        // The Toggle is placed on the row that holds both the box and the label, so pointer clicks
        // on either child bubble up and switch it.
        Toggle ToggleComponentToggle = ToggleComponent.gameObject.AddComponent<Toggle>();
        // isOn is set before the listener is added, so the initial state does not fire onChange.
        // The checkmark's active state is set by hand to match it.
        ToggleComponentToggle.isOn = isOn;
        Toggle11Checkmark.gameObject.SetActive(ToggleComponentToggle.isOn);
        ToggleComponentToggle.graphic = Toggle11Checkmark.gameObject.GetComponent<SVGImage>();

        // onChange receives no value, so a caller that needs the new state must read it from the
        // Toggle. The checkmark is shown or hidden again after every change.
        ToggleComponentToggle.onValueChanged.AddListener((newstate) => {
            if (onChange != null) onChange();
            Toggle11Checkmark.gameObject.SetActive(ToggleComponentToggle.isOn);
        }
        );

        // The plus button runs onPlus only when it is not null.
        BuildPlusButton(ToggleGroup, new Vector4(0.9f,0.9f,0.5f,0.5f), ()=> { if (onPlus != null) onPlus(); });
    }

    /// <summary>
    /// A thin yellow fill line placed between tabs in a horizontal layout, such as the shop's
    /// category bar.
    /// </summary>
    void BuildSpacer(Transform parent) {
        Transform Spacer = parent.BuildRect("Spacer", new Vector4(0f, 0f, 1f, 1f), new Vector4(0, 8.890311f, -36, -35)) //Spacer
            .AddImage(new Color(250f / 255f, 220f / 255f, 20f / 255f, 1),
                      SvgFill,
                      false,
                      SVGImporter.SVGImage.Type.Simple //type
            ).AddLayoutElement(-1, 1, -1, 1, -1, -1);
    }

    /// <summary>
    /// Can be started from the component's context menu in the Inspector. InitOnAwake also attaches
    /// it to the S_BuyCoins signal. It shows a half-transparent modal with two rows of three coin
    /// packs.
    /// </summary>
    [ContextMenu("Build BuyCoins")]
    public void BuyCoins() {
        BuildStyles();
        Transform CanvasGo = UIExtensions.BuildCanvas("BuyCoins");
        Transform Back = CanvasGo.BuildRect("Back", UIStyleDefault.FillRect).AddImage(new Color(0.0f, 0.0f, 0.0f, 0.5f), null, UnityEngine.UI.Image.Type.Simple);

        Transform BuyCoinsWindow = CanvasGo.BuildRect("BuyCoinsWindow", UIStyleDefault.Inner_10).AddImage(UIStyleDefault.Black, null, UnityEngine.UI.Image.Type.Simple);
        Transform Title = BuyCoinsWindow.BuildRect("Title", new Vector4(0f,1f,0.9f,1f), UIStyleDefault.ZeroOffset).AddImage(UIStyleDefault.MainBack, null, UnityEngine.UI.Image.Type.Simple);
        // The title key is localized as written. The close button in the right tenth of the title
        // bar destroys the whole modal.
        Transform Text = Title.BuildRect("Text", UIStyleDefault.Inner_10).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<BuyConis>"), InvertStyle);

        Transform Close = Title.BuildRect("Close", new Vector4(0.9f, 1f, 0f, 1f), UIStyleDefault.ZeroOffset).AddButton("X", InvertStyle, () => {
            Destroy(CanvasGo.gameObject);
        });

        // Content fills the window under the title and stacks the two rows with 25 units of
        // spacing.
        Transform Content = BuyCoinsWindow.BuildRect("Content", new Vector4(0f,1f,0f,0.9f), UIStyleDefault.ZeroOffset).AddImage(new Color(0f, 0f, 0f, 0.75f), null, UnityEngine.UI.Image.Type.Simple).AddVLayout(25, 10, true, true, TextAnchor.MiddleCenter);

        Transform Row1 = Content.BuildRect("Row1", UIStyleDefault.FillRect).AddHLayout(10, 0, true, true, TextAnchor.MiddleCenter);
        BuildCoinsBTN(Row1, CanvasGo, IAPid.currency_lite_pack.ToString(), Coins1);
        BuildCoinsBTN(Row1, CanvasGo, IAPid.currency_standart_pack.ToString(), Coins2);
        BuildCoinsBTN(Row1, CanvasGo, IAPid.currency_medium_pack.ToString(), Coins3);

        Transform Row2 = Content.BuildRect("Row2", UIStyleDefault.FillRect).AddHLayout(10, 0, true, true, TextAnchor.MiddleCenter);
        BuildCoinsBTN(Row2, CanvasGo, IAPid.currency_big_pack.ToString(), Coins4);
        BuildCoinsBTN(Row2, CanvasGo, IAPid.currency_mega_pack.ToString(), Coins5);
        BuildCoinsBTN(Row2, CanvasGo, IAPid.currency_ultra_pack.ToString(), Coins6);
    }

    /// <summary>
    /// Builds one coin-pack button named after its SKU, with the pack icon in the middle 70%, the
    /// pack value in the top 15%, and price plus currency in the bottom 15%. A click starts
    /// Shop.Purchase for that SKU. Both callbacks given to Purchase destroy root when it is set, so
    /// the modal closes whichever way the purchase ends.
    /// </summary>
    void BuildCoinsBTN(Transform parent, Transform root, string SKU, Sprite icon) {
        Transform Btn1 = parent.BuildRect(SKU, UIStyleDefault.FillRect);
        Btn1.AddButton(Background, MainStyle.Clone().SetHighlightColor(new Color(0.16f,0.16f,0.16f,1)), ()=> {
            Debug.Log("Click", Btn1.gameObject);
            Dispather.GetInstance().Shop.Purchase(SKU, ()=> {
                if (root != null) Destroy(root.gameObject);
            }, ()=> {
                if (root != null) Destroy(root.gameObject);
            });
        });
        // AddButton left an Image on the button. Switching it to Sliced lets the Background sprite
        // stretch by its borders.
        Btn1.gameObject.GetComponent<Image>().type = UnityEngine.UI.Image.Type.Sliced;

        Btn1.BuildRect("icon", new Vector4(0f,1f,0.15f,0.85f), UIStyleDefault.ZeroOffset).AddImage(Color.white, icon);
        Btn1.BuildRect("value", new Vector4(0f,1f,0.85f,1f), UIStyleDefault.ZeroOffset).AddText(Dispather.GetInstance().Shop.GetCoinsPackValue(SKU), MainStyle.Clone().SetFontSize(14));
        Btn1.BuildRect("price", new Vector4(0f,1f,0f,0.15f), UIStyleDefault.ZeroOffset).AddText(Dispather.GetInstance().Shop.GetItemPrice(SKU) + " " + Dispather.GetInstance().Shop.GetItemCurrecny(SKU), MainStyle.Clone().SetFontSize(14));

        // A yellow outline offset (2, -2), taken from MainStyle's highlight colour, frames each
        // pack.
        Outline outline1 = Btn1.gameObject.AddComponent<Outline>(); 
        outline1.effectColor = MainStyle.HighlightColor;
        outline1.effectDistance = new Vector2(2, -2);
    }

    /// <summary>
    /// Context-menu entry that opens the offer with no success callback.
    /// </summary>
    [ContextMenu("Build GetItems")]
    public void GetItemsTest() {
        GetItems(null);
    }

    /// <summary>
    /// Opens the extra-items offer and pauses the game with time scale 0. Every path that closes it
    /// sets the scale back to 1: the close button, either offer button, and the no-offer error. The
    /// exception is the coin button pressed while offline, which returns and leaves the window
    /// open. The two local flags choose which offers are built; as set, only the ad offer appears.
    /// </summary>
    public void GetItems(Action onSuccess) {
        BuildStyles();

        // A 14-point style with black highlight, used for the captions under the offer buttons.
        UIStyle MainStyle1 = MainStyle.Clone().SetFontSize(14).SetHighlightColor(Color.black);

        Singleton<TimeController>.GetInstance().SetTimeScale(0f, false);

        Transform CanvasGo = UIExtensions.BuildCanvas("GetItems");
        Transform Back = CanvasGo.BuildRect("Back", UIStyleDefault.FillRect).AddImage(new Color(0.0f, 0.0f, 0.0f, 0.5f), null, UnityEngine.UI.Image.Type.Simple);

        Transform GetItemsWindow = CanvasGo.BuildRect("GetItemsWindow", UIStyleDefault.Inner_10).AddImage(UIStyleDefault.Black, null, UnityEngine.UI.Image.Type.Simple);

        Transform Title = GetItemsWindow.BuildRect("Title", new Vector4(0f,1f,0.9f,1f), UIStyleDefault.ZeroOffset).AddImage(UIStyleDefault.MainBack, null, UnityEngine.UI.Image.Type.Simple);
        Transform Text = Title.BuildRect("Text", UIStyleDefault.Inner_10).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<BuyItems>"), InvertStyle);

        Transform Close = Title.BuildRect("Close", new Vector4(0.9f,1f,0f,1f), UIStyleDefault.ZeroOffset).AddButton("X", InvertStyle, () => {
            Singleton<TimeController>.GetInstance().SetTimeScale(1f, false);
            Destroy(CanvasGo.gameObject);
        });

        Transform Content = GetItemsWindow.BuildRect("Content", new Vector4(0f,1f,0f,0.9f), UIStyleDefault.ZeroOffset).AddImage(new Color(0f, 0f, 0f, 0.75f), null, UnityEngine.UI.Image.Type.Simple);
        Transform Text1 = Content.BuildRect("Text", new Vector4(0.1f, 0.9f, 0.6f, 1f), UIStyleDefault.ZeroOffset).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<GetExtraItems>"), MainStyle);

        Transform Buttons = Content.BuildRect("Buttons", new Vector4(0.1f, 0.9f, 0.1f, 0.5f), UIStyleDefault.ZeroOffset).AddHLayout(20, 0, false, true, TextAnchor.MiddleCenter);

        bool iap = false;
        bool ad = true;

        // With no offer to show, the window is removed at once. The error dialog's close action
        // then restores the time scale.
        if (!iap && !ad) {
            Destroy(CanvasGo.gameObject);
            Error(Singleton<LocalizationManager>.GetInstance().Localize("<NoMoreAd>"), () => {
                Singleton<TimeController>.GetInstance().SetTimeScale(1f, false);
            });
            return;
        }

        if (iap) {
            Transform Row1 = Buttons.BuildRect("ByCoins", UIStyleDefault.FillRect);
            Row1.AddImage(MainStyle.HighlightColor, ButtonSprite, UnityEngine.UI.Image.Type.Sliced).AddLayoutElement(200, -1, 200, -1, 0, -1);

            // The coin purchase does nothing until GameSparksServices reports a live connection.
            // It buys one ItemsPack with currency type 1. After that request succeeds it sends the
            // BuyItemsPack log event, and onSuccess runs only when both succeed.
            Transform Row1Btn1 = Row1.BuildRect("Button", new Vector4(0.1f, 0.9f, 0.3f, 0.9f), UIStyleDefault.ZeroOffset).AddButton(Coins, InvertStyle, () => {
                if (!Singleton<GameSparksServices>.GetInstance().ConnectedNow)
                    return;

                new BuyVirtualGoodsRequest()
                    .SetShortCode("ItemsPack")
                    .SetQuantity(1)
                    .SetCurrencyType(1)
                    .Send((response) => {
                        if (!response.HasErrors) {
                            new LogEventRequest_BuyItemsPack().Send((response2) => {
                                if (!response2.HasErrors) {
                                    if (onSuccess != null) onSuccess();
                                }
                            });
                        }
                    })
                    ;

                // These run right after the requests are sent and before any reply arrives. The
                // window is therefore gone, and time restored, by the time onSuccess fires.
                Singleton<TimeController>.GetInstance().SetTimeScale(1f, false);
                Destroy(CanvasGo.gameObject);
            });

            // The price shown comes from UnityGSShop for the same ItemsPack short code.
            Row1.BuildRect("Price", new Vector4(0.1f, 0.9f, 0.1f, 0.25f), UIStyleDefault.ZeroOffset).AddText(SingletonShop<UnityGSShop>.GetInstance().GetItemPrice("ItemsPack").ToString(), MainStyle1);

        }

        if (ad) {
            Transform Row2 = Buttons.BuildRect("ByAd", UIStyleDefault.FillRect);
            Row2.AddImage(MainStyle.HighlightColor, ButtonSprite, UnityEngine.UI.Image.Type.Sliced).AddLayoutElement(200, -1, 200, -1, 0, -1);


            // Shows a rewarded ad. Its second callback counts the view and runs onSuccess. The
            // window closes and time resumes as soon as the ad is requested.
            Transform Row2Btn1 = Row2.BuildRect("Button", new Vector4(0.1f, 0.9f, 0.3f, 0.9f), UIStyleDefault.ZeroOffset).AddButton(Video, InvertStyle, () => {
                Dispather.GetInstance().Ad.ShowRewardedAD(null, () => {
                    ViewCount++;
                    if (onSuccess != null) onSuccess();
                });
                Singleton<TimeController>.GetInstance().SetTimeScale(1f, false);
                Destroy(CanvasGo.gameObject);
            });

            Row2.BuildRect("Text", new Vector4(0.1f, 0.9f, 0.1f, 0.25f), UIStyleDefault.ZeroOffset).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<WatchAD>"), MainStyle1);

        }
    }

    #endregion

    #region Login
    /// <summary>
    /// Links a Google Play Games account. It signs in, waits 4 s, gets a server auth code, then
    /// sends device authentication followed by the Google Play connect request. A successful
    /// connect stores the player ID and name, saves them, dispatches GS_AuthentificationDone and
    /// calls PlayerServices.Login. Failures show an error. The loader is removed under this
    /// GameObject's name, which only works if that name owns it.
    /// </summary>
    public void LinkGPG() {
        BuildStyles();
        if (!Singleton<GameSparksServices>.GetInstance().Available || !Singleton<GameSparksServices>.GetInstance().AlreadyConnected()) {
            Error("Internet connection problem or online servises is unavailable in your country");
        }

        Singleton<GPGHelper>.GetInstance().InitializeGPG();
        Singleton<GPGHelper>.GetInstance().Login((bool success) => {
            if (success) {
                // WaitFor uses WaitForSeconds, which counts scaled time, so while the time scale
                // is 0 this delay does not run out.
                WaitFor(4, () => {
                    // arg2 is the server auth code that the connect request passes on through
                    // SetCode.
                    GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode((GooglePlayGames.BasicApi.CommonStatusCodes arg1, string arg2) => {
                        // The connect request is sent from inside the device-authentication
                        // callback, so it always goes out after that reply.
                        new DeviceAuthenticationRequest().Send((AuthenticationResponse obj) => {
                            new GooglePlayConnectRequest()
                                .SetCode(arg2)
                                .SetRedirectUri("http://gamesparks.com/oauth2callback")
                                .SetDisplayName(GooglePlayGames.PlayGamesPlatform.Instance.GetUserDisplayName())
                                .SetDoNotLinkToCurrentPlayer(false)
                                .SetSwitchIfPossible(false)
                                .Send((AuthenticationResponse googleAuthResponse) => {
                                // On success the response's UserId and DisplayName replace the
                                // locally stored player data before the sign-in signal goes out.
                                if (!googleAuthResponse.HasErrors) {
                                    DestroyLoader(transform.gameObject.name);
                                    PlayerBinaryDataManager.PlayerData.PlayerID = googleAuthResponse.UserId;
                                    PlayerBinaryDataManager.PlayerData.PlayerName = googleAuthResponse.DisplayName;
                                    PlayerBinaryDataManager.SaveBinaryPrefs();
                                    Dispather.GetInstance().Signal.Dispatch(Signal.GS_AuthentificationDone);
                                    Dispather.GetInstance().PlayerServices.Login();
                                }
                                else {
                                    DestroyLoader(transform.gameObject.name);
                                    Error(googleAuthResponse.JSONString);
                                }
                            });
                        });
                    });
                });
            }
            else {
                Error(Singleton<LocalizationManager>.GetInstance().Localize("<Error login>"));
                DestroyLoader(transform.gameObject.name);
            }
        });
    }

    /// <summary>
    /// Attaches TryToConnect to the Reconnect signal and BuyCoins to S_BuyCoins. It then tries to
    /// connect at once if the service is available, or schedules the first attempt after 5 s.
    /// Invoke finds the method by its string name, so renaming TryToConnectInternal means updating
    /// these strings.
    /// </summary>
    void InitOnAwake() {
        Dispather.GetInstance().Signal.AddListener(Signal.Reconnect, TryToConnect);
        Dispather.GetInstance().Signal.AddListener(Signal.S_BuyCoins, BuyCoins);

        if (Singleton<GameSparksServices>.GetInstance().Available)
            TryToConnectInternal();
        else
            Invoke("TryToConnectInternal", 5);
    }

    void TryToConnectInternal() {
        // While the service stays unavailable, each call counts one attempt and re-invokes itself
        // 1 s later. On the retrymax-th failure it shows the error and resets the count instead.
        if (!Singleton<GameSparksServices>.GetInstance().Available) {
            retrycount += 1;
            if (retrycount >= retrymax) {
                Error("Internet connection problem or online servises is unavailable in your country");
                retrycount = 0;
                return;
            }
            else {
                Invoke("TryToConnectInternal", 1);
                return;
            }
        }

        // The counter is reset before the request, so the next outage starts a fresh set of
        // retries.
        retrycount = 0;
        new DeviceAuthenticationRequest().Send((AuthenticationResponse obj) => {
            if (!obj.HasErrors) {
                PlayerBinaryDataManager.PlayerData.PlayerID = obj.UserId;
                // An empty or null display name is stored as "Online". An error response changes
                // nothing and sends no signal.
                PlayerBinaryDataManager.PlayerData.PlayerName = (obj.DisplayName != null && obj.DisplayName.Length > 0) ? obj.DisplayName : "Online";
                PlayerBinaryDataManager.SaveBinaryPrefs();
                Dispather.GetInstance().Signal.Dispatch(Signal.GS_AuthentificationDone);
                Dispather.GetInstance().PlayerServices.Login();
            }
        });
    }

    /// <summary>
    /// Runs on the Reconnect signal. TryToConnectInternal returns as soon as it has sent its
    /// request or scheduled a retry, so DestroyLoader runs straight after within this same call.
    /// </summary>
    void TryToConnect() {
        BuildLoader(transform.gameObject.name);
        TryToConnectInternal();
        DestroyLoader(transform.gameObject.name);
    }
    #endregion

    #region Prefabs
    /// <summary>
    /// Creates each shared style only while it is null, so repeated calls are cheap. MainStyle is
    /// translucent black with a yellow highlight, DefaultFont and size 25. It must exist first,
    /// because InvertStyle is derived from it. LoginButtonsStyle is in turn derived from the
    /// finished InvertStyle.
    /// </summary>
    void BuildStyles() {
        if (MainStyle == null)
            MainStyle = new UIStyle()
                .SetBackColor(new Color(0, 0, 0, 0.5f))
                .SetHighlightColor(new Color(250f / 255f, 220f / 255f, 20f / 255f))
                .SetFont(DefaultFont)
                .SetFontSize(25);

        if (InvertStyle == null)
            InvertStyle = MainStyle.Clone()
                .SetBackColor(new Color(250f / 255f, 220f / 255f, 20f / 255f))
                .SetHighlightColor(new Color(0, 0, 0));

        // The slider style keeps the yellow hue and varies only its alpha: 25% for the back
        // colour, 75% for the front, and opaque for the highlight.
        if (SliderStyle == null)
            SliderStyle = MainStyle.Clone()
                .SetBackColor(new Color(250f / 255f, 220f / 255f, 20f / 255f, 0.25f * 1))
                .SetFrontColor(new Color(250f / 255f, 220f / 255f, 20f / 255f, 0.75f * 1))
                .SetHighlightColor(new Color(250f / 255f, 220f / 255f, 20f / 255f));
        if (LoginButtonsStyle == null)
            LoginButtonsStyle = InvertStyle.Clone();

    }

    /// <summary>
    /// Context-menu preview of the error dialog.
    /// </summary>
    [ContextMenu("Build Error")]
    public void ErrorTest() {
        Error("Error");
    }

    /// <summary>
    /// Each call builds a new canvas, so several errors stack on top of each other. The message is
    /// shown as given, and callers localize it if needed; only the title key is localized here. OK
    /// runs onClose first and then destroys the dialog.
    /// </summary>
    public void Error(string ErrorMessage = "Error", Action onClose = null) {
        BuildStyles();

        Transform CanvasGo = UIExtensions.BuildCanvas("Error");
        Transform Back = CanvasGo.BuildRect("Back", UIStyleDefault.FillRect).AddImage(new Color(0.25f, 0.0f, 0.0f, 0.5f), null, UnityEngine.UI.Image.Type.Simple);

        Transform ErrorWindow = CanvasGo.BuildRect("ErrorWindow", UIStyleDefault.Inner_10).AddImage(UIStyleDefault.Black, null, UnityEngine.UI.Image.Type.Simple);
        Transform Title = ErrorWindow.BuildRect("Title", new Vector4(0f,1f,0.9f,1f), UIStyleDefault.ZeroOffset).AddImage(new Color(1f,0f,0f,0.75f), null, UnityEngine.UI.Image.Type.Simple);
        Transform Text = Title.BuildRect("Text", UIStyleDefault.Inner_10).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Error>"), InvertStyle);
        // The message takes x 0.1 to 0.9 and y 0.3 to 0.9 of the window. The button row sits below
        // it at y 0.1 to 0.25.
        Transform Content = ErrorWindow.BuildRect("Content", new Vector4(0.1f, 0.9f, 0.3f, 0.9f), UIStyleDefault.ZeroOffset).AddText(ErrorMessage, MainStyle);

        Transform Buttons = ErrorWindow.BuildRect("Buttons", new Vector4(0.2f, 0.8f, 0.1f, 0.25f), UIStyleDefault.ZeroOffset).AddHLayout(20, 0, true, true, TextAnchor.MiddleCenter);

        Transform BtnOk = Buttons.BuildRect("OK", UIStyleDefault.FillRect).AddButton("OK", InvertStyle, () => {
            Debug.Log("Click OK");
            if (onClose != null) onClose();
            Destroy(CanvasGo.gameObject);
        });
    }

    /// <summary>
    /// Context-menu preview of the success dialog.
    /// </summary>
    [ContextMenu("Build Success")]
    public void SuccessTest() {
        Success("Success");
    }

    /// <summary>
    /// Same layout as Error, but with green tints and no close callback.
    /// </summary>
    public void Success(string SuccessMessage = "Success") {
        BuildStyles();

        Transform CanvasGo = UIExtensions.BuildCanvas("Success");
        Transform Back = CanvasGo.BuildRect("Back", UIStyleDefault.FillRect).AddImage(new Color(0.0f, 0.25f, 0.0f, 0.5f), null, UnityEngine.UI.Image.Type.Simple);

        Transform SuccessWindow = CanvasGo.BuildRect("SuccessWindow", UIStyleDefault.Inner_10).AddImage(UIStyleDefault.Black, null, UnityEngine.UI.Image.Type.Simple);

        Transform Title = SuccessWindow.BuildRect("Title", new Vector4(0f,1f,0.9f,1f), UIStyleDefault.ZeroOffset).AddImage(new Color(0f, 1f, 0f, 0.75f), null, UnityEngine.UI.Image.Type.Simple);
        Transform Text = Title.BuildRect("Text", UIStyleDefault.Inner_10).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Success>"), InvertStyle);
        Transform Content = SuccessWindow.BuildRect("Content", new Vector4(0.1f, 0.9f, 0.3f, 0.9f), UIStyleDefault.ZeroOffset).AddText(SuccessMessage, MainStyle);

        Transform Buttons = SuccessWindow.BuildRect("Buttons", new Vector4(0.2f, 0.8f, 0.1f, 0.25f), UIStyleDefault.ZeroOffset).AddHLayout(20, 0, true, true, TextAnchor.MiddleCenter);

        Transform BtnOk = Buttons.BuildRect("OK", UIStyleDefault.FillRect).AddButton("OK", InvertStyle, () => {
            Debug.Log("Click OK");
            Destroy(CanvasGo.gameObject);
        });
    }

    /// <summary>
    /// Only one loader exists at a time. Loader holds its canvas, and the static LoaderOwner names
    /// the requester that built it. DestroyLoader clears Loader but not LoaderOwner, so once Loader
    /// is null any requester may build a new one.
    /// </summary>
    Transform Loader;
    static string LoaderOwner = null;

    /// <summary>
    /// With a live loader, a different requester is ignored and the same requester only has its
    /// text refreshed. Otherwise a new overlay is built with the localized "&lt;Loading&gt;" text
    /// plus customText and a spinning icon.
    /// </summary>
    [ContextMenu("Build Loader")]
    public void BuildLoader(string requester, string customText = "") {
        if (Loader != null && LoaderOwner != requester) return; // не трогаем чужой занятый лоадер

        if (Loader != null && LoaderOwner == requester) { // обновим текст для уже существующего лоадера
            // GetChild(1) relies on the build order below: Back is child 0, Text is child 1 and
            // Rotator is child 2. Reordering those lines breaks this lookup.
            Loader.transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = Singleton<LocalizationManager>.GetInstance().Localize("<Loading>") + customText;
            return;
        }

        BuildStyles();

        Loader = UIExtensions.BuildCanvas("Loader");

        // The owner is recorded only when a new canvas is created, so the ownership checks above
        // refer to this requester from now on.
        LoaderOwner = requester;

        Transform Back = Loader.BuildRect("Back", UIStyleDefault.FillRect).AddImage(new Color(0f, 0f, 0f, 0.85f), null, UnityEngine.UI.Image.Type.Simple);

        Transform Text1 = Loader.BuildRect("Text", new Vector4(0.1f, 0.9f, 0.5f, 0.6f), UIStyleDefault.ZeroOffset).AddText(Singleton<LocalizationManager>.GetInstance().Localize("<Loading>") + customText, MainStyle);

        Transform Rotator = Loader.BuildRect("Rotator", new Vector4(0.45f, 0.55f, 0.4f, 0.5f), UIStyleDefault.ZeroOffset).AddImage(
            MainStyle.HighlightColor,
            LoadingIcon,
            preserveRatio: true,
            type: SVGImporter.SVGImage.Type.Simple
        );

        // The icon turns through the Rotator component with the vector (0, 0, -90).
        Rotator.gameObject.AddComponent<Rotator>().Rotate = new Vector3(0, 0, -90);
    }

    /// <summary>
    /// Only the requester that built the loader can remove it. Calls from other requesters, or with
    /// no loader, return silently.
    /// </summary>
    public void DestroyLoader(string requester) {
        if (Loader == null || LoaderOwner != requester) return;

        Destroy(Loader.gameObject);
        Loader = null;
    }

    /// <summary>
    /// Runs onTimer after delay seconds on a coroutine of this component. Unity stops the coroutine
    /// if the GameObject is destroyed or deactivated, in which case onTimer never runs.
    /// </summary>
    void WaitFor(float delay, Action onTimer) {
        Debug.Log("Wait for " + delay);
        StartCoroutine(WaitForIE(delay, onTimer));
    }

    private System.Collections.IEnumerator WaitForIE(float delay, Action onTimer) {
        Debug.Log("Wait start");
        yield return new WaitForSeconds(delay);
        Debug.Log("Wait end");
        if (onTimer != null) onTimer();
    }

    /// <summary>
    /// Context-menu preview of a purchasable item.
    /// </summary>
    [ContextMenu("Build ShopConfirm")]
    public void ShopConfirm() {
        ShopConfirm(null, "<Buy>", "test item", "9999");
    }

    /// <summary>
    /// Context-menu preview of the info-only variant: a title with just a Cancel button.
    /// </summary>
    [ContextMenu("Build ShopConfirm2")]
    public void ShopConfirm2() {
        ShopConfirm(null, "<NoMoney>", "test item", "9999", false);
    }

    /// <summary>
    /// A centred confirmation card on a dimmed backdrop. The localized title is shown always. The
    /// item name (in green) and the price, both shown as given, appear only when isOk is set, along
    /// with the OK button. Cancel only closes the card. OK closes it and then runs onOk.
    /// </summary>
    public void ShopConfirm(Action onOk, string title, string item, string price, bool isOk = true) {
        BuildStyles();

        Transform CanvasGo = UIExtensions.BuildCanvas("ShopConfirm");
        Transform Back = CanvasGo.BuildRect("Back", UIStyleDefault.FillRect).AddImage(UIStyleDefault.BlackBack, null, UnityEngine.UI.Image.Type.Simple);
        Transform ShopConfirmBack = CanvasGo.BuildRect("ShopConfirmBack", new Vector4(0.175f, 0.825f, 0.25f, 0.8125f)).AddImage(UIStyleDefault.Main, null, UnityEngine.UI.Image.Type.Simple);

        // A 2-unit inset over the Main-coloured back leaves a thin border around the black
        // content, which stacks its rows with 5 units of spacing.
        Transform ShopConfirm = ShopConfirmBack.BuildRect("ShopConfirm", UIStyleDefault.FillRect, new Vector4(2, -2, 2, -2)).AddImage(UIStyleDefault.Black, null, UnityEngine.UI.Image.Type.Simple).AddVLayout(5, 10, true, false, TextAnchor.MiddleCenter);

        Transform TitleText = ShopConfirm.BuildRect("TitleText", UIStyleDefault.FillRect).AddLayoutElement(-1, 50, -1, -1, -1, 1).AddText(Singleton<LocalizationManager>.GetInstance().Localize(title), MainStyle);

        if (isOk) {
            Transform ItemText = ShopConfirm.BuildRect("ItemText", UIStyleDefault.FillRect).AddLayoutElement(-1, 50, -1, -1, -1, 1).AddText(item, MainStyle.Clone().SetHighlightColor(new Color(0, 220f / 255f, 0, 1)));
            Transform PriceText = ShopConfirm.BuildRect("PriceText", UIStyleDefault.FillRect).AddLayoutElement(-1, 50, -1, -1, -1, 1).AddText(price, MainStyle);
        }

        Transform Buttons = ShopConfirm.BuildRect("Buttons", UIStyleDefault.FillRect).AddLayoutElement(-1, 65, -1, 65, -1, 0).AddHLayout(20, 10, true, true, TextAnchor.MiddleCenter);

        Transform CloseButton = Buttons.BuildRect("CloseButton", UIStyleDefault.FillRect).AddLayoutElement(-1, 35, 220, -1, -1, -1).AddButton(Singleton<LocalizationManager>.GetInstance().Localize("<Cancel>"), InvertStyle, () => {
            Destroy(CanvasGo.gameObject);
        });

        if (isOk) {
            Transform OkButton = Buttons.BuildRect("OkButton", UIStyleDefault.FillRect).AddLayoutElement(-1, 35, 220, -1, -1, -1).AddButton(Singleton<LocalizationManager>.GetInstance().Localize("<OK>"), InvertStyle, () => {
                Destroy(CanvasGo.gameObject);
                if (onOk != null) onOk();
            });
        }
    }

    /// <summary>
    /// Chooses the scroller's orientation and the scrollbar edge in BuildScroollView, and the
    /// separator side of each tile in AddScrollListItem.
    /// </summary>
    private enum ScrollBarType {
        Left,
        Right,
        Down
    }

    #endregion
}
