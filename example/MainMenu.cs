// The host's stand-in of the Unity scene "_MainMenu": its objects and Inspector wiring, built in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the menu scene, which depends on the shared Mixer from RegisterAssets. Every canvas
    /// object is created and wired while the canvas is inactive.
    /// </summary>
    static void MainMenu()
    {
        GameObject camera = new GameObject("MenuCamera", typeof(Camera));
        camera.tag = "MainCamera";
        new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
        // Requires RegisterAssets to have run first, or Mixer is null here.
        Set(new GameObject("TimeController").AddComponent<TimeController>(), "Master", Mixer);
        Set(new GameObject("MenuMusic").AddComponent<BackgroundMusicPlayer>(), "Music", Clip("MenuTheme"));
        // Created before the canvases, and filled while its object is inactive.
        UIManagerAssets(new GameObject("RuntimeUIManager"));

        // Objects outside the canvas that the menu's Settings switch (the HUD's fire button, the radar camera).
        GameObject fireButton = new GameObject("FireButton_Right");
        GameObject radarCamera = new GameObject("RadarCamera", typeof(Camera));

        GameObject canvas = RootCanvas("Canvas");
        // GS_Canvas is created inactive like Canvas, but unlike Canvas it is never switched on in
        // this method.
        GameObject gsCanvas = RootCanvas("GS_Canvas");

        GameObject mainUI = Panel(canvas, "MainUI");
        GameObject background = Panel(mainUI, "Background");
        GameObject menuButtons = Panel(mainUI, "MenuButtons");
        // Text in angle brackets is a label ID, so each of these labels gets a LocalizeUIText.
        AddButton(menuButtons, "NewGame", "<New game>", Signal.MM_NewGame);
        AddButton(menuButtons, "Continue", "<Continue>", Signal.MM_Continue);
        AddButton(menuButtons, "LevelSelect", "<Level select>", Signal.MM_LevelSelect);
        AddButton(menuButtons, "ArenaSelect", "<Arena select>", Signal.MM_ArenaSelect);
        AddButton(menuButtons, "Shop", "<Shop>", Signal.RTUI_OpenShop);
        // No signals, so no ButtonToSignal; its click is wired to show the settings panel further
        // down.
        GameObject settingsButton = AddButton(menuButtons, "Settings", "<Settings>");
        AddButton(menuButtons, "OtherGames", "<Other games>", Signal.MM_OtherGames);
        AddButton(menuButtons, "Privacy", "<Privacy>", Signal.MM_Privacy);
        AddButton(menuButtons, "Exit", "<Exit>", Signal.MM_Exit);

        GameObject gpgButtons = Panel(mainUI, "GPG_Buttons");
        AddButton(gpgButtons, "GPG_Info", "<Info>", Signal.GPG_ShowInfo);
        GameObject account = AddButton(gpgButtons, "Account", "<Account>");
        AddButton(gpgButtons, "Reconnect", "<Reconnect>", Signal.Reconnect);
        // Calls LinkGPG on whatever RuntimeUIManager instance the singleton returns at click time,
        // not at build time.
        OnClick(AddButton(gpgButtons, "LinkGooglePlay", "<Link GPG>"), () => Singleton<RuntimeUIManager>.GetInstance().LinkGPG());
        GameObject gpgInfo = Panel(mainUI, "GPG_InfoPanel");
        Label(gpgInfo, "Text", "<GPG info>");
        // The Back button only hides the info panel.
        OnClick(AddButton(gpgInfo, "CloseInfo", "<Back>"), () => gpgInfo.SetActive(false));

        GameObject levelSelect = Panel(mainUI, "LevelSelectPanel");
        GameObject list = Panel(levelSelect, "List");
        Level level = LevelRow(list);
        AddButton(levelSelect, "HideLevelSelect", "<Back>", Signal.MM_HideLevelSelect);

        GameObject shopBackground = Panel(canvas, "ShopBackground");
        GameObject weapon = Panel(canvas, "Weapon");

        UI_Control control = canvas.AddComponent<UI_Control>();
        control.l = level;
        control.MainUI = mainUI;
        control.Background = background;
        control.MenuButtons = menuButtons;
        control.LevelSelect = levelSelect;
        control.GPG_Buttons = gpgButtons;
        control.GPG_Info = gpgInfo;
        control.ShopBackground = shopBackground;
        control.Weapon = weapon;

        // Given the fire button and radar camera made outside the canvas.
        GameObject settingsPanel = SettingsPanel(canvas, fireButton, radarCamera);
        OnClick(AddButton(settingsPanel, "CloseSettings", "<Back>"), () => settingsPanel.SetActive(false));
        OnClick(settingsButton, () => settingsPanel.SetActive(true));
        settingsPanel.SetActive(false);

        // The intro splash lies over the menu, last on the canvas.
        GameObject intro = Panel(canvas, "Intro");
        Intro splash = intro.AddComponent<Intro>();
        splash.LogoBack = Panel(intro, "LogoBack").AddComponent<Image>();
        splash.Logo = Panel(intro, "Logo").AddComponent<Image>();

        // The GameSparks login/registration canvas, opened by the Account button.
        GS_Canvas_Manager gs = gsCanvas.AddComponent<GS_Canvas_Manager>();
        gs.Choise = Panel(gsCanvas, "Choise");
        OnClick(AddButton(gs.Choise, "ShowLogin", "<Login>"), gs.ShowLoginUI);
        OnClick(AddButton(gs.Choise, "ShowRegister", "<Register>"), gs.ShowRegisterUI);
        OnClick(AddButton(gs.Choise, "CloseGS", "<Back>"), gs.CloseGS_Canvas);
        gs.Login = Panel(gsCanvas, "Login");
        gs.Login_LoginField = Field(gs.Login, "Login_Login");
        gs.Login_PassField = Field(gs.Login, "Login_Pass");
        gs.RememberMe = Panel(gs.Login, "RememberMe").AddComponent<Toggle>();
        // Remember-me starts on, and both OK buttons start non-interactable.
        gs.RememberMe.isOn = true;
        gs.LinkGPG = Panel(gs.Login, "LinkGPG").AddComponent<Toggle>();
        gs.LoginOK = OnClick(AddButton(gs.Login, "LoginOK", "<OK>"), gs.SendLoginRequest).GetComponent<Button>();
        gs.LoginOK.interactable = false;
        OnClick(AddButton(gs.Login, "LoginBack", "<Back>"), gs.ShowChoiser);
        gs.Register = Panel(gsCanvas, "Register");
        gs.Register_NameField = Field(gs.Register, "Register_Name");
        gs.Register_LoginField = Field(gs.Register, "Register_Login");
        gs.Register_PassField = Field(gs.Register, "Register_Pass");
        gs.Register_Pass2Field = Field(gs.Register, "Register_Pass2");
        gs.RegisterOK = OnClick(AddButton(gs.Register, "RegisterOK", "<OK>"), gs.SendRegiserRequest).GetComponent<Button>();
        gs.RegisterOK.interactable = false;
        OnClick(AddButton(gs.Register, "RegisterBack", "<Back>"), gs.ShowChoiser);
        gs.Error = Panel(gsCanvas, "Error");
        gs.ErrorText = Label(gs.Error, "ErrorText", "").GetComponent<TextMeshProUGUI>();
        OnClick(AddButton(gs.Error, "ErrorOK", "<OK>"), gs.HideError);
        // Of the four panels, only Choise stays visible; Login, Register and Error start hidden.
        gs.Login.SetActive(false);
        gs.Register.SetActive(false);
        gs.Error.SetActive(false);
        // The Account button opens the login canvas.
        OnClick(account, gs.OpenGS_Canvas);

        canvas.SetActive(true);
    }

    // The asset slots of RuntimeUIManager (fonts, icons, sprites, colours), filled with blank art.
    static void UIManagerAssets(GameObject go)
    {
        // Kept inactive while its fields are filled, so the RuntimeUIManager wakes with every slot
        // already set.
        go.SetActive(false);
        RuntimeUIManager ui = go.AddComponent<RuntimeUIManager>();
        foreach (FieldInfo field in typeof(RuntimeUIManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Only public instance fields of these four types are filled; any other field keeps
            // its default.
            if (field.FieldType == typeof(Sprite) || field.FieldType == typeof(SVGAsset) || field.FieldType == typeof(Font) || field.FieldType == typeof(TMP_FontAsset))
            {
                // Sprites and fonts are built with Blank. SVGAsset and TMP_FontAsset are created
                // with ScriptableObject.CreateInstance, and every asset is named after its field.
                UnityEngine.Object asset = field.FieldType == typeof(Sprite) ? Blank<Sprite>(field.Name) : field.FieldType == typeof(Font) ? (UnityEngine.Object)Blank<Font>(field.Name) : ScriptableObject.CreateInstance(field.FieldType);
                asset.name = field.Name;
                field.SetValue(ui, asset);
            }
        }
        ui.MainYellow = new Color(1f, 0.8f, 0f, 1f);
        ui.Green = new Color(0.2f, 0.8f, 0.2f, 1f);
        go.SetActive(true);
    }

    // A root canvas, inactive while its objects are built and wired, as a scene file is loaded whole.
    static GameObject RootCanvas(string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.AddComponent<Canvas>();
        return go;
    }

    static GameObject Panel(GameObject parent, string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // Parented with worldPositionStays false, so the new RectTransform keeps local defaults
        // under its parent.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // A text the game localizes: the ID is its text until LocalizeUIText replaces it on Awake.
    static GameObject Label(GameObject parent, string name, string id)
    {
        GameObject go = Panel(parent, name);
        go.AddComponent<TextMeshProUGUI>().text = id;
        // An empty ID skips the localizer, so the text stays empty or is set later by the caller.
        if (id.Length > 0)
        {
            go.AddComponent<LocalizeUIText>();
        }
        return go;
    }

    // A button with its label; with signals, its onClick calls ButtonToSignal.ButtonPress.
    static GameObject AddButton(GameObject parent, string name, string label, params Signal[] signals)
    {
        GameObject go = Panel(parent, name);
        Button button = go.AddComponent<Button>();
        Label(go, "Label", label);
        if (signals.Length > 0)
        {
            // The signals are copied into a new list before being handed to ButtonToSignal.
            // Without signals the button gets only a label.
            ButtonToSignal sender = Set(go.AddComponent<ButtonToSignal>(), "_signals", new List<Signal>(signals));
            button.onClick.AddListener(sender.ButtonPress);
        }
        return go;
    }

    /// <summary>
    /// Returns the button object, so calls can chain, as in reading its Button component afterward.
    /// </summary>
    static GameObject OnClick(GameObject button, UnityAction action)
    {
        button.GetComponent<Button>().onClick.AddListener(action);
        return button;
    }

    static InputField Field(GameObject parent, string name)
    {
        GameObject go = Panel(parent, name);
        InputField field = go.AddComponent<InputField>();
        // The field shows its text through a child Text object named "Text".
        field.textComponent = Panel(go, "Text").AddComponent<Text>();
        return field;
    }
}
