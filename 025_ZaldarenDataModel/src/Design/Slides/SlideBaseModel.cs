/*
 * Abstract base for slide models: child elements are exposed as typed properties over the element
 * tree, and attributes carry schema names with defaults. Serialization overrides drop the color
 * scheme override attribute and the property bag when they hold nothing, and record a manifest
 * feature for a non-automatic inheritable reset mode. CreateXElement also changes the model itself
 * just before the base class writes it.
 */
using System;
using System.Xml.Linq;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Design.PropertyBag;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Timeline;
using Zaldaren.DataModel.Triggers;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Slides
{
    [ChildElementInfo(typeof(ShapesModel))]
    [ChildElementInfo(typeof(SlideSizeModel))]
    [ChildElementInfo(typeof(SlideAppearanceModel))]
    [ChildElementInfo(typeof(SlideTransitionModel))]
    [ChildElementInfo(typeof(PropertyBagModel))]
    [ChildElementInfo(typeof(ThemeColorListModel))]
    [ChildElementInfo(typeof(TriggersModel))]
    public abstract class SlideBaseModel : TimeCollectionItemModel
    {
        #region Elements

        public SlideSizeModel Size
        {
            get => GetElement<SlideSizeModel>();
            set => SetElement(value);
        }

        public SlideAppearanceModel Appearance
        {
            get => GetElement<SlideAppearanceModel>();
            set => SetElement(value);
        }

        public ShapesModel Shapes
        {
            get => GetElement<ShapesModel>();
            set => SetElement(value);
        }

        [NotRequired]
        public TriggersModel Triggers
        {
            // Read with FindElement, so the getter is null when there is no triggers child;
            // CreateXElement depends on that to decide whether to add an empty one.
            get => FindElement<TriggersModel>();
            set => SetElement(value);
        }

        public SlideTransitionModel Transition
        {
            get => GetElement<SlideTransitionModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Although NotRequired, this is read with GetElement, unlike Triggers and ThemeColorList;
        /// an empty bag is still left out of the output by CanAddChildContent.
        /// </summary>
        [NotRequired]
        public PropertyBagModel PropertyBag
        {
            get => GetElement<PropertyBagModel>();
            set => SetElement(value);
        }

        [NotRequired]
        [ExplicitCopy]
        public ThemeColorListModel ThemeColorList
        {
            get => FindElement<ThemeColorListModel>();
            set => SetElement(value);
        }

        #endregion

        #region Attributes

        [Schema("id")]
        public Int32Value Id { get; set; } = 0;

        [Schema("state")]
        public Int32Value State { get; set; } = 2;

        [Schema("showMasterSp")]
        public BooleanValue HideBackgroundGraphics { get; set; } = false;

        [Schema("name")]
        public StringValue Name { get; set; } = string.Empty;

        [Schema("role")]
        public StringValue Role { get; set; } = string.Empty;

        [Schema("resetMode")]
        public EnumValue<ResetMode> ResetModeOld { get; set; } = ResetMode.Automatically;

        /// <summary>
        /// Null by default, meaning no inheritable reset mode is set; AddManifestFeatureNames
        /// reacts only to a set value other than Automatically.
        /// </summary>
        [Schema("resetModeInheritable")]
        public EnumValue<ResetMode> ResetModeInheritable { get; set; } = (ResetMode?)null;

        [Schema("layoutG")]
        public GuidValue LayoutGuid { get; set; } = new Guid("{7F817A98-1FEC-49af-97A0-9A010CD18BA4}");

        [Schema("stateG")]
        public GuidValue StateAssociationGuid { get; set; } = System.Guid.Empty;

        [Schema("showPlay")]
        public BooleanValue OnlyShowObjectsAtPlayhead { get; set; } = false;

        [Schema("clrScheme")]
        public EnumValue<ThemeColorScheme> ColorScheme { get; set; } = ThemeColorScheme.Default;

        [Schema("clrSchemeOvr")]
        public EnumValue<ThemeColorScheme> ColorSchemeOverride { get; set; } = ThemeColorScheme.Default;

        [Schema("isDrawingThemeUpgraded")]
        public BooleanValue IsDrawingThemeUpgraded { get; set; } = false;

        #endregion

        #region Implementation

        /// <summary>
        /// Matches by property name string, so renaming ColorSchemeOverride silently stops this
        /// check. Example: with the override at Default the attribute is skipped, any other scheme
        /// makes it written, and every other attribute follows the base rule.
        /// </summary>
        internal override bool CanAddAttribute(
            ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
        {
            bool result;
            if (attr.Property.PropertyName == "ColorSchemeOverride")
                result = ColorSchemeOverride != ThemeColorScheme.Default;
            else
                result = base.CanAddAttribute(attr, writer);
            return result;
        }

        /// <summary>
        /// Writes the property bag only when it has children, so an empty bag adds no element;
        /// other children follow the base rule.
        /// </summary>
        protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
        {
            bool result;
            if (childElement is PropertyBagModel propertyBagModel)
                result = propertyBagModel.HasChildren;
            else
                result = base.CanAddChildContent(childElement, writer);
            return result;
        }

        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);
            // HasValue guards the null default; e.g. null or Automatically adds nothing beyond the
            // base features, while any other mode adds FeedbackMasterProperties.
            if (ResetModeInheritable.HasValue && ResetModeInheritable != ResetMode.Automatically)
                modelWriterParticipant.AddManifestFeature("FeedbackMasterProperties");
        }

        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            // Sets the flag on the model itself before writing, so every serialized slide carries
            // true and the in-memory model stays changed afterward.
            IsDrawingThemeUpgraded = true;
            // Stamps this slide's Guid onto an existing triggers child; this runs before the empty
            // triggers may be added below, so a newly created one is not stamped in this call.
            FindElementOfType<TriggersModel>()?.SetCopiedGuid(Guid);
            // When writing to a file, a slide with no triggers gets an empty TriggersModel, so
            // file output always has one and the model keeps it.
            if (writer.IsWritingToFile() && Triggers == null)
                Triggers = new TriggersModel();
            return base.CreateXElement(writer);
        }

        #endregion
    }
}
