/*
 * Drives the account canvas. It switches between the choice, login and register panels, and it
 * enables each submit button only while its form is valid. It also shows service errors in an
 * error panel. Start wires the fields to the validators and subscribes to the authentication and
 * registration results. Submitting copies the typed values into
 * PlayerBinaryDataManager.PlayerData, saves them, and then asks the services to log in or
 * register. A finished login or registration hides the whole canvas.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GS_Canvas_Manager : MonoBehaviour {

    public GameObject Choise;
    public GameObject Login;
    public GameObject Register;
    public GameObject Error;

    [Header("Login")]
    public InputField Login_LoginField;
    public InputField Login_PassField;
    public Button LoginOK;

    public Toggle RememberMe;
    public Toggle LinkGPG;

    [Header("Register")]
    public InputField Register_NameField;
    public InputField Register_LoginField;
    public InputField Register_PassField;
    public InputField Register_Pass2Field;
    public Button RegisterOK;

    [Header("Error")]
    public TextMeshProUGUI ErrorText;

    /// <summary>
    /// Ignores its argument and rechecks all four fields on every edit, so any change can turn
    /// RegisterOK on or off; a password mismatch keeps it off.
    /// </summary>
    void RegisterValidator(string dummy)
    {
        if (!string.IsNullOrEmpty(Register_NameField.text)
            && !string.IsNullOrEmpty(Register_LoginField.text)
            && !string.IsNullOrEmpty(Register_PassField.text)
            && !string.IsNullOrEmpty(Register_Pass2Field.text)
            && Register_PassField.text == Register_Pass2Field.text)
        {
            RegisterOK.interactable = true;
            return;
        }
        RegisterOK.interactable = false;
    }

    /// <summary>
    /// Follows the same pattern as RegisterValidator for the two login fields: the button is on
    /// only when both are non-empty.
    /// </summary>
    void LoginValidator(string dummy)
    {
        if (!string.IsNullOrEmpty(Login_LoginField.text)
            && !string.IsNullOrEmpty(Login_PassField.text))
        {
            LoginOK.interactable = true;
            return;
        }
        LoginOK.interactable = false;
    }

    // Use this for initialization
    public void Start ()
    {
        Register_NameField.onValueChanged.AddListener(RegisterValidator);
        Register_LoginField.onValueChanged.AddListener(RegisterValidator);
        Register_PassField.onValueChanged.AddListener(RegisterValidator);
        Register_Pass2Field.onValueChanged.AddListener(RegisterValidator);

        Login_LoginField.onValueChanged.AddListener(LoginValidator);
        Login_PassField.onValueChanged.AddListener(LoginValidator);

        // Both error events feed the same panel, so the last error raised is the one shown.
        GameSparksServices.GetInstance().AuthentificationError += ShowError;
        GameSparksServices.GetInstance().RegisterError += ShowError;
        Dispather.GetInstance().Signal.AddListener(Signal.GS_AuthentificationDone, CloseGS_Canvas);
        // A finished authentication fires two listeners: one hides the canvas and the other may
        // transfer purchases.
        Dispather.GetInstance().Signal.AddListener(Signal.GS_AuthentificationDone, OnLogin);
        Dispather.GetInstance().Signal.AddListener(Signal.GS_RegistrationDone, CloseGS_Canvas);

    }

    public void SendLoginRequest()
    {
        // The credentials and the remember-me choice are stored and saved before Login is called.
        PlayerBinaryDataManager.PlayerData.UserName = Login_LoginField.text;
        PlayerBinaryDataManager.PlayerData.PlayerPass = Login_PassField.text;

        PlayerBinaryDataManager.PlayerData.AutoLogin = RememberMe.isOn;

        PlayerBinaryDataManager.SaveBinaryPrefs();
        Dispather.GetInstance().Logger.WriteLog("Login request");
        Dispather.GetInstance().PlayerServices.Login();
    }

    private void OnLogin()
    {
        // Purchases are transferred only when the link toggle is on at the moment authentication
        // completes.
        if (LinkGPG.isOn)
        {
            GPGToGamesparksHelper.GetInstance().TransferPurchases();
        }
    }

    public void SendRegiserRequest()
    {
        // Registration also stores the display name, but unlike login it writes no remember-me
        // flag.
        PlayerBinaryDataManager.PlayerData.UserName = Register_LoginField.text;
        PlayerBinaryDataManager.PlayerData.PlayerPass = Register_PassField.text;
        PlayerBinaryDataManager.PlayerData.PlayerName = Register_NameField.text;
        PlayerBinaryDataManager.SaveBinaryPrefs();
        Dispather.GetInstance().Logger.WriteLog("Register request");
        GameSparksServices.GetInstance().Register();
    }

    public void ShowLoginUI()
    {
        Choise.SetActive(false);
        Login.SetActive(true);
        Register.SetActive(false);
    }

    public void ShowRegisterUI()
    {
        Choise.SetActive(false);
        Login.SetActive(false);
        Register.SetActive(true);
    }

    public void ShowChoiser()
    {
        Choise.SetActive(true);
        Login.SetActive(false);
        Register.SetActive(false);
    }

    public void CloseGS_Canvas()
    {
        gameObject.SetActive(false);
    }

    public void OpenGS_Canvas()
    {
        // Acts as a toggle: while connected it logs out instead of showing the canvas; otherwise
        // it opens on the choice panel.
        if (Dispather.GetInstance().PlayerServices.ConnectedNow)
        {
            Dispather.GetInstance().PlayerServices.Logout();
        }
        else
        {
            gameObject.SetActive(true);
            ShowChoiser();
        }
    }

    public void ShowError(string errortext)
    {
        // The panel stays up until HideError is called, and a later error just replaces the text.
        Error.SetActive(true);
        ErrorText.text = errortext;
    }

    public void HideError()
    {
        Error.SetActive(false);
    }
	
}
