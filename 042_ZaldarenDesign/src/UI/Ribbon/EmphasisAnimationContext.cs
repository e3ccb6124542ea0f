/*
 * Exposes the shared emphasis-animation settings of the current animation selection, read from and
 * written to AnimationContext. Each getter gathers one setting from every selected emphasis
 * animation and reduces the results with GetConsistentValue, passing null as its fallback. Each
 * setter writes the new value to all of those animations inside a single undo group labelled with
 * the Animation resource. The undo manager is resolved lazily from the Autofac container on first
 * use.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Animations;
using Zaldaren.Enums;
using Zaldaren.Undo;
using Autofac;
using Color = System.Drawing.Color;

namespace Zaldaren.Design.UI.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Emphasis animation settings of the selected animations.
    /// </summary>
    sealed class EmphasisAnimationContext
    {

        IUndoManagerProvider dnd;
        /// <summary>
        /// Resolves the provider from the container the first time it is needed and caches it in
        /// dnd; later calls reuse the cached instance.
        /// </summary>
        IUndoManagerProvider UndoManagerProvider => dnd ?? (dnd = ContainerFactoryBase.Container.Resolve<IUndoManagerProvider>());
        IUndoManager UndoManager => UndoManagerProvider.UndoManager;


        /// <summary>
        /// Gets or sets the duration of the animation.
        /// </summary>
        /// <value>The duration of the animation.</value>
        public TimeSpan? Duration
        {
            // Null when no emphasis animation type is selected; otherwise the selected durations
            // are reduced to one value.
            get => !AnimationContext.SelectedEmphasisAnimationType.HasValue ? null : AnimationContext.GetSelectedEmphasisAnimations().Select(animation => (TimeSpan?)animation.Duration).GetConsistentValue(null);
            set
            {
                // A null value, or no selected emphasis type, leaves the animations unchanged and
                // opens no undo group.
                if(!AnimationContext.SelectedEmphasisAnimationType.HasValue || !value.HasValue) return;
                using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.Animation))
                {
                    foreach (var animation in AnimationContext.GetSelectedEmphasisAnimations())
                    {
                        // Each animation joins the undo group before its value changes. Disposing
                        // the group after the loop closes the grouping, so the whole edit becomes
                        // one undoable step.
                        undoGroup.Add(animation);
                        animation.Duration = value.Value;
                    }
                }

            }
        }

        /// <summary>
        /// Gets or sets the amount for emphasis animations such as grow or shrink.
        /// </summary>
        /// <value>The emphasis amount.</value>
        public EmphasisAmount? EmphasisAmount
        {
            // Follows the same null rule as Duration, applied to the emphasis amount.
            get => !AnimationContext.SelectedEmphasisAnimationType.HasValue ? null : AnimationContext.GetSelectedEmphasisAnimations().Select(animation => (EmphasisAmount?)animation.EmphasisAmount).GetConsistentValue(null);

            set
            {
                if (!AnimationContext.SelectedEmphasisAnimationType.HasValue || !value.HasValue) return;
                using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.Animation))
                {
                    foreach (var animation in AnimationContext.GetSelectedEmphasisAnimations())
                    {
                        undoGroup.Add(animation);
                        animation.EmphasisAmount = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the easing for the animation.
        /// </summary>
        /// <value>The easing.</value>
        public EmphasisEasing? Easing
        {
            get => !AnimationContext.SelectedEmphasisAnimationType.HasValue ? null : AnimationContext.GetSelectedEmphasisAnimations().Select(animation => (EmphasisEasing?)animation.Easing).GetConsistentValue(null);

            set
            {
                if (!AnimationContext.SelectedEmphasisAnimationType.HasValue || !value.HasValue) return;

                using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.Animation))
                {
                    foreach (var animation in AnimationContext.GetSelectedEmphasisAnimations())
                    {
                        undoGroup.Add(animation);
                        animation.Easing = value.Value;
                    }
                }
            }
        }

        public EmphasisDirection? Direction
        {
            // Unlike the other settings, this getter does not check the selected emphasis type.
            // Only animations that implement IDirectionalEmphasisAnimation contribute, and all
            // others are ignored.
            get => AnimationContext.GetSelectedEmphasisAnimations().OfType<IDirectionalEmphasisAnimation>().Select(animation => (EmphasisDirection?)animation.Direction).GetConsistentValue(null);

            set
            {
                // Only a null value stops this setter; non-directional animations in the selection
                // are skipped by the filter below.
                if (!value.HasValue) return;
                using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.Animation))
                {
                    foreach (var animation in AnimationContext.GetSelectedEmphasisAnimations().OfType<IDirectionalEmphasisAnimation>())
                    {
                        undoGroup.Add(animation);
                        animation.Direction = value.Value;
                    }
                }
            }
        }


    }
}
