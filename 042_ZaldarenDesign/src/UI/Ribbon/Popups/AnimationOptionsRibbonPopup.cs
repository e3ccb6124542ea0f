/*
 * Builds the option menus of a ribbon popup for one entrance or exit animation, and writes the
 * user's choices into an IAnimationProperties object chosen once in the constructor from the exit
 * flag. Each time the popup is about to open, LoadItems clears the popup and rebuilds it.
 * LoadOptions first adds the menus for the current ShapeAnimation, then LoadTextOptions may add a
 * sequence menu, and then every built item is refreshed. Every option item carries two handlers:
 * an Activate handler that stores one value in animationProperties, and an Updating handler that
 * ticks the item when the stored value equals that item's value.
 */
using System;
namespace Zaldaren.Design.UI.Ribbon.Popups;

using Zaldaren.Design.Animations;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Timeline;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using static Zaldaren.Design.UI.Ribbon.Popups.AnimationOptionsRibbonPopup;

/// <summary>
/// The popup holds no menu state of its own between openings; everything under Items is thrown away
/// and rebuilt from animationProperties on each open.
/// </summary>
public sealed class AnimationOptionsRibbonPopup : RibbonPopup
{
    /// <summary>
    /// With no argument the popup is for an entrance animation; passing true makes it edit exit
    /// animation properties instead.
    /// </summary>
    internal AnimationOptionsRibbonPopup(bool exit = false)
    {
        this.exit = exit;
        if (exit)
            animationProperties = new ExitAnimationProperties();
        else
            animationProperties = new EntranceAnimationProperties();
    }

    /// <summary>
    /// Picks exit wording and values throughout: the Exit/Enter headings, the To* against From*
    /// direction lists and the Float mapping.
    /// </summary>
    private readonly bool exit;

    /// <summary>
    /// Every menu item's handlers read and write this one object, so all items in the popup edit
    /// the same animation settings.
    /// </summary>
    private readonly IAnimationProperties animationProperties;

    /// <summary>
    /// Rebuilding here means the menus always match the animation type at the moment the popup
    /// opens, not when it was created.
    /// </summary>
    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        this.LoadItems();
    }

    /// <summary>
    /// Each entry of a RibbonMenu must be a PaddedMenuItem, because the foreach casts every entry;
    /// only AddMenuItem and AddDirectionSubMenu add entries here, and both add PaddedMenuItem.
    /// </summary>
    private void RefreshMenuItems(RibbonMenu menu)
    {
        foreach (PaddedMenuItem mi in menu.Items)
        {
            mi.Refresh();
            // Recurses into the item's own children, which is how the direction menu nested by
            // AddDirectionSubMenu gets refreshed too.
            RefreshItems(mi.Items);
        }
    }

    /// <summary>
    /// Headings in the collection are passed over; only RibbonMenu widgets lead into
    /// RefreshMenuItems, and the two methods call each other to walk any depth of nesting.
    /// </summary>
    private void RefreshItems(Zaldaren.Ribbon.WidgetCollection widgets)
    {
        foreach (var item in widgets)
            if (item is RibbonMenu menu)
                RefreshMenuItems(menu);
    }

    public void LoadItems()
    {
        //hack: lets reload these items.
        this.Items.Clear();
        // Shape-specific menus come first, so the sequence menu always ends up below them.
        LoadOptions();
        LoadTextOptions();
        // Refresh runs last, after every item exists, so each item's Updating handler can set its
        // tick and visibility before the popup is shown.
        RefreshItems(this.Items);
    }

    /// <summary>
    /// Adds the heading and then the menu to the same collection, so the heading sits directly
    /// above its menu; with no collection given, both go into the popup's own Items.
    /// </summary>
    private RibbonMenu CreateMenu(string heading, Zaldaren.Ribbon.WidgetCollection items = null)
    {
        items ??= this.Items;
        items.Add(new RibbonPopupHeading(heading));
        return CreateMenu(items);
    }

    /// <summary>
    /// Adds a menu with no heading; AddDirectionSubMenu uses this to put a menu inside a menu
    /// item's children.
    /// </summary>
    private RibbonMenu CreateMenu(Zaldaren.Ribbon.WidgetCollection items = null)
    {
        items ??= this.Items;
        var menu = new RibbonMenu
        {
            DrawMargin = false,
        };
        items.Add(menu);
        return menu;
    }

    /// <summary>
    /// Either handler may be null, and then no event is wired. Every caller in this class passes
    /// both.
    /// </summary>
    private static void AddMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, EventHandler activateHandler = null, EventHandler updateHandler = null)
    {
        var menuItem = new PaddedMenuItem(image, text, false);
        if (activateHandler is not null)
            menuItem.Activate += activateHandler;
        if (updateHandler is not null)
            menuItem.Updating += updateHandler;
        menu.Items.Add(menuItem);
    }

    /// <summary>
    /// Read by the Updating handler of the None item each time it refreshes, not once when the menu
    /// is built.
    /// </summary>
    private bool SupportsNoDirection
    {
        get
        {
            return animationProperties.SupportsNoDirection;
        }
    }

    /// <summary>
    /// The None item is always added, but its Updating handler hides it whenever the properties say
    /// no direction is not supported, and ticks it only when Direction is None.
    /// </summary>
    private void AddNoDirectionMenuItem(RibbonMenu menu)
    {
        AddMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationNone, Properties.Resources.AndNone,
            (s, e) =>
            {
                animationProperties.Direction = Direction.None;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Visible = SupportsNoDirection;
                (s as RibbonMenuItem).Checked = animationProperties.Direction == Direction.None;
            });
    }

    /// <summary>
    /// Activating the item stores its direction; refreshing ticks it only when the stored Direction
    /// equals that value, so at most one direction item is ticked.
    /// </summary>
    private void AddDirectionMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, Direction direction)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.Direction = direction;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.Direction == direction;
            });
    }

    /// <summary>
    /// With no menu given, a new headed menu titled Exit or Enter is made. AddDirectionSubMenu
    /// passes its own submenu instead, so the same nine items can appear either at the top level or
    /// in a cascade.
    /// </summary>
    private void LoadDirectionOptions(RibbonMenu menu = null)
    {
        menu = menu ?? CreateMenu(exit ? Properties.Resources.Exit : Properties.Resources.Enter);
        AddNoDirectionMenuItem(menu);

        // Exit lists eight To* directions and entrance lists eight From* directions, each after
        // the None item, going around the compass in a fixed order.
        if (this.exit)
        {
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationDown, Properties.Resources.AniDirectionToBottom, Direction.ToBottom);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationDownLeft, Properties.Resources.AniDirectionToBottomLeft, Direction.ToBottomLeft);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationLeft, Properties.Resources.AniDirectionToLeft, Direction.ToLeft);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationUpLeft, Properties.Resources.AniDirectionToTopLeft, Direction.ToTopLeft);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationUp, Properties.Resources.AniDirectionToTop, Direction.ToTop);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationUpRight, Properties.Resources.AniDirectionToTopRight, Direction.ToTopRight);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationRight, Properties.Resources.AniDirectionToRight, Direction.ToRight);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationDownRight, Properties.Resources.AniDirectionToBottomRight, Direction.ToBottomRight);
        }
        else
        {
            // Entrance items reuse the arrow images with reversed names: FromBottom gets
            // AnimationUp, FromLeft gets AnimationRight, and so on for all eight.
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationUp, Properties.Resources.AniDirectionFromBottom, Direction.FromBottom);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationUpRight, Properties.Resources.AniDirectionFromBottomLeft, Direction.FromBottomLeft);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationRight, Properties.Resources.AniDirectionFromLeft, Direction.FromLeft);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationDownRight, Properties.Resources.AniDirectionFromTopLeft, Direction.FromTopLeft);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationDown, Properties.Resources.AniDirectionFromTop, Direction.FromTop);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationDownLeft, Properties.Resources.AniDirectionFromTopRight, Direction.FromTopRight);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationLeft, Properties.Resources.AniDirectionFromRight, Direction.FromRight);
            AddDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationUpLeft, Properties.Resources.AniDirectionFromBottomRight, Direction.FromBottomRight);
        }
    }

    /// <summary>
    /// Checked by LoadTextOptions while the menus are built, so the sequence menu is present or
    /// absent for the whole time the popup is open.
    /// </summary>
    private bool SupportsSequence
    {
        get
        {
            return animationProperties.SupportsSequence;
        }
    }

    private void AddTextMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, AnimateByLevel level)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                // Besides storing the level, this redraws the stage if one exists, since a null
                // Stage skips the call.
                animationProperties.Level = level;
                Commands.BaseCommand.Stage?.Invalidate();
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.Level == level;
            });
    }

    /// <summary>
    /// Adds two choices: animate the text as one object (AnimateLevelNone) or by paragraph
    /// (AnimateTextByFirstLevel).
    /// </summary>
    private void LoadTextOptions()
    {
        if (this.SupportsSequence)
        {
            var menu = CreateMenu(Properties.Resources.Sequence);
            AddTextMenuItem(menu, Zaldaren.Resources.Properties.Resources.SequenceAllAtOnce, Properties.Resources.SequenceAsOneObject, AnimateByLevel.AnimateLevelNone);
            AddTextMenuItem(menu, Zaldaren.Resources.Properties.Resources.SequenceByParagraph, Properties.Resources.SequenceByParagraph, AnimateByLevel.AnimateTextByFirstLevel);
        }
    }

    private void LoadOptions()
    {
        // When ShapeAnimation is not a ShapeAnimation value, no shape menu is added and only the
        // sequence menu can appear.
        if (animationProperties.ShapeAnimation is ShapeAnimation animaton)
        {
            switch (animaton)
            {
                // These five animations share the plain direction menu with None plus eight
                // directions, and no other option menu.
                case ShapeAnimation.Fade:
                case ShapeAnimation.Fly:
                case ShapeAnimation.GrowAndTurn:
                case ShapeAnimation.Swivel:
                case ShapeAnimation.GrowShrink:
                    LoadDirectionOptions();
                    break;
                // Zoom offers only vanishing points, and Float only its two directions; neither
                // calls AddDirectionSubMenu. The remaining cases below all add their own menu and
                // then a cascaded direction menu.
                case ShapeAnimation.Zoom: LoadZoomOptions(); break;
                case ShapeAnimation.Spin:
                case ShapeAnimation.SpinAndGrow: LoadSpinOptions(); break;
                case ShapeAnimation.Float: LoadFloatOptions(); break;
                case ShapeAnimation.Split: LoadSplitOptions(); break;
                case ShapeAnimation.Wipe: LoadWipeOptions(); break;
                case ShapeAnimation.Shape: LoadShapeOptions(); break;
                case ShapeAnimation.Wheel: LoadWheelOptions(); break;
                // Any value not listed adds no menu.
                case ShapeAnimation.RandomBars: LoadRandomBarsOptions(); break;

            }
        }
    }

    /// <summary>
    /// Checks FloatDirection against the item's value, so the Up/Down mapping in LoadFloatOptions
    /// decides which label shows as ticked.
    /// </summary>
    private void AddFloatMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, FloatDirection direction)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.FloatDirection = direction;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.FloatDirection == direction;
            });
    }

    private void LoadFloatOptions()
    {
        var menu = CreateMenu(Properties.Resources.Direction);
        // For an entrance the item labelled Up stores FloatDirection.Descend and the item labelled
        // Down stores Up. For an exit each label stores its own value.
        AddFloatMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationUp, Properties.Resources.FloatDirectionUp, this.exit ? FloatDirection.Ascend : FloatDirection.Descend);
        AddFloatMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationDown, Properties.Resources.FloatDirectionDown, this.exit ? FloatDirection.Descend : FloatDirection.Ascend);
    }

    private void AddSplitDirectionMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, SplitDirection direction)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.SplitDirection = direction;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.SplitDirection == direction;
            });
    }

    /// <summary>
    /// Four split styles, then a cascaded Exit/Enter direction menu placed below them.
    /// </summary>
    private void LoadSplitOptions()
    {
        var menu = CreateMenu(Properties.Resources.Direction);
        AddSplitDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationHorizontalIn, Properties.Resources.AnimationHorizontalIn, SplitDirection.HorizontalIn);
        AddSplitDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationHorizontalOut, Properties.Resources.AnimationHorizontalOut, SplitDirection.HorizontalOut);
        AddSplitDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationVerticalIn, Properties.Resources.AnimationVerticalIn, SplitDirection.VerticalIn);
        AddSplitDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationVerticalOut, Properties.Resources.AnimationVerticalOut, SplitDirection.VerticalOut);
        AddDirectionSubMenu();
    }

    private void AddWipeDirectionMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, WipeDirection direction)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.WipeDirection = direction;

            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.WipeDirection == direction;
            });
    }

    /// <summary>
    /// Up stores Top and Down stores Bottom, but the item labelled Right stores WipeDirection.Left
    /// and the one labelled Left stores WipeDirection.Right.
    /// </summary>
    private void LoadWipeOptions()
    {
        var menu = CreateMenu(Properties.Resources.Direction);
        AddWipeDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationUp, Properties.Resources.AnimationUp, WipeDirection.Top);
        AddWipeDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationRight, Properties.Resources.AnimationRight, WipeDirection.Left);
        AddWipeDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationLeft, Properties.Resources.AnimationLeft, WipeDirection.Right);
        AddWipeDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationDown, Properties.Resources.AnimationDown, WipeDirection.Bottom);
        // Adds the cascaded direction menu after the wipe menu.
        AddDirectionSubMenu();
    }

    private void AddShapeDirectionMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, ShapeMaskDirection direction)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.ShapeMaskDirection = direction;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.ShapeMaskDirection == direction;
            });
    }

    private void AddShapeMaskMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, ShapeMask mask)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.ShapeMask = mask;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.ShapeMask == mask;
            });
    }

    /// <summary>
    /// Builds two headed menus: In/Out direction, then four mask shapes, followed by the cascaded
    /// direction menu.
    /// </summary>
    private void LoadShapeOptions()
    {
        var menu = CreateMenu(Properties.Resources.Direction);
        AddShapeDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationIn, Properties.Resources.AnimationIn, ShapeMaskDirection.In);
        AddShapeDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationOut, Properties.Resources.AnimationOut, ShapeMaskDirection.Out);

        menu = CreateMenu(Properties.Resources.Shapes);
        AddShapeMaskMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationCircle, Properties.Resources.AnimationCircle, ShapeMask.Circle);
        AddShapeMaskMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationBox, Properties.Resources.AnimationBox, ShapeMask.Box);
        AddShapeMaskMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationDiamond, Properties.Resources.AnimationDiamond, ShapeMask.Diamond);
        AddShapeMaskMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationPlus, Properties.Resources.AnimationPlus, ShapeMask.Plus);
        AddDirectionSubMenu();
    }

    /// <summary>
    /// Adds a headed menu with one item labelled Exit or Enter. The item's children hold a
    /// headerless menu, which LoadDirectionOptions fills with the None item and eight directions,
    /// so they open as a cascade from that single item.
    /// </summary>
    private void AddDirectionSubMenu()
    {
        var heading = this.exit ? Properties.Resources.Exit : Properties.Resources.Enter;
        var exitMenu = CreateMenu(heading);
        // The same AnimationEnterDirection image is used for both the exit and the entrance
        // labels.
        PaddedMenuItem mi = new PaddedMenuItem(Zaldaren.Resources.Properties.Resources.AnimationEnterDirection, heading, false);
        exitMenu.Items.Add(mi);

        // The nested menu goes into mi.Items rather than the popup's Items, which is why
        // RefreshMenuItems must recurse into item children.
        var submenu = CreateMenu(mi.Items);
        LoadDirectionOptions(submenu);
    }

    private void AddZoomMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, VanishingPoint vanishingPoint)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.VanishingPoint = vanishingPoint;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.VanishingPoint == vanishingPoint;
            });
    }

    /// <summary>
    /// Two vanishing points: the object's centre (VanishingPoint.Shape) and the slide centre
    /// (VanishingPoint.Slide).
    /// </summary>
    private void LoadZoomOptions()
    {
        var menu = CreateMenu(Properties.Resources.AniZoomVanishingPoint);
        AddZoomMenuItem(menu, Zaldaren.Resources.Properties.Resources.VanishingPointObjectCenter, Properties.Resources.VanishingPointObjectCenter, VanishingPoint.Shape);
        AddZoomMenuItem(menu, Zaldaren.Resources.Properties.Resources.VanishingPointSlideCenter, Properties.Resources.VanishingPointSlideCenter, VanishingPoint.Slide);
    }

    private void AddSpinDirectionMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, SpinDirection spinDirection)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.SpinDirection = spinDirection;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.SpinDirection == spinDirection;
            });
    }

    private void AddSpinAmountMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, SpinAmount spinAmount)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.SpinAmount = spinAmount;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.SpinAmount == spinAmount;
            });
    }

    /// <summary>
    /// Serves both Spin and SpinAndGrow. It adds a rotation-direction menu, a four-step amount menu
    /// (quarter, half, full, two turns) and the cascaded direction menu.
    /// </summary>
    private void LoadSpinOptions()
    {
        var menu = CreateMenu(Properties.Resources.Direction);
        AddSpinDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationClockwise, Properties.Resources.AnimationClockwise, SpinDirection.Clockwise);
        AddSpinDirectionMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationCounterClockwise, Properties.Resources.AnimationCounterClockwise, SpinDirection.CounterClockwise);

        menu = CreateMenu(Properties.Resources.AniSpinAmount);
        AddSpinAmountMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationQuarterSpin, Properties.Resources.AnimationQuarterSpin, SpinAmount.Quarter);
        AddSpinAmountMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationHalfSpin, Properties.Resources.AnimationHalfSpin, SpinAmount.Half);
        AddSpinAmountMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationFullSpin, Properties.Resources.AnimationFullSpin, SpinAmount.Full);
        AddSpinAmountMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationTwoSpins, Properties.Resources.AnimationTwoSpins, SpinAmount.Twice);
        AddDirectionSubMenu();
    }

    private void AddWheelSpokeMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, SpokeCount spokeCount)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.SpokeCount = spokeCount;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.SpokeCount == spokeCount;
            });
    }

    /// <summary>
    /// Five spoke counts, 1, 2, 3, 4 and 8, then the cascaded direction menu.
    /// </summary>
    private void LoadWheelOptions()
    {
        var menu = CreateMenu(Properties.Resources.AniSpokes);
        AddWheelSpokeMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationWheel1Spoke, Properties.Resources.AnimationWheel1Spoke, SpokeCount.One);
        AddWheelSpokeMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationWheel2Spokes, Properties.Resources.AnimationWheel2Spokes, SpokeCount.Two);
        AddWheelSpokeMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationWheel3Spokes, Properties.Resources.AnimationWheel3Spokes, SpokeCount.Three);
        AddWheelSpokeMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationWheel4Spokes, Properties.Resources.AnimationWheel4Spokes, SpokeCount.Four);
        AddWheelSpokeMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationWheel8Spokes, Properties.Resources.AnimationWheel8Spokes, SpokeCount.Eight);
        AddDirectionSubMenu();
    }

    private void AddRandomBarsMenuItem(RibbonMenu menu, System.Drawing.Image image, string text, RandomBarsDirection direction)
    {
        AddMenuItem(menu, image, text,
            (s, e) =>
            {
                animationProperties.RandomBarsDirection = direction;
            }, (s, e) =>
            {
                (s as RibbonMenuItem).Checked = animationProperties.RandomBarsDirection == direction;
            });
    }

    /// <summary>
    /// Horizontal or vertical bars, followed by the cascaded direction menu.
    /// </summary>
    private void LoadRandomBarsOptions()
    {
        var menu = CreateMenu(Properties.Resources.Direction);
        AddRandomBarsMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationHorizontal, Properties.Resources.AnimationHorizontal,
            RandomBarsDirection.Horizontal);
        AddRandomBarsMenuItem(menu, Zaldaren.Resources.Properties.Resources.AnimationVertical, Properties.Resources.AnimationVertical,
            RandomBarsDirection.Vertical);
        AddDirectionSubMenu();
    }
}
