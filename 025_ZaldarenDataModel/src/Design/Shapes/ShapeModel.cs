/*
 * Models one shape as attribute values and typed child elements, and decides what gets written
 * when it is serialized. Several attribute defaults act as "unset" markers: CanAddAttribute and
 * CanAddChildContent compare against them, so unchanged values and empty children are left out.
 * AddManifestFeatureNames applies the same tests to report the features a shape uses.
 * AddMediaReferences reports the asset guid, and CreateXElement prepares the triggers child before
 * the base class writes the element. Subclasses such as the sound shape reuse all of this and add
 * their own children.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Design.PropertyBag;
using Zaldaren.DataModel.Design.Renderers.Shapes;
using Zaldaren.DataModel.Design.Shapes.Controls.Dials;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Timeline;
using Zaldaren.DataModel.Triggers;
using Guid = System.Guid;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    /// <summary>
    /// The ChildElementInfo list names the child element types a shape may hold. Each child
    /// property in the region below reads or replaces one of them through GetElement or FindElement
    /// and SetElement.
    /// </summary>
    [ChildElementInfo(typeof(ShapeAppearanceModel))]
    [ChildElementInfo(typeof(ShapeAnimationsModel))]
    [ChildElementInfo(typeof(PresetDrawingShapeRendererModel))]
    [ChildElementInfo(typeof(ChildListModel))]
    [ChildElementInfo(typeof(ShapeSlideSizeModel))]
    [ChildElementInfo(typeof(ShapeLocationModel))]
    [ChildElementInfo(typeof(HyperlinkModel))]
    [ChildElementInfo(typeof(ShapeTextModel))]
    [ChildElementInfo(typeof(ShapeFormattedTextModel))]
    [ChildElementInfo(typeof(ShapePlaceholderModel))]
    [ChildElementInfo(typeof(PropertyBagModel))]
    [ChildElementInfo(typeof(ShapeAltTextModel))]
    [ChildElementInfo(typeof(ShapeScoringDataModel))]
    [ChildElementInfo(typeof(ShapePaddingModel))]
    [ChildElementInfo(typeof(ShapeDragDropPropertiesModel))]
    [ChildElementInfo(typeof(DialDataModel))]
    [ChildElementInfo(typeof(ShapeStatesModel))]
    [ChildElementInfo(typeof(TriggersModel))]
    [ChildElementInfo(typeof(ShapeColorMapOverrideModel))]
    [ChildElementInfo(typeof(ShapeFontMapOverrideModel))]
    public class ShapeModel : TimeCollectionItemModel
    {
        #region Attributes

        [Schema("id")]
        public Int32Value Id { get; set; } = (Int32Value)0;

        [Schema("name"), NotRequired, ExplicitCopy]
        public StringValue Name { get; set; }

        /// <summary>
        /// The default is kept as the literal number shown; serialization compares nothing against
        /// it here, so it is written like any other attribute.
        /// </summary>
        [Schema("state")]
        public Int32Value State { get; set; } = (Int32Value)32775;

        [Schema("zOrder")]
        public Int32Value ZOrder { get; set; } = (Int32Value)(-1);

        [Schema("editCtx")]
        public StringValue EditingContext { get; set; } = (StringValue)"Normal";

        [Schema("initState")]
        public StringValue InitialState { get; set; } = (StringValue)""; // empty string

        [Schema("handCur")]
        public BooleanValue UseHandCursor { get; set; } = (BooleanValue)true;

        [Schema("rot")]
        public SingleValue Rotation { get; set; } = (SingleValue)(-1.0f);

        [Schema("acc")]
        public BooleanValue IsAccessible { get; set; } = (BooleanValue)true;

        /// <summary>
        /// float.MaxValue is a sentinel default. CanAddAttribute leaves the attribute out while
        /// Opacity still equals it, so any real value, even 1, is written.
        /// </summary>
        [Schema("opac")]
        public SingleValue Opacity { get; set; } = (SingleValue)float.MaxValue;

        /// <summary>
        /// Color.Empty means no color key; CanAddAttribute writes the attribute only once a
        /// non-empty color is set.
        /// </summary>
        [Schema("clrKey")]
        public ShapeColorKeyValue ColorKey { get; set; } = Color.Empty;

        [Schema("grpId")]
        public StringValue GroupId { get; set; } = (StringValue)"";

        [Schema("assetG"), NotRequired]
        public GuidValue AssetGuid { get; set; } = System.Guid.Empty;

        [Schema("parentG"), NotRequired]
        public GuidValue ParentGuid { get; set; } = System.Guid.Empty;

        /// <summary>
        /// An empty CustomName is neither written as an attribute nor reported as the
        /// CustomShapeName manifest feature.
        /// </summary>
        [Schema("customName")]
        public StringValue CustomName { get; set; } = (StringValue)"";

        /// <summary>
        /// A value of 1 counts as the default. Both CanAddAttribute and AddManifestFeatureNames
        /// test it with the same 1e-05 tolerance, so the attribute is written exactly when
        /// UseNewFontScaling is reported.
        /// </summary>
        [Schema("builtInDefaultTextScaleFactor")]
        public SingleValue BuiltInDefaultTextScaleFactor { get; set; } = (SingleValue) 1.0f;

        /// <summary>
        /// CanAddAttribute returns false for this property in every case, so it is never written as
        /// an attribute, whatever its value.
        /// </summary>
        [Schema("clrSchemeOvr")]
        public EnumValue<ThemeColorScheme> ColorSchemeOverride { get; set; } = ThemeColorScheme.Default;

        #endregion

        #region Child Elements

        public ShapeAppearanceModel Appearance { get { return GetElement<ShapeAppearanceModel>(); } set { SetElement(value); } }

        public TriggersModel Triggers { get { return GetElement<TriggersModel>(); } set { SetElement(value); } }

        [NotRequired]
        public ShapeAnimationsModel Animations { get { return GetElement<ShapeAnimationsModel>();  } set { SetElement(value); } }

        [NotRequired]
        public PresetDrawingShapeRendererModel Renderer { get { return GetElement<PresetDrawingShapeRendererModel>(); } set { SetElement(value); } }

        [NotRequired]
        public ShapeStatesModel States { get { return GetElement<ShapeStatesModel>(); } set { SetElement(value); } }
        
        public ChildListModel Children { get { return GetElement<ChildListModel>(); } set { SetElement(value); } }

        public ShapeSlideSizeModel DesignedSlideSize { get { return GetElement<ShapeSlideSizeModel>(); } set { SetElement(value); } }

        public ShapeLocationModel Location { get { return GetElement<ShapeLocationModel>(); } set { SetElement(value); } }

        public HyperlinkModel Hyperlink { get { return GetElement<HyperlinkModel>(); } set { SetElement(value); } }

        [NotRequired]
        public ShapeTextModel Text { get { return GetElement<ShapeTextModel>(); } set { SetElement(value); } }

        [NotRequired]
        public ShapeFormattedTextModel FormattedText { get { return GetElement<ShapeFormattedTextModel>(); } set { SetElement(value); } }

        public ShapePlaceholderModel Placeholder { get { return GetElement<ShapePlaceholderModel>(); } set { SetElement(value); } }

        [NotRequired]
        public PropertyBagModel PropertyBag { get { return GetElement<PropertyBagModel>(); } set { SetElement(value); } }

        public ShapeAltTextModel AltText { get { return GetElement<ShapeAltTextModel>(); } set { SetElement(value); } }

        [NotRequired]
        public ShapeScoringDataModel ScoringData { get { return GetElement<ShapeScoringDataModel>(); } set { SetElement(value); } }

        [NotRequired]
        public ShapePaddingModel Padding { get { return GetElement<ShapePaddingModel>(); } set { SetElement(value); } }

        [NotRequired]
        public ShapeDragDropPropertiesModel DragDropProperties { get { return GetElement<ShapeDragDropPropertiesModel>(); } set { SetElement(value); } }

        public DialDataModel DialData { get { return GetElement<DialDataModel>(); } set { SetElement(value); } }

        /// <summary>
        /// Like FontMapOverride, this is read with FindElement rather than GetElement.
        /// CanAddChildContent returns false for its type, so it is never written as child content.
        /// </summary>
        [NotRequired]
        public ShapeColorMapOverrideModel ColorMapOverride { get { return FindElement<ShapeColorMapOverrideModel>(); } set { SetElement(value); } }

        [NotRequired]
        public ShapeFontMapOverrideModel FontMapOverride { get { return FindElement<ShapeFontMapOverrideModel>(); } set { SetElement(value); } }

        #endregion

        /// <summary>
        /// Decides per property whether an attribute goes into the output. Listed properties are
        /// written only when they differ from their default or are non-empty; every other property
        /// falls through to the base rule.
        /// </summary>
        internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
        {
            switch (attr.Property.PropertyName)
            {
                case nameof(Opacity):
                    return !Opacity.Equals(float.MaxValue);
                case nameof(ColorKey):
                    return !ColorKey.Value.IsEmpty;
                case nameof(GroupId):
                    return !string.IsNullOrEmpty(GroupId);
                case nameof(Name):
                    return !string.IsNullOrEmpty(Name);
                case nameof(Text):
                    return !string.IsNullOrEmpty(Text);
                case nameof(CustomName):
                    return !string.IsNullOrEmpty(CustomName);
                case nameof(BuiltInDefaultTextScaleFactor):
                    // Example: 1.000005 is within 1e-05 of 1 and is omitted, while 1.5 is written.
                    return !BuiltInDefaultTextScaleFactor.Value.FloatingPointEqual(1f, 1e-05);
                case nameof(ColorSchemeOverride):
                    return false;
                default:
                    return base.CanAddAttribute(attr, writer);
            }
        }

        /// <summary>
        /// Decides per child element whether its content is written, by pattern matching on the
        /// child's runtime type. Empty text, blank placeholders, childless bags and renderers, and
        /// all-zero padding are skipped; unlisted types use the base rule.
        /// </summary>
        protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
        {
            switch (childElement)
            {
                case ShapeTextModel model:
                    return !string.IsNullOrEmpty(model.Text);
                case ShapePlaceholderModel placeholderModel:
                    // A placeholder is kept if any one field is set. For example, Type None with
                    // an empty SubType and a non-empty Guid is still written.
                    return placeholderModel.Guid != System.Guid.Empty || placeholderModel.Type != PlaceholderType.None || !string.IsNullOrEmpty(placeholderModel.SubType);
                case PropertyBagModel propertyBagModel:
                    return propertyBagModel.HasChildren;
                case PresetDrawingShapeRendererModel rendererModel:
                    return rendererModel.HasChildren;
                case ShapeAltTextModel altTextModel:
                    return !string.IsNullOrEmpty(altTextModel.Text);
                case ShapePaddingModel shapePaddingModel:
                    // Padding counts as empty only when all four sides are zero; the All flag is
                    // not consulted.
                    return !shapePaddingModel.IsEmpty;
                case ShapeColorMapOverrideModel _:
                    return false;
                case ShapeFontMapOverrideModel _:
                    return false;
                default:
                    return base.CanAddChildContent(childElement, writer);
            }
        }

        /// <summary>
        /// Adds this shape's asset guid after the base class has added its own references. The
        /// target is an ISet, so a guid already present stays there once.
        /// </summary>
        internal override void AddMediaReferences(ISet<Guid> mediaReferences)
        {
            base.AddMediaReferences(mediaReferences);
            mediaReferences.Add((Guid)AssetGuid);
        }

        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);
            // The null-conditional call means a missing participant skips feature reporting
            // without throwing.
            if (!string.IsNullOrEmpty(CustomName))
            {
                modelWriterParticipant?.AddManifestFeature("CustomShapeName");
            }
            if (!BuiltInDefaultTextScaleFactor.Value.FloatingPointEqual(1f, 1e-05))
            {
                modelWriterParticipant?.AddManifestFeature("UseNewFontScaling");
            }
        }

        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            // Runs before base serialization, so whatever SetCopiedGuid records from this shape's
            // Guid is already in place when the triggers child is written. If no TriggersModel is
            // found, the step is skipped.
            FindElementOfType<TriggersModel>()?.SetCopiedGuid(Guid);
            return base.CreateXElement(writer);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            // Passing ShapeModel as the type argument makes the clone a ShapeModel; each subclass
            // overrides this with its own type so that a clone keeps its concrete type.
            return CloneModel<ShapeModel>(deep);
        }
    }
}
