/*
 * Code-behind for the Labs popup window that lists early access features. Show stores the anchor
 * point and status-bar height, makes the main form the owner, then sizes and positions the window
 * above the anchor. The same sizing runs again whenever a feature toggle changes. The window
 * closes when it loses activation or when the view model asks it to. Its view-model subscriptions
 * are removed on the first close only.
 */
using Zaldaren.Configuration;
using ElbeLia.StorylineLabs.ViewModel;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace ElbeLia.StorylineLabs.View;

public partial class StorylineLabsListView
{
    public const double ItemHeight = 63;
    public const double RestartTextHeight = 17;
    public const double RestartButtonHeight = 36;
    private const double BottomMargin = 7;
    private const double MaxItemsToShow = 4;
    /// <summary>
    /// Caps the row count used for height at four. For example, six features give 4 rows and two
    /// features give 2.
    /// </summary>
    private static int ItemsToShow => (int)Math.Min(Features.EarlyAccessFeatures.Count(), MaxItemsToShow);
    private readonly StorylineLabsListViewModel viewModel;
    private bool isClosing;
    private int right;
    private int bottom;
    private int statusBarHeight;

    public StorylineLabsListView(StorylineLabsListViewModel storylineLabsListViewModel)
    {
        InitializeComponent();
        viewModel = storylineLabsListViewModel;
        Loaded += (_, _) => Focus();
        Deactivated += Popup_OnClose;
        viewModel.RequestClose += Popup_OnClose;
        viewModel.ToggleChanged += FeatureToggle_ToggleChanged;
        DataContext = viewModel;
    }

    public void Show(int rightLocation, int bottomLocation, int height)
    {
        right = rightLocation;
        bottom = bottomLocation;
        statusBarHeight = height;
        var windowInteropHelper = new WindowInteropHelper(this)
        {
            Owner = Zaldaren.Windows.Forms.Forms.MainFormBase.Current.Handle,
        };
        ConfigurePopupSizeAndPosition();
        Show();
    }

    private void ConfigurePopupSizeAndPosition()
    {
        var restartFeaturesCount = 0;
        if (viewModel != null)
        {
            // Counts items whose toggle differs from their stored setting, because only those add
            // restart text and the restart button.
            restartFeaturesCount = viewModel.StorylineLabFeatures.Count(feature => feature.NeedsRestart);
        }
        double buttonHeightAndMarging = 0;
        double textHeights = 0;
        if (restartFeaturesCount > 0)
        {
            buttonHeightAndMarging = RestartButtonHeight + StorylineLabsRestartButton.Margin.Top + StorylineLabsRestartButton.Margin.Bottom;
            // One restart text line per pending item, also capped at four.
            textHeights = RestartTextHeight * Math.Min(MaxItemsToShow, restartFeaturesCount);
        }
        // Example: 3 features with 1 pending restart give 3×63 + border bottom padding + 36 +
        // button margins + 17.
        Height = ItemsToShow * ItemHeight + StorylineLabsMainBorder.Padding.Bottom + buttonHeightAndMarging + textHeights;

        // French UI gets a fixed width of 520. Other cultures keep their current width.
        if (Zaldaren.Configuration.Instances.CultureSetting.Culture.TwoLetterISOLanguageName == "fr")
        {
            Width = 520;
        }

        // Right-aligns the popup with the anchor and puts its bottom edge 7 units above the
        // anchor's top.
        Left = right - Width;
        Top = bottom - Height - BottomMargin;

        var formBounds = Zaldaren.Windows.Forms.Forms.MainFormBase.Current.Bounds;
        // If the popup would cross either side of the main form, it is aligned to the form's right
        // edge instead.
        if (Left < formBounds.Left || Left + Width > formBounds.Right)
        {
            Left = formBounds.Right - Width;
        }
        if (Top < formBounds.Top || Top + Height > formBounds.Bottom)
        {
            // If it would leave the form vertically, it is placed above the form's bottom,
            // clearing the status bar height and the margin.
            Top = formBounds.Bottom - Height - statusBarHeight - BottomMargin;
        }
        // Makes the scroll viewer re-measure and lay out at the new window height.
        StorylineLabsScrollViewer.InvalidateMeasure();
        StorylineLabsScrollViewer.UpdateLayout();
    }

    private void FeatureToggle_ToggleChanged(object sender, EventArgs e) => ConfigurePopupSizeAndPosition();

    /// <summary>
    /// Reached from both Deactivated and the view model's RequestClose, so it can be called more
    /// than once.
    /// </summary>
    private void Popup_OnClose(object sender, EventArgs e)
    {
        if (isClosing)
        {
            //ensure dialog can only close once
            return;
        }
        isClosing = true;

        if (viewModel != null)
        {
            // Detaching stops this closed window from receiving further view-model events.
            viewModel.RequestClose -= Popup_OnClose;
            viewModel.ToggleChanged -= FeatureToggle_ToggleChanged;
        }
        Close();
    }
}
