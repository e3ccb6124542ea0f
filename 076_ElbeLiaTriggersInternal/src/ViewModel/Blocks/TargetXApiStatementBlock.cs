/*
 * Chooses the target of an xAPI statement, which is a slide, a shape, or free custom text.
 * XApiTargetType decides which stored field counts. Slide and shape selections write the Guid and
 * the type together inside one trigger change action, while custom text goes through its own
 * trigger unit. Options come as a flat list of slides then shapes, or as a lazily built, cached
 * dictionary split into slides, objects and custom.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Enums;
using Zaldaren.Design.Triggers;
using Properties_Resources=Zaldaren.Design.Properties.Resources;
using Action = System.Action;

#endregion

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal class TargetXApiStatementBlock : ComboBoxBlock, ICustomTextCategorizedOptions
    {
        #region Fields
        /// <summary>
        /// Filled on first access of CategorizedOptions and then reused, so its lists and selection
        /// flags are those of that first build.
        /// </summary>
        private IReadOnlyDictionary<string, IList<ITriggerOption>> categorizedOptions;
        #endregion

        #region Properties
        public override string DisplayText
        {
            get
            {
                if(!IsAssigned)
                {
                    return Properties_Resources.Unassigned;
                }

                return GetTargetText(Trigger);
            }
        }
        /// <summary>
        /// Text held by the base class wins; until it is set, the value stored in the custom-text
        /// unit is shown.
        /// </summary>
        public override string CustomText { get => base.CustomText ?? customTextTriggerUnit.GetCurrent(Trigger);
            set => base.CustomText = value;
        }

        public override bool AllowCustomText => true;

        public bool CustomTextApplied => Trigger.XApiTargetType == XApiTargetType.Custom;

        /// <summary>
        /// Assignment is judged by target type. A slide must still exist in the project, a shape
        /// must still be found, and custom text must be non-empty.
        /// </summary>
        public override bool IsAssigned
        {
            get
            {
                switch(Trigger.XApiTargetType)
                {
                    case XApiTargetType.Slide:
                        return Slides.Any(slide => slide.Guid.Equals(Trigger.XApiStatementTargetGuid));

                    case XApiTargetType.Object:
                        return Trigger.FindShape(Trigger.XApiStatementTargetGuid) != null;

                    case XApiTargetType.Custom:
                        return !string.IsNullOrEmpty(Trigger.XApiStatementCustomTarget);

                    default:
                        // Any target type outside the three handled ones throws rather than
                        // reporting unassigned.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        /// <summary>
        /// Deferred query over every scene's slides, re-run on each use.
        /// </summary>
        private IEnumerable<ISlide> Slides => Trigger.Project.Scenes.SelectMany(scene => scene.Slides);
        #endregion

        #region Methods
        private readonly ITriggerUnit<string> customTextTriggerUnit;

        public TargetXApiStatementBlock(ITrigger trigger, ITriggerUnit<string> customTextTriggerUnit) : base(trigger)
        {
            this.customTextTriggerUnit = customTextTriggerUnit;
        }

        /// <summary>
        /// Wraps the write of the current CustomText into the custom-text unit inside a change
        /// action on the legacy trigger.
        /// </summary>
        public override Action GetSelectCustomAction()
        {
            return CreateTriggerChangeAction(Trigger.LegacyTrigger, ()=>
            {
                CreateUnitChangeAction(customTextTriggerUnit, CustomText)();
            });
        }

        /// <summary>
        /// Slide options come first, followed by the sorted shape options.
        /// </summary>
        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return GetSlideOptions().Concat(GetShapeOptions());
        }

        /// <summary>
        /// Uses the same labelling rules as slide targets: self-reference for the trigger's slide,
        /// and this-slide wording for a layer's root.
        /// </summary>
        private string GetOptionDisplayName(ISlide slide)
        {
            if(Trigger.Slide.Guid.Equals(slide.Guid))
            {
                return slide.SelfReferenceOptionText;
            }

            if(Trigger.Slide.IsLayer)
            {
                if(Trigger.Slide.RootSlide.Guid.Equals(slide.Guid))
                {
                    return Properties_Resources.ThisSlide;
                }
            }

            return slide.DisplayName;
        }

        /// <summary>
        /// The type check stops a stored shape Guid from marking a slide as selected, and the shape
        /// overload does the reverse.
        /// </summary>
        private bool IsSelected(ISlide slide)
        {
            if(Trigger.XApiTargetType == XApiTargetType.Slide)
            {
                return Trigger.XApiStatementTargetGuid.Equals(slide.Guid);
            }

            return false;
        }

        private bool IsSelected(IShape shape)
        {
            if(Trigger.XApiTargetType == XApiTargetType.Object)
            {
                return Trigger.XApiStatementTargetGuid.Equals(shape.Guid);
            }

            return false;
        }

        /// <summary>
        /// The Guid and the type are set together in one action so that the stored Guid is always
        /// read with its matching type.
        /// </summary>
        private Action CreateSelectShapeAction(IShape shape)
        {
            return CreateTriggerChangeAction(Trigger.LegacyTrigger, ()=>
            {
                Trigger.XApiStatementTargetGuid = shape.Guid;
                Trigger.XApiTargetType = XApiTargetType.Object;
            });
        }

        private Action CreateSelectSlideAction(ISlide slide)
        {
            return CreateTriggerChangeAction(Trigger.LegacyTrigger, ()=>
            {
                Trigger.XApiStatementTargetGuid = slide.Guid;
                Trigger.XApiTargetType = XApiTargetType.Slide;
            });
        }

        /// <summary>
        /// Built once with the ??= operator, which assigns the dictionary only while the cached
        /// field is null.
        /// </summary>
        public IReadOnlyDictionary<string, IList<ITriggerOption>> CategorizedOptions =>
                                categorizedOptions ??= new Dictionary<string, IList<ITriggerOption>>
                                {
                                    {
                                        Properties_Resources.Slides, GetSlideOptions().ToList()
                                    },
                                    {
                                        Properties_Resources.Objects, GetShapeOptions().ToList()
                                    },
                                    {
                                        ElbeLia.Triggers.Properties.Resources.Custom, new List<ITriggerOption>
                                        {
                                            new TextInputTriggerOption(Trigger.XApiTargetType == XApiTargetType.Custom, GetSelectCustomAction())
                                        }
                                    }
                                };

        /// <summary>
        /// The category is the scene name of each slide's root slide.
        /// </summary>
        protected IList<ITriggerOption> GetSlideOptions()
        {
            var slideOptions = new List<ITriggerOption>();
            slideOptions.AddRange(this.Slides.Select(slide => new TriggerOption(GetOptionDisplayName(slide), slide.RootSlide?.Scene.DisplayName,
                IsSelected(slide), CreateSelectSlideAction(slide), true)));

            return slideOptions;
        }
        protected IList<ITriggerOption> GetShapeOptions()
        {
            var shapeOptions = new List<ITriggerOption>();
            // 360 Frame Backing Slide -> Only return marker objects.
            if (Trigger.Slide.LegacySlide is ThreeSixtyDegreeMediaBackingSlide)
            {
                // On a 360-degree media backing slide, only marker shapes on that slide are
                // offered.
                shapeOptions.AddRange(
                    Trigger.Slide
                        .Shapes
                        .Where(shape=> shape.LegacyShape is IThreeSixtyDegreeMediaMarker)
                        .Select(shape =>
                        new HighlightShapeTriggerOption(shape.DisplayName,
                            string.Format(Properties_Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape),
                            CreateSelectShapeAction(shape), shape.Guid))
                        );

            }
            // Otherwise the user is either on Base or Action Trigger
            else
            {
                // Otherwise, the shapes of the root slide and of each of its sub-slides are
                // offered, each categorized by the name of the slide that owns it.
                shapeOptions.AddRange(Trigger.Slide.RootSlide.Shapes.Select(shape =>
                    new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Properties_Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape),
                        CreateSelectShapeAction(shape), shape.Guid)));

                foreach (var layer in Trigger.Slide.RootSlide.SubSlides)
                {
                    shapeOptions.AddRange(layer.Shapes.Select(shape =>
                        new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Properties_Resources.ObjectsOnX, shape.Slide.DisplayName),
                            IsSelected(shape), CreateSelectShapeAction(shape), shape.Guid)));
                }
            }
            
            // The merged list is sorted naturally by display name, so shapes from different layers
            // interleave.
            return shapeOptions.OrderBy(option=>option.DisplayName, new NaturalStringComparer()).ToList();
        }

        /// <summary>
        /// Shared static lookup of the target's display name. A slide or shape that cannot be found
        /// yields null, so DisplayText calls it only after IsAssigned passes.
        /// </summary>
        internal static string GetTargetText(ITrigger trigger)
        {
            switch(trigger.XApiTargetType)
            {
                case XApiTargetType.Slide:
                    return trigger.Project.FindSlideFromGuid(trigger.XApiStatementTargetGuid)?.DisplayName;

                case XApiTargetType.Object:
                    return trigger.FindShape(trigger.XApiStatementTargetGuid)?.DisplayName;

                case XApiTargetType.Custom:
                    return trigger.XApiStatementCustomTarget;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
