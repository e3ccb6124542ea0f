using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Properties;
using Zaldaren.Design.Localization.Internal.UI;
using Zaldaren.Dialogs;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design;

[DialogAnalyticsIgnore]
internal sealed partial class FeatureFlagEditor : Form
{
    private const string LocalChannel = "Local";
    private readonly IFeatureFlagService featureFlagService;
    private readonly IFeaturePrerequisiteCriteria featurePrerequisiteCriteria;
    private readonly ILocalizationTestOverrideRegistry localizationTestOverrideRegistry;
    private readonly IRemotingService remotingService;
    private readonly IDictionary<string, ISet<string>> enabledFeatureFlagsByChannel;
    private IEnumerable<(string Flag, string Value)>? currentFeatureFlags;
    private bool updatingComboBox;

    public FeatureFlagEditor(IFeatureFlagService featureFlagService, IFeaturePrerequisiteCriteria featurePrerequisiteCriteria, ILocalizationTestOverrideRegistry localizationTestOverrideRegistry, IRemotingService remotingService, Form owner)
    {
        this.featureFlagService = featureFlagService;
        this.featurePrerequisiteCriteria = featurePrerequisiteCriteria;
        this.localizationTestOverrideRegistry = localizationTestOverrideRegistry;
        this.remotingService = remotingService;
        this.enabledFeatureFlagsByChannel = FeatureFlagLoader.LoadEnabledFeatureFlags();

        InitializeComponent();

        Owner = owner;
        Icon = ZaldarenApplication.Icon;
        MinimumSize = Size;
        LoadCompareComboBox();
        LoadStatusComboBox();
        LoadResetComboBox();
        RefreshData();
    }

    private void LoadStatusComboBox()
    {
        comboBoxStatus.Items.Clear();
        comboBoxStatus.Items.Add("Default");
        comboBoxStatus.Items.Add("True");
        comboBoxStatus.Items.Add("False");
    }

    private void LoadResetComboBox()
    {
        comboBoxReset.Items.Clear();
        foreach (var pair in enabledFeatureFlagsByChannel)
            comboBoxReset.Items.Add(pair.Key);
        // This evaluates every flag for each channel, and selects Local when nothing matches.
        comboBoxReset.SelectedIndex = comboBoxReset.Items.IndexOf(ImpersonatingChannel);
        if (CanImpersonateChannel == false)
        {
            labelReset.Visible = false;
            comboBoxReset.Visible = false;
            buttonApply.Left = labelReset.Left;
            buttonApply.Text = "Reset All";
        }
    }

    private void LoadCompareComboBox()
    {
        comboBoxCompareChannel.Items.Clear();
        comboBoxCompareChannel.Items.AddRange([..enabledFeatureFlagsByChannel.Keys]);
        // The last channel is preselected. Setting SelectedIndex raises SelectedValueChanged,
        // which refreshes the list again.
        comboBoxCompareChannel.SelectedIndex = comboBoxCompareChannel.Items.Count - 1;
        SetCompareColumnText();
    }

    /// <summary>
    /// Column 4 is the compare column, and its header shows the channel being compared.
    /// </summary>
    private void SetCompareColumnText() =>
        listViewFeatureFlags.Columns[4].Text = comboBoxCompareChannel.SelectedItem?.ToString();

    protected override bool ProcessDialogKey(Keys key)
    {
        // Close the control when the user presses the escape key,
        // but only if there are no modifier keys held down.
        if (key == Keys.Escape && ModifierKeys == Keys.None)
        {
            Close();
            return true;
        }

        return base.ProcessDialogKey(key);
    }

    private void buttonRestart_Click(object sender, EventArgs e)
    {
        // The remoting service is stopped before restarting so the new instance starts with the
        // changed flags.
        remotingService.Kill(true);
        Application.Restart();
    }

    private void RefreshData(int selectedIndex = 0)
    {
        // The top item is saved before the items are rebuilt, so the scroll position can be
        // restored after EndUpdate.
        var originalTopIndex = listViewFeatureFlags.TopItem?.Index;
        listViewFeatureFlags.BeginUpdate();
        try
        {
            listViewFeatureFlags.Items.Clear();
            listViewFeatureFlags.Items.AddRange(GetFeatureFlagItems());
            listViewFeatureStatus.Items.Clear();
            listViewFeatureStatus.Items.AddRange(GetFeatureStatusItems());
            if (listViewFeatureFlags.Items.Count is 0)
                return;
            // The differences filter can shrink the list, so an out-of-range index falls back to
            // the first row.
            if (selectedIndex >= listViewFeatureFlags.Items.Count)
                selectedIndex = 0;
            listViewFeatureFlags.Items[selectedIndex].Selected = true;
        }
        finally
        {
            listViewFeatureFlags.EndUpdate();
            if (originalTopIndex is not null && listViewFeatureFlags.Items.Count > originalTopIndex.Value)
                listViewFeatureFlags.TopItem = listViewFeatureFlags.Items[originalTopIndex.Value];
        }
        // This is skipped when the list is empty because of the early return inside try.
        UpdateWindowCaption();
    }

    private bool CanImpersonateChannel => comboBoxReset.Items.Count > 0;

    private string ImpersonatingChannel
    {
        get
        {
            // Check all known channels, except local, to see if the current
            // configuration matches, otherwise say the user is on the local channel
            var impersonatingChannel = string.Empty;
            // The first channel whose enabled set matches every flag's current state exactly wins.
            // Local is skipped here and used as the fallback when no channel matches.
            foreach (var channel in enabledFeatureFlagsByChannel.Where(channel => channel.Key is not LocalChannel))
            {
                impersonatingChannel = channel.Key;
                foreach (var featureFlag in Features.Flags)
                {
                    var isEnabled = featureFlagService.IsEnabled(featureFlag);
                    if (channel.Value.Contains(featureFlag.FlagName) != isEnabled)
                    {
                        impersonatingChannel = string.Empty;
                        break;
                    }
                }
                // The inner loop clears the name on a mismatch, so a still-set name means every
                // flag matched and the search can stop.
                if (impersonatingChannel == channel.Key)
                    break;
            }
            if (string.IsNullOrEmpty(impersonatingChannel))
                impersonatingChannel = LocalChannel;
            return impersonatingChannel;
        }
    }

    private void UpdateWindowCaption()
    {
        if (CanImpersonateChannel)
        {
            // If local environment matches a known channel, let the dev know which channel they are impersonating
            var impersonatingChannel = ImpersonatingChannel;
            Text = $"Feature Flag Editor - {impersonatingChannel} Channel";
        }
    }

    private bool RunningSubscriptionChannel(string channel) => string.Equals(BuildResources.SubscriptionChannelId, channel, StringComparison.OrdinalIgnoreCase);

    private IFeatureFlag<IMutability>? GetSelectedFeatureFlag()
    {
        if (listViewFeatureFlags.SelectedItems.Count <= 0)
            return null;
        return listViewFeatureFlags.SelectedItems[0].Tag as IFeatureFlag<IMutability>;
    }

    private void SetFlag(IFeatureFlag<IMutability> featureFlag, bool? value)
    {
        // The false argument is passed on every write in this dialog, and a restart is needed for
        // changes to apply.
        featureFlagService.SetEnabled(featureFlag, value, false);
        buttonRestart.Visible = true;
        // Any single edit is treated as leaving the channel preset, so the reset box returns to
        // its first entry.
        if (CanImpersonateChannel)
            comboBoxReset.SelectedIndex = 0;
        // The selection is read before RefreshData rebuilds the list and is passed in so the same
        // row stays selected.
        RefreshData(listViewFeatureFlags.SelectedIndices.Count > 0 ? listViewFeatureFlags.SelectedIndices[0] : 0);
    }

    private ListViewItem[] GetFeatureFlagItems()
    {
        var featureFlags = Features.Flags
            .Select(CreateFeatureFlagListViewItem)
            .Where(ShouldShowItem)
            .ToArray();
        // Captured lazily over the shown items, so the clipboard copy reflects whatever was last
        // displayed, including the differences filter. The tuple is the flag name and the
        // Currently Enabled text.
        currentFeatureFlags = featureFlags.Select(i => (i.Text, i.SubItems[2].Text));
        return featureFlags;
    }

    private bool ShouldShowItem(ListViewItem item)
    {
        if (checkBoxDifferences.Checked == false)
            return true;
        var compareColumn = item.SubItems[4];
        var statusColumn = item.SubItems[2];
        var status = statusColumn.Text;
        var compare = compareColumn.Text;
        // Uses Contains rather than equality because a defaulted flag shows "Default (True)" while
        // the compare column shows "True". For example "Default (False)" against "False" counts as
        // the same and is hidden.
        return status.Contains(compare, StringComparison.Ordinal) == false;
    }

    private ListViewItem[] GetFeatureStatusItems() => Features.AllFeatures
        .Select(CreateFeatureStatusListViewItem)
        .ToArray();

    private string FeatureFlagDefaultStatus(IFeatureFlag<IMutability> featureFlag)
    {
        var defaultValue = featureFlagService.GetDefaultValue(featureFlag);
        return $"Default ({defaultValue})";
    }

    private ListViewItem CreateFeatureFlagListViewItem(IFeatureFlag<IMutability> featureFlag)
    {
        var listViewItem = new ListViewItem
                           {
                               Text = featureFlag.FlagName,
                               Tag = featureFlag,
                               UseItemStyleForSubItems = false
                           };
        var isEnabled = featureFlagService.IsEnabled(featureFlag);
        var source = featureFlagService.GetSource(featureFlag);
        var description = featureFlag.FlagDescription;
        var isEnabledDescription = source is FeatureFlagSource.DefaultValue ? FeatureFlagDefaultStatus(featureFlag) : isEnabled.ToString();
        var compareChannelStatus = GetStatusForCompareChannel(featureFlag);
        // A defaulted flag is compared by its default value, the same value its status text shows,
        // so the comparison agrees with what the row displays.
        var areSame = ((source is FeatureFlagSource.DefaultValue ? featureFlagService.GetDefaultValue(featureFlag) : isEnabled) == compareChannelStatus);
        listViewItem.ToolTipText = description;
        listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, description));
        listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, isEnabledDescription)
        {
            ForeColor = GetForeColor(isEnabled),
            Tag = source
        });
        listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, source.GetDescriptionAttribute()));
        listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, compareChannelStatus.ToString())
        {
            ForeColor = GetCompareColor(areSame)
        });
        return listViewItem;
    }

    private bool GetStatusForCompareChannel(IFeatureFlag<IMutability> featureFlag)
    {
        // Local has no fixed set here, so it compares against each flag's default. An unknown
        // channel counts every flag as off.
        var channel = comboBoxCompareChannel.SelectedItem?.ToString() ?? "";
        if (channel is LocalChannel)
            return featureFlagService.GetDefaultValue(featureFlag);
        return enabledFeatureFlagsByChannel.TryGetValue(channel, out var features) && features.Contains(featureFlag.FlagName);
    }

    private ListViewItem CreateFeatureStatusListViewItem(IFeature<IMutability, IMutability> feature)
    {
        var listViewItem = new ListViewItem
                           {
                               Text = feature.FeatureName,
                               Tag = feature,
                               UseItemStyleForSubItems = false
                           };
        // A feature is enabled only when all of its prerequisites are met. A feature with no
        // prerequisites is therefore enabled.
        var isEnabled = feature.Prerequisites.All(prerequisite => prerequisite.IsMet(featurePrerequisiteCriteria));
        listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, isEnabled.ToString())
        {
            ForeColor = GetForeColor(isEnabled)
        });
        listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, string.Join(" and ", feature.Prerequisites.Select(prerequisite => prerequisite.GetStatusDescription(featurePrerequisiteCriteria)))));
        return listViewItem;
    }

    private static Color GetForeColor(bool value)
    {
        if(value)
            return Color.Green;
        return Color.Red;
    }
    private static Color GetCompareColor(bool areSame)
    {
        if(areSame)
            return Color.Black;
        return Color.DarkOrange;
    }

    private void SetComboBoxStatusSelectedIndex(int selectedIndex)
    {
        // The flag stops SelectedIndexChanged from treating this programmatic selection as a user
        // choice and calling SetFlag.
        updatingComboBox = true;
        try
        {
            comboBoxStatus.SelectedIndex = selectedIndex;
        }
        finally
        {
            updatingComboBox = false;
        }
    }

    private void comboBoxStatus_KeyPress(object sender, KeyPressEventArgs e)
    {
        switch (e.KeyChar)
        {
            case (char)Keys.Enter:
                CancelStatisComboBox();
                break;
            case (char)Keys.Escape: {
                var featureFlag = GetSelectedFeatureFlag();
                var isOn = featureFlagService.IsEnabled(featureFlag);
                var source = featureFlagService.GetSource(featureFlag);
                CancelStatisComboBox();
                // Escape restores index 1 for a flag forced on and 0 otherwise, through the
                // guarded setter so the restore doesn't write the flag again.
                SetComboBoxStatusSelectedIndex(source is not FeatureFlagSource.DefaultValue && isOn is true ? 1 : 0);
                break;
            }
        }

        void CancelStatisComboBox() => comboBoxStatus.Visible = false;
    }

    private void ShowStatusComboBox(Rectangle subItemBounds)
    {
        var bounds = subItemBounds;
        bounds.Offset(listViewFeatureFlags.Location);
        comboBoxStatus.Bounds = bounds;
        comboBoxStatus.Left += 5;
        var featureFlag = GetSelectedFeatureFlag();
        var isOn = featureFlagService.IsEnabled(featureFlag);
        var source = featureFlagService.GetSource(featureFlag);
        // Replacing item 0 and setting the initial selection both raise SelectedIndexChanged, and
        // neither may write the flag. The flag is cleared in finally so a throw can't leave user
        // changes ignored.
        updatingComboBox = true;
        try
        {
            comboBoxStatus.Items[0] = FeatureFlagDefaultStatus(featureFlag);
            // Index order matches LoadStatusComboBox: 0 is Default, 1 is True, 2 is False.
            comboBoxStatus.SelectedIndex = source is FeatureFlagSource.DefaultValue ? 0 : isOn is true ? 1 : 2;
            comboBoxStatus.Visible = true;
            comboBoxStatus.BringToFront();
            comboBoxStatus.Focus();
            comboBoxStatus.DroppedDown = true;
        }
        finally
        {
            updatingComboBox = false;
        }
    }


    private void listViewFeatureFlags_MouseUp(object sender, MouseEventArgs e)
    {
        var hitTest = listViewFeatureFlags.HitTest(e.X, e.Y);
        // Only the Currently Enabled subitem carries a FeatureFlagSource tag, so a single click
        // opens the editor only on that column.
        if(hitTest.SubItem?.Tag is FeatureFlagSource)
            ShowStatusComboBox(hitTest.SubItem.Bounds);
    }

    private void listViewFeatureFlags_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        var hitTest = listViewFeatureFlags.HitTest(e.X, e.Y);
        // Double-clicking elsewhere on a row opens the editor over that row's status column,
        // subitem 2.
        if (hitTest.Item is not null && hitTest.SubItem?.Tag is not FeatureFlagSource)
            ShowStatusComboBox(hitTest.Item.SubItems[2].Bounds);
    }

    private void comboBoxStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (updatingComboBox)
            return;
        var featureFlag = GetSelectedFeatureFlag()!;
        // Index 0 maps to null, which clears the override so the flag falls back to its default.
        // Index 1 maps to true and 2 to false.
        var newStatus = comboBoxStatus.SelectedIndex is 0 ? (bool?)null : comboBoxStatus.SelectedIndex is 1;
        SetFlag(featureFlag, newStatus);
        comboBoxStatus.Visible = false;
    }

    private void buttonApply_Click(object sender, EventArgs e)
    {
        var channel = comboBoxReset.SelectedItem?.ToString();
        // Matching the build's own subscription channel, or having no channels at all, means
        // clearing every override back to defaults.
        if (RunningSubscriptionChannel(channel) || !CanImpersonateChannel)
        {
            foreach (var featureFlag in Features.Flags)
                featureFlagService.SetEnabled(featureFlag, null, false);
        }
        else
        {
            switch (channel)
            {
                // Null and Local both return without touching flags and without showing the
                // restart button.
                case null:
                    return;
                case LocalChannel:
                    return;
                default:
                {
                    if (enabledFeatureFlagsByChannel.TryGetValue(channel, out var channelFlags)) {
                        foreach(var featureFlag in Features.Flags)
                            if (featureFlag is IDynamicFeatureFlag) // Dynamic flags must always revert to their own default behavior rather than a fixed channel value
                                featureFlagService.SetEnabled(featureFlag, null, false);
                            else
                                featureFlagService.SetEnabled(featureFlag, channelFlags.Contains(featureFlag.FlagName), false);
                    }
                    break;
                }
            }
        }
        buttonRestart.Visible = true;
        RefreshData(listViewFeatureFlags.SelectedIndices.Count > 0 ? listViewFeatureFlags.SelectedIndices[0] : 0);
    }

    private void comboBoxReset_SelectedValueChanged(object sender, EventArgs e)
    {
        // Local is only enabled when the build's subscription channel is itself named Local, since
        // applying Local otherwise does nothing.
        buttonApply.Enabled = comboBoxReset.SelectedItem?.ToString() != LocalChannel || RunningSubscriptionChannel(LocalChannel);
    }

    private void checkBoxDifferences_CheckedChanged(object sender, EventArgs e) => 
        RefreshData(0);

    private void comboBoxCompareChannel_SelectedValueChanged(object sender, EventArgs e) {
        SetCompareColumnText();
        RefreshData(listViewFeatureFlags.SelectedIndices.Count > 0 ? listViewFeatureFlags.SelectedIndices[0] : 0);
    }

    private void linkCopyToClipboard_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        Clipboard.SetText(string.Join(Environment.NewLine, currentFeatureFlags?.Select(ff => $"{ff.Flag}, {ff.Value}") ?? []), TextDataFormat.Text);
    }

    private void buttonLocalizationOverride_Click(object sender, EventArgs e)
    {
        var viewModel = new LocalizationTestOverrideEditorViewModel(localizationTestOverrideRegistry);
        var dialog = new LocalizationTestOverrideEditorDialog(viewModel);
        dialog.ShowCenteredDialog(Handle);
    }
}
