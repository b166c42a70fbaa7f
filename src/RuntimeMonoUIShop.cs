/*
 * Builds and runs an in-game weapon shop screen: a slot panel with the selected item's stats,
 * sight and attachment controls and a buy, equip or armed button, plus category tabs over a
 * scrolling item list. Construct loads the store items, picks the equipped heavy item, builds
 * every widget once and then calls FillData. FillData is the single refresh pass, and every tab,
 * toggle, dropdown and button handler changes the shared state (CurrentSlot, CurrentCategory,
 * SelectedWeapon.CurrentItem, saved player data) and then calls it again. Because of this, each
 * handler it wires is removed before it is added back, so clicks never stack duplicate handlers.
 */
using System;
using System.Collections.Generic;
using RalvoVel;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class RuntimeMonoUIShop : RuntimeUIMonoShopCommon
{
    /// <summary>
    /// Which slot's category set the tabs show; FillSlot highlights the matching slot tab.
    /// </summary>
    private Weapon._Slot CurrentSlot = Weapon._Slot.HeavyWeapon;
    /// <summary>
    /// The category whose items the bottom list shows; TabCategory maps sniper rifles and machine
    /// guns onto AssaultRifle and Shotgun before they are stored here.
    /// </summary>
    private Weapon.WeaponClassType CurrentCategory = Weapon.WeaponClassType.AssaultRifle;

    /// <summary>
    /// Category for which the item list was last built; the -1 cast makes the first FillData
    /// rebuild the list whenever no category has that value.
    /// </summary>
    private Weapon.WeaponClassType LastCategory = (Weapon.WeaponClassType)(-1);

    private Transform ItemList;

    private Tab LightSlot;
    private Tab HeavySlot;

    private Tab Category1;
    private Tab Category2;
    private Tab Category3;
    private Tab Category4;

    /// <summary>
    /// Holds the item being viewed plus handles to every widget that shows it; Construct fills the
    /// handles and the Fill methods read them.
    /// </summary>
    private Slot SelectedWeapon = new Slot();

    /// <summary>
    /// Equipped items per slot, used when a slot tab is clicked; the equip handler updates them.
    /// </summary>
    private StoreItem LightItem;
    private StoreItem HeavyItem;

    private Transform AllItemsList;

    private Transform Canvas;

    /// <summary>
    /// Dispatches the exit signal, removes the shop canvas and this object, hides the viewed item's
    /// 3D model and then signals that the shop closed. Unity's Destroy is deferred until the end of
    /// the frame, so the lines after it still run.
    /// </summary>
    public override void Destruct()
    {
        Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.S_Exit);
        Destroy(Canvas.gameObject);
        Destroy(gameObject);
        SelectedWeapon.CurrentItem.ItemObject.transform.parent.gameObject.SetActive(false);
        Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_CloseShop);
    }

    public override void Construct()
    {
        AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
        // Uses the saved light weapon SKU, or the default light weapon when no store item matches;
        // the result is null only if neither is found.
        LightItem = AllItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.LightWeapon) ?? AllItems.Find(item => item.SKUid == IAPid.defaultLightWeapon);
        HeavyItem = AllItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.HeavyWeapon) ?? AllItems.Find(item => item.SKUid == IAPid.defaultHeavyWeapon);

        // The shop always opens on the primary slot, and the category starts at the tab of the
        // equipped heavy weapon's class.
        CurrentSlot = Weapon._Slot.HeavyWeapon;

        SelectedWeapon.CurrentItem = HeavyItem;
        // Example: an equipped sniper rifle opens the shop on the AssaultRifle tab, because
        // TabCategory maps SniperRifle there.
        CurrentCategory = TabCategory(SelectedWeapon.CurrentItem.ItemObject.WeaponClass);


        // --------------------------------------------

        Canvas = UIExtensions.BuildCanvas("Canvas");

        // Destruct is handed to the top row as a callback.
        BuildTopRow(Canvas, Localize("<Shop>"), Destruct);


        // --------------------------------------------
        // Up left content. Select slot and view weapon and current attachments
        // --------------------------------------------
        var slotBack = UIExtensions.BuildRect(Canvas, "Item", new Vector4(0, 1, 0.25f, 0.875f), UIStyleDefault.ZeroOffset);

        // The Primary tab starts with the active graphic to match CurrentSlot; FillSlot resets
        // both graphics on every refresh.
        BuildTab(slotBack, new Vector4(0.5f, 0.7f, 0.875f, 1.000f), new Vector4(5f, 0, -1, 0), Localize("<Secondary>"), SvgBorder, out LightSlot);
        BuildTab(slotBack, new Vector4(0.3f, 0.5f, 0.875f, 1.000f), new Vector4(0f, -5f, -1, 0), Localize("<Primary>"), SvgTabActive, out HeavySlot);

        var back = UIExtensions.BuildRect(slotBack, "ItemInfo", new Vector4(0, 1, 0, 0.875f), UIStyleDefault.ZeroOffset);

        // border
        var border1 = UIExtensions.BuildRect(back, "BorderTop1", new Vector2(0.5f, 1), new Vector4(0, 0.3f, 1, 1), new Vector4(0, 0, -1, 0));
        // Six thin strips in the same yellow frame the info panel, each with its pivot on the edge
        // it lines.
        border1.AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), SvgFill);
        var border2 = UIExtensions.BuildRect(back, "BorderTop2", new Vector2(0.5f, 1), new Vector4(0.5f, 0.5f, 1, 1), new Vector4(-5, 5, -1, 0));
        border2.AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), SvgFill);
        var border3 = UIExtensions.BuildRect(back, "BorderTop3", new Vector2(0.5f, 1), new Vector4(0.7f, 1f, 1, 1), new Vector4(0, 0, -1, 0));
        border3.AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), SvgFill);
        var border4 = UIExtensions.BuildRect(back, "BorderBottom", new Vector2(0.5f, 0), new Vector4(0.00f, 1.00f, 0, 0), new Vector4(0, 0, 0, 1));
        border4.AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), SvgFill);
        var border5 = UIExtensions.BuildRect(back, "BorderLeft", new Vector2(0f, 0.5f), new Vector4(0, 0, 0, 1), new Vector4(0, 1, 0, 0));
        border5.AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), SvgFill);
        var border6 = UIExtensions.BuildRect(back, "BorderRight", new Vector2(1f, 0.5f), new Vector4(1, 1, 0, 1), new Vector4(-1, 0, 0, 0));
        border6.AddImage(new Color(0.9803922f, 0.8627451f, 0.07843138f, 1f), SvgFill);

        // list
        var itemPropertiesList = UIExtensions.BuildRect(back, "ItemPropertiesList", new Vector4(0, 0.3f, 0, 1), new Vector4(10, -10, 10, -10));
        itemPropertiesList.AddImage(new Color(0f, 0f, 0f, 0.5019608f), (Sprite)null, Image.Type.Sliced);
        itemPropertiesList.AddVLayout(0, new RectOffset(10, 10, 10, 5), true, false, TextAnchor.UpperLeft);

        //
        var itemName = UIExtensions.BuildRect(itemPropertiesList, "ItemName", new Vector4(0, 0, 1, 1), new Vector4(10, 210, -45, -10));
        // The starting text is replaced later; the label's handle goes into SelectedWeapon so
        // FillInfo can write the real name.
        var text1 = itemName.AddText("model: Gavno", new Color(1f, 1f, 1f, 1f), DefaultFont, 18, TextAnchor.UpperLeft);
        text1.AddLayoutElement(minHeight: 35);
        SelectedWeapon.WeaponName = text1.GetComponent<TextMeshProUGUI>();

        var text2 = UIExtensions.BuildRect(itemPropertiesList, "ItemClass", new Vector4(0, 0, 1, 1), new Vector4(10, 210, -80, -45));
        var text2text = text2.AddText("class: rifle", new Color(0.5147059f, 0.5147059f, 0.5147059f, 1f), DefaultFont, 14, TextAnchor.UpperLeft);
        text2text.AddLayoutElement(minHeight: 35);
        SelectedWeapon.WeaponClass = text2text.GetComponent<TextMeshProUGUI>();


        // The stat rows start with empty text, and FillStats fills them later.
        BuildItemProperty(itemPropertiesList, "<Caliber>", string.Empty, out SelectedWeapon.Caliber, 20, 11);
        BuildItemProperty(itemPropertiesList, "<Accuracy>", string.Empty, out SelectedWeapon.Accuracy, 20, 11);
        BuildItemProperty(itemPropertiesList, "<FireRate>", string.Empty, out SelectedWeapon.Firerate, 20, 11);
        BuildItemProperty(itemPropertiesList, "<ReloadTime>", string.Empty, out SelectedWeapon.ReloadTime, 20, 11);
        BuildItemProperty(itemPropertiesList, "<Ammunition>", string.Empty, out SelectedWeapon.Ammunition, 20, 11);
        BuildItemProperty(itemPropertiesList, "<Weight>", string.Empty, out SelectedWeapon.Weight, 20, 11);


        // A thin gray rule separates the stat rows from the attachment icons below.
        var spacer = UIExtensions.BuildRect(itemPropertiesList, "Spacer1", new Vector4(0, 0, 1, 1), new Vector4(10, 111.5f, -36, -26));
        spacer.AddLayoutElement(-1, 10, -1, 10, 0, 0);
        var v2Spacer2Image = UIExtensions.BuildRect(spacer, "Image", new Vector4(0, 1, 0, 0), new Vector4(0, 0, -0.5f, 0.5f)).AddImage(new Color(0.5019608f, 0.5019608f, 0.5019608f, 1f), SvgFill);
        v2Spacer2Image.AddLayoutElement();


        // SlotWeaponAttachmentsRow2
        var rowTwo = UIExtensions.BuildRect(itemPropertiesList, "SlotWeaponAttachmentsRow2", new Vector4(0, 0, 1, 1), new Vector4(10, 115, -61, -36));
        // The second row is added to the vertical layout before the first, so it sits above it. It
        // holds the laser, silencer and grenade launcher icons; the other row holds the three
        // sight icons.
        rowTwo.AddHLayout(3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft).AddLayoutElement(minHeight: 20);
        SelectedWeapon.ALaser = BuildAttachment(rowTwo, ShopLaser, 40, 30);
        SelectedWeapon.ASilencer = BuildAttachment(rowTwo, ShopSilencer, 40, 30);
        SelectedWeapon.AGlauncher = BuildAttachment(rowTwo, ShopGLauncher, 40, 30);

        var text2row1 = UIExtensions.BuildRect(itemPropertiesList, "SlotWeaponAttachmentsRow1", new Vector4(0, 0, 1, 1), new Vector4(10, 115, -86, -61));
        text2row1.AddHLayout(3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft).AddLayoutElement(minHeight: 20);
        SelectedWeapon.ACP70301 = BuildAttachment(text2row1, ShopCP70301, 40, 30);
        SelectedWeapon.APDP2ST = BuildAttachment(text2row1, ShopCP2ST, 40, 30);
        SelectedWeapon.AACOG = BuildAttachment(text2row1, ShopACOG, 40, 30);

        // right up. Select slot to equip and attachments
        var attBack = UIExtensions.BuildRect(back, "ItemAttachmentsList", new Vector4(0.7f, 1, 0, 1), new Vector4(10, -10, 10, -10));
        attBack.AddImage(new Color(0f, 0f, 0f, 0.5019608f), (Sprite)null, Image.Type.Sliced);
        attBack.AddVLayout(20, new RectOffset(30, 30, 10, 5), true, false, TextAnchor.UpperLeft);
        // Each builder returns the row object, whose visibility FillCustomize sets, and hands back
        // the control and its plus button through out parameters.
        SelectedWeapon.SightsDropdown = BuildSightDropDown(attBack, out SelectedWeapon.Sights, out SelectedWeapon.PlusSight);
        SelectedWeapon.TGLauncher = BuildToggle(attBack, "<GrenadeLauncher>", out SelectedWeapon.Glauncher, out SelectedWeapon.PlusGLauncher);
        SelectedWeapon.TSilencer = BuildToggle(attBack, "<Silencer>", out SelectedWeapon.Silencer, out SelectedWeapon.PlusSilencer);
        SelectedWeapon.TLaser = BuildToggle(attBack, "<LaserSight>", out SelectedWeapon.Laser, out SelectedWeapon.PlusLaser);





        // Buy/Equip button
        var button = UIExtensions.BuildRect(back, "BuyButton", new Vector4(0.5f, 0.7f, 0, 0.25f), new Vector4(30, -30, 10, -9.999996f));
        var image = button.AddImage(new Color(0f, 0.8627451f, 0.07843138f, 1f), SvgButton, false, SVGImage.Type.Sliced);
        // The button gets its listener, colour and caption in FillActionButton on each refresh,
        // not here.
        SelectedWeapon.ActionButton = image.gameObject.AddComponent<Button>();
        var buttonText = UIExtensions.BuildRect(image, "BuyButtonText", UIStyleDefault.FillRect, new Vector4(5, -5, 5, -5));
        SelectedWeapon.ActionButtonText = buttonText.AddText(Localize("<Buy>"), new Color(0f, 0f, 0f, 1f), DefaultFont, 25, TextAnchor.MiddleCenter).GetComponent<TextMeshProUGUI>();

        // price
        var price = UIExtensions.BuildRect(back, "ItemPrice", new Vector4(0.3f, 0.5f, 0, 0.25f), new Vector4(10, -10, 10, -10));
        price.AddHLayout(10, new RectOffset(5, 5, 5, 5), false, false, TextAnchor.MiddleCenter);
        // The price text starts unformatted; FillActionButton rewrites it with thousands
        // separators.
        var priceText = UIExtensions.BuildRect(price, "ItemPriceText", new Vector4(0, 0, 1, 1), new Vector4(8.999992f, 90.99999f, -37.8125f, -7.8125f)).AddText(SelectedWeapon.CurrentItem.ItemPrice.ToString(), MainYellow, DefaultFont, 20, TextAnchor.MiddleCenter);
        priceText.AddLayoutElement(minHeight: 30);

        var coin = UIExtensions.BuildRect(price, "ItemPriceCoinImage", new Vector4(0, 0, 1, 1), new Vector4(101, 131, -37.8125f, -7.8125f)).AddImage(MainYellow, Coins, true, SVGImage.Type.Simple);
        coin.AddLayoutElement(30, 30, 30, 30, 0, 0);

        // The whole price row is kept so that FillActionButton can hide it for owned items.
        SelectedWeapon.Price = price.gameObject;
        SelectedWeapon.PriceText = priceText.GetComponent<TextMeshProUGUI>();


        // down. select category to customize
            AllItemsList = UIExtensions.BuildRect(Canvas, "AllItems", new Vector4(0, 1, 0f, 0.25f), UIStyleDefault.ZeroOffset);


        // The category row lays its children out horizontally, with a spacer before, between and
        // after the four tabs.
        var container = UIExtensions.BuildRect(AllItemsList, "Categories", new Vector4(0, 1, 0.7f, 1), UIStyleDefault.ZeroOffset);
        container.AddHLayout(0, new RectOffset(0, 0, 0, 0), true, false, TextAnchor.LowerLeft);

        BuildSpacer(container);
        // These titles are only placeholders; FillCategory overwrites them with localized class
        // names that depend on the current slot.
        BuildTab(container, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "Pistols", SvgTabActive, out Category1);
        BuildSpacer(container);
        BuildTab(container, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "SMG", SvgBorder, out Category2);
        BuildSpacer(container);
        BuildTab(container, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "Extra", SvgBorder, out Category3);
        BuildSpacer(container);
        BuildTab(container, UIStyleDefault.FillRect, UIStyleDefault.ZeroOffset, "Attachments", SvgBorder, out Category4);
        BuildSpacer(container);


        // Every widget handle must exist before this first refresh, since FillData writes to all
        // of them.
        FillData();
    }

    /// <summary>
    /// The refresh pass runs in a fixed order. The 3D model and item data load first, then the tabs
    /// are set, then the panels and controls, and the item list comes last.
    /// </summary>
    protected override void FillData()
    {
        Fill3D();
        FillTopRow();
        FillSlot(LightSlot, Weapon._Slot.LightWeapon);
        FillSlot(HeavySlot, Weapon._Slot.HeavyWeapon);

        // The light slot tabs map to Pistol, SMG, Melee and Attachment, and the heavy slot tabs to
        // AssaultRifle, Shotgun, Projectile and Attachment. Only these two slot values set the
        // tabs.
        if (CurrentSlot == Weapon._Slot.LightWeapon)
        {
            FillCategory(Category1, Weapon.WeaponClassType.Pistol);
            FillCategory(Category2, Weapon.WeaponClassType.SMG);
            FillCategory(Category3, Weapon.WeaponClassType.Melee);
            FillCategory(Category4, Weapon.WeaponClassType.Attachment);
        }


        if (CurrentSlot == Weapon._Slot.HeavyWeapon)
        {
            FillCategory(Category1, Weapon.WeaponClassType.AssaultRifle);
            FillCategory(Category2, Weapon.WeaponClassType.Shotgun);
            FillCategory(Category3, Weapon.WeaponClassType.Projectile);
            FillCategory(Category4, Weapon.WeaponClassType.Attachment);
        }

        // These run after Fill3D, so they read the item only after its data has been loaded and
        // its parameters calculated.
        FillInfo(SelectedWeapon);
        FillStats(SelectedWeapon);
        FillAttachments(SelectedWeapon);
        FillActionButton();

        FillCustomize(SelectedWeapon);


        // The list is rebuilt only when the category changes. Toggling a silencer, for example,
        // refreshes everything else but keeps the list. The purchase and equip handlers call
        // FillItemsList directly for that reason.
        if (LastCategory != CurrentCategory)
        {
            FillItemsList(SelectedWeapon);
            LastCategory = CurrentCategory;
        }
    }


    /// <summary>
    /// Hides the holder of every item's model but keeps each model itself active, so showing one
    /// holder is enough to display its model. The current item's holder is then shown and its data
    /// is loaded.
    /// </summary>
    private void Fill3D()
    {
        foreach (var item in AllItems)
        {
            item.ItemObject.gameObject.SetActive(true);
            item.ItemObject.transform.parent.gameObject.SetActive(false);
        }

        SelectedWeapon.CurrentItem.ItemObject.transform.parent.gameObject.SetActive(true);
        // These run in this order so that the parameter calculation and SetSlot follow the loaded
        // data.
        SelectedWeapon.CurrentItem.ItemObject.LoadCSVData();
        SelectedWeapon.CurrentItem.ItemObject.LoadExtra();
        SelectedWeapon.CurrentItem.ItemObject.CalculateWeaponParameters();
        SelectedWeapon.CurrentItem.ItemObject.SetSlot();
    }


    /// <summary>
    /// Picks one of three button states from the current item. An unowned item gets a yellow Buy
    /// button and a visible price. An owned item that is not equipped gets a green Equip button,
    /// hidden for attachments. An owned, equipped item gets a gray Armed button that cannot be
    /// clicked.
    /// </summary>
    private void FillActionButton()
    {

        SelectedWeapon.Price.SetActive(!SelectedWeapon.CurrentItem.isBuyed);
        SelectedWeapon.ActionButton.gameObject.SetActive(true);
        SelectedWeapon.PriceText.text = SelectedWeapon.CurrentItem.ItemPrice.ToString("N0");

        var button_color = MainYellow;
        var button_text = Localize("<Buy>");
        SelectedWeapon.ActionButton.interactable = true;

        // FillData runs this on every refresh, so without this reset one click would run each
        // earlier handler too.
        SelectedWeapon.ActionButton.onClick.RemoveAllListeners();
        if (!SelectedWeapon.CurrentItem.isBuyed)
        {
            SelectedWeapon.ActionButton.onClick.AddListener(() =>
            {
                // On a successful purchase the item list is reloaded so ownership flags are
                // current, then the screen and the list are rebuilt.
                Singleton<Dispather>.GetInstance().Shop.Purchase(SelectedWeapon.CurrentItem.SKU, () =>
                {
                    AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
                    FillData();
                    FillItemsList(SelectedWeapon);
                }, null);
            });

        }
        // Если собственность игрока и автомат не установлен - кнопка ставит оружие в тот или иной слот
        else if (SelectedWeapon.CurrentItem.isBuyed && !SelectedWeapon.CurrentItem.isEquiped)
        {
            // Owned attachments cannot be equipped into a slot, so the button is hidden, although
            // its colour and caption are still set below.
            if (SelectedWeapon.CurrentItem.ItemObject.WeaponClass == Weapon.WeaponClassType.Attachment)
                SelectedWeapon.ActionButton.gameObject.SetActive(false);

            button_color = Green;
            button_text = Localize("<Equip>");

            SelectedWeapon.ActionButton.onClick.AddListener(() =>
            {
                // The target slot comes from the item's own Slot, not from CurrentSlot, so an item
                // always goes to the slot it belongs to.
                if (SelectedWeapon.CurrentItem.ItemObject.Slot == Weapon._Slot.LightWeapon)
                {
                    Singleton<Dispather>.GetInstance().Logger.WriteLog("Set ", SelectedWeapon.CurrentItem.SKU, " as light weapon");
                    PlayerBinaryDataManager.WeaponsData.LightWeapon = SelectedWeapon.CurrentItem.SKU;
                    LightItem = SelectedWeapon.CurrentItem;
                }

                if (SelectedWeapon.CurrentItem.ItemObject.Slot == Weapon._Slot.HeavyWeapon)
                {
                    Singleton<Dispather>.GetInstance().Logger.WriteLog("Set ", SelectedWeapon.CurrentItem.SKU, " as heavy weapon");
                    PlayerBinaryDataManager.WeaponsData.HeavyWeapon = SelectedWeapon.CurrentItem.SKU;
                    HeavyItem = SelectedWeapon.CurrentItem;
                }

                // Saves the new choice, then reloads the store items so the isEquiped flags change
                // and the button turns to Armed on the rebuild.
                PlayerBinaryDataManager.SaveBinaryPrefs();
                AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
                FillData();
                FillItemsList(SelectedWeapon);
            });
        }
        else if (SelectedWeapon.CurrentItem.isBuyed && SelectedWeapon.CurrentItem.isEquiped)
        {
            // No listener is added in this state, so the button stays inert even if interactable
            // were set back to true.
            button_color = Color.gray;
            button_text = Localize("<Armed>");
            SelectedWeapon.ActionButton.interactable = false;
        }

        // The colour goes on the button's SVG image, which is the same object the Button was added
        // to in Construct.
        SelectedWeapon.ActionButton.GetComponent<SVGImage>().color = button_color;
        SelectedWeapon.ActionButtonText.text = button_text;


    }



    /// <summary>
    /// Sets up the sight dropdown and the three attachment toggles for the viewed item, and wires
    /// their plus buttons to jump to the matching shop item. Purchase state comes from CheckIAP,
    /// and per-weapon choices come from the saved player data keyed by SKU.
    /// </summary>
    private void FillCustomize(Slot CurrentWeaponSlot)
    {
        // Removed first because setting the dropdown's value below fires onValueChanged; with the
        // old handler still attached, that would save a sight and recurse into FillData.
        CurrentWeaponSlot.Sights.onValueChanged.RemoveAllListeners();

        var isCPPurchased = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_cp70301.ToString());
        var isPDPPurchased = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_pdp2st.ToString());
        var IsACOGOurchased = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_acog.ToString());
        
        // A weapon can take a sight only if its Sights list contains that type.
        var isCPCanUsed = CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(s => s.Type == Weapon.SightType.cp70301) != null;
        var isPDPCanUsed = CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(s => s.Type == Weapon.SightType.pdp2st) != null;
        var IsACOGCanUsed = CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(s => s.Type == Weapon.SightType.acog) != null;



        // проверить можно ли автомат пополнить оптикой, но ее нет
        var enableAddOptics = ((isCPCanUsed && !isCPPurchased) || (isPDPCanUsed && !isPDPPurchased) || (IsACOGCanUsed && !IsACOGOurchased));



        // The dropdown shows only for weapons with more than one sight to choose from.
        CurrentWeaponSlot.SightsDropdown.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Count > 1);
        // Options are the weapon's sights that are either none or purchased. The key is built from
        // the enum name, so acog gives scope_acog, the same string as IAPid.scope_acog.ToString().
        var items = new List<Dropdown.OptionData>();
        for (var i = 0; i < CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Count; i++)
        {
            var type = CurrentWeaponSlot.CurrentItem.ItemObject.Sights[i].Type;

            if (type == Weapon.SightType.none || Singleton<Dispather>.GetInstance().Shop.CheckIAP("scope_" + type))
                items.Add(new Dropdown.OptionData(type.ToString()));
        }

        CurrentWeaponSlot.Sights.options = items;

        // Selects the option whose parsed sight matches the saved one for this SKU; FindIndex
        // gives -1 when the saved sight is not among the options. Parsing works because each
        // option text is a SightType name.
        CurrentWeaponSlot.Sights.value = CurrentWeaponSlot.Sights.options.FindIndex(s =>
        {
            var stype = (Weapon.SightType)Enum.Parse(typeof(Weapon.SightType), s.text);
            return (int)stype == PlayerBinaryDataManager.WeaponsData.GetSight(CurrentWeaponSlot.CurrentItem.SKU);
        });
        CurrentWeaponSlot.DropDownOldValue = CurrentWeaponSlot.Sights.value;
        // Choosing a sight saves it for this SKU and refreshes the whole screen.
        CurrentWeaponSlot.Sights.onValueChanged.AddListener(newValue =>
        {
            var val = (Weapon.SightType)Enum.Parse(typeof(Weapon.SightType), CurrentWeaponSlot.Sights.options[newValue].text);
            PlayerBinaryDataManager.WeaponsData.SetSight(CurrentWeaponSlot.CurrentItem.SKU, (int)val);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });


        // -------------------------

        CurrentWeaponSlot.PlusSight.transform.parent.gameObject.SetActive(enableAddOptics);
        CurrentWeaponSlot.PlusSight.onClick.RemoveAllListeners();
        // The checks are not exclusive, so a later match overwrites an earlier one. If the CP and
        // ACOG scopes are both usable and unbought, the ACOG item is selected. Find returns null
        // when no store item has that id.
        CurrentWeaponSlot.PlusSight.onClick.AddListener(() =>
        {
            CurrentCategory = Weapon.WeaponClassType.Attachment;
            if (isCPCanUsed && !isCPPurchased)
                CurrentWeaponSlot.CurrentItem = AllItems.Find(i => i.SKUid == IAPid.scope_cp70301);
            
            if (isPDPCanUsed && !isPDPPurchased)
                CurrentWeaponSlot.CurrentItem = AllItems.Find(i => i.SKUid == IAPid.scope_pdp2st);
            
            if (IsACOGCanUsed && !IsACOGOurchased)
                CurrentWeaponSlot.CurrentItem = AllItems.Find(i => i.SKUid == IAPid.scope_acog);

            FillData();
        });

        // Each toggle row shows only when the weapon lists that attachment type.
        CurrentWeaponSlot.TGLauncher.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(a => a.Type == Weapon.AttachmentType.GrenadeLauncher) != null);
        CurrentWeaponSlot.TSilencer.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(a => a.Type == Weapon.AttachmentType.Silencer) != null);
        CurrentWeaponSlot.TLaser.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(a => a.Type == Weapon.AttachmentType.Laser) != null);

        bool buyGrenageLauncher = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_grenade_launcher.ToString());
        bool buyGrenageSilencer = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_silencer.ToString());
        bool buyGrenageLaser = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_laser_pointer.ToString());
        // Unbought attachments cannot be switched, and the AND below keeps them off even if a
        // saved flag says on.
        CurrentWeaponSlot.Glauncher.interactable = buyGrenageLauncher;
        CurrentWeaponSlot.Silencer.interactable = buyGrenageSilencer;
        CurrentWeaponSlot.Laser.interactable = buyGrenageLaser;

        // Listeners are removed before isOn is set, because setting it fires onValueChanged and
        // would otherwise save and call FillData again.
        CurrentWeaponSlot.Glauncher.onValueChanged.RemoveAllListeners();
        CurrentWeaponSlot.Silencer.onValueChanged.RemoveAllListeners();
        CurrentWeaponSlot.Laser.onValueChanged.RemoveAllListeners();

        CurrentWeaponSlot.Glauncher.isOn = PlayerBinaryDataManager.WeaponsData.GetGrenadeLaucher(CurrentWeaponSlot.CurrentItem.SKU) && buyGrenageLauncher;
        CurrentWeaponSlot.Silencer.isOn = PlayerBinaryDataManager.WeaponsData.GetSilencer(CurrentWeaponSlot.CurrentItem.SKU) && buyGrenageSilencer;
        CurrentWeaponSlot.Laser.isOn = PlayerBinaryDataManager.WeaponsData.GetLaser(CurrentWeaponSlot.CurrentItem.SKU) && buyGrenageLaser;

        // The checkmark graphic is shown or hidden by hand to match the state.
        CurrentWeaponSlot.Glauncher.graphic.gameObject.SetActive(CurrentWeaponSlot.Glauncher.isOn);
        CurrentWeaponSlot.Silencer.graphic.gameObject.SetActive(CurrentWeaponSlot.Silencer.isOn);
        CurrentWeaponSlot.Laser.graphic.gameObject.SetActive(CurrentWeaponSlot.Laser.isOn);

        // Each toggle saves its flag for the current SKU, persists it and refreshes the screen.
        CurrentWeaponSlot.Glauncher.onValueChanged.AddListener(v =>
        {
            CurrentWeaponSlot.Glauncher.graphic.gameObject.SetActive(v);
            PlayerBinaryDataManager.WeaponsData.SetGrenadeLaucher(CurrentWeaponSlot.CurrentItem.SKU, v);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });

        CurrentWeaponSlot.Silencer.onValueChanged.AddListener(v =>
        {
            CurrentWeaponSlot.Silencer.graphic.gameObject.SetActive(v);
            PlayerBinaryDataManager.WeaponsData.SetSilencer(CurrentWeaponSlot.CurrentItem.SKU, v);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });

        CurrentWeaponSlot.Laser.onValueChanged.AddListener(v =>
        {
            CurrentWeaponSlot.Laser.graphic.gameObject.SetActive(v);
            PlayerBinaryDataManager.WeaponsData.SetLaser(CurrentWeaponSlot.CurrentItem.SKU, v);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });

        // Plus buttons show only for attachments not yet bought; clicking one switches to the
        // Attachment category and selects that attachment's store item.
        CurrentWeaponSlot.PlusGLauncher.transform.parent.gameObject.SetActive(!buyGrenageLauncher);
        CurrentWeaponSlot.PlusSilencer.transform.parent.gameObject.SetActive(!buyGrenageSilencer);
        CurrentWeaponSlot.PlusLaser.transform.parent.gameObject.SetActive(!buyGrenageLaser);

        CurrentWeaponSlot.PlusGLauncher.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusGLauncher.onClick.AddListener(() =>
        {
            CurrentCategory = Weapon.WeaponClassType.Attachment;
            CurrentWeaponSlot.CurrentItem = AllItems.Find(i => i.SKUid == IAPid.attachment_grenade_launcher);
            FillData();
        });

        CurrentWeaponSlot.PlusSilencer.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusSilencer.onClick.AddListener(() =>
        {
            CurrentCategory = Weapon.WeaponClassType.Attachment;
            CurrentWeaponSlot.CurrentItem = AllItems.Find(i => i.SKUid == IAPid.attachment_silencer);
            FillData();
        });

        CurrentWeaponSlot.PlusLaser.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusLaser.onClick.AddListener(() =>
        {
            CurrentCategory = Weapon.WeaponClassType.Attachment;
            CurrentWeaponSlot.CurrentItem = AllItems.Find(i => i.SKUid == IAPid.attachment_laser_pointer);
            FillData();
        });
    }

    /// <summary>
    /// Builds the bottom item list for CurrentCategory and does nothing if the list area was never
    /// built.
    /// </summary>
    private void FillItemsList(Slot CurrentWeaponSlot)
    {
        if (IsNull(AllItemsList))
        {
            return;
        }


        var weapons = new List<StoreItem>();
        // Two tabs cover two classes each: AssaultRifle also lists sniper rifles, and Shotgun also
        // lists machine guns. These are the same pairs TabCategory folds.
        if (CurrentCategory == Weapon.WeaponClassType.AssaultRifle)
        {
            weapons = AllItems.FindAll(item => item.ItemObject.WeaponClass == Weapon.WeaponClassType.AssaultRifle || item.ItemObject.WeaponClass == Weapon.WeaponClassType.SniperRifle);
        }
        else if (CurrentCategory == Weapon.WeaponClassType.Shotgun)
        {
            weapons = AllItems.FindAll(item => item.ItemObject.WeaponClass == Weapon.WeaponClassType.Shotgun || item.ItemObject.WeaponClass == Weapon.WeaponClassType.Mashinegun);
        }
        else
        {
            weapons = AllItems.FindAll(item => item.ItemObject.WeaponClass == CurrentCategory);
        }


        // The previous list is passed in and replaced by whatever comes back, so the next rebuild
        // can use it.
        ItemList = BuildScroollView(AllItemsList, new Vector4(0f, 1f, 0, 0.7f), ScrollBarType.Down, weapons, CurrentWeaponSlot, ItemList);
    }

    /// <summary>
    /// The category whose tab lists a class: sniper rifles sit under AssaultRifle and machine guns
    /// under Shotgun (Support), as FillItemsList groups them.
    /// </summary>
    private static Weapon.WeaponClassType TabCategory(Weapon.WeaponClassType weaponClass)
    {
        if (weaponClass == Weapon.WeaponClassType.SniperRifle)
            return Weapon.WeaponClassType.AssaultRifle;
        if (weaponClass == Weapon.WeaponClassType.Mashinegun)
            return Weapon.WeaponClassType.Shotgun;
        return weaponClass;
    }

    /// <summary>
    /// Highlights the tab of the current slot. Clicking a slot tab selects that slot's equipped
    /// item and jumps to its class's tab.
    /// </summary>
    private void FillSlot(Tab tab, Weapon._Slot slot)
    {
        if (IsNull(tab, tab.title, tab.back, tab.button))
        {
            return;
        }

        // GetTabVector takes whether this tab's slot is the current one and gives the graphic for
        // that state.
        tab.back.vectorGraphics = GetTabVector(CurrentSlot == slot);
        tab.button.onClick.RemoveAllListeners();
        tab.button.onClick.AddListener(() =>
        {
            CurrentSlot = slot;

            // Example: clicking Secondary shows the equipped light item and jumps to its class
            // tab, so a pistol opens Pistols.
            SelectedWeapon.CurrentItem = slot == Weapon._Slot.LightWeapon ? LightItem : HeavyItem;
            CurrentCategory = TabCategory(SelectedWeapon.CurrentItem.ItemObject.WeaponClass);
            FillData();
        });
    }

    /// <summary>
    /// Titles, highlights and click handling for one category tab, given the class it stands for in
    /// the current slot.
    /// </summary>
    private void FillCategory(Tab tab, Weapon.WeaponClassType classType)
    {
        if (IsNull(tab, tab.title, tab.back, tab.button))
        {
            return;
        }

        // The title is the localization key built from the enum name, such as <SMG>; Shotgun is
        // shown as <Support> because its tab also lists machine guns.
        tab.title.text = Localize("<" + classType + ">");

        if (classType == Weapon.WeaponClassType.Shotgun)
            tab.title.text = Localize("<Support>");

        {
            // Clicking sets the category and refreshes; the new value then differs from
            // LastCategory, so FillData rebuilds the item list.
            tab.back.vectorGraphics = GetTabVector(CurrentCategory == classType);
            tab.button.onClick.RemoveAllListeners();
            tab.button.onClick.AddListener(() =>
            {
                CurrentCategory = classType;
                FillData();
            });
        }
    }


}
