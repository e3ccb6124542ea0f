/*
 * A drop-down that lets the user choose how video controls appear. It offers two choices, below or
 * none, unless the player type is "unified", in which case it offers dark, light or none. Each
 * button carries a VideoControlsSetting; picking one stores it in ControlsSetting and raises
 * VideoDropdownSelected, while assigning ControlsSetting from outside re-checks the matching
 * button. Changing PlayerType rebuilds the item list, and checking and notifying are skipped while
 * ProjectProvider.CurrentSlideBase is null.
 */
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;
using System.Drawing;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class VideoControlsComboBox : RibbonComboBox
{
    #region private members

    private static bool IsValidShape => ProjectProvider.CurrentSlideBase != null && (ProjectProvider.CurrentSlideBase != null || ProjectProvider.CurrentSlideBase.SelectedShapes.Count == 1);


    private static readonly Size ButtonMinimumSize = new(150, 13);
    private static readonly WidgetEdges ButtonWidgetEdges = new(2, 1, 2, 1);
    /// <summary>
    /// Backing field for ControlsSetting; it stays null until a setting is assigned, and while
    /// null, SetCheckedItem does nothing.
    /// </summary>
    private VideoControlsSetting dno;

    private string playerType;

    #endregion


    #region internal members

    internal VideoControlsSetting ControlsSetting
    {
        get => dno;
        // Any assignment, even of the same value, re-runs the matching, so the checked button
        // follows the stored setting.
        set
        {
            dno = value;
            UpdateSelection();
        }
    }                                                                                                                                          

    internal string PlayerType
    {
        get => playerType;
        set
        {
            // Only an actual change reloads the items, because LoadItems discards and recreates
            // every button.
            if (playerType == value)
            {
                return;
            }

            playerType = value;

            LoadItems();
        }
    }

    #endregion

    internal VideoControlsComboBox()
    {
        // playerType is still null here, so the first load gives the two-item list and its first
        // button is selected.
        DisplaySize = new Size(145, 22);
        LoadItems();
        SelectedItem = Items.OfType<WidgetBase>().FirstOrDefault();
    }


    #region events

    public event EventHandler<TypedEventArgs<VideoControlsSetting>> VideoDropdownSelected;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnVideoControlsChanged(TypedEventArgs<VideoControlsSetting> e)
    {
        VideoDropdownSelected?.Invoke(null, e);
    }

    private void NotifyVideoControlsSelected(VideoControlsSetting newControlsSetting)
    {
        ControlsSetting = newControlsSetting;
        // ControlsSetting is stored before the event is raised, so the checked button is updated
        // before handlers run.
        OnVideoControlsChanged(new(
                                                           newControlsSetting));
    }

    #endregion

    internal void UpdateSelection()
    {
        SetCheckedItem();
    }

    #region Buttons

    private static VideoControlsGalleryButton CreateButton(string text, VideoControlsSetting setting)
    {
        return new(text, setting)
                   {
                       MinimumSize = ButtonMinimumSize,
                       Padding = ButtonWidgetEdges
                   };
    }


    private void LoadItems()
    {
        Items.Clear();

        Items.AddRange(GetItems().Cast<WidgetBase>().ToArray());
        // Height grows by 17 per item plus 4; for example, 2 items give 38 and 3 items give 55.
        DropDownSize = new(155, Items.Count*17 + 4);
    }

    private IEnumerable<GalleryButton> GetItems()
    {
        // One "none" setting instance is shared by whichever list is returned; any player type
        // other than "unified", including null, gets the below/none list.
        var no = new VideoControlsSetting(false, null);
        if (playerType != "unified")
        {
            return new[]
                       {
                           CreateButton(
                                        Zaldaren.Design.Properties.Resources.RibbonVideoControlsBelowText,
                                        new(true, null)),
                           CreateButton(
                                        Zaldaren.Design.Properties.Resources.RibbonVideoControlsNoneText,
                                        no)
                       };
        }

        return new[]
                   {
                       CreateButton(
                                    Zaldaren.Design.Properties.Resources.RibbonControlsDarkText,
                                    new(true, "dark")),
                       CreateButton(
                                    Zaldaren.Design.Properties.Resources.RibbonControlsLightText,
                                    new(true, "light")),
                       CreateButton(
                                    Zaldaren.Design.Properties.Resources.RibbonVideoControlsShowNoneText,
                                    no)
                   };
    }

    private sealed class VideoControlsGalleryButton : GalleryButton
    {
        public VideoControlsSetting ControlsSetting { get; }

        public VideoControlsGalleryButton(string text,  VideoControlsSetting setting) : base(text)
        {
            ControlsSetting = setting;
        }
    }

    #endregion

    #region Gallery Selection Changes


    private void UncheckAll()
    {
        foreach (var b in Items.OfType<GalleryButton>())
        {
            b.Checked = false;
        }
    }

    private void SetCheckedItem()
    {
        // Without a slide or a stored setting, the current checks are left as they are.
        if (!IsValidShape || ControlsSetting == null)
        {
            return;
        }

        // Find matching ControlsSettings
        var controls = ControlsSetting.ShowControls;
        var theme    = ControlsSetting.ControlTheme;

        UncheckAll();

        // Matching has two steps: first on ShowControls, then on ControlTheme among those. For
        // (true, "light") in the two-item list, the below button passes the first step but not the
        // second, so the fallback picks it; in the unified list, the light button matches both.
        var filteredItems = Items.OfType<VideoControlsGalleryButton>()
                                 .Where(v => v.ControlsSetting.ShowControls == controls).ToList();

        List<VideoControlsGalleryButton>? results = filteredItems.Where(v => v.ControlsSetting.ControlTheme == theme).ToList();

        var item = (results.Any()
                        ? results
                        : filteredItems).FirstOrDefault();

        // When nothing matches, every button stays unchecked and SelectedItem becomes null.
        if (item != null)
        {
            item.Checked = true;
        }

        SelectedItem = item;
    }

    #endregion

    #region Overrides

    protected override Size MeasureCore(RenderingContext context)
    {
        // Reports a fixed 90 by 22 size, whatever the items or text.
        return new(90, 22);
    }

    protected override void OnSelectedItemChanged(EventArgs e)
    {
        base.OnSelectedItemChanged(e);

        if (!IsValidShape)
        {
            return;
        }

        // A selected item that is not a VideoControlsGalleryButton yields a null setting, which
        // clears ControlsSetting and makes SetCheckedItem return early.
        if (SelectedItem != null)
        {
            var newSetting = (SelectedItem as VideoControlsGalleryButton)
               ?.ControlsSetting;

            NotifyVideoControlsSelected(newSetting);
        }

        // Re-runs the matching so that only the button for the stored setting stays checked.
        SetCheckedItem();
    }

    #endregion
}

public sealed class VideoControlsSetting
{
    /// <summary>
    /// Below and none pass a null theme, while dark and light pass "dark" or "light";
    /// SetCheckedItem compares these two values, not the instances.
    /// </summary>
    internal VideoControlsSetting(bool showControls, string controlTheme)
    {
        ShowControls = showControls;
        ControlTheme = controlTheme;
    }

    internal bool ShowControls { get; }

    internal string ControlTheme { get; }
}
