/*
 * General options page that edits stored application settings through its controls. Outside the
 * designer, the constructor resolves the settings objects from the container, builds the controls,
 * and then runs Init. Init hides controls by capability and fills the language list while
 * `loading` is set, so the fill is not taken as a user choice. LoadState copies stored values into
 * the controls and clears the restart flags. SaveState writes the controls back, logs analytics
 * for GPU and CEF changes, and raises the flags that IsRestartRequired reports.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Options;

internal sealed partial class GeneralOptions : OptionBase
{      
    /// <summary>
    /// Set by SaveState only when the checkbox differs from the stored value, and cleared by
    /// LoadState. Read by IsRestartRequired.
    /// </summary>
    private bool disableGpuAccelerationChanged;
    private bool enableCefAccessibilityChanged;
    /// <summary>
    /// Set only by a selection change made after loading, and cleared once SaveState has applied
    /// the culture.
    /// </summary>
    private bool languageChanged;
    /// <summary>
    /// True while AddLanguages fills the combo box, so the SelectedIndexChanged events raised by
    /// the fill are ignored.
    /// </summary>
    private bool loading;

    /// <summary>
    /// These stay null in the designer, because the constructor resolves them only at runtime;
    /// SaveState and LoadState dereference them.
    /// </summary>
    private readonly Zaldaren.Configuration.ICultureSetting cultureSetting;
    private readonly IPrivacySetting privacySetting;
    private readonly GpuAccelerationSetting gpuAccelerationSetting;
    private readonly ICefAccessibilitySetting cefAccessibilitySetting;
    private readonly Zaldaren.Doubles.Windows.Forms.IApplication application;

    public GeneralOptions()
    {
        if (!IDE.DesignMode)
        {
            var container = Zaldaren.Configuration.ContainerFactoryBase.Container;
            cultureSetting = container.Resolve<Zaldaren.Configuration.ICultureSetting>();
            privacySetting = container.Resolve<IPrivacySetting>();
            gpuAccelerationSetting = container.Resolve<GpuAccelerationSetting>();
            cefAccessibilitySetting = container.Resolve<ICefAccessibilitySetting>();
            application = container.Resolve<Zaldaren.Doubles.Windows.Forms.IApplication>();
        }
        // InitializeComponent must run before Init, because Init reads and removes the controls it
        // creates.
        InitializeComponent();
        Init();
    }

    private void Init()
    {
        numericUpDownAutoRecoverMinutes.Tooltip = Zaldaren.Design.Properties.Resources.AutoRecoverMinutesToolTipFormat;

        // Removing a control from the flow panel hides it and closes the gap. The control object
        // still exists, and LoadState and SaveState still read and write it.
        SetCheckUpdatesVisibility();
        SetLanguagesVisibility();
        SetPrivacyVisibility();
        // Replaces the White from the designer and the Transparent from OptionBase with the theme
        // colour.
        BackColor = Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.RibbonTabStripBackground;

        InitializeLanguages();
    }

    private void SetCheckUpdatesVisibility()
    {
        if (!CanCheckForUpdates)
            flowLayoutPanel.Controls.Remove(checkBoxCheckUpdates);
    }

    private void SetLanguagesVisibility()
    {
        if (!CanSetLanguage)
        {
            flowLayoutPanel.Controls.Remove(metroLabelLanguage);
            flowLayoutPanel.Controls.Remove(comboBoxLanguages);
        }
    }    

    private void SetPrivacyVisibility()
    {
        if (!CanSetPrivacy)
        {
            flowLayoutPanel.Controls.Remove(labelPrivacy);
            flowLayoutPanel.Controls.Remove(checkBoxPrivacy);
        }
    }    

    private void InitializeLanguages()
    {
        // The handler is attached before the fill, so only the `loading` flag keeps the fill from
        // counting as a change. The finally block clears the flag even if AddLanguages throws.
        comboBoxLanguages.SelectedIndexChanged += ComboBoxLanguagesOnSelectedIndexChanged;
        loading = true;
        try
        {
            AddLanguages();
        }
        finally
        {
            loading = false;
        }
    }        

    /// <summary>
    /// Each checkbox is compared with its stored setting and written only on a difference. For
    /// example, stored false with the box checked stores true, tracks the event with true, and
    /// raises the restart flag.
    /// </summary>
    public override void SaveState(XmlTextWriter writer)
    {            
        var disableGpuAcceleration = checkBoxDisableGpuAcceleration.Checked;
        var analytics = Zaldaren.Instances.Analytics;
        if (gpuAccelerationSetting.IsGpuAccelerationDisabled != disableGpuAcceleration)
        {
            gpuAccelerationSetting.IsGpuAccelerationDisabled = disableGpuAcceleration;
            analytics.Track("disable-gpu-acceleration-changed", new Dictionary<string, object> { { "disable-gpu-acceleration", disableGpuAcceleration } });
            disableGpuAccelerationChanged = true;
        }

        var enableCefAccessibility = checkBoxEnableChromiumAccessibility.Checked;
        if (cefAccessibilitySetting.IsCefPreviewAccessibilityEnabled != enableCefAccessibility)
        {
            cefAccessibilitySetting.IsCefPreviewAccessibilityEnabled = enableCefAccessibility; 
            analytics.Track("enable-cef-accessibility-changed", new Dictionary<string, object> { { "enable-cef-accessibility", enableCefAccessibility } });
            enableCefAccessibilityChanged = true;
        }

        // Written only when allowed, matching LoadState, which loads it under the same condition.
        if (CanCheckForUpdates)
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.CheckForUpdates = checkBoxCheckUpdates.Checked;

        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.AutoRecover = checkBoxAutoRecover.Checked;
        // The designer limits the value to 1..120 with steps of 1. The cast drops any fraction, so
        // 10.7 becomes 10.
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.AutoRecoverMinutes = (int)numericUpDownAutoRecoverMinutes.Value;

        // The flag is cleared after the restart message, so a later save without a new selection
        // neither re-applies the culture nor repeats the message.
        if (languageChanged)
        {
            cultureSetting.Culture = CultureInfoFactory.GetCultureInfo(SelectedLanguageCode, true);
            Zaldaren.Windows.Forms.MessageBoxEx.ShowInformation(string.Format(Zaldaren.Design.Properties.Resources.RestartXToApplyLanguageChanges, application.ProductName));
            languageChanged = false;
        }            

        // The checkbox means "take part", so it is stored inverted as OptedOut.
        privacySetting.OptedOut = !checkBoxPrivacy.Checked;
    }

    /// <summary>
    /// Resetting both change flags means IsRestartRequired reflects only saves made after this
    /// load.
    /// </summary>
    public override void LoadState(string state)
    {
        checkBoxDisableGpuAcceleration.Checked = gpuAccelerationSetting.IsGpuAccelerationDisabled;
        disableGpuAccelerationChanged = false;

        checkBoxEnableChromiumAccessibility.Checked = cefAccessibilitySetting.IsCefPreviewAccessibilityEnabled;
        enableCefAccessibilityChanged = false;

        if (CanCheckForUpdates)
            checkBoxCheckUpdates.Checked = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.CheckForUpdates;

        // Changing Checked raises CheckedChanged, which enables or disables the minutes box and
        // its label.
        checkBoxAutoRecover.Checked = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.AutoRecover;
        numericUpDownAutoRecoverMinutes.Value = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.AutoRecoverMinutes;
        checkBoxPrivacy.Checked = !privacySetting.OptedOut;
    }

    /// <summary>
    /// The flags stay set after saving and are cleared only by LoadState.
    /// </summary>
    public bool IsRestartRequired()
    {
        return disableGpuAccelerationChanged || enableCefAccessibilityChanged;
    }

    private void buttonSpellingOptions_Click(object sender, EventArgs e)
    {
        Zaldaren.Windows.Forms.ZaldarenApplication.SpellChecker.ShowOptions();
    }

    private void buttonAutoCorrectOptions_Click(object sender, EventArgs e)
    {
        Zaldaren.Windows.Forms.ZaldarenApplication.SpellChecker.ShowAutoCorrectOptions();
    }

    private void buttonResetPrompts_Click(object sender, EventArgs e)
    {
        Workspace.ResetDontShowAgainPrompts();
        Zaldaren.Windows.Forms.MessageBoxEx.Show(Zaldaren.Design.Properties.Resources.ResetPromptsMessage, Zaldaren.Design.Properties.Resources.PromptsReset, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void checkBoxAutoRecover_CheckedChanged(object sender, EventArgs e)
    {
        numericUpDownAutoRecoverMinutes.Enabled = checkBoxAutoRecover.Checked;
        labelAutoRecoverMinutes.Enabled = checkBoxAutoRecover.Checked;
    }        

    private void AddLanguages()
    {
        comboBoxLanguages.LoadEnum(typeof(ZaldarenCultureCode));
        // Selects the entry that matches the current UI culture. This runs while `loading` is
        // true, so it does not mark the language as changed.
        comboBoxLanguages.SelectedEnum = ZaldarenCultureCodeInfo.CodeToEnum(System.Globalization.CultureInfo.CurrentUICulture.Name);
    }

    /// <summary>
    /// SaveState uses this to turn the selected enum value back into a culture code.
    /// </summary>
    public string SelectedLanguageCode => ZaldarenCultureCodeInfo.GetCode((ZaldarenCultureCode)comboBoxLanguages.SelectedEnum);

    private void ComboBoxLanguagesOnSelectedIndexChanged(object sender, EventArgs e)
    {
        if (loading)
            return;

        languageChanged = true;
    }

    /// <summary>
    /// True in the designer, so the checkbox stays in the layout there. CanSetLanguage and
    /// CanSetPrivacy return false, so Init removes the language and privacy controls.
    /// </summary>
    private bool CanCheckForUpdates => IDE.DesignMode || Licensing.Instances.Licensor.CanCheckForUpdates;
    private bool CanSetLanguage => false;
    private bool CanSetPrivacy => false;
}
