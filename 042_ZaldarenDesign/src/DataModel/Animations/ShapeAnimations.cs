/*
 * Holds one shape's entrance, exit and emphasis animations. Entrance and exit can each be a local
 * override or fall back to the slide-level defaults reached through the shape. Setters move an
 * animation's model node into the XML-backed ShapeAnimationsModel, and OnModelChanged rebuilds or
 * refreshes the cached objects from that model, so the two stay in step. Per-feature setters first
 * clone the default into a local override, which leaves the slide default unedited. Static and
 * instance runtime helpers push the effective animations onto player stage objects, and the
 * serialization, legacy-upgrade and history members save and restore the local state.
 */
using Zaldaren.Animations;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Animations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Model;
using Zaldaren.Collections;

namespace Zaldaren.Design.DataModel.Animations
{
    [Serializable]
    internal sealed class ShapeAnimations : ModelItem<ShapeAnimationsModel>, IShapeAnimations, IHistoryData, ISerializable, IAssignData, IXElementCreator
    {
        #region private fields
        /// <summary>
        /// Upgraded legacy data waits here until a shape is known, because
        /// FixUpgradedAnimationDataForShape needs the shape. It is cleared once applied and is
        /// excluded from serialization.
        /// </summary>
        [NonSerialized]
        private ShapeAnimationLegacyUpgradedProperties upgradedAnimationProperties;
        /// <summary>
        /// Owning shape. The constructor assigns this field directly, so the owner-change handlers
        /// are hooked only when the Shape property is set later.
        /// </summary>
        private IShape shape;
        /// <summary>
        /// Local entrance override. Null means the Entrance getter falls back to DefaultAnimations.
        /// </summary>
        private IShapeAnimation entranceAnimation;
        /// <summary>
        /// Local exit override. Null means the Exit getter falls back to DefaultAnimations.
        /// </summary>
        private IShapeAnimation exitAnimation;
        /// <summary>
        /// Created lazily by the EmphasisAnimations getter, so it stays null until first read or
        /// until deserialization fills it.
        /// </summary>
        private EmphasisAnimations emphasisAnimations;
        /// <summary>
        /// Tri-state cache for HasMotionPaths. Null means the value must be recomputed, and each
        /// owner or shape-collection change resets it to null.
        /// </summary>
        private bool? hasMotionPaths;

        #endregion
        /// <summary>
        /// Reports the change for this one shape as a single-item read-only list, then marks the
        /// shape dirty. The project call is skipped when there is no shape or project.
        /// </summary>
        private void NotifyShapeAnimationChanged()
        {
            Project?.NotifyShapeAnimationChanged(new List<IShape> { Shape }.AsReadOnly());
            MakeDirty();
        }

        /// <summary>
        /// Null when no shape is attached.
        /// </summary>
        public IProject Project
        {
            get { return Shape?.Project; }
        }
        
        /// <summary>
        /// Gets the shape these setting apply to.
        /// </summary>
        public IShape Shape
        {
            get { return shape; }
            // Moves the owner-change subscriptions from the old shape to the new one, so that one
            // ShapeAnimations never listens to two shapes. Attaching a shape also applies any
            // legacy data that was deserialized before a shape existed.
            set
            {
                if (shape != null)
                {
                    shape.OwnerChanging -= ShapeOwnerChanging;
                    shape.OwnerChanged -= ShapeOwnerChanged;
                }
                shape = value;
                if (shape != null)
                {
                    shape.OwnerChanged += ShapeOwnerChanged;
                    shape.OwnerChanging += ShapeOwnerChanging;
                    FixUpgradedAnimationDataForShape();
                }
            }
        }

        /// <summary>
        /// Runs before the shape moves. It unhooks from the old slide's shape collection while that
        /// slide is still reachable through sender.
        /// </summary>
        private void ShapeOwnerChanging(object sender, OwnerChangeEventArgs e)
        {
            var slide = (sender as IShape)?.Slide;
            if (slide != null)
            {
                slide.Shapes.Changed -= ShapesChanged;
            }
            hasMotionPaths = null;
        }

        /// <summary>
        /// Runs after the move and hooks the new slide's shape collection, so motion paths added or
        /// removed there reset the cache.
        /// </summary>
        private void ShapeOwnerChanged(object sender, OwnerChangeEventArgs e)
        {
            var slide = (sender as IShape)?.Slide;
            if (slide != null)
            {
                slide.Shapes.Changed += ShapesChanged;
            }
            hasMotionPaths = null;
        }

        private void ShapesChanged(object sender, CollectionChangeEventArgs<IShape> e)
        {
            // flush cache
            hasMotionPaths = null;
        }

        /// <summary>
        /// Gets the animations settings at the slide level, all the animation settings come from here when
        /// the corresponding animation type has not been overridden at the shape level.
        /// </summary>
        public IShapeAnimations DefaultAnimations
        {
            // Null when there is no shape. In that case the Entrance and Exit getters return null
            // whenever no local override exists.
            get { return Shape?.DefaultAnimations; }
        }

        /// <summary>
        /// Copies a painter state onto this shape. Entrance and exit are cloned, so a null source
        /// stays null and this shape then follows the defaults again. Motion paths and emphasis
        /// animations are replaced wholesale rather than merged.
        /// </summary>
        public void SetAnimationState(PainterState animationState)
        {
            Entrance = animationState.Shape.Animations.Entrance == null ? null : ObjectCloner.Clone(animationState.Shape.Animations.Entrance);
            Exit = animationState.Shape.Animations.Exit == null ? null : ObjectCloner.Clone(animationState.Shape.Animations.Exit);

            // The list is a snapshot taken before any Delete call, so deleting paths does not
            // disturb the enumeration of the slide's shapes.
            Shape.Animations.MotionPaths
                .ToList()
                .ForEach(motionPath => motionPath.Delete());

            foreach (var otherMotionPath in animationState.Shape.Animations.MotionPaths)
            {
                // Each source motion path is copied onto this shape instead of being moved, so the
                // source keeps its own paths.
                otherMotionPath.CopyTo(Shape);
            }

            Shape.Animations.EmphasisAnimations.Clear();
            foreach (var shapeAnimationses in animationState.Shape.Animations.EmphasisAnimations)
            {
                // Each emphasis animation is cloned, so the two shapes never share an instance.
                Shape.Animations.EmphasisAnimations.Add(ObjectCloner.Clone(shapeAnimationses));
            }
        }

        /// <summary>
        /// Gets or sets entrance animation that applies to this shape.  returns Animations.Entrance if
        /// not overridden at the shape level.
        /// </summary>
        public IShapeAnimation Entrance
        {
            get
            {
                if (UseDefaultEntrance)
                {
                    return DefaultAnimations?.Entrance;
                }
                return entranceAnimation;
            }
            set
            {
                // A reference comparison. Assigning the same instance does nothing, and in
                // particular registers no undo entry and sends no notification.
                if (entranceAnimation != value)
                {
                    // The undo entry captures the previous local value. Undoing therefore restores
                    // null, and with it the default fallback, when no override existed before.
                    this.RegisterUndo(newValue => Entrance = newValue, entranceAnimation);
                    entranceAnimation = value;
                    // A fresh container replaces the old one, which drops the previous animation's
                    // node. Setting null leaves an empty container.
                    Model.Entrance = new ShapeEntranceAnimationModel();
                    if (entranceAnimation is IModelElementProvider provider)
                    {
                        // The node is detached from its current parent first, because it can
                        // belong to only one container. This covers an animation that was taken
                        // from another shape's model.
                        if (provider.Model.Parent != null)
                        {
                            provider.Model.Remove();
                        }
                        Model.Entrance.AppendChild(provider.Model);
                    }

                    NotifyShapeAnimationChanged();
                }
            }
        }

        private bool UseDefaultEntrance
        {
            // Checks only the local field. A shape with no local entrance uses the default, even
            // when that default is itself null.
            get { return entranceAnimation == null; }
        }

        /// <summary>
        /// Gets or sets exit animation that applies to this shape.  returns Animations.Exit if
        /// not overridden at the shape level.
        /// </summary>
        public IShapeAnimation Exit
        {
            get
            {
                if (UseDefaultExit)
                {
                    return DefaultAnimations?.Exit;
                }
                return exitAnimation;
            }
            set
            {
                // Behaves like the Entrance setter: undo holds the old local exit, the Exit
                // container is recreated, and the provider's node is moved into it.
                if (exitAnimation != value)
                {
                    this.RegisterUndo(newValue => Exit = newValue, exitAnimation);
                    exitAnimation = value;
                    Model.Exit = new ShapeExitAnimationModel();
                    if (exitAnimation is IModelElementProvider provider)
                    {
                        if (provider.Model.Parent != null)
                        {
                            provider.Model.Remove();
                        }
                        Model.Exit.AppendChild(provider.Model);
                    }
                    NotifyShapeAnimationChanged();
                }
            }
        }

        private bool UseDefaultExit
        {
            get { return exitAnimation == null; }
        }


        /// <summary>
        /// Gets the entrance animation for this shape.
        /// </summary>
        public ShapeAnimation EntranceShapeAnimation
        {
            // Reports None both when nothing is set locally and when the default is missing.
            get { return Entrance?.ShapeAnimation ?? ShapeAnimation.None; }
        }

        /// <summary>
        /// Gets the exit animation for this shape.
        /// </summary>
        public ShapeAnimation ExitShapeAnimation
        {
            get { return Exit?.ShapeAnimation ?? ShapeAnimation.None; }
        }

        /// <summary>
        /// Gets a list of emphasis aniamtions for this shape.
        /// </summary>
        public IEmphasisAnimationCollection EmphasisAnimations
        {
            // The collection wraps the model's emphasis node and keeps a back-reference to this
            // object. Later reads return the same instance.
            get { return emphasisAnimations ?? (emphasisAnimations = new EmphasisAnimations(Model.EmphasisisAnimations, this)); }
        }

        /// <summary>
        /// Turns the inherited default into a local copy before a per-feature setter edits it, so
        /// the slide-level default object is never changed. The copy goes through the Entrance
        /// setter, which registers its own undo entry and sends a notification.
        /// </summary>
        private void ApplyLocalEntranceIfUsingDefault()
        {
            if (UseDefaultEntrance)
            {
                // need to create a copy of default, the Entrance props set the local entrance
                var defaultEntrance = DefaultAnimations;
                if (defaultEntrance != null)
                {
                    Entrance = ObjectCloner.Clone(defaultEntrance.Entrance);
                }
            }
        }

        /// <summary>
        /// The exit counterpart of ApplyLocalEntranceIfUsingDefault. It does nothing when a local
        /// exit already exists or when there are no defaults.
        /// </summary>
        private void ApplyLocalExitIfUsingDefault()
        {
            if (UseDefaultExit)
            {
                // need to create a copy of default, the Exit props set the local Exit.
                var defaultExit = DefaultAnimations;
                if (defaultExit != null)
                {
                    Exit = ObjectCloner.Clone(defaultExit.Exit);
                }
            }
        }

        /// <summary>
        /// The entrance animation duration.
        /// </summary>
        public TimeSpan? EntranceDuration
        {
            get
            {
                // Reads the effective animation, so it reports the default's duration when no
                // local entrance exists.
                if (Entrance != null)
                {
                    return Entrance.Duration;
                }

                return null;
            }
            set
            {
                // Compares against the effective value. Example: the default entrance lasts 1s and
                // is set to 2s; the values differ, so the default is cloned into a local override
                // and only the clone becomes 2s. Assigning null stores TimeSpan's default value of
                // zero.
                if (EntranceDuration != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    Entrance.Duration = value.GetValueOrDefault();
                    NotifyShapeAnimationChanged();
                }
            }
        }

        /// <summary>
        /// The exit animation duration.
        /// </summary>
        public TimeSpan? ExitDuration
        {
            get
            {
                if (Exit != null)
                {
                    return Exit.Duration;
                }

                return null;
            }
            set
            {
                // The same flow as EntranceDuration: materialize a local exit if needed, set its
                // duration, then notify.
                if (ExitDuration != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    Exit.Duration = value.GetValueOrDefault();
                    NotifyShapeAnimationChanged();
                }
            }
        }

        /// <summary>
        /// The entrance animation level.
        /// </summary>
        public AnimateByLevel? EntranceLevel
        {
            get
            {
                if (Entrance != null)
                {
                    return Entrance.Level;
                }

                return null;
            }
            set
            {
                // Materializes a local entrance before changing the level. A null value stores the
                // enum's default.
                if (EntranceLevel != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    Entrance.Level = value.GetValueOrDefault();
                }
            }
        }

        /// <summary>
        /// The exit animation level.
        /// </summary>
        public AnimateByLevel? ExitLevel
        {
            get
            {
                if (Exit != null)
                {
                    return Exit.Level;
                }

                return null;
            }
            set
            {
                // The exit counterpart of the entrance level setter, including the materialization
                // of a local exit.
                if (ExitLevel != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    Exit.Level = value.GetValueOrDefault();
                }
            }
        }

        /// <summary>
        /// The entrance animation direction.
        /// </summary>
        public Direction? EntranceDirection
        {
            get
            {
                // Null when the effective entrance does not implement IShapeDirectionAnimation.
                // The per-feature getters below follow this same pattern for their own interfaces.
                if (Entrance is IShapeDirectionAnimation animation)
                {
                    return animation.Direction;
                }

                return null;
            }
            set
            {
                // A local copy is made even when the animation turns out to lack a direction. In
                // that case the type check below skips the write, but the override has already
                // been created.
                if (EntranceDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeDirectionAnimation animation)
                    {
                        animation.Direction = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation direction.
        /// </summary>
        public Direction? ExitDirection
        {
            get
            {
                if (Exit is IShapeDirectionAnimation animation)
                {
                    return animation.Direction;
                }

                return null;
            }
            set
            {
                // Mirrors EntranceDirection for the exit: compare the effective value, materialize
                // a local exit, then write only if the type supports direction.
                if (ExitDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is IShapeDirectionAnimation animation)
                    {
                        animation.Direction = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The entrance animation float direction.
        /// </summary>
        public FloatDirection? EntranceFloatAnimationFloatDirection
        {
            get
            {
                if (Entrance is IShapeFloatAnimation animation)
                {
                    return animation.FloatDirection;
                }

                return null;
            }
            set
            {
                // Setting a float direction on an entrance that is not a float animation creates
                // the local copy but changes no value.
                if (EntranceFloatAnimationFloatDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeFloatAnimation animation)
                    {
                        animation.FloatDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation float direction.
        /// </summary>
        public FloatDirection? ExitFloatAnimationFloatDirection
        {
            get
            {
                if (Exit is IShapeFloatAnimation animation)
                {
                    return animation.FloatDirection;
                }

                return null;
            }
            set
            {
                if (ExitFloatAnimationFloatDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is IShapeFloatAnimation animation)
                    {
                        animation.FloatDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The entrance animation split direction.
        /// </summary>
        public SplitDirection? EntranceSplitAnimationSplitDirection
        {
            get
            {
                if (Entrance is IShapeSplitAnimation animation)
                {
                    return animation.SplitDirection;
                }

                return null;
            }
            set
            {
                // A null value writes the enum's default split direction when the entrance
                // supports splitting.
                if (EntranceSplitAnimationSplitDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeSplitAnimation animation)
                    {
                        animation.SplitDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation split direction.
        /// </summary>
        public SplitDirection? ExitSplitAnimationSplitDirection
        {
            get
            {
                if (Exit is IShapeSplitAnimation animation)
                {
                    return animation.SplitDirection;
                }

                return null;
            }
            set
            {
                if (ExitSplitAnimationSplitDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is IShapeSplitAnimation animation)
                    {
                        animation.SplitDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The entrance animation wipe direction.
        /// </summary>
        public WipeDirection? EntranceWipeAnimationWipeDirection
        {
            get
            {
                if (Entrance is IShapeWipeAnimation animation)
                {
                    return animation.WipeDirection;
                }

                return null;
            }
            set
            {
                // As with the other per-feature setters, any change first makes the entrance a
                // local override and then writes through the wipe interface.
                if (EntranceWipeAnimationWipeDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeWipeAnimation animation)
                    {
                        animation.WipeDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation wipe direction.
        /// </summary>
        public WipeDirection? ExitWipeAnimationWipeDirection
        {
            get
            {
                if (Exit is IShapeWipeAnimation animation)
                {
                    return animation.WipeDirection;
                }

                return null;
            }
            set
            {
                if (ExitWipeAnimationWipeDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is IShapeWipeAnimation animation)
                    {
                        animation.WipeDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The entrance animation shape mask direction.
        /// </summary>
        public ShapeMaskDirection? EntranceShapeMaskAnimationShapeMaskDirection
        {
            get
            {
                if (Entrance is IShapeMaskAnimation animation)
                {
                    return animation.MaskDirection;
                }

                return null;
            }
            set
            {
                // Mask direction and mask shape, handled in the next property, are both read and
                // written through IShapeMaskAnimation.
                if (EntranceShapeMaskAnimationShapeMaskDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeMaskAnimation animation)
                    {
                        animation.MaskDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation shape mask direction.
        /// </summary>
        public ShapeMaskDirection? ExitShapeMaskAnimationShapeMaskDirection
        {
            get
            {
                if (Exit is IShapeMaskAnimation animation)
                {
                    return animation.MaskDirection;
                }

                return null;
            }
            set
            {
                if (ExitShapeMaskAnimationShapeMaskDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is IShapeMaskAnimation animation)
                    {
                        animation.MaskDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The entrance animation shape mask.
        /// </summary>
        public ShapeMask? EntranceShapeMaskAnimationShapeMask
        {
            get
            {
                if (Entrance is IShapeMaskAnimation animation)
                {
                    return animation.Mask;
                }

                return null;
            }
            set
            {
                if (EntranceShapeMaskAnimationShapeMask != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeMaskAnimation animation)
                    {
                        animation.Mask = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation shape mask.
        /// </summary>
        public ShapeMask? ExitShapeMaskAnimationShapeMask
        {
            get
            {
                if (Exit is IShapeMaskAnimation animation)
                {
                    return animation.Mask;
                }

                return null;
            }
            set
            {
                if (ExitShapeMaskAnimationShapeMask != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is IShapeMaskAnimation animation)
                    {
                        animation.Mask = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The entrance animation spoke count.
        /// </summary>
        public SpokeCount? EntranceWheelAnimationSpokeCount
        {
            get
            {
                if (Entrance is IShapeWheelAnimation animation)
                {
                    return animation.SpokeCount;
                }

                return null;
            }
            set
            {
                // The spoke count is written only when the effective entrance is a wheel
                // animation.
                if (EntranceWheelAnimationSpokeCount != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeWheelAnimation animation)
                    {
                        animation.SpokeCount = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation spoke count.
        /// </summary>
        public SpokeCount? ExitWheelAnimationSpokeCount
        {
            get
            {
                if (Exit is IShapeWheelAnimation animation)
                {
                    return animation.SpokeCount;
                }

                return null;
            }
            set
            {
                if (ExitWheelAnimationSpokeCount != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is IShapeWheelAnimation animation)
                    {
                        animation.SpokeCount = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The entrance animation random bars direction.
        /// </summary>
        public RandomBarsDirection? EntranceRandomBarsAnimationRandomBarsDirection
        {
            get
            {
                if (Entrance is IShapeRandomBarsAnimation animation)
                {
                    return animation.RandomBarsDirection;
                }

                return null;
            }
            set
            {
                // A random bars direction is stored only on animations implementing
                // IShapeRandomBarsAnimation.
                if (EntranceRandomBarsAnimationRandomBarsDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeRandomBarsAnimation animation)
                    {
                        animation.RandomBarsDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation random bars direction.
        /// </summary>
        public RandomBarsDirection? ExitRandomBarsAnimationRandomBarsDirection
        {
            get
            {
                if (Exit is IShapeRandomBarsAnimation animation)
                {
                    return animation.RandomBarsDirection;
                }

                return null;
            }
            set
            {
                if (ExitRandomBarsAnimationRandomBarsDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is IShapeRandomBarsAnimation animation)
                    {
                        animation.RandomBarsDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The entrance animation spin amount.
        /// </summary>
        public SpinAmount? EntranceSpinAnimationSpinAmount
        {
            get
            {
                if (Entrance is IShapeSpinAnimation animation)
                {
                    return animation.SpinAmount;
                }

                return null;
            }
            set
            {
                // Spin amount and spin direction share IShapeSpinAnimation on the entrance side.
                if (EntranceSpinAnimationSpinAmount != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeSpinAnimation animation)
                    {
                        animation.SpinAmount = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation spin amount.
        /// </summary>
        public SpinAmount? ExitSpinAnimationSpinAmount
        {
            get
            {
                if (Exit is IShapeSpinAnimation animation)
                {
                    return animation.SpinAmount;
                }

                return null;
            }
            set
            {
                if (ExitSpinAnimationSpinAmount != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is IShapeSpinAnimation animation)
                    {
                        animation.SpinAmount = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The entrance animation spin direction.
        /// </summary>
        public SpinDirection? EntranceSpinAnimationSpinDirection
        {
            get
            {
                if (Entrance is IShapeSpinAnimation animation)
                {
                    return animation.SpinDirection;
                }

                return null;
            }
            set
            {
                if (EntranceSpinAnimationSpinDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeSpinAnimation animation)
                    {
                        animation.SpinDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation spin direction.
        /// </summary>
        public SpinDirection? ExitSpinAnimationSpinDirection
        {
            get
            {
                // Matches only the concrete SpinAnimation type, unlike the entrance spin
                // properties, so another IShapeSpinAnimation implementation reads as null here.
                if (Exit is SpinAnimation animation)
                {
                    return animation.SpinDirection;
                }

                return null;
            }
            set
            {
                if (ExitSpinAnimationSpinDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is SpinAnimation animation)
                    {
                        animation.SpinDirection = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The entrance animation vanishing point.
        /// </summary>
        public VanishingPoint? EntranceZoomAnimationVanishingPoint
        {
            get
            {
                if (Entrance is IShapeZoomAnimation animation)
                {
                    return animation.VanishingPoint;
                }

                return null;
            }
            set
            {
                // The vanishing point applies only to zoom animations. For other types the setter
                // just creates the local override.
                if (EntranceZoomAnimationVanishingPoint != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    if (Entrance is IShapeZoomAnimation animation)
                    {
                        animation.VanishingPoint = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// The exit animation vanishing point.
        /// </summary>
        public VanishingPoint? ExitZoomAnimationVanishingPoint
        {
            get
            {
                if (Exit is IShapeZoomAnimation animation)
                {
                    return animation.VanishingPoint;
                }

                return null;
            }
            set
            {
                if (ExitZoomAnimationVanishingPoint != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    if (Exit is IShapeZoomAnimation animation)
                    {
                        animation.VanishingPoint = value.GetValueOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// Dirty state lives on the shape. Without a shape this does nothing.
        /// </summary>
        public void MakeDirty()
        {
            Shape?.MakeDirty();
        }

        /// <summary>
        /// Gives every emphasis animation a fresh Guid and rewrites trigger references from the old
        /// Guid to the new one. This keeps the shape's triggers pointing at these animations while
        /// leaving them distinct from the originals they were pasted from.
        /// </summary>
        public void Paste()
        {
            foreach (var emphasisAnimation in EmphasisAnimations)
            {
                var oldGuid = emphasisAnimation.Guid;
                emphasisAnimation.Guid = Guid.NewGuid();
                Shape?.Triggers.ReplaceGuid(oldGuid, emphasisAnimation.Guid);
            }
        }

        /// <summary>
        /// Assigns the source's state through the history's Assign, then points the source's motion
        /// paths at this shape. Those paths are retargeted rather than duplicated.
        /// </summary>
        public void CopyFrom(IShapeAnimations source)
        {
            History.History.Assign((IAssignData)source, this);

            foreach (var motionPath in source.MotionPaths)
            {
                motionPath.Shape = Shape;
            }
        }
        #region Constructor
        public ShapeAnimations(IShape shape, ShapeAnimationsModel model)
            : base(model)
        {
            this.shape = shape;
            // Builds the cached entrance and exit objects from the model immediately, since the
            // fields start out null.
            OnModelChanged();
        }

        /// <summary>
        /// Re-syncs the cached animation objects with the model after the model changes.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();

            var entranceAnimationModelElement = Model.Entrance;
            // An existing object is reused only when its model node has the same type as the
            // container's first child. Its content is then copied in when the nodes are different
            // instances, and the object is told to refresh.
            if (entranceAnimation is IModelItem entranceAnimationModelItem)
            {
                if (entranceAnimationModelItem.Model.GetType() == entranceAnimationModelElement?.FirstChild?.GetType())
                {
                    if (entranceAnimationModelItem.Model != entranceAnimationModelElement.FirstChild)
                    {
                        // the model needs to be updated
                        entranceAnimationModelItem.Model.CopyFrom(entranceAnimationModelElement.FirstChild);
                    }
                    entranceAnimationModelItem.OnModelChanged();
                }
                else
                {
                    // A type mismatch means the model now holds a different kind of animation, so
                    // a new object is built from the node. A null result, for an empty or missing
                    // container, clears the local override.
                    entranceAnimation = entranceAnimationModelElement?.FirstChild != null ? AnimationCreator.CreateAnimation(entranceAnimationModelElement.FirstChild) : null;
                }
            }
            else
            {
                // With no model-backed object cached, the entrance is always rebuilt from the
                // model, or set to null.
                entranceAnimation = entranceAnimationModelElement?.FirstChild != null ? AnimationCreator.CreateAnimation(entranceAnimationModelElement.FirstChild) : null;
            }

            var exitAnimationModelElement = Model.Exit;
            // The same reuse-or-rebuild rule as for the entrance, applied to the Exit container.
            if (exitAnimation is IModelItem exitAnimationModelItem)
            {
                if (exitAnimationModelItem.Model.GetType() == exitAnimationModelElement?.FirstChild?.GetType())
                {
                    if (exitAnimationModelItem.Model != exitAnimationModelElement.FirstChild)
                    {
                        // the model needs to be updated
                        exitAnimationModelItem.Model.CopyFrom(exitAnimationModelElement.FirstChild);
                    }
                    exitAnimationModelItem.OnModelChanged();
                }
                else
                {
                    exitAnimation = exitAnimationModelElement?.FirstChild != null ? AnimationCreator.CreateAnimation(exitAnimationModelElement.FirstChild) : null;
                }
            }
            else
            {
                exitAnimation = exitAnimationModelElement?.FirstChild != null ? AnimationCreator.CreateAnimation(exitAnimationModelElement.FirstChild) : null;
            }
        }

        #endregion

        public bool HasMotionPaths
        {
            get
            {
                // Computed once and cached until an owner or shape-collection event clears it. A
                // missing slide or shape collection yields false.
                return hasMotionPaths ?? 
                       (hasMotionPaths = 
                           (Shape.Slide?.Shapes?.OfType<IMotionPath>().Any(motionPath => motionPath.Shape == Shape)).GetValueOrDefault()
                           ).Value;
            }
        }

        public IList<IMotionPath> MotionPaths
        {
            get
            {
                // Recomputed on every read by scanning the slide's shapes for motion paths whose
                // Shape is this shape. Without a slide the result is an empty list.
                return Shape.Slide != null ? Shape.Slide.Shapes.OfType<IMotionPath>().Where(motionPath => motionPath.Shape == Shape).ToList() : new List<IMotionPath>();
            }
        }

        #region Runtime Methods (slide animation)

        /// <summary>
        /// Adds an entrance animation to the specified stage object.
        /// </summary>
        /// <param name="stageObject">The stage object to render the animation to.</param>
        /// <param name="effectId">The effect id associated with the specified entrance animation.</param>
        /// <param name="entranceAnimation">The entrance animation effect.</param>
        /// <param name="duration">The duration of the animation.</param>
        /// <param name="slideSize">The size of the slide.</param>
        public static string AddEntranceAnimation(bwStageObject stageObject, string effectId, IShapeAnimation entranceAnimation, TimeSpan duration, System.Drawing.Size slideSize)
        {
            // Turns the design-time animation into a runtime animation and wraps the stage object
            // with the slide size before the animator runs. The effect id is returned unchanged.
            var animation = entranceAnimation.CreateAnimation(effectId, duration);
            var animator = AnimatorFactory.CreateAnimator(animation);
            var animatable = new AnimatableStageObject(stageObject, slideSize);
            animator.Animate(animatable);
            return effectId;
        }

        /// <summary>
        /// Adds an exit animation to the specified stage object.
        /// </summary>
        /// <param name="stageObject">The stage object to render the animation to.</param>
        /// <param name="effectId">The effect id associated with the specified exit animation.</param>
        /// <param name="exitAnimation">The exit animation effect.</param>
        /// <param name="duration">The duration of the animation.</param>
        /// <param name="slideSize">The size of the slide.</param>
        public static string AddExitAnimation(bwStageObject stageObject, string effectId, IShapeAnimation exitAnimation, TimeSpan duration, System.Drawing.Size slideSize)
        {
            // Identical to the entrance version except for the true passed as the third argument
            // to CreateAnimation.
            var animation = exitAnimation.CreateAnimation(effectId, duration, true);
            var animator = AnimatorFactory.CreateAnimator(animation);
            var animatable = new AnimatableStageObject(stageObject, slideSize);
            animator.Animate(animatable);
            return effectId;
        }

        /// <summary>
        /// Returns true if an animation can have a direction.
        /// </summary>
        /// <param name="entranceAnimation">The animation.</param>
        /// <returns>True is animation has direction</returns>
        public static bool SupportsDirection(ShapeAnimation entranceAnimation)
        {
            // Exactly these twelve animation kinds report true. Every other value, None included,
            // reports false.
            switch (entranceAnimation)
            {
                case ShapeAnimation.Fade:
                case ShapeAnimation.Fly:
                case ShapeAnimation.Spin:
                case ShapeAnimation.GrowAndTurn:
                case ShapeAnimation.Split:
                case ShapeAnimation.Wipe:
                case ShapeAnimation.Shape:
                case ShapeAnimation.Wheel:
                case ShapeAnimation.RandomBars:
                case ShapeAnimation.Swivel:
                case ShapeAnimation.SpinAndGrow:
                case ShapeAnimation.GrowShrink:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds an entrance animation to the specified stage object.
        /// </summary>
        /// <param name="stageObject">The stage object to animate.</param>
        /// <param name="effectId">The effect id to use for the animation.</param>
        /// <param name="duration">The duration of the entrance animation.</param>
        /// <returns>The effect id.</returns>
        public string AddEntranceAnimation(bwStageObject stageObject, string effectId, TimeSpan? duration = null)
        {
            // Returns an empty string instead of the effect id when nothing was applied, which
            // lets callers tell the two outcomes apart.
            if (EntranceShapeAnimation == ShapeAnimation.None || stageObject == null)
            {
                // nothing to do here, there is no animation, or the stage object is null
                return string.Empty;
            }

            if (duration == null)
            {
                // With no explicit duration, the effective entrance duration is used, which may
                // come from the slide defaults.
                duration = EntranceDuration;
            }

            AddEntranceAnimation(stageObject, effectId, Entrance, duration.Value, Shape.Slide.Size);

            // For an animation other than Fly that supports a direction other than Left, a second
            // Fly animation with that direction is added under the same effect id. Example: a Wipe
            // entrance with direction Top produces both the wipe and a Fly from Top.
            if (EntranceShapeAnimation != ShapeAnimation.Fly)
            {
                if (EntranceDirection != Direction.Left && SupportsDirection(EntranceShapeAnimation))
                {
                    AddEntranceAnimation(stageObject, effectId, AnimationCreator.CreateAnimationWithDirection(ShapeAnimation.Fly, EntranceDirection.GetValueOrDefault()), duration.Value, Shape.Slide.Size);
                }
            }
            return effectId;
        }

        /// <summary>
        /// Adds an exit animation to the specified stage object.
        /// </summary>
        /// <param name="stageObject">The stage object to animate.</param>
        /// <param name="effectId">The effect id to use for the animation.</param>
        /// <param name="duration">The duration of the exit animation.</param>
        /// <returns>The effect id.</returns>
        public string AddExitAnimation(bwStageObject stageObject, string effectId, TimeSpan? duration = null)
        {
            // The same guard as the entrance version: no effective exit animation, or no stage
            // object, gives an empty string.
            if (ExitShapeAnimation == ShapeAnimation.None || stageObject == null)
            {
                // nothing to do here, there is no animation, or the stage object is null
                return string.Empty;
            }

            if (duration == null)
            {
                duration = ExitDuration;
            }

            // Unlike the entrance version, a missing duration falls back to TimeSpan's default of
            // zero.
            AddExitAnimation(stageObject, effectId, Exit, duration.GetValueOrDefault(), Shape.Slide.Size);

            if (ExitShapeAnimation != ShapeAnimation.Fly)
            {
                // Adds the extra exit Fly under the same conditions as the entrance: not already
                // Fly, direction not Left, and a kind that supports direction.
                if (ExitDirection != Direction.Left && SupportsDirection(ExitShapeAnimation))
                {
                    AddExitAnimation(stageObject, effectId, AnimationCreator.CreateAnimationWithDirection(ShapeAnimation.Fly, ExitDirection.GetValueOrDefault(), true), duration.GetValueOrDefault(), Shape.Slide.Size);
                }
            }
            return effectId;
        }
        #endregion

        #region Reading and Writing
        /// <summary>
        /// Copies entrance and exit animations data from the shape animation to the target element.
        /// </summary>
        /// <param name="element">The target element.</param>
        public void WriteToElement(XElement element)
        {
            // A copy of the model is rebuilt from copies of the current animations so that the written XML
            // never shares nodes with the live objects. Emphasis animations are written only when
            // the list is not empty.
            var model = Model.Clone<ShapeAnimationsModel>(true);
            // The clone keeps its root attributes but loses every child, so only the parts added
            // below appear in the output.
            model.RemoveAllChildren();

            // Reads the fields, not the Entrance and Exit properties, so only local overrides are
            // written. A shape that uses the slide defaults writes no Entrance node.
            if (entranceAnimation is IModelElementProvider provider)
            {
                var entrance = new ShapeEntranceAnimationModel();
                entrance.AppendChild(provider.Model.Clone(true));
                model.Entrance = entrance;
            }

            if (exitAnimation is IModelElementProvider exitProvider)
            {
                var exit = new ShapeExitAnimationModel();
                exit.AppendChild(exitProvider.Model.Clone(true));
                model.Exit = exit;
            }

            // The lazily created field may still be null. The null-conditional Any then yields
            // null, and comparing with true skips the write.
            if (emphasisAnimations?.Any() == true)
            {
                model.EmphasisisAnimations = ((EmphasisAnimations)emphasisAnimations).Model.Clone<EmphasisAnimationsModel>(true);
            }

            element.Add(model.CreateXElement());
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Keys shared by GetModelObjectData and SetModelObjectData. Changing one breaks reading
        /// previously saved data.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Emphasis = "emphAnims";
            public const string Entrance = "entrance";
            public const string Exit = "exit";
        }

        private ShapeAnimations(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Restores the emphasis collection's back-reference to this object if the field is
            // already filled when this constructor body runs.
            if (emphasisAnimations != null)
            {
                emphasisAnimations.ShapeAnimations = this;
            }
        }

        protected override void GetModelObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetModelObjectData(info, context);
            // Writes the local fields only. Null entry and exit values therefore round-trip to
            // null, and the restored object falls back to the defaults again.
            info.AddValue(SerializationConstants.Emphasis, emphasisAnimations);
            info.AddValue(SerializationConstants.Entrance, entranceAnimation);
            info.AddValue(SerializationConstants.Exit, exitAnimation);
        }

        protected override void SetModelObjectData(ModelSerializer<ShapeAnimationsModel> modelSerializer, SerializationInfo info, StreamingContext context, bool isNew = false)
        {
            entranceAnimation = info.GetValue(SerializationConstants.Entrance, entranceAnimation);
            exitAnimation = info.GetValue(SerializationConstants.Exit, exitAnimation);
            // The fields are read before the base restores the model, so the re-parenting below
            // can move their nodes into the restored containers.
            emphasisAnimations = info.GetValue(SerializationConstants.Emphasis, emphasisAnimations);
            base.SetModelObjectData(modelSerializer, info, context, isNew);
            // Whatever the restored Entrance container holds is replaced by the deserialized
            // animation's node, so the object and the model share one node. The same is done below
            // for exit and emphasis.
            if (entranceAnimation is IModelElementProvider provider)
            {
                Model.Entrance.RemoveAllChildren();
                if (provider.Model.Parent != null)
                {
                    provider.Model.Remove();
                }
                Model.Entrance.AppendChild(provider.Model);
            }

            if (exitAnimation is IModelElementProvider exitProvider)
            {
                Model.Exit.RemoveAllChildren();
                if (exitProvider.Model.Parent != null)
                {
                    exitProvider.Model.Remove();
                }
                Model.Exit.AppendChild(exitProvider.Model);
            }

            // The emphasis model node is moved under the restored emphasis container after that
            // container is emptied.
            if (emphasisAnimations != null)
            {
                Model.EmphasisisAnimations.RemoveAllChildren();
                if (emphasisAnimations.Model.Parent != null)
                {
                    emphasisAnimations.Model.Remove();
                }
                Model.EmphasisisAnimations.AppendChild(emphasisAnimations.Model);
            }
        }

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            var converter = info.GetConverter();
            var deserializer = new ShapeAnimationLegacyDeserializer();
            var serializationInfoEntries = GetSerializationEntries(info);
            var animationData = deserializer.DeserializeAndUpgrade(serializationInfoEntries, converter);
            // When no shape is attached yet, FixUpgradedAnimationDataForShape returns at once and
            // this stored value is applied later from the Shape setter.
            upgradedAnimationProperties = animationData; // if on this call we do not have any shape assigned, we want to store the object data so we can finish later.

            // The deserializer that already read the data is passed along so it can finish the
            // shape-specific fix-up.
            FixUpgradedAnimationDataForShape(deserializer);

            // The upgraded data is applied here even when no shape exists yet. If a shape is
            // present, the fix-up above has already applied it once.
            SetObjectData(animationData);
        }

        private ILegacyAnimationUpgrader GetLegacyAnimationUpgrader()
        {
            // A workspace-supplied upgrader takes precedence. Otherwise a new default upgrader is
            // created on each call.
            if (Workspace.LegacyAnimationUpgrader != null)
            {
                return Workspace.LegacyAnimationUpgrader;
            }

            return new DefaultLegacyAnimationUpgrader();
        }

        private void FixUpgradedAnimationDataForShape(ShapeAnimationLegacyDeserializer deserializer = null)
        {
            // Runs only when both a shape and pending legacy data exist. Otherwise it waits for a
            // later call from the Shape setter.
            if (shape == null || upgradedAnimationProperties == null)
            {
                return;
            }

            var upgrader = GetLegacyAnimationUpgrader();
            if (deserializer == null)
            {
                deserializer = new ShapeAnimationLegacyDeserializer();
            }

            deserializer.FixLegacyPropertiesForShape(upgradedAnimationProperties, shape, upgrader);
            SetObjectData(upgradedAnimationProperties);
            // Cleared after use so that setting the shape again does not reapply the legacy data.
            upgradedAnimationProperties = null;
        }

        /// <summary>
        /// Lazily yields each serialization entry as a name/value pair for the legacy deserializer.
        /// </summary>
        private IEnumerable<KeyValuePair<string, object>> GetSerializationEntries(SerializationInfo info)
        {
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return new KeyValuePair<string, object>(enumerator.Current.Name, enumerator.Current.Value);
            }
        }

        private void SetObjectData(ShapeAnimationLegacyUpgradedProperties animationData)
        {
            // Goes through the property setter, so it registers undo and notifies. A null
            // animation clears the override and the legacy values below are skipped.
            Entrance = animationData.EntranceAnimation;

            if (entranceAnimation != null)
            {
                CopyLegacyAnimationData(entranceAnimation, animationData.LegacyEntranceAnimationLevel, animationData.LegacyEntranceDirection, animationData.LegacyEntranceDuration);
            }

            Exit = animationData.ExitAnimation;

            if (exitAnimation != null)
            {
                CopyLegacyAnimationData(exitAnimation, animationData.LegacyExitAnimationLevel, animationData.LegacyExitDirection, animationData.LegacyExitDuration);
            }
        }

        /// <summary>
        /// Each legacy value overwrites the target only when it is present. The direction also
        /// needs the target to implement IShapeDirectionAnimation.
        /// </summary>
        private void CopyLegacyAnimationData(IShapeAnimation targetAnimation, AnimateByLevel? legacyAnimationLevel, Direction? legacyDirection, TimeSpan? legacyDuration)
        {
            if (legacyAnimationLevel != null)
            {
                targetAnimation.Level = legacyAnimationLevel.Value;
            }

            if (legacyDuration != null)
            {
                targetAnimation.Duration = legacyDuration.Value;
            }

            if (targetAnimation is IShapeDirectionAnimation shapeDirectionEntrance)
            {
                if (legacyDirection != null)
                {
                    shapeDirectionEntrance.Direction = legacyDirection.Value;
                }
            }
        }
        #endregion


        #region IHistoryData Implementation
        public void Restore(IHistoryState state)
        {
            // Restores from the saved history state, passing that state as the streaming context
            // with the Other flag, and then notifies listeners.
            SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
            NotifyShapeAnimationChanged();
        }

        public override void PropertyRestored(params NotifyPropertyRestoredArgs[] properties)
        {
            // Listeners are notified after the base restores the individual properties.
            base.PropertyRestored(properties);
            NotifyShapeAnimationChanged();
        }

        public IHistoryState Save()
        {
            // Captures the current state through this object's ISerializable implementation.
            // CopyData returns the same kind of snapshot.
            return HistoryState.FromISerializable(this);
        }
        #endregion

        #region IAssignData Implementation
        /// <summary>
        /// Not used performing an assign you should call the History.Assign method on the
        /// parent SlideSettings.
        /// The settings are individually copied on the history.
        /// </summary>
        /// <returns>Current state</returns>
        public IHistoryState CopyData()
        {
            return Save();
        }

        public void AssignData(IHistoryState state)
        {
            // Uses the same restore path as Restore, but with the Remoting context flag and
            // without sending a change notification.
            var context = new StreamingContext(StreamingContextStates.Remoting, state);
            SetObjectData(state.Info, context);
        }

        #endregion
    }
}
