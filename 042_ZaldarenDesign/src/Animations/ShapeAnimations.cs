/*
 * Keeps a shape's entrance, exit and emphasis animations and exposes each effect setting
 * (duration, level, direction, masks, spokes, spin, zoom point) as a nullable property. A null
 * entrance or exit means the shape uses its default animations. Each setting setter first clones
 * that default into a local copy, then writes the value through an interface cast, so the shared
 * default is not edited. Motion paths are not stored here: they are looked up among the slide's
 * shapes by owner, and a cached yes/no flag is cleared on owner or slide-content changes. State is
 * saved as XML elements, through legacy binary serialization, and as history snapshots that reuse
 * the serialization path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Design.Animations.Emphasis;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Animations;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations
{

    /// <summary>
    /// Save hands this ISerializable instance to HistoryState, and Restore and AssignData pass
    /// state.Info back into SetObjectData. Undo and redo therefore run through the same legacy
    /// deserializer as old binary files.
    /// </summary>
    [Serializable]
    public sealed class ShapeAnimations : IShapeAnimations, IHistoryData, ISerializable, IAssignData, IXElementCreator, IXSerializable
    {
        /// <summary>
        /// Legacy data decoded during binary deserialization is held here until a shape is known.
        /// FixUpgradedAnimationDataForShape applies it once and then sets it back to null.
        /// </summary>
        [NonSerialized]
        private ShapeAnimationLegacyUpgradedProperties upgradedAnimationProperties;

        /// <summary>
        /// The owner is not serialized, so after deserialization this is null until the Shape
        /// setter runs. That setter also performs any pending legacy fix-up.
        /// </summary>
        [NonSerialized]
        private IShape shape;

        /// <summary>
        /// A null value here means "use the shape's default entrance". The Entrance getter falls
        /// back to the default, and CreateXElement and GetObjectData write only this local value.
        /// </summary>
        private IShapeAnimation entrance;
        private IShapeAnimation exit;
        /// <summary>
        /// Created lazily by the EmphasisAnimations getter and replaced wholesale by ReadXElement
        /// and SetObjectData. It can stay null, so the persistence code null-checks it.
        /// </summary>
        private EmphasisAnimations emphasisAnimations;

        /// <summary>
        /// The order is: project notification for a one-shape read-only list, then the dirty flag,
        /// then the paragraph rebuild. With no shape attached, all three steps do nothing, because
        /// Project, MakeDirty and the TextBoxBase cast all go through a null Shape.
        /// </summary>
        private void NotifyShapeAnimationChanged()
        {
            Project?.NotifyShapeAnimationChanged(new List<IShape>() { Shape }.AsReadOnly());
            MakeDirty();
            RebuildTextBoxParagraphsIfNecessary();
        }

        /// <summary>
        /// Does nothing for any shape that is not a TextBoxBase, and for a null shape. The level
        /// setters call this directly, without the rest of NotifyShapeAnimationChanged.
        /// </summary>
        private void RebuildTextBoxParagraphsIfNecessary()
        {
			(Shape as TextBoxBase)?.RebuildParagraphsIfNecessary();
        }

        /// <summary>
        /// Null until a shape is attached, which makes change notifications silent for a detached
        /// instance.
        /// </summary>
        public IProject Project => Shape?.Project;

        public IShape Shape
        {
            get { return shape; }
            // Unhooks the old shape's owner events before replacing it, so at most one shape's
            // events reach these handlers. The handlers are attached again only for a non-null
            // value, and then any pending legacy data is applied, because that fix-up needs a
            // shape. Assigning the same shape again unhooks and re-hooks it, so no handler is
            // added twice.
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
        /// Runs before the owner changes. It detaches from the current slide's shape collection so
        /// that later changes on the slide being left no longer clear the cache.
        /// </summary>
        private void ShapeOwnerChanging(object sender, OwnerChangeEventArgs e)
        {
            var slide = (sender as IShape)?.Slide;
            if (slide != null)
            {
                slide.Shapes.Changed -= ShapesChanged;
            }
        }

        /// <summary>
        /// Runs after the owner changes. The new slide may hold different motion paths, so the
        /// cached flag is cleared before subscribing to that slide's shape collection. With no
        /// slide, only the cache is cleared.
        /// </summary>
        private void ShapeOwnerChanged(object sender, OwnerChangeEventArgs e)
        {
            hasMotionPaths = null;
            var slide = (sender as IShape)?.Slide;
            if (slide != null)
            {
                slide.Shapes.Changed += ShapesChanged;
            }
        }

		/// <summary>
		/// Null means "not computed yet". HasMotionPaths fills it on demand, and the owner and
		/// collection handlers reset it.
		/// </summary>
		private bool? hasMotionPaths;

        /// <summary>
        /// Any change to the slide's shapes can add or remove a motion path owned by this shape.
        /// The flag is therefore dropped and recomputed on the next HasMotionPaths read.
        /// </summary>
        private void ShapesChanged(object sender, CollectionChangeEventArgs<IShape> e)
        {
            hasMotionPaths = null;
        }

		#region DefaultAnimations

		/// <summary>
        /// Gets the default animations to use when animating this shape.
        /// </summary>
        public IShapeAnimations DefaultAnimations => Shape?.DefaultAnimations;

        #endregion

		/// <summary>
        /// Sets the animations based on the passed in animation state.
        /// </summary>
        public void SetAnimationState(PainterState animationState)
        {
            // The source getter returns its effective value. If the source has no local entrance
            // but its shape has defaults, this clones the source's default entrance and makes it
            // local here. A null result clears the local value, so this shape falls back to its
            // own defaults. The Entrance setter raises the change notification when the reference
            // differs.
            Entrance = animationState.Shape.Animations.Entrance == null ? null : ObjectCloner.Clone(animationState.Shape.Animations.Entrance, null, CopyOptions.CopyAll);
            Exit = animationState.Shape.Animations.Exit == null ? null : ObjectCloner.Clone(animationState.Shape.Animations.Exit, null, CopyOptions.CopyAll);

            // Remove all motion paths.
            foreach (var motionPath in Shape.Animations.MotionPaths.ToList())
            {
                // This shape's existing paths are deleted before copies are made, so applying a
                // state twice does not leave duplicate paths on the slide.
                motionPath.Delete(DeleteReason.Unknown);
            }

            // Clone motion paths
            foreach (var motionPath in animationState.Shape.Animations.MotionPaths)
            {
                // The source's paths are copied onto this shape. The source's own paths stay with
                // the source shape.
                motionPath.CopyTo(Shape);
            }

            // Emphasis effects are replaced, not merged. Each source effect is cloned so that the
            // two shapes never share an effect instance.
            Shape.Animations.EmphasisAnimations.Clear();
            foreach (IShapeEmphasisAnimation emphasisAnimation in animationState.Shape.Animations.EmphasisAnimations)
            {
                Shape.Animations.EmphasisAnimations.Add(ObjectCloner.Clone(emphasisAnimation, null, CopyOptions.CopyAll));
            }
        }

        #region Entrance

        /// <summary>
        /// Gets or sets the entrance animation.
        /// </summary>
        public IShapeAnimation Entrance
        {
            get
            {
                // When no local entrance is set, the default's Entrance object is returned itself,
                // not a copy. That is why the setting setters clone before they write. If there
                // are no defaults either, the result is the null field.
                if (UseDefaultEntrance)
                {
                    var defaultAnimations = DefaultAnimations;
                    if (defaultAnimations != null)
                    {
                        return defaultAnimations.Entrance;
                    }
                }

                return entrance;
            }
            set
            {
                // This is a reference comparison. Assigning the same instance does not notify.
                // Assigning null returns the shape to its default entrance.
                if (entrance != value)
                {
                    entrance = value;
                    NotifyShapeAnimationChanged();
                }
            }
        }

        private bool UseDefaultEntrance => entrance == null;

        #endregion

        #region Exit

        /// <summary>
        /// Gets or sets the exit animation.
        /// </summary>
        public IShapeAnimation Exit
        {
            // Same fallback as the Entrance getter. A shared default exit object can be returned
            // here and must not be edited in place.
            get
            {
                if (UseDefaultExit)
                {
                    var defaultAnimations = DefaultAnimations;
                    if (defaultAnimations != null)
                    {
                        return defaultAnimations.Exit;
                    }
                }

                return exit;
            }
            set
            {
                // Reference comparison as in the Entrance setter. A null value reverts to the
                // default exit.
                if (exit != value)
                {
                    exit = value;
                    NotifyShapeAnimationChanged();
                }
            }
        }

        private bool UseDefaultExit => exit == null;

        #endregion

        #region Animations

        /// <summary>
        /// Gets the entrance animation.
        /// </summary>
        public ShapeAnimation EntranceShapeAnimation => Entrance?.ShapeAnimation ?? ShapeAnimation.None;

        /// <summary>
        /// Gets the exit animation.
        /// </summary>
        public ShapeAnimation ExitShapeAnimation => Exit?.ShapeAnimation ?? ShapeAnimation.None;

        #endregion

        #region EmphasisAnimations

        /// <summary>
        /// Gets the emphasis animations.
        /// </summary>
        public IEmphasisAnimationCollection EmphasisAnimations =>
            emphasisAnimations ?? (emphasisAnimations = new EmphasisAnimations(this));

        #endregion

        #region Defaults

        /// <summary>
        /// Turns the default entrance into a private clone before a setting is written, so changing
        /// one shape does not alter the default seen by others. Nothing happens when a local
        /// entrance already exists or when there are no defaults. This method sends no
        /// notification; its callers decide that.
        /// </summary>
        private void ApplyLocalEntranceIfUsingDefault()
        {
            if (UseDefaultEntrance)
            {
                var defaultAnimations = DefaultAnimations;
                if (defaultAnimations != null)
                {
                    entrance = ObjectCloner.Clone(defaultAnimations.Entrance, null, CopyOptions.CopyAll);
                }
            }
        }

        /// <summary>
        /// The exit counterpart of ApplyLocalEntranceIfUsingDefault, with the same rules: it clones
        /// only while the exit is null and defaults exist, and it sends no notification.
        /// </summary>
        private void ApplyLocalExitIfUsingDefault()
        {
            if (UseDefaultExit)
            {
                var defaultAnimations = DefaultAnimations;
                if (defaultAnimations != null)
                {
                    exit = ObjectCloner.Clone(defaultAnimations.Exit, null, CopyOptions.CopyAll);
                }
            }
        }

        #endregion

        #region EntranceDuration

        /// <summary>
        /// Gets or sets the duration of the entrance animation.
        /// </summary>
        public TimeSpan? EntranceDuration
        {
            get { return Entrance?.Duration; }
            set
            {
                // The comparison uses the effective duration, so setting the default's own value
                // changes nothing and the shape stays on its default. Example: the default lasts
                // 0.5 s; setting 0.5 s is a no-op, while setting 1 s clones the default, sets 1 s
                // and notifies. This needs a non-null value and an entrance, either local or
                // default.
                if (EntranceDuration != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    Entrance.Duration = value.Value;
                    NotifyShapeAnimationChanged();
                }
            }
        }

        #endregion

        #region ExitDuration

        /// <summary>
        /// Gets or sets the duration of the exit animation.
        /// </summary>
        public TimeSpan? ExitDuration
        {
            get { return Exit?.Duration; }
            set
            {
                // Same rules as EntranceDuration, but for the exit. It compares against the
                // effective exit duration, clones the default only when the value really changes,
                // and needs a non-null value.
                if (ExitDuration != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    Exit.Duration = value.Value;
                    NotifyShapeAnimationChanged();
                }
            }
        }

        #endregion

        #region EntranceLevel

        /// <summary>
        /// Gets or sets the animation level of the entrance animation.
        /// </summary>
        public AnimateByLevel? EntranceLevel
        {
            get { return Entrance?.Level; }
            set
            {
                // The level is written onto the local copy, and then only the text-box paragraphs
                // are rebuilt. The project notification and dirty flag in
                // NotifyShapeAnimationChanged are not raised here.
                if (EntranceLevel != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    Entrance.Level = value.Value;
                    RebuildTextBoxParagraphsIfNecessary();
                }
            }
        }
        #endregion

        #region ExitLevel

        /// <summary>
        /// Gets or sets the animation level of the exit animation.
        /// </summary>
        public AnimateByLevel? ExitLevel
        {
            get { return Exit?.Level; }
            set
            {
                // Exit counterpart of EntranceLevel. It clones the default exit if needed, sets
                // the level, and triggers only the paragraph rebuild.
                if (ExitLevel != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    Exit.Level = value.Value;
                    RebuildTextBoxParagraphsIfNecessary();
                }
            }
        }
        #endregion

        #region EntranceDirection

        /// <summary>
        /// Gets or sets the direction for the entrance animation.
        /// </summary>
        public Direction? EntranceDirection
        {
            get { return (Entrance as IShapeDirectionAnimation)?.Direction; }
            set
            {
                // The getter gives null for an entrance that is not an IShapeDirectionAnimation,
                // so setting null on one is a no-op. A non-null value still makes the default
                // local, but nothing is written when the cast fails. This setter raises no
                // notification.
                if (EntranceDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithDirection = Entrance as IShapeDirectionAnimation;
                    if (animationWithDirection != null) animationWithDirection.Direction = value.Value;
                }
            }
        }

        #endregion

        #region ExitDirection

        /// <summary>
        /// Gets or sets the direction for the exit animation.
        /// </summary>
        public Direction? ExitDirection
        {
            get { return (Exit as IShapeDirectionAnimation)?.Direction; }
            set
            {
                // Exit version of EntranceDirection. The local clone is made before the cast, so a
                // failed cast still leaves a private exit copy.
                if (ExitDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithDirection = Exit as IShapeDirectionAnimation;
                    if (animationWithDirection != null) animationWithDirection.Direction = value.Value;
                }
            }
        }

        #endregion

        #region EntranceFloatAnimationFloatDirection

        /// <summary>
        /// Gets or sets the FloatDirection for the entrance FloatAnimation.
        /// </summary>
        public FloatDirection? EntranceFloatAnimationFloatDirection
        {
            get { return (Entrance as IShapeFloatAnimation)?.FloatDirection; }
            set
            {
                // Applies only to float-type entrances. For other kinds, the getter is null and
                // the write is skipped after the default has been made local.
                if (EntranceFloatAnimationFloatDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithFloatDirection = Entrance as IShapeFloatAnimation;
                    if (animationWithFloatDirection != null) animationWithFloatDirection.FloatDirection = value.Value;
                }
            }
        }

        #endregion

        #region ExitFloatAnimationFloatDirection

        /// <summary>
        /// Gets or sets the FloatDirection for the exit FloatAnimation.
        /// </summary>
        public FloatDirection? ExitFloatAnimationFloatDirection
        {
            get { return (Exit as IShapeFloatAnimation)?.FloatDirection; }
            set
            {
                // Exit counterpart for float animations, with the same clone-then-cast order and
                // no notification.
                if (ExitFloatAnimationFloatDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithFloatDirection = Exit as IShapeFloatAnimation;
                    if (animationWithFloatDirection != null) animationWithFloatDirection.FloatDirection = value.Value;
                }
            }
        }

        #endregion

        #region EntranceSplitAnimationSplitDirection

        /// <summary>
        /// Gets or sets the SplitDirection for the entrance SplitAnimation.
        /// </summary>
        public SplitDirection? EntranceSplitAnimationSplitDirection
        {
            get { return (Entrance as IShapeSplitAnimation)?.SplitDirection; }
            set
            {
                // A split-type entrance takes the value. Any other kind reads as null, and a
                // non-null value then only produces the local clone.
                if (EntranceSplitAnimationSplitDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithSplitDirection = Entrance as IShapeSplitAnimation;
                    if (animationWithSplitDirection != null) animationWithSplitDirection.SplitDirection = value.Value;
                }
            }
        }

        #endregion

        #region ExitSplitAnimationSplitDirection

        /// <summary>
        /// Gets or sets the SplitDirection for the exit SplitAnimation.
        /// </summary>
        public SplitDirection? ExitSplitAnimationSplitDirection
        {
            get { return (Exit as IShapeSplitAnimation)?.SplitDirection; }
            set
            {
                // Exit counterpart for split animations. The clone-then-cast order matches the
                // entrance setter.
                if (ExitSplitAnimationSplitDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithSplitDirection = Exit as IShapeSplitAnimation;
                    if (animationWithSplitDirection != null) animationWithSplitDirection.SplitDirection = value.Value;
                }
            }
        }

        #endregion

        #region EntranceWipeAnimationWipeDirection

        /// <summary>
        /// Gets or sets the WipeDirection for the entrance WipeAnimation.
        /// </summary>
        public WipeDirection? EntranceWipeAnimationWipeDirection
        {
            get { return (Entrance as IShapeWipeAnimation)?.WipeDirection; }
            set
            {
                // Only a wipe-type entrance receives the direction. The pattern is otherwise the
                // same as the other direction setters.
                if (EntranceWipeAnimationWipeDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithWipeDirection = Entrance as IShapeWipeAnimation;
                    if (animationWithWipeDirection != null) animationWithWipeDirection.WipeDirection = value.Value;
                }
            }
        }

        #endregion

        #region ExitWipeAnimationWipeDirection

        /// <summary>
        /// Gets or sets the WipeDirection for the exit WipeAnimation.
        /// </summary>
        public WipeDirection? ExitWipeAnimationWipeDirection
        {
            get { return (Exit as IShapeWipeAnimation)?.WipeDirection; }
            set
            {
                // Exit counterpart for wipe animations.
                if (ExitWipeAnimationWipeDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithWipeDirection = Exit as IShapeWipeAnimation;
                    if (animationWithWipeDirection != null) animationWithWipeDirection.WipeDirection = value.Value;
                }
            }
        }

        #endregion

        #region EntranceShapeMaskAnimationShapeMaskDirection

        /// <summary>
        /// Gets or sets the ShapeMaskDirection for the entrance ShapeMaskAnimation.
        /// </summary>
        public ShapeMaskDirection? EntranceShapeMaskAnimationShapeMaskDirection
        {
            get { return (Entrance as IShapeMaskAnimation)?.MaskDirection; }
            set
            {
                // This and the ShapeMask setter both go through IShapeMaskAnimation. The interface
                // property is named MaskDirection, not ShapeMaskDirection.
                if (EntranceShapeMaskAnimationShapeMaskDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithShapeMaskDirection = Entrance as IShapeMaskAnimation;
                    if (animationWithShapeMaskDirection != null) animationWithShapeMaskDirection.MaskDirection = value.Value;
                }
            }
        }

        #endregion

        #region ExitShapeMaskAnimationShapeMaskDirection

        /// <summary>
        /// Gets or sets the ShapeMaskDirection for the exit ShapeMaskAnimation.
        /// </summary>
        public ShapeMaskDirection? ExitShapeMaskAnimationShapeMaskDirection
        {
            get { return (Exit as IShapeMaskAnimation)?.MaskDirection; }
            set
            {
                // Exit counterpart for the mask direction, through the same IShapeMaskAnimation
                // cast.
                if (ExitShapeMaskAnimationShapeMaskDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithShapeMaskDirection = Exit as IShapeMaskAnimation;
                    if (animationWithShapeMaskDirection != null) animationWithShapeMaskDirection.MaskDirection = value.Value;
                }
            }
        }

        #endregion

        #region EntranceShapeMaskAnimationShapeMask

        /// <summary>
        /// Gets or sets the ShapeMask for the entrance ShapeMaskAnimation.
        /// </summary>
        public ShapeMask? EntranceShapeMaskAnimationShapeMask
        {
            get { return (Entrance as IShapeMaskAnimation)?.Mask; }
            set
            {
                // Writes the Mask member of the same mask-animation interface that the direction
                // setter uses. Changing one of them leaves the other as it is on the local copy.
                if (EntranceShapeMaskAnimationShapeMask != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithShapeMask = Entrance as IShapeMaskAnimation;
                    if (animationWithShapeMask != null) animationWithShapeMask.Mask = value.Value;
                }
            }
        }

        #endregion

        #region ExitShapeMaskAnimationShapeMask

        /// <summary>
        /// Gets or sets the ShapeMask for the exit ShapeMaskAnimation.
        /// </summary>
        public ShapeMask? ExitShapeMaskAnimationShapeMask
        {
            get { return (Exit as IShapeMaskAnimation)?.Mask; }
            set
            {
                // Exit counterpart for the mask shape.
                if (ExitShapeMaskAnimationShapeMask != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithShapeMask = Exit as IShapeMaskAnimation;
                    if (animationWithShapeMask != null) animationWithShapeMask.Mask = value.Value;
                }
            }
        }

        #endregion

        #region EntranceWheelAnimationSpokeCount

        /// <summary>
        /// Gets or sets the SpokeCount for the entrance WheelAnimation.
        /// </summary>
        public SpokeCount? EntranceWheelAnimationSpokeCount
        {
            get { return (Entrance as IShapeWheelAnimation)?.SpokeCount; }
            set
            {
                // Only a wheel-type entrance holds a spoke count. For other kinds, the value is
                // dropped after the local clone is made.
                if (EntranceWheelAnimationSpokeCount != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithSpokeCount = Entrance as IShapeWheelAnimation;
                    if (animationWithSpokeCount != null) animationWithSpokeCount.SpokeCount = value.Value;
                }
            }
        }

        #endregion

        #region ExitWheelAnimationSpokeCount

        /// <summary>
        /// Gets or sets the SpokeCount for the exit WheelAnimation.
        /// </summary>
        public SpokeCount? ExitWheelAnimationSpokeCount
        {
            get { return (Exit as IShapeWheelAnimation)?.SpokeCount; }
            set
            {
                // Exit counterpart for wheel spoke counts.
                if (ExitWheelAnimationSpokeCount != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithSpokeCount = Exit as IShapeWheelAnimation;
                    if (animationWithSpokeCount != null) animationWithSpokeCount.SpokeCount = value.Value;
                }
            }
        }

        #endregion

        #region EntranceRandomBarsAnimationRandomBarsDirection

        /// <summary>
        /// Gets or sets the RandomBarsDirection for the entrance RandomBarsAnimation.
        /// </summary>
        public RandomBarsDirection? EntranceRandomBarsAnimationRandomBarsDirection
        {
            get { return (Entrance as IShapeRandomBarsAnimation)?.RandomBarsDirection; }
            set
            {
                // Only a random-bars entrance receives the value, through the shared
                // clone-then-cast pattern.
                if (EntranceRandomBarsAnimationRandomBarsDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithRandomBarsDirection = Entrance as IShapeRandomBarsAnimation;
                    if (animationWithRandomBarsDirection != null) animationWithRandomBarsDirection.RandomBarsDirection = value.Value;
                }
            }
        }

        #endregion

        #region ExitRandomBarsAnimationRandomBarsDirection

        /// <summary>
        /// Gets or sets the RandomBarsDirection for the exit RandomBarsAnimation.
        /// </summary>
        public RandomBarsDirection? ExitRandomBarsAnimationRandomBarsDirection
        {
            get { return (Exit as IShapeRandomBarsAnimation)?.RandomBarsDirection; }
            set
            {
                // Exit counterpart for random-bars direction.
                if (ExitRandomBarsAnimationRandomBarsDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithRandomBarsDirection = Exit as IShapeRandomBarsAnimation;
                    if (animationWithRandomBarsDirection != null) animationWithRandomBarsDirection.RandomBarsDirection = value.Value;
                }
            }
        }

        #endregion

        #region EntranceSpinAnimationSpinAmount

        /// <summary>
        /// Gets or sets the SpinAmount for the entrance SpinAnimation.
        /// </summary>
        public SpinAmount? EntranceSpinAnimationSpinAmount
        {
            get { return (Entrance as IShapeSpinAnimation)?.SpinAmount; }
            set
            {
                // Spin amount and spin direction both go through IShapeSpinAnimation. Each setter
                // changes only its own member on the local copy.
                if (EntranceSpinAnimationSpinAmount != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithSpinAmount = Entrance as IShapeSpinAnimation;
                    if (animationWithSpinAmount != null) animationWithSpinAmount.SpinAmount = value.Value;
                }
            }
        }

        #endregion

        #region ExitSpinAnimationSpinAmount

        /// <summary>
        /// Gets or sets the SpinAmount for the exit SpinAnimation.
        /// </summary>
        public SpinAmount? ExitSpinAnimationSpinAmount
        {
            get { return (Exit as IShapeSpinAnimation)?.SpinAmount; }
            set
            {
                // Exit counterpart for spin amount.
                if (ExitSpinAnimationSpinAmount != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithSpinAmount = Exit as IShapeSpinAnimation;
                    if (animationWithSpinAmount != null) animationWithSpinAmount.SpinAmount = value.Value;
                }
            }
        }

        #endregion

        #region EntranceSpinAnimationSpinDirection

        /// <summary>
        /// Gets or sets the SpinDirection for the entrance SpinAnimation.
        /// </summary>
        public SpinDirection? EntranceSpinAnimationSpinDirection
        {
            get { return (Entrance as IShapeSpinAnimation)?.SpinDirection; }
            set
            {
                // Sets the spin direction on a spin-type entrance. It shares its cast with
                // EntranceSpinAnimationSpinAmount.
                if (EntranceSpinAnimationSpinDirection != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithSpinDirection = Entrance as IShapeSpinAnimation;
                    if (animationWithSpinDirection != null) animationWithSpinDirection.SpinDirection = value.Value;
                }
            }
        }

        #endregion

        #region ExitSpinAnimationSpinDirection

        /// <summary>
        /// Gets or sets the SpinDirection for the exit SpinAnimation.
        /// </summary>
        public SpinDirection? ExitSpinAnimationSpinDirection
        {
            get { return (Exit as IShapeSpinAnimation)?.SpinDirection; }
            set
            {
                // Exit counterpart for spin direction.
                if (ExitSpinAnimationSpinDirection != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithSpinDirection = Exit as IShapeSpinAnimation;
                    if (animationWithSpinDirection != null) animationWithSpinDirection.SpinDirection = value.Value;
                }
            }
        }

        #endregion

        #region EntranceZoomAnimationVanishingPoint

        /// <summary>
        /// Gets or sets the VanishingPoint for the entrance ZoomAnimation.
        /// </summary>
        public VanishingPoint? EntranceZoomAnimationVanishingPoint
        {
            get { return (Entrance as IShapeZoomAnimation)?.VanishingPoint; }
            set
            {
                // Only a zoom-type entrance holds a vanishing point. Setting it on another kind
                // only makes the default local.
                if (EntranceZoomAnimationVanishingPoint != value)
                {
                    ApplyLocalEntranceIfUsingDefault();
                    var animationWithVanishingPoint = Entrance as IShapeZoomAnimation;
                    if (animationWithVanishingPoint != null) animationWithVanishingPoint.VanishingPoint = value.Value;
                }
            }
        }

        #endregion

        #region ExitZoomAnimationVanishingPoint

        /// <summary>
        /// Gets or sets the VanishingPoint for the exit ZoomAnimation.
        /// </summary>
        public VanishingPoint? ExitZoomAnimationVanishingPoint
        {
            get { return (Exit as IShapeZoomAnimation)?.VanishingPoint; }
            set
            {
                // Exit counterpart for the zoom vanishing point.
                if (ExitZoomAnimationVanishingPoint != value)
                {
                    ApplyLocalExitIfUsingDefault();
                    var animationWithVanishingPoint = Exit as IShapeZoomAnimation;
                    if (animationWithVanishingPoint != null) animationWithVanishingPoint.VanishingPoint = value.Value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Makes the originating shape dirty.
        /// </summary>
        public void MakeDirty()
        {
            // Does nothing while no shape is attached.
            Shape?.MakeDirty(true);
        }

        /// <summary>
        /// Called when object has been pasted into a collection.
        /// </summary>
        public void Paste()
        {
            // Each emphasis effect gets a fresh Guid, so a pasted copy does not share ids with the
            // original. Triggers on this shape that named the old Guid are rewritten to the new
            // one. Reading EmphasisAnimations creates an empty collection if none exists, and then
            // the loop does nothing.
            foreach (IShapeEmphasisAnimation emphasisAnimation in EmphasisAnimations)
            {
                var oldGuid = emphasisAnimation.Guid;
                emphasisAnimation.Guid = Guid.NewGuid();
                Shape?.Triggers.ReplaceGuid(oldGuid, emphasisAnimation.Guid);
            }
        }

        /// <summary>
        /// Copies properties from another animations instance
        /// </summary>
        public void CopyFrom(IShapeAnimations source)
        {
            // The source must also implement IAssignData, or this cast throws
            // InvalidCastException.
            History.History.Assign((IAssignData)source, this);

            // Each of the source's motion paths, found on the source's slide, is re-pointed to
            // this shape. The paths are moved, not copied, so the source no longer owns them
            // afterwards.
            foreach (var motionPath in source.MotionPaths)
            {
                motionPath.Shape = this.Shape;
            }
        }

        /// <summary>
        /// Writes the field directly. The Shape setter's event subscriptions and legacy fix-up are
        /// not run on this path.
        /// </summary>
        public ShapeAnimations(IShape shape)
        {
            this.shape = shape;
        }

        /// <summary>
        /// The owning shape is not copied, so the clone is detached until Shape is assigned. The
        /// cloned emphasis collection is re-pointed to this instance so that it reports to the
        /// clone and not to the original.
        /// </summary>
        public ShapeAnimations(ShapeAnimations other, CopyOptions copyOptions)
        {
            entrance = other.entrance.CloneMember(copyOptions);
            exit = other.exit.CloneMember(copyOptions);
            emphasisAnimations = other.emphasisAnimations.CloneMember(copyOptions);
            if (emphasisAnimations != null)
            {
                emphasisAnimations.ShapeAnimations = this;
            }
        }

        /// <summary>
        /// Builds the state from XML only. The shape stays null here as well.
        /// </summary>
        public ShapeAnimations(XElement xelement, IXContext context)
        {
            this.ReadXElement(xelement, context);
        }

        /// <summary>
        /// Gets the boolean value indicating whether this shape has any motion paths.
        /// </summary>
        public bool HasMotionPaths
        {
            get
            {
                // Needs an attached Shape, because Shape.Slide is read directly. No slide or no
                // shape collection gives false. Example: a slide holding two motion paths, one
                // owned by this shape, gives true, and that result is cached until the owner
                // changes or the slide's shapes change.
                if (!hasMotionPaths.HasValue)
                {
                    hasMotionPaths = Shape.Slide?.Shapes?.OfType<IMotionPath>().Any(motionPath => motionPath.Shape == Shape) ?? false;
                }

                return hasMotionPaths.Value;
            }
        }


        #region MotionPaths

        /// <summary>
        /// Gets the animation paths.
        /// </summary>
        public IList<IMotionPath> MotionPaths
        {
            get
            {
                // Computed fresh on each call as a new list. Adding to or removing from the
                // returned list does not change the slide. The check reads the shape field and
                // needs it to be non-null.
                if (shape.Slide != null)
                {
                    return
                        this.Shape.Slide.Shapes.OfType<IMotionPath>()
                            .Where(motionPath => motionPath.Shape == this.Shape)
                            .ToList();
                }

                return new List<IMotionPath>();
            }
        }
        #endregion

        #region AddEntranceAnimation(...)

        /// <summary>
        /// Adds the entrance animation to the passed in object.
        /// </summary>
        public static string AddEntranceAnimation(bwStageObject stageObject, string effectId, ShapeAnimation entranceAnimation, TimeSpan duration, Size slideSize)
        {
            // Builds an animation of the requested kind, creates its effect under effectId with
            // the given duration, and plays it through an animator on the stage object sized to
            // the slide. The false argument is what the instance entrance path also passes, while
            // the exit path passes true. The id is returned unchanged.
            AnimatorFactory.CreateAnimator(AnimationCreator.CreateAnimation(entranceAnimation).CreateAnimation(effectId, duration, false)).Animate(new AnimatableStageObject(stageObject, slideSize));
            return effectId;
        }

        #endregion

        #region AddExitAnimation(...)

        /// <summary>
        /// Adds the exit animation to the passed in object.
        /// </summary>
        public static string AddExitAnimation(bwStageObject stageObject, string effectId, ShapeAnimation exitAnimation, TimeSpan duration, Size slideSize)
        {
            // Same as the static entrance method, but passes true when the effect is created,
            // matching the instance exit path.
            AnimatorFactory.CreateAnimator(AnimationCreator.CreateAnimation(exitAnimation).CreateAnimation(effectId, duration, true)).Animate(new AnimatableStageObject(stageObject, slideSize));
            return effectId;
        }

        #endregion

        /// <summary>
        /// Specifies whether an animation supports a direction property.
        /// </summary>
        public static bool SupportsDirection(ShapeAnimation entranceAnimation)
        {
            // Twelve kinds return true, including Fly itself; every other kind, None included,
            // returns false. The instance Add methods use this to decide whether to layer an extra
            // Fly effect. For example, Wipe returns true.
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
                default:
                    return false;
            }
        }

        public string AddEntranceAnimation(bwStageObject stageObject, string effectId, TimeSpan? duration = null)
        {
            // The empty string signals that no effect was added: either the effective entrance
            // kind is None or there is no stage object.
            if (this.EntranceShapeAnimation == ShapeAnimation.None || stageObject == null)
                return string.Empty;

            // A null argument falls back to the entrance's own duration. With both null, the
            // .Value calls below throw.
            duration = duration ?? this.EntranceDuration;
            // Shape.Slide must be non-null here, because its size is used to build the animatable
            // wrapper.
            AnimatorFactory.CreateAnimator(this.Entrance.CreateAnimation(effectId, duration.Value, false)).Animate(new AnimatableStageObject(stageObject, Shape.Slide.Size));

            // A null EntranceDirection counts as "not None" in this test. Example: a Fade entrance
            // with direction Left produces the Fade effect plus a Fly effect from Left, both with
            // the same effectId and duration.
            if (this.EntranceShapeAnimation != ShapeAnimation.Fly && this.EntranceDirection != Direction.None && ShapeAnimations.SupportsDirection(this.EntranceShapeAnimation))
            {
                var flyAnimation = (AnimationCreator.CreateAnimation(ShapeAnimation.Fly) as IShapeFlyAnimation);
                flyAnimation.Direction = this.EntranceDirection.Value;
                AnimatorFactory.CreateAnimator(flyAnimation.CreateAnimation(effectId, duration.Value, false)).Animate(new AnimatableStageObject(stageObject, Shape.Slide.Size));
            }

            return effectId;
        }

        public string AddExitAnimation(bwStageObject stageObject, string effectId, TimeSpan? duration = null)
        {
            // Same early exit as the entrance path: an empty string when the effective exit kind
            // is None or there is no stage object.
            if (this.ExitShapeAnimation == ShapeAnimation.None || stageObject == null)
                return string.Empty;

            // Falls back to the exit duration. The slide must be attached for its size.
            duration = duration ?? this.ExitDuration;
            AnimatorFactory.CreateAnimator(this.Exit.CreateAnimation(effectId, duration.Value, true)).Animate(new AnimatableStageObject(stageObject, Shape.Slide.Size));

            if (this.ExitShapeAnimation != ShapeAnimation.Fly && this.ExitDirection != Direction.None && ShapeAnimations.SupportsDirection(this.ExitShapeAnimation))
            {
                // Unlike the entrance path, true is passed to AnimationCreator.CreateAnimation as
                // well as to the Fly effect's CreateAnimation.
                var flyAnimation = (AnimationCreator.CreateAnimation(ShapeAnimation.Fly, true) as IShapeFlyAnimation);
                flyAnimation.Direction = this.ExitDirection.Value;
                AnimatorFactory.CreateAnimator(flyAnimation.CreateAnimation(effectId, duration.Value, true)).Animate(new AnimatableStageObject(stageObject, Shape.Slide.Size));
            }

            return effectId;
        }


        #region Persistence

        public void WriteToElement(IXWriter writer, XElement element)
        {
            // The data is added as a child named "animEffect" under the given element.
            element.Add(this.CreateXElement(writer, "animEffect"));
        }

        /// <summary>
        /// Only local values are written. A shape that uses its defaults writes no entr or exit
        /// element, so on reading back those fields are null and the defaults apply again. Emphasis
        /// is written only when the collection exists and is non-empty.
        /// </summary>
        public XElement CreateXElement(IXWriter writer, XName name)
        {
            var xeffect = new XElement(name);
            if (entrance != null)
            {
                var entranceElement = new XElement("entr");
                entrance.WriteToElement(entranceElement);
                xeffect.Add(entranceElement);
            }
            if (exit != null)
            {
                var exitElement = new XElement("exit");
                exit.WriteToElement(exitElement);
                xeffect.Add(exitElement);
            }
            if (emphasisAnimations?.Any() == true)
                xeffect.Add(emphasisAnimations.CreateXElement(writer, "emphAnims"));

            return xeffect;
        }

        /// <summary>
        /// The animation is the first child element inside entr. An entr element with no children
        /// makes First throw InvalidOperationException. A missing entr sets the field to null,
        /// which means the shape uses its default entrance.
        /// </summary>
        public void ReadXElement(XElement xelement, IXContext context)
        {
            if (xelement.HasElement("entr"))
            {
                this.entrance = AnimationCreator.CreateAnimation(xelement.Element("entr").Elements().First(), context);
            }
            else
            {
                this.entrance = null;
            }

            // Same rule for exit: the first child element is read, and a missing element reverts
            // to the default exit.
            if (xelement.HasElement("exit"))
            {
                this.exit = AnimationCreator.CreateAnimation(xelement.Element("exit").Elements().First(), context); ;
            }
            else
            {
                this.exit = null;
            }

            // Emphasis is replaced only when the element is present. Otherwise the existing
            // collection is kept, which is null on a freshly constructed instance.
            if (xelement.HasElement("emphAnims"))
            {
                emphasisAnimations = new EmphasisAnimations(xelement.Element("emphAnims"), context, this);
            }
        }
        #endregion

        #region Serialization <3.3 backward compatibility

        /// <summary>
        /// Called by the formatter. Because the shape is NonSerialized, it is still null here, so
        /// the legacy fix-up waits until Shape is set.
        /// </summary>
        private ShapeAnimations(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        /// <summary>
        /// Writes the local fields, nulls included, not the effective values. A shape on defaults
        /// therefore round-trips back to defaults.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("entrance", this.entrance);
            info.AddValue("exit", this.exit);
            info.AddValue("emphAnims", this.emphasisAnimations);
        }

        /// <summary>
        /// Decoded entries are upgraded into one properties object and kept in
        /// upgradedAnimationProperties. If a shape is already attached, as on Restore, the fix-up
        /// applies those properties and clears them. The final call then applies the same
        /// properties object again, taken from the local variable.
        /// </summary>
        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            IFormatterConverter converter = Serialization.GetConverter(info);
            ShapeAnimationLegacyDeserializer deserializer = new ShapeAnimationLegacyDeserializer();
            // The entries are produced lazily, so they are read from info only while
            // DeserializeAndUpgrade enumerates them.
            IEnumerable<KeyValuePair<string, object>> entries = GetSerializationEntries(info);
            ShapeAnimationLegacyUpgradedProperties properties = deserializer.DeserializeAndUpgrade(entries, converter);
            this.upgradedAnimationProperties = properties;
            FixUpgradedAnimationDataForShape(deserializer);
            SetObjectData(properties);
        }

        private ILegacyAnimationUpgrader GetLegacyAnimationUpgrader()
        {
            // Falls back to a DefaultLegacyAnimationUpgrader when the workspace supplies none.
            return Workspace.LegacyAnimationUpgrader ?? new DefaultLegacyAnimationUpgrader();
        }

        private void FixUpgradedAnimationDataForShape(ShapeAnimationLegacyDeserializer deserializer = null)
        {
            // Returns early when there is no shape or no pending data. The Shape setter calls this
            // every time, and it is a no-op once the data has been consumed.
            if (shape == null || upgradedAnimationProperties == null)
            {
                return;
            }

            ILegacyAnimationUpgrader upgrader = GetLegacyAnimationUpgrader();

            // The deserializer from SetObjectData is reused when one is passed in. The Shape
            // setter path passes none, so a new one is created.
            if (deserializer == null)
            {
                deserializer = new ShapeAnimationLegacyDeserializer();
            }

            // Shape-specific corrections are made to the pending properties before they are
            // applied to the fields.
            deserializer.FixLegacyPropertiesForShape(upgradedAnimationProperties, shape, upgrader);
            SetObjectData(upgradedAnimationProperties);

            // We only need to use the upgrade data once, so clear it out here
            this.upgradedAnimationProperties = null;
        }

        /// <summary>
        /// Turns the SerializationInfo entries into name/value pairs in the order the enumerator
        /// yields them.
        /// </summary>
        private IEnumerable<KeyValuePair<string, object>> GetSerializationEntries(SerializationInfo info)
        {
            SerializationInfoEnumerator enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                yield return new KeyValuePair<string, object>(enumerator.Current.Name, enumerator.Current.Value);
            }
        }

        /// <summary>
        /// Replaces all three fields. A null emphasis collection in the data discards any existing
        /// one.
        /// </summary>
        private void SetObjectData(ShapeAnimationLegacyUpgradedProperties animationData)
        {
            // We need to use the upgrade SetObjectData context since Level, etc is not a valid property in ver ~3.3+

            this.entrance = animationData.EntranceAnimation;

            if (this.entrance != null)
            {
                // Older data kept level, direction and duration beside the animation. They are
                // copied onto the new entrance object here.
                CopyLegacyAnimationData(this.entrance, animationData.LegacyEntranceAnimationLevel, animationData.LegacyEntranceDirection, animationData.LegacyEntranceDuration);
            }

            this.exit = animationData.ExitAnimation;

            if (this.exit != null)
            {
                // Same copy for the exit's legacy level, direction and duration.
                CopyLegacyAnimationData(this.exit, animationData.LegacyExitAnimationLevel, animationData.LegacyExitDirection, animationData.LegacyExitDuration);
            }

            this.emphasisAnimations = animationData.EmphasisAnimations;

            if (this.emphasisAnimations != null)
            {
                // The upgraded emphasis collection is re-pointed to this instance as its owner.
                this.emphasisAnimations.ShapeAnimations = this;
            }
        }

        /// <summary>
        /// Each legacy value is applied only when it is non-null, and direction only when the
        /// target implements IShapeDirectionAnimation. Example: a duration of 2 s and direction
        /// Left on a target without that interface change only the Duration.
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

            IShapeDirectionAnimation targetDirAnimation = targetAnimation as IShapeDirectionAnimation;

            if (targetDirAnimation != null && legacyDirection != null)
            {
                targetDirAnimation.Direction = legacyDirection.Value;
            }
        }

        #endregion

        #region IHistoryData

        public void Restore(IHistoryState state)
        {
            // The history state travels in the streaming context, marked as Other. Unlike
            // AssignData, Restore then raises the full change notification.
            SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
            NotifyShapeAnimationChanged();
        }

        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true);
        }

        public IHistoryState CopyData()
        {
            // Gives the same snapshot that Save returns.
            return Save();
        }

        public void AssignData(IHistoryState state)
        {
            // Applies the state with a Remoting context and raises no change notification. The
            // project, dirty flag and paragraph rebuild are left to the caller.
            StreamingContext context = new StreamingContext(StreamingContextStates.Remoting, state);
            SetObjectData(state.Info, context);
        }

        #endregion
    }
}
