/*
 * Fills a ribbon popup with motion path options for the current animation and keeps its check
 * marks in step with AnimationContext. Each time the popup opens, a pending duration edit is
 * committed first. The item list is then rebuilt only if the motion path type differs from the
 * last one built, or if the list is empty. Most items write one value to AnimationContext on
 * Activate and set Checked from it on Updating; a refresh pass runs after loading. The freeform,
 * scribble and curve items start a stage drawing operation whose callback, AddShape, copies the
 * drawn points into matching custom motion paths within one undo group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms.Ribbon;
using MenuItem = Zaldaren.Ribbon.Items.Menuing.MenuItem;

namespace Zaldaren.Design.UI.Ribbon.Popups;
#nullable enable

public sealed class MotionPathOptionsRibbonPopup : RibbonPopup
{
    #region Fields

    /// <summary>
    /// Motion path type the current Items were built for; null until the first load.
    /// LoadItems(Type) compares against it to decide whether to clear and rebuild.
    /// </summary>
    private Type? currentMotionPathType;

    #endregion

    #region Methods

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);

        // If the animation duration has been changed commit those changes now otherwise we'll get strange undo/redo behaviour.
        var command = Command.GetCommand<RibbonShapeMotionPathDuration>();
        command.CommitIfNeeded();

        // Runs on every opening. Items are rebuilt only when the type changes, but the refresh
        // inside LoadItems always runs, so check marks reflect the context as it is now.
        LoadItems();
    }

    /// <summary>
    /// The foreach casts every item to PaddedMenuItem, which is the type AddMenuItem creates; any
    /// other item type in the menu makes that cast throw.
    /// </summary>
    private void RefreshMenuItems(RibbonMenu menu)
    {
        foreach (PaddedMenuItem menuItem in menu.Items)
        {
            menuItem.Refresh();
            // Recurses into submenus held by an item, such as the easing direction and speed menus
            // nested under the Easing entries, so their check marks refresh as well.
            RefreshItems(menuItem.Items);
        }
    }

    private void RefreshItems(WidgetCollection widgets)
    {
        // Only RibbonMenu widgets are followed, so the headings added by CreateMenu are skipped.
        foreach (WidgetBase item in widgets)
        {
            if (item is RibbonMenu menu)
                RefreshMenuItems(menu);
        }
    }

    public void LoadItems()
    {
        var motionPathType = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPathType;
        // With no motion path type in the context, nothing is loaded or refreshed and the previous
        // items stay as they are.
        if (motionPathType is not null)
        {
            LoadItems(motionPathType);

            RefreshItems(Items);
        }
    }

    #endregion

    #region MotionPath Options

    private static Image Rotate(Image image, RotateFlipType flipType)
    {
        // RotateFlip runs on a new Bitmap, so the source image is left unchanged and the caller
        // gets the copy. For example, the line Down entry shows the unrotated image while the
        // other three entries get rotated copies of the same source.
        image = new Bitmap(image);
        image.RotateFlip(flipType);

        return image;
    }

    /// <summary>
    /// The heading is added before the menu, so it sits above it. Sections appear in the order the
    /// Load methods call this.
    /// </summary>
    private RibbonMenu CreateMenu(string heading)
    {
        Items.Add(new RibbonPopupHeading(heading));

        var menu = new RibbonMenu { DrawMargin = false };
        Items.Add(menu);

        return menu;
    }

    /// <summary>
    /// Both handlers are optional; an item without an Activate handler acts only as a parent for a
    /// submenu, as the easing entries do. The item is returned so callers can add child widgets.
    /// </summary>
    private static RibbonMenuItem AddMenuItem(
        RibbonMenu menu,
        Image image,
        string text,
        EventHandler? activateHandler = null,
        EventHandler? updateHandler = null)
    {
        var item = new PaddedMenuItem(image, text);

        if (activateHandler is not null)
            item.Activate += activateHandler;

        if (updateHandler is not null)
            item.Updating += updateHandler;

        menu.Items.Add(item);

        return item;
    }

    /// <summary>
    /// Checks run in order (line, arc, turn, custom), and the first interface that matches picks
    /// the direction or redraw section. A type that matches none gets no type-specific section, and
    /// the popup starts with the origin options.
    /// </summary>
    private void LoadMotionPathOptions(Type motionPathType)
    {
        if (typeof(ILineMotionPath).IsAssignableFrom(motionPathType))
        {
            LoadLineMotionPathOptions();
        }
        else if (typeof(IArcMotionPath).IsAssignableFrom(motionPathType))
        {
            LoadArcMotionPathOptions();
        }
        else if (typeof(ITurnMotionPath).IsAssignableFrom(motionPathType))
        {
            LoadTurnMotionPathOptions();
        }
        else if (typeof(ICustomMotionPath).IsAssignableFrom(motionPathType) && Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPaths.Count > 0)
        {
            // Only the first custom motion path in the context decides which redraw item is shown,
            // even if the list holds paths of several custom types. A PathType outside the three
            // cases throws.
            if (Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPaths.First(motionPath => motionPath is ICustomMotionPath) is ICustomMotionPath customMotionPath)
            {
                switch (customMotionPath.PathType)
                {
                    case CustomMotionPathType.Freeform:
                        LoadFreeformMotionPathOptions();
                        break;

                    case CustomMotionPathType.Scribble:
                        LoadScribbleMotionPathOptions();
                        break;

                    case CustomMotionPathType.Curve:
                        LoadCurveMotionPathOptions();
                        break;

                    default:
                        throw new NotImplementedException();
                }
            }
        }
    }

    #region Line MotionPaths

    private void AddMotionPathDirectionMenuItem(
        RibbonMenu menu,
        Image image,
        string text,
        MotionPathDirection direction)
        => AddMenuItem(
            menu,
            image,
            text,
            (s, e) =>
            {
                // The direction is written to the shared context; after that, the duration command
                // is updated by name.
                Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPathDirection = direction;

                // Raise the update.
                Command.GetCommand(nameof(RibbonShapeMotionPathDuration)).Update();
            },
            (s, e) => ((s as RibbonMenuItem)!).Checked = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPathDirection == direction);

    #region Line MotionPath Options

    /// <summary>
    /// Offers four directions, all drawn from one stock image: Down uses it as is, and Left, Right
    /// and Up each use a rotated or flipped copy.
    /// </summary>
    private void LoadLineMotionPathOptions()
    {
        var menu = CreateMenu(Properties.Resources.Direction);

        AddMotionPathDirectionMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionPathEnter), Properties.Resources.MotionPathDirectionDown, MotionPathDirection.Down);
        AddMotionPathDirectionMenuItem(menu, Rotate(StockResources.GetSharedImage(StockImages.MotionPathEnter), RotateFlipType.Rotate90FlipNone), Properties.Resources.MotionPathDirectionLeft, MotionPathDirection.Left);
        AddMotionPathDirectionMenuItem(menu, Rotate(StockResources.GetSharedImage(StockImages.MotionPathEnter), RotateFlipType.Rotate90FlipX), Properties.Resources.MotionPathDirectionRight, MotionPathDirection.Right);
        AddMotionPathDirectionMenuItem(menu, Rotate(StockResources.GetSharedImage(StockImages.MotionPathEnter), RotateFlipType.RotateNoneFlipY), Properties.Resources.MotionPathDirectionUp, MotionPathDirection.Up);
    }

    #endregion

    #region Arc MotionPath Options

    /// <summary>
    /// All four arc images are transformed copies of the same stock image, including the Down
    /// entry, which is flipped horizontally.
    /// </summary>
    private void LoadArcMotionPathOptions()
    {
        var menu = CreateMenu(Properties.Resources.Direction);

        AddMotionPathDirectionMenuItem(menu, Rotate(StockResources.GetSharedImage(StockImages.MotionPathArcDown), RotateFlipType.RotateNoneFlipX), Properties.Resources.MotionPathDirectionDown, MotionPathDirection.Down);
        AddMotionPathDirectionMenuItem(menu, Rotate(StockResources.GetSharedImage(StockImages.MotionPathArcDown), RotateFlipType.Rotate90FlipY), Properties.Resources.MotionPathDirectionLeft, MotionPathDirection.Left);
        AddMotionPathDirectionMenuItem(menu, Rotate(StockResources.GetSharedImage(StockImages.MotionPathArcDown), RotateFlipType.Rotate270FlipNone), Properties.Resources.MotionPathDirectionRight, MotionPathDirection.Right);
        AddMotionPathDirectionMenuItem(menu, Rotate(StockResources.GetSharedImage(StockImages.MotionPathArcDown), RotateFlipType.Rotate180FlipNone), Properties.Resources.MotionPathDirectionUp, MotionPathDirection.Up);
    }

    #endregion

    #region Turn MotionPath Options

    /// <summary>
    /// Turn paths offer Down, DownRight, Up and UpRight rather than Left and Right. The image for
    /// Down is used as is and the other three are transformed copies.
    /// </summary>
    private void LoadTurnMotionPathOptions()
    {
        var menu = CreateMenu(Properties.Resources.Direction);

        AddMotionPathDirectionMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionPathDown), Properties.Resources.MotionPathDirectionDown, MotionPathDirection.Down);
        AddMotionPathDirectionMenuItem(menu, Rotate(StockResources.GetSharedImage(StockImages.MotionPathDown), RotateFlipType.Rotate90FlipX), Properties.Resources.MotionPathDirectionDownRight, MotionPathDirection.DownRight);
        AddMotionPathDirectionMenuItem(menu, Rotate(StockResources.GetSharedImage(StockImages.MotionPathDown), RotateFlipType.RotateNoneFlipY), Properties.Resources.MotionPathDirectionUp, MotionPathDirection.Up);
        AddMotionPathDirectionMenuItem(menu, Rotate(StockResources.GetSharedImage(StockImages.MotionPathDown), RotateFlipType.Rotate270FlipNone), Properties.Resources.MotionPathDirectionUpRight, MotionPathDirection.UpRight);
    }

    #endregion

    #region Freeform MotionPath Options

    private void LoadFreeformMotionPathOptions()
    {
        // The motion paths and selected shapes are read from the contexts when the item is
        // clicked, not when the menu is built. The Updating handler keeps the item unchecked
        // because it starts an action rather than showing a setting.
        var menu = CreateMenu(Properties.Resources.FreeformMotionPathCustom);

        AddMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionPathCustom), Properties.Resources.AndChangeFreeform,
            (s, e) => BaseCommand.Stage.StartAdd(StageDrawStyle.Freeform, AddShape, null, false,
                new MotionPathState(CustomMotionPathType.Freeform, Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPaths, FormatterContext.Shapes)),
            (s, e) => ((s as RibbonMenuItem)!).Checked = false);
    }

    #endregion

    #region Scribble MotionPath Options

    /// <summary>
    /// Same as the freeform item, except the stage draws in Scribble style and AddShape updates
    /// only scribble paths.
    /// </summary>
    private void LoadScribbleMotionPathOptions()
    {
        var menu = CreateMenu(Properties.Resources.FreeformMotionPathCustom);

        AddMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionPathCustomScribble), Properties.Resources.AndChangeScribble,
            (s, e) => BaseCommand.Stage.StartAdd(StageDrawStyle.Scribble, AddShape, null, false,
                new MotionPathState(CustomMotionPathType.Scribble, Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPaths, FormatterContext.Shapes)),
            (s, e) => ((s as RibbonMenuItem)!).Checked = false);
    }

    #endregion

    #region Curve MotionPath Options

    private void LoadCurveMotionPathOptions()
    {
        // Draws with the Segments style for curve paths and reuses the scribble image. AddShape
        // updates only paths whose PathType is Curve.
        var menu = CreateMenu(Properties.Resources.FreeformMotionPathCustom);

        AddMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionPathCustomScribble), Properties.Resources.AndChangeCurve,
            (s, e) => BaseCommand.Stage.StartAdd(StageDrawStyle.Segments, AddShape, null, false,
                new MotionPathState(CustomMotionPathType.Curve, Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPaths, FormatterContext.Shapes)),
            (s, e) => ((s as RibbonMenuItem)!).Checked = false);
    }

    #endregion

    #endregion

    /// <summary>
    /// Shared callback for the freeform, scribble and curve stage operations. Only the
    /// custom motion paths of the type that was drawn receive the new points.
    /// </summary>
    private void AddShape(object sender, StageOperationEventArgs e)
    {
        // Without a current slide the drawn points are dropped and no undo group is opened.
        if (ProjectProvider.CurrentSlideBase is not null)
        {
            // Disposing the grouping closes it, so edits to several motion paths undo as one step
            // under the custom animation name.
            using (var transaction = ProjectFile.Current.UndoManager.BeginUndoGrouping(Properties.Resources.CustomAnimationTransactionName, null))
            {
                // Callback data of any other type leaves the group empty.
                if (e.CallBackData is MotionPathState state)
                {
                    // The selection is cleared first, so afterwards only the edited paths are
                    // selected by the Select calls below.
                    ProjectProvider.CurrentSlideBase.Shapes.Layers.ClearSelection(ShapeSelectionReason.Added);

                    // Collection could contain multiple animations so match to right type.
                    foreach (var motionPath in state.MotionPaths)
                    {
                        if (motionPath is ICustomMotionPath customMotionPath && customMotionPath.PathType == state.CustomPathType)
                        {
                            // The path is registered with the transaction before it is changed, so
                            // the undo manager has its state from before the edit.
                            transaction.Add(customMotionPath);
                            // CenterPath is true only if the path's shape was among the shapes
                            // selected when the redraw item was clicked.
                            customMotionPath.CenterPath = state.SelectedShapes.Contains(customMotionPath.Shape);
                            // Each matching path gets its own copy of the points, so two scribble
                            // paths edited together do not share one array.
                            customMotionPath.PathPoints = (PointF[])e.Points.Clone();
                            customMotionPath.Select(ShapeSelectionReason.Edited);
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Origin options

    /// <summary>
    /// Passing true makes the Locked entry and false makes the Unlocked entry. Exactly one of the
    /// two shows as checked, the one equal to the context value.
    /// </summary>
    private void AddOriginMenuItem(RibbonMenu menu, Image image, string text, bool originLocked)
        => AddMenuItem(
            menu,
            image,
            text,
            (s, e) => Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPathOriginLocked = originLocked,
            (s, e) => ((s as RibbonMenuItem)!).Checked = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPathOriginLocked == originLocked);

    #region Load Options

    private void LoadOriginOptions()
    {
        var menu = CreateMenu(Properties.Resources.AnimationOrigin);

        AddOriginMenuItem(menu, StockResources.GetSharedImage(StockImages.OriginLocked), Properties.Resources.OriginLocked, true);
        AddOriginMenuItem(menu, StockResources.GetSharedImage(StockImages.OriginUnlocked), Properties.Resources.OriginUnlocked, false);
    }

    #endregion

    #endregion

    #region Easing options

    #region Load Options

    /// <summary>
    /// The two entries added here have no handlers of their own; their choices live in the submenus
    /// attached below them.
    /// </summary>
    private void LoadEasingOptions()
    {
        var menu = CreateMenu(Properties.Resources.AnimationEasing);

        // Create a a menu item to hold and preview the Easing Direction and add the widget.
        var easingDirection = AddMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingAcceleration), Properties.Resources.AnimationEasingDirection);
        // The direction menu is attached as a child of the entry rather than added to Items, so it
        // gets no heading of its own.
        easingDirection.Items.Add(LoadEasingDirectionOptions());

        // Create a a menu item to hold and preview the Easing Speed/Type and add the widget.
        var easingSpeed = AddMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingSpeed), Properties.Resources.AnimationEasingSpeed);
        easingSpeed.Items.Add(LoadEasingSpeedOptions());
    }

    #region Easing DirectionIn/In/Out/InOut Options

    private void AddEasingDirectionMenuItem(
        RibbonMenu menu,
        Image image,
        string text,
        EasingDirection easingDirection)
        => AddMenuItem(
            menu,
            image,
            text,
            (s, e) => Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPathEasingDirection = easingDirection,
            (s, e) => ((s as RibbonMenuItem)!).Checked = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPathEasingDirection == easingDirection);

    private RibbonMenu LoadEasingDirectionOptions()
    {
        var menu = new RibbonMenu { DrawMargin = false };

        AddEasingDirectionMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingDirectionNone), Properties.Resources.EasingDirectionNone, EasingDirection.None);
        AddEasingDirectionMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingDirectionIn), Properties.Resources.EasingDirectionIn, EasingDirection.In);
        AddEasingDirectionMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingDirectionOut), Properties.Resources.EasingDirectionOut, EasingDirection.Out);
        AddEasingDirectionMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingDirectionInOut), Properties.Resources.EasingDirectionInOut, EasingDirection.InOut);

        return menu;
    }

    #endregion

    #region Easing Type Slow/Medium/Fast/VeryFast/Bounce Options

    private void AddEasingTypeMenuItem(
        RibbonMenu menu,
        Image image,
        string text,
        EasingType easingType)
        => AddMenuItem(
            menu,
            image,
            text,
            (s, e) => Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPathEasingType = easingType,
            (s, e) => ((s as RibbonMenuItem)!).Checked = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionPathEasingType == easingType);

    /// <summary>
    /// Each label maps to an EasingType value and Checked compares against that value: Slow is
    /// Sine, Fast is Quadratic, VeryFast is Quartic and Bounce is Bounce.
    /// </summary>
    private RibbonMenu LoadEasingSpeedOptions()
    {
        var menu = new RibbonMenu { DrawMargin = false };

        AddEasingTypeMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingSpeedSlow), Properties.Resources.EasingTypeSlow, EasingType.Sine);
        // The labels do not match the enum names. Medium maps to Linear.
        AddEasingTypeMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingSpeedMedium), Properties.Resources.EasingTypeMedium, EasingType.Linear);
        AddEasingTypeMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingSpeedFast), Properties.Resources.EasingTypeFast, EasingType.Quadratic);
        AddEasingTypeMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingSpeedFaster), Properties.Resources.EasingTypeVeryFast, EasingType.Quartic);
        AddEasingTypeMenuItem(menu, StockResources.GetSharedImage(StockImages.MotionEasingSpeedElastic), Properties.Resources.EasingTypeBounce, EasingType.Bounce);

        return menu;
    }

    #endregion

    #endregion

    #endregion

    #region Path options

    #region Load Options

    /// <summary>
    /// Each of the three entries toggles a nullable flag: null stays null when clicked, and
    /// otherwise the value is inverted. The entry shows checked only when the value is true, so
    /// null and false both appear unchecked.
    /// </summary>
    private void LoadPathOptions()
    {
        var menu = CreateMenu(Properties.Resources.AnimationPath);

        AddMenuItem(
            menu,
            StockResources.GetSharedImage(StockImages.ReverseDirectionPathDirection),
            Properties.Resources.ReversePathDirection,
            (s, e) => Zaldaren.Design.UI.Ribbon.AnimationContext.MotionReversePath = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionReversePath == null ? null : !Zaldaren.Design.UI.Ribbon.AnimationContext.MotionReversePath.Value,
            (s, e) => ((s as RibbonMenuItem)!).Checked = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionReversePath.GetValueOrDefault());

        // Unlike the other items, the image for this entry comes from
        // Zaldaren.Resources.Properties.Resources rather than StockResources.
        AddMenuItem(
            menu,
            Zaldaren.Resources.Properties.Resources.RelativeStartPoint,
            Properties.Resources.RelativeStartPoint,
            (s, e) => Zaldaren.Design.UI.Ribbon.AnimationContext.MotionRelativeStartPoint = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionRelativeStartPoint == null ? null : !Zaldaren.Design.UI.Ribbon.AnimationContext.MotionRelativeStartPoint.Value,
            (s, e) => ((s as RibbonMenuItem)!).Checked = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionRelativeStartPoint.GetValueOrDefault());

        AddMenuItem(
            menu,
            StockResources.GetSharedImage(StockImages.OrientShapeToPath),
            Properties.Resources.OrientShapeToPath,
            (s, e) => Zaldaren.Design.UI.Ribbon.AnimationContext.MotionOrientShapeToPath = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionOrientShapeToPath == null ? null : !Zaldaren.Design.UI.Ribbon.AnimationContext.MotionOrientShapeToPath.Value,
            (s, e) => ((s as RibbonMenuItem)!).Checked = Zaldaren.Design.UI.Ribbon.AnimationContext.MotionOrientShapeToPath.GetValueOrDefault());
    }

    #endregion

    #endregion

    #region Private Methods

    /// <summary>
    /// Opening twice for the same type reuses the built items. Switching, for example, from a line
    /// type to an arc type clears Items, so the block below rebuilds them.
    /// </summary>
    private void LoadItems(Type motionPathType)
    {
        // Are we loading animation for a new shape type?
        if (motionPathType != currentMotionPathType)
        {
            Items.Clear();
            currentMotionPathType = motionPathType;
        }

        if (Items.Count == 0)
        {
            // The type is non-null here, because the block above makes currentMotionPathType equal
            // to the non-null argument. Sections are added in this order: type-specific, origin,
            // easing, path.
            LoadMotionPathOptions(currentMotionPathType!);
            LoadOriginOptions();
            LoadEasingOptions();
            LoadPathOptions();
        }
    }

    #endregion

    /// <summary>
    /// Captured when a redraw item is clicked and passed to the stage as callback data; AddShape
    /// reads it back to find which path type to update, which paths to search and which shapes were
    /// selected.
    /// </summary>
    private sealed class MotionPathState(
        CustomMotionPathType customPathType,
        IReadOnlyList<IMotionPath> motionPaths,
        IReadOnlyList<IShape> selectedShapes)
    {
        public CustomMotionPathType CustomPathType { get; } = customPathType;
        public IReadOnlyList<IMotionPath> MotionPaths { get; } = motionPaths;
        public IReadOnlyList<IShape> SelectedShapes { get; } = selectedShapes;
    }
}
