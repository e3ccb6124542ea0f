/*
 * Builds the option menu for the slide transition currently held in TransitionContext, and
 * rebuilds it every time the popup is about to open. LoadOptions picks one Load*Options method
 * from the transition, and that method adds a menu of TransitionOptionMenuItem entries. Activating
 * an entry writes its FadeType or Direction through TransitionProperties into TransitionContext.
 * Each entry's update handler sets its check mark by comparing that stored value with its own.
 * After building, LoadItems walks the item tree and calls Refresh on every option entry. The
 * chosen values live in TransitionContext rather than in the popup, so they outlast each rebuild.
 */
using Zaldaren.Design.Transitions;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public class TransitionOptionsRibbonPopup : RibbonPopup
{
    /// <summary>
    /// Holds no values of its own: both properties forward to TransitionContext, so every instance
    /// of this popup reads and writes the same selection.
    /// </summary>
    private readonly TransitionProperties transitionProperties = new();

    /// <summary>
    /// Rebuilding here, after the base handler, means the menu always matches the transition
    /// selected at the moment of opening, not the one selected when the popup was created.
    /// </summary>
    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        LoadItems();
    }

    /// <summary>
    /// Together with RefreshItems this recurses through nested menus of any depth. The foreach
    /// casts every entry to TransitionOptionMenuItem, so any other item type in a menu reached here
    /// throws InvalidCastException.
    /// </summary>
    private void RefreshMenuItems(RibbonMenu menu)
    {
        foreach (TransitionOptionMenuItem item in menu.Items)
        {
            item.Refresh();
            RefreshItems(item.Items);
        }
    }

    /// <summary>
    /// Only RibbonMenu widgets are descended into; every other widget is skipped, so entries must
    /// sit inside a menu to be refreshed.
    /// </summary>
    private void RefreshItems(Zaldaren.Ribbon.WidgetCollection widgets)
    {
        foreach (Zaldaren.Ribbon.Items.WidgetBase widget in widgets)
        {
            if (widget is RibbonMenu menu)
            {
                RefreshMenuItems(menu);
            }
        }
    }

    /// <summary>
    /// The new menu is added to the popup at once, so each Load*Options call made without a menu
    /// adds exactly one menu to the popup.
    /// </summary>
    private RibbonMenu CreateMenu()
    {
        var menu = new RibbonMenu { DrawMargin = false };
        Items.Add(menu);
        return menu;
    }

    /// <summary>
    /// Handlers are optional, and a null one is simply not subscribed. Entries are appended, so the
    /// order of calls is the order shown on screen.
    /// </summary>
    private static void AddMenuItem(RibbonMenu menu, System.Drawing.Image image, string text,
        EventHandler? activateHandler = null, EventHandler? updateHandler = null)
    {
        var menuItem = new TransitionOptionMenuItem(image, text);

        if (activateHandler is not null)
            menuItem.Activate += activateHandler;

        if (updateHandler is not null)
            menuItem.Updating += updateHandler;

        menu.Items.Add(menuItem);
    }

    /// <summary>
    /// Items are cleared first so that repeated openings do not stack duplicate menus. The refresh
    /// must run after LoadOptions so the new entries receive their check state.
    /// </summary>
    public void LoadItems()
    {
        Items.Clear();
        LoadOptions();
        RefreshItems(Items);
    }

    private void LoadOptions()
    {
        // With no transition selected the popup is left with no items at all.
        if (TransitionContext.SlideTransition is null)
            return;

        // There is no default case, so a transition value not listed below falls through and
        // leaves the popup empty, just like the shape transitions.
        switch (TransitionContext.SlideTransition.Value)
        {
            // These transitions add no menu, so their popup opens with no items.
            case SlideTransition.Dissolve:
            case SlideTransition.ShapeCircle:
            case SlideTransition.ShapeDiamond:
            case SlideTransition.ShapePlus:
            case SlideTransition.ShapeIn:
            case SlideTransition.ShapeOut:
                // no options
                return;

            case SlideTransition.Fade:
                LoadFadeOptions();
                return;

            case SlideTransition.Cover:
                LoadCoverOptions();
                return;

            case SlideTransition.Uncover:
                LoadUncoverOptions();
                return;

            case SlideTransition.Push:
                LoadPushOptions();
                return;

            case SlideTransition.Split:
                LoadSplitOptions();
                return;

            case SlideTransition.RandomBars:
                LoadRandomBarsOptions();
                return;

            case SlideTransition.Zoom:
                LoadZoomOptions();
                return;

            case SlideTransition.Checkerboard:
                LoadCheckerboardOptions();
                return;

            case SlideTransition.Blinds:
                LoadBlindsOptions();
                return;

            case SlideTransition.Newsflash:
                LoadNewsflashOptions();
                return;
        }
    }

    /// <summary>
    /// The optional menu allows entries to be appended to an existing menu; every call in this
    /// class passes none, so each call creates its own menu.
    /// </summary>
    private void LoadFadeOptions(RibbonMenu? menu = null)
    {
        if (menu is null)
            menu = CreateMenu();

        AddFadeMenuItem(menu, Resources.Properties.Resources.TransitionFade,
            Properties.Resources.FadeOptionSmoothly, FadeType.Smoothly);
        AddFadeMenuItem(menu, Resources.Properties.Resources.TransitionFadeThroughBlack,
            Properties.Resources.FadeOptionThroughBlack, FadeType.ThroughBlack);
    }

    /// <summary>
    /// The lambdas capture type, so each entry activates and checks against its own value. For
    /// example, if ThroughBlack is stored, that entry is checked and Smoothly is not. A null stored
    /// value equals neither, so both are then unchecked.
    /// </summary>
    private void AddFadeMenuItem(RibbonMenu menu, System.Drawing.Image? image, string text, FadeType type)
    {
        AddMenuItem(menu, image, text, (s, e) =>
        {
            transitionProperties.FadeType = type;
        }, (s, e) =>
        {
            var item = s as Windows.Forms.Ribbon.RibbonMenuItem;
            item.Checked = transitionProperties.FadeType == type;
        });
    }

    /// <summary>
    /// Lists the four sides first, then the four corners. Each entry stores its own Direction value
    /// in the shared slot.
    /// </summary>
    private void LoadCoverOptions(RibbonMenu? menu = null)
    {
        if (menu is null)
            menu = CreateMenu();

        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionCover,
            Properties.Resources.DirectionFromRight, Direction.Right);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionCoverFromTop,
            Properties.Resources.DirectionFromTop, Direction.Top);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionCoverFromLeft,
            Properties.Resources.DirectionFromLeft, Direction.Left);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionCoverFromBottom,
            Properties.Resources.DirectionFromBottom, Direction.Bottom);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionCoverFromTopRight,
            Properties.Resources.DirectionFromTopRight, Direction.TopRight);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionCoverFromBottomRight,
            Properties.Resources.DirectionFromBottomRight, Direction.BottomRight);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionCoverFromTopLeft,
            Properties.Resources.DirectionFromTopLeft, Direction.TopLeft);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionCoverFromBottomLeft,
            Properties.Resources.DirectionFromBottomLeft, Direction.BottomLeft);
    }

    /// <summary>
    /// Every direction-based transition shares the single Direction slot. For example, a stored
    /// Direction.Left checks "from left" in the Push menu, but in the Zoom menu it matches neither
    /// In nor Out, so no Zoom entry is checked.
    /// </summary>
    private void AddDirectionMenuItem(RibbonMenu menu, System.Drawing.Image? image, string text, Direction type)
    {
        AddMenuItem(menu, image, text, (s, e) =>
        {
            transitionProperties.Direction = type;
        }, (s, e) =>
        {
            var item = s as Windows.Forms.Ribbon.RibbonMenuItem;
            item.Checked = transitionProperties.Direction == type;
        });
    }

    private void LoadUncoverOptions(RibbonMenu? menu = null)
    {
        if (menu is null)
            menu = CreateMenu();

        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionUncover,
            Properties.Resources.DirectionFromRight, Direction.Right);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionUncoverFromTop,
            Properties.Resources.DirectionFromTop, Direction.Top);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionUncoverFromLeft,
            Properties.Resources.DirectionFromLeft, Direction.Left);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionUncoverFromBottom,
            Properties.Resources.DirectionFromBottom, Direction.Bottom);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionUncoverFromTopRight,
            Properties.Resources.DirectionFromTopRight, Direction.TopRight);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionUncoverFromBottomRight,
            Properties.Resources.DirectionFromBottomRight, Direction.BottomRight);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionUncoverFromTopLeft,
            Properties.Resources.DirectionFromTopLeft, Direction.TopLeft);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionUncoverFromBottomLeft,
            Properties.Resources.DirectionFromBottomLeft, Direction.BottomLeft);
    }

    /// <summary>
    /// Push offers only the four sides, starting with Bottom, which is paired with the plain Push
    /// image.
    /// </summary>
    private void LoadPushOptions(RibbonMenu? menu = null)
    {
        if (menu is null)
            menu = CreateMenu();

        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionPush,
            Properties.Resources.DirectionFromBottom, Direction.Bottom);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionPushFromLeft,
            Properties.Resources.DirectionFromLeft, Direction.Left);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionPushFromRight,
            Properties.Resources.DirectionFromRight, Direction.Right);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionPushFromTop,
            Properties.Resources.DirectionFromTop, Direction.Top);
    }

    /// <summary>
    /// The split options use the In/Out variants of Direction rather than the sides, paired with
    /// matching images.
    /// </summary>
    private void LoadSplitOptions(RibbonMenu? menu = null)
    {
        if (menu is null)
            menu = CreateMenu();

        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionSplit,
            Properties.Resources.VerticalOut, Direction.VerticalOut);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionSplitHorizontalIn,
            Properties.Resources.HorizontalIn, Direction.HorizontalIn);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionSplitHorizontalOut,
            Properties.Resources.HorizontalOut, Direction.HorizontalOut);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionSplitVerticalIn,
            Properties.Resources.VerticalIn, Direction.VerticalIn);
    }

    private void LoadRandomBarsOptions(RibbonMenu? menu = null)
    {
        if (menu is null)
            menu = CreateMenu();

        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionRandomBars,
            Properties.Resources.AndVertical, Direction.Vertical);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionRandomBarsHorizontal,
            Properties.Resources.AndHorizontal, Direction.Horizontal);
    }

    private void LoadZoomOptions(RibbonMenu? menu = null)
    {
        if (menu is null)
            menu = CreateMenu();

        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionZoom,
            Properties.Resources.AndIn, Direction.In);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionZoomOut,
            Properties.Resources.AndOut, Direction.Out);
    }

    private void LoadCheckerboardOptions(RibbonMenu? menu = null)
    {
        if (menu is null)
            menu = CreateMenu();

        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionCheckerboard,
            Properties.Resources.DirectionFromLeft, Direction.Horizontal);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionCheckerboardFromTop,
            Properties.Resources.DirectionFromTop, Direction.Vertical);
    }

    private void LoadBlindsOptions(RibbonMenu? menu = null)
    {
        if (menu is null)
            menu = CreateMenu();

        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionBlinds,
            Properties.Resources.AndVertical, Direction.Vertical);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.TransitionBlindsHorizontal,
            Properties.Resources.AndHorizontal, Direction.Horizontal);
    }

    private void LoadNewsflashOptions(RibbonMenu? menu = null)
    {
        if (menu is null)
            menu = CreateMenu();

        // Newsflash stores rotation values, Clockwise and Counterclockwise, in the same Direction
        // slot as the side-based transitions.
        AddDirectionMenuItem(menu, Resources.Properties.Resources.AnimationClockwise,
            Properties.Resources.AndClockwise, Direction.Clockwise);
        AddDirectionMenuItem(menu, Resources.Properties.Resources.AnimationCounterClockwise,
            Properties.Resources.AndCounterclockwise, Direction.Counterclockwise);
    }
}

/// <summary>
/// A thin wrapper whose getters and setters read and write TransitionContext directly, without
/// caching.
/// </summary>
public class TransitionProperties
{
    /// <summary>
    /// Nullable: this returns whatever TransitionContext holds, including null when no fade type
    /// has been set.
    /// </summary>
    public Enums.FadeType? FadeType
    {
        get => TransitionContext.SlideTransitionFadeType;
        set => TransitionContext.SlideTransitionFadeType = value;
    }

    /// <summary>
    /// One slot serves every transition that has directions, so changing the transition does not
    /// clear the stored direction.
    /// </summary>
    public Direction? Direction
    {
        get => TransitionContext.SlideTransitionDirection;
        set => TransitionContext.SlideTransitionDirection = value;
    }
}
