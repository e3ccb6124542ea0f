// ReSharper disable once CheckNamespace

namespace Zaldaren.ThreeSixty.App.View.Internal;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Design.ViewModel;

internal sealed partial class Popup : System.Windows.Controls.Primitives.Popup
{
    /// <summary>
    /// Subtracted only in the upward branch of UpdateOffsets, together with both grid margins and
    /// the rendered item height.
    /// </summary>
    private const double ArrowHeight = 8;
    /// <summary>
    /// Used when MenuPosition is not Below. For a 32-pixel target, margins of 1 and 1 and 100
    /// pixels of items, the offset is 10 - 8 - 2 - 100 = -100, which lifts the menu above the
    /// anchor.
    /// </summary>
    private const double BottomVerticalOffsetRatio = 5.0 / 16.0;
    /// <summary>
    /// Used for Below: a 32-pixel-tall target gives a vertical offset of 24.
    /// </summary>
    private const double TopVerticalOffsetRatio = 0.75;

    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
        nameof(ItemsSource),
        typeof(IEnumerable<IMenuItem>),
        typeof(Popup));

    public static readonly DependencyProperty MenuPositionProperty = DependencyProperty.Register(
        nameof(MenuPosition),
        typeof(MenuPosition),
        typeof(Popup),
        new PropertyMetadata(MenuPosition.Below));

    public Popup()
    {
        InitializeComponent();
        // Follows the system menu drop alignment: Right when that setting is true, Left otherwise.
        Placement = SystemParameters.MenuDropAlignment ? PlacementMode.Right : PlacementMode.Left;
    }

    public event EventHandler<RoutedEventArgs> MenuItemClick;

    public IEnumerable<IMenuItem> ItemsSource { get => (IEnumerable<IMenuItem>)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

    public MenuPosition MenuPosition { get => (MenuPosition)GetValue(MenuPositionProperty); set => SetValue(MenuPositionProperty, value); }

    /// <summary>
    /// Throws if PlacementTarget is not a FrameworkElement. It is read only from OnOpened, when the
    /// target's actual size is known.
    /// </summary>
    private Size PlacementTargetSize => new(((FrameworkElement)PlacementTarget).ActualWidth, ((FrameworkElement)PlacementTarget).ActualHeight);

    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        var wasOpen = IsOpen;
        // Every mouse button goes through the left-button handling. If that left a previously open
        // popup closed, the press is marked handled so nothing else processes it.
        OnPreviewMouseLeftButtonDown(e);
        if (wasOpen && !IsOpen)
        {
            e.Handled = true;
        }
    }

    protected override void OnOpened(EventArgs e)
    {
        // UpdateOffsets reads ItemsControl.ActualHeight, so it runs at open time rather than in
        // the constructor. Grid.Focus then moves keyboard focus into the popup content.
        UpdateOffsets();
        UpdateItemMargin();
        Grid.Focus();
        base.OnOpened(e);
    }

    private void UpdateOffsets()
    {
        // The horizontal offset is the target's width in both branches; only the vertical offset
        // depends on MenuPosition.
        HorizontalOffset = PlacementTargetSize.Width;
        if (MenuPosition != MenuPosition.Below)
        {
            VerticalOffset = (PlacementTargetSize.Height * BottomVerticalOffsetRatio) - ArrowHeight - MenuItemGrid.Margin.Top - MenuItemGrid.Margin.Bottom - ItemsControl.ActualHeight;
        }
        else
        {
            VerticalOffset = PlacementTargetSize.Height * TopVerticalOffsetRatio;
        }
    }

    private void UpdateItemMargin()
    {
        // These margins are reset on every open and override any values set in XAML.
        PopupMenuBorder.Margin = new Thickness(0, 0, 0, 0);
        ItemsControl.Margin = new Thickness(0, 1, 0, 1);
    }

    /// <summary>
    /// Subscribers to MenuItemClick run before the popup closes, and they get the original click
    /// args.
    /// </summary>
    private void MenuItem_OnClick(object sender, RoutedEventArgs e)
    {
        NotifyMenuItemClick(e);
        IsOpen = false;
    }

    private void NotifyMenuItemClick(RoutedEventArgs args) => OnMenuItemClick(args);

    private void OnMenuItemClick(RoutedEventArgs args) => MenuItemClick?.Invoke(this, args);

    /// <summary>
    /// Closes the popup without raising MenuItemClick.
    /// </summary>
    private void CloseExecuted(object sender, ExecutedRoutedEventArgs e) => IsOpen = false;
}
