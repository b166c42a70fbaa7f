/*
 * Builds the equipment screen: a full-screen canvas with a light and a heavy weapon slot between
 * two scrolling item lists, plus back, shop and play buttons. Construct loads the shop items and
 * picks each slot's weapon from the saved SKUs. It then lays out the fixed widgets once through
 * BuildSlotInfo, which stores them on the Slot objects, and ends with FillData. FillData refreshes
 * the lists, icons, stats, attachments and the sight and attachment controls. Those controls save
 * each change to PlayerBinaryDataManager and call FillData again, so their handlers are removed
 * before each refresh. Leaving goes through Destruct, which destroys the canvas and this window
 * and signals the close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RalvoVel;
using System.Collections.Generic;

public class RuintimeUIMonoEquip : RuntimeUIMonoShopCommon
{

    /// <summary>
    /// Scroll-list roots; each refresh passes the current one back into BuildScroollView and keeps
    /// the transform it returns.
    /// </summary>
    Transform LightItemList;
    Transform HeavyItemList;
    /// <summary>
    /// Parent of every widget on this screen; Destruct destroys it explicitly along with the window
    /// object.
    /// </summary>
    Transform Canvas;

    /// <summary>
    /// One Slot per weapon class holds its current item and the widgets BuildSlotInfo creates. They
    /// are created at field initialization so Construct can set CurrentItem before any widget reads
    /// it.
    /// </summary>
    Slot SelectedLightWeapon = new Slot();
    Slot SelectedHeavyWeapon = new Slot();

    public override void Construct()
    {

        // Loaded first, because both slot selections and the filtered lists in FillItems search
        // this list.
        AllItems = Singleton<Dispather>.GetInstance().Shop.LoadShopItems();
        // Each slot starts from the saved SKU; a SKU that matches no shop item shows the slot's
        // default weapon.
        SelectedLightWeapon.CurrentItem = AllItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.LightWeapon) ?? AllItems.Find(item => item.SKUid == IAPid.defaultLightWeapon);
        SelectedHeavyWeapon.CurrentItem = AllItems.Find(item => item.SKU == PlayerBinaryDataManager.WeaponsData.HeavyWeapon) ?? AllItems.Find(item => item.SKUid == IAPid.defaultHeavyWeapon);

        Canvas = UIExtensions.BuildCanvas("Canvas");
        // Opaque near-black backdrop, 13/255 ≈ 0.051 on each colour channel, filling the canvas.
        var back = UIExtensions.AddImage(UIExtensions.BuildRect(Canvas, "Back", UIStyleDefault.FillRect,
                                                        UIStyleDefault.ZeroOffset),
                                        new Color(13 / 255.0f, 13 / 255.0f, 13 / 255.0f, 1), (Sprite)null, Image.Type.Tiled);


        // The back handler drops every RTUI_StartGame listener before closing, so listeners
        // waiting for a start are not kept when the player backs out.
        BuildTopRow(Canvas, Localize("<Eqipment>"), () =>
        {
            Singleton<Dispather>.GetInstance().Signal.RemoveAllListeners(Signal.RTUI_StartGame);
            Destruct();
        });

        // The first two rect components give the horizontal span. It is 0.1625–0.5 for the light
        // slot and 0.5–0.8375 for the heavy one, which are the gaps between the left list
        // (0–0.1625) and the right list (0.8375–1) set in FillItems. Both slots sit between
        // heights 0.15 and 0.9, above the buttons.
        BuildSlotInfo(Canvas, new Vector4(0.1625f, 0.5f, 0.15f, 0.9f), SelectedLightWeapon);
        BuildSlotInfo(Canvas, new Vector4(0.5f, 0.8375f, 0.15f, 0.9f), SelectedHeavyWeapon);

        // A zero-width anchor at x = 0.5 is widened by offsets −0.5 and +0.5 into a one-unit
        // vertical line between the two slots.
        var divider1 = UIExtensions.AddImage(UIExtensions.BuildRect(Canvas, "Divider1",
                                                      new Vector4(0.5f, 0.5f, 0.14f, 0.9f),
                                                      new Vector4(-0.5f, 0.5f, 0, 0)),
                                      new Color(128 / 255.0f, 128 / 255.0f, 128 / 255.0f, 1), SvgFill);

        // The same trick applied vertically gives a one-unit horizontal line at height 0.14. It
        // sits just below the slot areas that start at 0.15 and spans the gap between the two
        // lists.
        var divider2 = UIExtensions.AddImage(UIExtensions.BuildRect(Canvas, "Divider2",
                                                      new Vector4(0.1625f, 0.8375f, 0.14f, 0.14f),
                                                      new Vector4(0, 0, -0.5f, 0.5f)),
                                      new Color(128 / 255.0f, 128 / 255.0f, 128 / 255.0f, 1), SvgFill);

        // The shop button spans 0.3–0.45 across the bottom strip. It calls Destruct first, so
        // RTUI_CloseEqip is dispatched before RTUI_OpenShopFromEquip.
        var shopButton = UIExtensions.AddButton(UIExtensions.AddLayoutElement(UIExtensions.AddImage(UIExtensions.BuildRect(Canvas, "ShopButton",
                                                      new Vector4(0.3f, 0.45f, 0f, 0.15f),
                                                      new Vector4(0, 0, 10, -15)),
                                      new Color(250 / 255.0f, 220 / 255.0f, 20 / 255.0f, 1), SvgButton, false, SVGImporter.SVGImage.Type.Sliced),
                                           100, 38, 100, 38, 0, 0),
                                      () =>
                                      {
                                          Destruct();
                                          Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_OpenShopFromEquip);
                                      });

        var shopText = UIExtensions.AddText(UIExtensions.BuildRect(shopButton, "ShopButtonText", UIStyleDefault.FillRect,
                                                         UIStyleDefault.ZeroOffset),
                                      Localize("<Shop>"), new Color(0, 0, 0, 1),
                                      DefaultFont, 20, TextAnchor.MiddleCenter);

        // The play button spans 0.55–0.7. Unlike the shop button, it dispatches RTUI_StartGame
        // before Destruct, so start listeners hear the start before the close signal.
        var startButton = UIExtensions.AddButton(UIExtensions.AddLayoutElement(UIExtensions.AddImage(UIExtensions.BuildRect(Canvas, "StartButton",
                                                      new Vector4(0.55f, 0.7f, 0f, 0.15f),
                                                      new Vector4(0, 0, 10, -15)),
                                      new Color(0, 220 / 255.0f, 20 / 255.0f, 1), SvgButton, false, SVGImporter.SVGImage.Type.Sliced),
                                           100, 38, 100, 38, 0, 0),
                                      () =>
                                      {
                                          Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_StartGame);
                                          Destruct();
                                      });

        var startText = UIExtensions.AddText(UIExtensions.BuildRect(startButton, "StartButtonText", UIStyleDefault.FillRect,
                                                         UIStyleDefault.ZeroOffset),
                                      Localize("<Play>"), new Color(0, 0, 0, 1),
                                      DefaultFont, 20, TextAnchor.MiddleCenter);

        // Runs last because FillCustomize and the other fill steps need the canvas and every slot
        // widget built above.
        FillData();
    }

    /// <summary>
    /// Creates a slot's widgets once and hands their references back into the Slot through out
    /// parameters, so later refreshes only update them. CurrentSlot.CurrentItem must already be
    /// set, because the first icon is read from it here.
    /// </summary>
    void BuildSlotInfo(Transform parent, Vector4 rect, Slot CurrentSlot)
    {
        var rowSlot = UIExtensions.BuildRect(parent, "SlotInfo", rect,
                                           UIStyleDefault.ZeroOffset);

        // The icon fills the slot's upper half (heights 0.5–1) across its whole width, inset 10 on
        // the left and right.
        var imageLightWeaponSelected = UIExtensions.AddImage(UIExtensions.BuildRect(rowSlot, "ItemImage",
                                                         new Vector4(0.0f, 1f, 0.5f, 1f),
                                                          new Vector4(10, -10, 0, 0)),
                                                      new Color(1, 1, 1, 1), CurrentSlot.CurrentItem.ItemObject.WeaponShopIcon);

        // Kept so FillData can swap the sprite when the selected weapon changes.
        CurrentSlot.WeaponImage = imageLightWeaponSelected.GetComponent<Image>();

        // The attachment controls occupy the right part (0.45–1) of the slot's lower half.
        var rowItemAttachments = UIExtensions.AddVLayout(
                                               UIExtensions.BuildRect(rowSlot, "ItemAttachmentsList",
                                                                 new Vector4(0.45f, 1f, 0, 0.5f),
                                                                 new Vector4(0, -5, 0, 0)),
                                               10, new RectOffset(0, 5, 10, 5));

        // Sights receives the dropdown whose options FillCustomize rebuilds. SightsDropdown is the
        // object it shows or hides, and PlusSight is the button that leads to the shop. The three
        // toggle rows follow the same pattern: a row object, a toggle and a plus button.
        CurrentSlot.SightsDropdown = BuildSightDropDown(rowItemAttachments, out CurrentSlot.Sights, out CurrentSlot.PlusSight);
        CurrentSlot.TGLauncher = BuildToggle(rowItemAttachments, "<GrenadeLauncher>", out CurrentSlot.Glauncher, out CurrentSlot.PlusGLauncher);
        CurrentSlot.TSilencer = BuildToggle(rowItemAttachments, "<Silencer>", out CurrentSlot.Silencer, out CurrentSlot.PlusSilencer);
        CurrentSlot.TLaser = BuildToggle(rowItemAttachments, "<LaserSight>", out CurrentSlot.Laser, out CurrentSlot.PlusLaser);

        // The stat lines fill the left part of the lower half, from height 0.2 to 0.5.
        var rowItemProperties = UIExtensions.AddVLayout(
                                               UIExtensions.BuildRect(rowSlot, "ItemPropertiesList",
                                                                 new Vector4(0, 0.45f, 0.2f, 0.5f),
                                                                 new Vector4(0, 0, -140, 0)),
                                               3, new RectOffset(10, 10, 10, 5));

        // Values start empty; the text references stored on the slot are written during FillData's
        // stat pass.
        BuildItemProperty(rowItemProperties, "<Caliber>", "", out CurrentSlot.Caliber, 10, 11);
        BuildItemProperty(rowItemProperties, "<Accuracy>", "", out CurrentSlot.Accuracy, 10, 11);
        BuildItemProperty(rowItemProperties, "<FireRate>", "", out CurrentSlot.Firerate, 10, 11);
        BuildItemProperty(rowItemProperties, "<ReloadTime>", "", out CurrentSlot.ReloadTime, 10, 11);
        BuildItemProperty(rowItemProperties, "<Ammunition>", "", out CurrentSlot.Ammunition, 10, 11);
        BuildItemProperty(rowItemProperties, "<Weight>", "", out CurrentSlot.Weight, 10, 11);

        // Spacer inside the stats list that carries the grey separator image built below.
        var weaponAttachmentsDivider = UIExtensions.AddLayoutElement(UIExtensions.BuildRect(rowItemProperties, "Spacer1",
                                          new Vector4(0, 0, 1, 1), new Vector4(10, 100 + 10 + 1.5f, -36, 14 - 40)),
                                          -1, 10, -1, 10, 0, 0);

        var imageGun = UIExtensions.AddLayoutElement(UIExtensions.AddImage(UIExtensions.BuildRect(weaponAttachmentsDivider, "Image",
                                                      new Vector4(0, 1f, 0, 0),
                                                      new Vector4(0, 0, -0.5f, 0.5f)),
                                      new Color(128 / 255.0f, 128 / 255.0f, 128 / 255.0f, 1), SvgFill));

        // Two icon rows sit 25 units apart vertically (offsets −61 to −36 here, −86 to −61 for the
        // next row). This row holds the laser, silencer and grenade launcher icons, each 33×25.
        var weaponAttachmentDropDown = UIExtensions.AddLayoutElement(UIExtensions.AddHLayout(
                                               UIExtensions.BuildRect(rowItemProperties, "SlotWeaponAttachmentsRow2",
                                                                 new Vector4(0f, 0f, 1, 1),
                                                                 new Vector4(10, 100 + 15f, -61f, -36f)),
                                               3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft),
                                               -1, 20, -1, -1, -1, -1);

        CurrentSlot.ALaser = BuildAttachment(weaponAttachmentDropDown, ShopLaser, 33f, 25f);
        CurrentSlot.ASilencer = BuildAttachment(weaponAttachmentDropDown, ShopSilencer, 33f, 25f);
        CurrentSlot.AGlauncher = BuildAttachment(weaponAttachmentDropDown, ShopGLauncher, 33f, 25f);

        var weaponAttachmentDropDown1 = UIExtensions.AddLayoutElement(UIExtensions.AddHLayout(
                                               UIExtensions.BuildRect(rowItemProperties, "SlotWeaponAttachmentsRow1",
                                                                 new Vector4(0f, 0f, 1, 1),
                                                                 new Vector4(10, 100 + 15f, -86f, -61f)),
                                               3, new RectOffset(0, 0, 0, 0), false, false, TextAnchor.LowerLeft),
                                               -1, 20, -1, -1, -1, -1);
        // The second row holds the three scope icons.
        CurrentSlot.ACP70301 = BuildAttachment(weaponAttachmentDropDown1, ShopCP70301, 33f, 25f);
        CurrentSlot.APDP2ST = BuildAttachment(weaponAttachmentDropDown1, ShopCP2ST, 33f, 25f);
        CurrentSlot.AACOG = BuildAttachment(weaponAttachmentDropDown1, ShopACOG, 33f, 25f);

    }

    /// <summary>
    /// Unity delays Destroy until after the current update loop, so RTUI_CloseEqip listeners still
    /// run while both objects exist. The shop button and each plus button call this before the shop
    /// is opened.
    /// </summary>
    public override void Destruct()
    {
        Singleton<Dispather>.GetInstance().Analytics.SendView("EquipClosed");
        Destroy(Canvas.gameObject);
        Destroy(gameObject);
        Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_CloseEqip);
    }

    /// <summary>
    /// Full refresh, run from Construct and again after each sight or attachment change. Lists and
    /// info come first. Icons, stats, attachments and the customize controls follow, and at each
    /// step the light slot is updated before the heavy one.
    /// </summary>
    protected override void FillData()
    {
        FillTopRow();
        FillItems();

        FillInfo(SelectedLightWeapon);
        FillInfo(SelectedHeavyWeapon);

        // Reapplies the current item's icon, which covers a selection made since BuildSlotInfo set
        // the first one.
        if (SelectedLightWeapon.WeaponImage != null)
            SelectedLightWeapon.WeaponImage.sprite = SelectedLightWeapon.CurrentItem.ItemObject.WeaponShopIcon;

        if (SelectedHeavyWeapon.WeaponImage != null)
            SelectedHeavyWeapon.WeaponImage.sprite = SelectedHeavyWeapon.CurrentItem.ItemObject.WeaponShopIcon;

        FillStats(SelectedLightWeapon);
        FillStats(SelectedHeavyWeapon);

        FillAttachments(SelectedLightWeapon);
        FillAttachments(SelectedHeavyWeapon);

        FillCustomize(SelectedLightWeapon);
        FillCustomize(SelectedHeavyWeapon);
    }

    /// <summary>
    /// Splits AllItems by slot type into the right-hand heavy list and the left-hand light list.
    /// Each list gets the Slot for its weapon class and the transform from the previous pass.
    /// </summary>
    void FillItems()
    {

        HeavyItemList = BuildScroollView(Canvas, new Vector4(0.8375f, 1f, 0f, 0.9f), ScrollBarType.Right, AllItems.FindAll(
            item => item.ItemObject.Slot == Weapon._Slot.HeavyWeapon), SelectedHeavyWeapon, HeavyItemList);
        LightItemList = BuildScroollView(Canvas, new Vector4(0f, 0.1625f, 0f, 0.9f), ScrollBarType.Left, AllItems.FindAll(
          item => item.ItemObject.Slot == Weapon._Slot.LightWeapon), SelectedLightWeapon, LightItemList);
    }

    /// <summary>
    /// Rebuilds a slot's sight dropdown and attachment toggles for its current weapon and rewires
    /// their handlers. Listeners are cleared before values are assigned because Unity's
    /// Dropdown.value and Toggle.isOn setters raise onValueChanged on a change. A stale handler
    /// would otherwise save and call FillData again in the middle of a refresh.
    /// </summary>
    void FillCustomize(Slot CurrentWeaponSlot)
    {
        CurrentWeaponSlot.Sights.onValueChanged.RemoveAllListeners();

        // Whether the player owns each of the three scopes.
        var sight1 = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_cp70301.ToString());
        var sight2 = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_pdp2st.ToString());
        var sight3 = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.scope_acog.ToString());
        // Whether the current weapon lists each scope among its sights.
        var hasSight1 = CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(
            (Weapon.Sight s) =>
            {
                return s.Type == Weapon.SightType.cp70301;
            }
            ) != null;
        var hasSight2 = CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(
           (Weapon.Sight s) =>
           {
               return s.Type == Weapon.SightType.pdp2st;
           }
           ) != null;
        var hasSight3 = CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Find(
           (Weapon.Sight s) =>
           {
               return s.Type == Weapon.SightType.acog;
           }
           ) != null;

        // && binds tighter than ||, so the last term needs no parentheses. For example, a weapon
        // listing cp70301 and acog with only cp70301 owned gives false || false || true = true, so
        // the plus button shows.
        var needPlus = (hasSight1 && !sight1) || (hasSight2 && !sight2) || hasSight3 && !sight3;

        // The dropdown shows only for weapons with more than one sight to choose from.
        CurrentWeaponSlot.SightsDropdown.gameObject.SetActive(CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Count > 1);
        // Options keep the weapon's sight order but include only none and the owned scopes.
        // "scope_" plus the type name forms the purchase id, e.g. "scope_acog" for acog, matching
        // IAPid.scope_acog.ToString().
        var sightTypes = new System.Collections.Generic.List<Dropdown.OptionData>();

        for (int i = 0; i < CurrentWeaponSlot.CurrentItem.ItemObject.Sights.Count; i++)
        {
            var type = CurrentWeaponSlot.CurrentItem.ItemObject.Sights[i].Type;
            if (type == Weapon.SightType.none || Singleton<Dispather>.GetInstance().Shop.CheckIAP("scope_" + type.ToString()))
            {
                sightTypes.Add(new Dropdown.OptionData(type.ToString()));
            }
        }

        CurrentWeaponSlot.Sights.options = sightTypes;

        // Selects the option whose parsed type equals the sight saved for this SKU. FindIndex
        // yields −1 when the saved sight is not among the options.
        CurrentWeaponSlot.Sights.value = CurrentWeaponSlot.Sights.options.FindIndex(s =>
        {
            var type = (Weapon.SightType)Enum.Parse(typeof(Weapon.SightType),
                      s.text);
            var slot = PlayerBinaryDataManager.WeaponsData.GetSight(CurrentWeaponSlot.CurrentItem.SKU);
            return (int)type == slot;
        });

        CurrentWeaponSlot.DropDownOldValue = CurrentWeaponSlot.Sights.value;

        // Maps the chosen index back to a type through the option text, because indices shift once
        // unowned scopes are filtered out. With sights none, cp70301 and acog and only acog owned,
        // the options are none and acog, and index 1 saves acog. The handler then persists the
        // choice and refreshes the whole screen.
        CurrentWeaponSlot.Sights.onValueChanged.AddListener(delegate (int newValue)
        {
            var type = (Weapon.SightType)Enum.Parse(typeof(Weapon.SightType),
                      CurrentWeaponSlot.Sights.options[newValue].text);
            PlayerBinaryDataManager.WeaponsData.SetSight(CurrentWeaponSlot.CurrentItem.SKU, (int)type);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });

        // The plus button's parent row shows while the weapon supports at least one unowned scope;
        // clicking it closes this screen and opens the shop.
        CurrentWeaponSlot.PlusSight.transform.parent.gameObject.SetActive(needPlus);
        CurrentWeaponSlot.PlusSight.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusSight.onClick.AddListener(() =>
        {
            Destruct();
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_OpenShopFromEquip);
        });

        // Each toggle row shows only when the current weapon lists that attachment type.
        CurrentWeaponSlot.TGLauncher.SetActive(!(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(
            (Weapon.Attachment a) =>
            {
                return a.Type == Weapon.AttachmentType.GrenadeLauncher;
            }
            ) == null));
        CurrentWeaponSlot.TSilencer.SetActive(!(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(
            (Weapon.Attachment a) =>
            {
                return a.Type == Weapon.AttachmentType.Silencer;
            }
            ) == null));
        CurrentWeaponSlot.TLaser.SetActive(!(CurrentWeaponSlot.CurrentItem.ItemObject.Attachments.Find(
            (Weapon.Attachment a) =>
            {
                return a.Type == Weapon.AttachmentType.Laser;
            }
            ) == null));


        var glEnabled = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_grenade_launcher.ToString());
        var sEnabled = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_silencer.ToString());
        var lEnabled = Singleton<Dispather>.GetInstance().Shop.CheckIAP(IAPid.attachment_laser_pointer.ToString());

        // Unowned attachments stay visible but cannot be switched.
        CurrentWeaponSlot.Glauncher.interactable = glEnabled;
        CurrentWeaponSlot.Silencer.interactable = sEnabled;
        CurrentWeaponSlot.Laser.interactable = lEnabled;

        CurrentWeaponSlot.Glauncher.onValueChanged.RemoveAllListeners();
        CurrentWeaponSlot.Silencer.onValueChanged.RemoveAllListeners();
        CurrentWeaponSlot.Laser.onValueChanged.RemoveAllListeners();

        // A saved on state counts only if the attachment is owned, so an unowned one shows as off.
        // The checkmark graphic is set by hand to match.
        CurrentWeaponSlot.Glauncher.isOn = PlayerBinaryDataManager.WeaponsData.GetGrenadeLaucher(CurrentWeaponSlot.CurrentItem.SKU)&&glEnabled;
        CurrentWeaponSlot.Silencer.isOn = PlayerBinaryDataManager.WeaponsData.GetSilencer(CurrentWeaponSlot.CurrentItem.SKU)&&sEnabled;
        CurrentWeaponSlot.Laser.isOn = PlayerBinaryDataManager.WeaponsData.GetLaser(CurrentWeaponSlot.CurrentItem.SKU) && lEnabled;
        CurrentWeaponSlot.Glauncher.graphic.gameObject.SetActive(CurrentWeaponSlot.Glauncher.isOn);
        CurrentWeaponSlot.Silencer.graphic.gameObject.SetActive(CurrentWeaponSlot.Silencer.isOn);
        CurrentWeaponSlot.Laser.graphic.gameObject.SetActive(CurrentWeaponSlot.Laser.isOn);

        // Each toggle handler updates its checkmark, saves the choice for this SKU and refreshes
        // the screen.
        CurrentWeaponSlot.Glauncher.onValueChanged.AddListener(delegate (bool v)
        {
            CurrentWeaponSlot.Glauncher.graphic.gameObject.SetActive(v);
            PlayerBinaryDataManager.WeaponsData.SetGrenadeLaucher(CurrentWeaponSlot.CurrentItem.SKU, v);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });

        CurrentWeaponSlot.Silencer.onValueChanged.AddListener(delegate (bool v)
        {
            CurrentWeaponSlot.Silencer.graphic.gameObject.SetActive(v);
            PlayerBinaryDataManager.WeaponsData.SetSilencer(CurrentWeaponSlot.CurrentItem.SKU, v);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });


        CurrentWeaponSlot.Laser.onValueChanged.AddListener(delegate (bool v)
        {
            CurrentWeaponSlot.Laser.graphic.gameObject.SetActive(v);
            PlayerBinaryDataManager.WeaponsData.SetLaser(CurrentWeaponSlot.CurrentItem.SKU, v);
            PlayerBinaryDataManager.SaveBinaryPrefs();
            FillData();
        });

        // Plus buttons show for unowned attachments. Like the sight plus button, they close this
        // screen and open the shop.
        CurrentWeaponSlot.PlusGLauncher.transform.parent.gameObject.SetActive(!glEnabled);
        CurrentWeaponSlot.PlusSilencer.transform.parent.gameObject.SetActive(!sEnabled);
        CurrentWeaponSlot.PlusLaser.transform.parent.gameObject.SetActive(!lEnabled);
        CurrentWeaponSlot.PlusGLauncher.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusGLauncher.onClick.AddListener(() =>
        {
            Destruct();
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_OpenShopFromEquip);
        });
        CurrentWeaponSlot.PlusSilencer.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusSilencer.onClick.AddListener(() =>
        {
            Destruct();
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_OpenShopFromEquip);
        });
        CurrentWeaponSlot.PlusLaser.onClick.RemoveAllListeners();
        CurrentWeaponSlot.PlusLaser.onClick.AddListener(() =>
        {
            Destruct();
            Singleton<Dispather>.GetInstance().Signal.Dispatch(Signal.RTUI_OpenShopFromEquip);
        });

    }
}
