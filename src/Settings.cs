/*
 * Builds a settings menu at runtime from a list of entry descriptions, and writes each change back
 * to PlayerBinaryDataManager.SettingsData. Start finds the audio mixer, FillSettings adds
 * dividers, sliders and toggles seeded from the stored values, and ConstructMenu then clones one
 * divider or row template per entry, sets up its control and attaches the matching handler. Each
 * handler stores the new value and, where needed, applies it at once to graphics, mixer levels or
 * scene objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;

public class Settings : MonoBehaviour
{
    /// <summary>
    /// Base for menu entries; description is passed to LocalizationManager.Localize to produce the
    /// visible label.
    /// </summary>
    public class SettingsField
    {
        public string description;
    }

    /// <summary>
    /// Slider entry whose range, start value and wholenumbers flag are copied onto the UI Slider;
    /// onValueChanged is attached only when it is not null.
    /// </summary>
    public class SettingsSlider : SettingsField
    {
        public OnValueChangedDelegate onValueChanged;
        public float minValue;
        public float maxValue;
        public float startValue;
        public bool wholenumbers;

        public SettingsSlider(string description, OnValueChangedDelegate onValueChanged = null, float minValue = 0, float maxValue = 1, float startValue = 0.5f, bool wholenumbers = false)
        {
            this.description = description;
            this.onValueChanged = onValueChanged;
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.startValue = startValue;
            this.wholenumbers = wholenumbers;
        }
    }

    /// <summary>
    /// Toggle entry whose startValue sets isOn before onValueToggled, if present, is attached.
    /// </summary>
    public class SettingsToggle : SettingsField
    {
        public OnValueToggledDelegate onValueToggled;
        public bool startValue;

        public SettingsToggle(string description, OnValueToggledDelegate onValueToggled = null, bool startValue = false)
        {
            this.description = description;
            this.onValueToggled = onValueToggled;
            this.startValue = startValue;
        }
    }

    /// <summary>
    /// Produces a heading row from DividerTemplate and carries no value or handler.
    /// </summary>
    public class SeetingsDivider : SettingsField
    {
        public SeetingsDivider(string description)
        {
            this.description = description;
        }
    }

    /// <summary>
    /// The order of entries here is the order of rows in the built menu, because each clone is
    /// appended to the same parent.
    /// </summary>
    public List<SettingsField> Fields = new List<SettingsField>();

    /// <summary>
    /// Both templates are cloned while still active and hidden afterwards, so the clones stay
    /// visible.
    /// </summary>
    public GameObject RowTemplate;
    public GameObject DividerTemplate;
    public GameObject FireButton_Right;
    public GameObject RadarCamera;
    public UpdatePanelSize panel;
    private AudioMixer Mixer;
    void Start()
    {
        List<AudioMixerGroup> list = new List<AudioMixerGroup>();
        // FindObjectsOfTypeAll also returns loaded assets, not only scene objects; if no group is
        // named Master, Find returns null and reading audioMixer throws.
        list.AddRange(Resources.FindObjectsOfTypeAll<AudioMixerGroup>());
        Mixer = list.Find((AudioMixerGroup query) =>
        {
            return query.name == "Master";
        }).audioMixer;

        // FillSettings must run first, because ConstructMenu only reads the Fields list it fills.
        FillSettings();
        ConstructMenu();    
    }

    void FillSettings()
    {        
        Fields.Add(new SeetingsDivider("<Graphics>"));
        // Quality spans 0 to 2 in whole steps, so the int cast in OnQualityValueChanged always
        // gets an exact integer.
        Fields.Add(new SettingsSlider("<Quality>", OnQualityValueChanged, 0, 2, PlayerBinaryDataManager.SettingsData.QualityLevel, true));
        Fields.Add(new SettingsToggle("<Antialiasing>", OnAAValueToggled, PlayerBinaryDataManager.SettingsData.AA));
        Fields.Add(new SeetingsDivider("<Audio>"));
        // Volumes run from -20 to 0 and are passed unchanged to the mixer's exposed parameters.
        Fields.Add(new SettingsSlider("<Music volume>", OnMusicValueChanged, -20, 0, PlayerBinaryDataManager.SettingsData.MusicLevel, false));
        Fields.Add(new SettingsSlider("<Sound volume>", OnSoundValueChanged, -20, 0, PlayerBinaryDataManager.SettingsData.SoundLevel, false));
        Fields.Add(new SeetingsDivider("<Controls>"));
        Fields.Add(new SettingsSlider("<Sensitivity>", OnSensitivityValueChanged, 0, 3, PlayerBinaryDataManager.SettingsData.SensitivityLevel, false));
        Fields.Add(new SettingsToggle("<Auto fire>", OnAutofireValueToggled, PlayerBinaryDataManager.SettingsData.AutoFire));
        Fields.Add(new SeetingsDivider("<Game>"));
        Fields.Add(new SettingsToggle("<Radar>", OnRadarValueToggled, PlayerBinaryDataManager.SettingsData.Radar));
        Fields.Add(new SettingsToggle("<Tutorial mode>", OnTutorialValueToggled, PlayerBinaryDataManager.SettingsData.Tutorial));
    }

    void ConstructMenu()
    {
        foreach (SettingsField field in Fields)
        {
            if(field is SeetingsDivider)
            {
                GameObject _divider = Instantiate(DividerTemplate);
                // SetParent makes the clone the last child, which keeps rows in Fields order.
                _divider.transform.SetParent(DividerTemplate.transform.parent);
                _divider.transform.localScale = DividerTemplate.transform.localScale;

                TextMeshProUGUI text = _divider.GetComponentInChildren<TextMeshProUGUI>();
                text.text = Singleton<LocalizationManager>.GetInstance().Localize(field.description);
            }
            else
            {
                GameObject _row = Instantiate(RowTemplate);
                _row.transform.SetParent(RowTemplate.transform.parent);
                _row.transform.localScale = RowTemplate.transform.localScale;

                // The row template must contain both a Slider and a Toggle; the one the entry does
                // not use is deactivated below.
                Slider slider = _row.GetComponentInChildren<Slider>();
                Toggle toggle = _row.GetComponentInChildren<Toggle>();
                TextMeshProUGUI text = _row.GetComponentInChildren<TextMeshProUGUI>();
                text.text = Singleton<LocalizationManager>.GetInstance().Localize(field.description);

                if (field is SettingsSlider)
                {
                    SettingsSlider sslider = field as SettingsSlider;
                    slider.minValue = sslider.minValue;
                    slider.maxValue = sslider.maxValue;
                    // Value is set after the range, so it is clamped into it (a stored quality of
                    // 5 shows as 2), and before the listener is added, so building the menu does
                    // not call the handler.
                    slider.value = sslider.startValue;
                    slider.wholeNumbers = sslider.wholenumbers;

                    if(sslider.onValueChanged != null)
                    {
                        // Passing the delegate's Invoke adapts the custom delegate type to the
                        // UnityEvent's listener signature.
                        slider.onValueChanged.AddListener(sslider.onValueChanged.Invoke);
                    }

                    slider.gameObject.SetActive(true);
                    toggle.gameObject.SetActive(false);
                }
                else if(field is SettingsToggle)
                {
                    SettingsToggle stoggle = field as SettingsToggle;
                    toggle.isOn = stoggle.startValue;

                    if (stoggle.onValueToggled != null)
                    {
                        toggle.onValueChanged.AddListener(stoggle.onValueToggled.Invoke);
                    }

                    slider.gameObject.SetActive(false);
                    toggle.gameObject.SetActive(true);
                }
            }
        }

        // Templates are hidden only after every clone exists; hiding them first would make each
        // clone inactive too.
        RowTemplate.SetActive(false);
        DividerTemplate.SetActive(false);
        // Panel sizing runs once all rows exist, and its anchored position is then reset to zero.
        panel.SetTransform();
        panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public delegate void OnValueChangedDelegate(float value);
    public delegate void OnValueToggledDelegate(bool value);

    void OnQualityValueChanged(float value)
    {
        // The cast truncates, which is harmless because the slider uses whole numbers.
        PlayerBinaryDataManager.SettingsData.QualityLevel = (int)value;
        Singleton<GraphicsOptimizer>.GetInstance().Set();
    }

    void OnAAValueToggled(bool value)
    {
        PlayerBinaryDataManager.SettingsData.AA = value;
        Singleton<GraphicsOptimizer>.GetInstance().AA(value);
    }

    void OnMusicValueChanged(float value)
    {
        PlayerBinaryDataManager.SettingsData.MusicLevel = value;
        // The strings "Music" and "Sounds" must match the names of exposed parameters on the
        // mixer.
        Mixer.SetFloat("Music", value);
    }

    void OnSoundValueChanged(float value)
    {
        PlayerBinaryDataManager.SettingsData.SoundLevel = value;
        Mixer.SetFloat("Sounds", value);
    }

    void OnSensitivityValueChanged(float value)
    {
        // Only stored here; nothing in this class applies it.
        PlayerBinaryDataManager.SettingsData.SensitivityLevel = value;
    }

    void OnAutofireValueToggled(bool value)
    {
        PlayerBinaryDataManager.SettingsData.AutoFire = value;
        // The right fire button is shown only while auto fire is off.
        FireButton_Right.SetActive(!value);
    }

    void OnRadarValueToggled(bool value)
    {
        PlayerBinaryDataManager.SettingsData.Radar = value;
        RadarCamera.SetActive(value);
    }


    void OnTutorialValueToggled(bool value)
    {
        // Only stored; no scene change is made here.
        PlayerBinaryDataManager.SettingsData.Tutorial = value;
    }
}
