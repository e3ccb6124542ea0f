/*
 * Models a named text style with a level (default H1), a type (default BuiltIn), a block style
 * child and an optional hyperlink styles child. Hyperlink styles reach the output only when
 * modified, and in that case the style also records the TextStyleHyperlinks manifest feature, so
 * the two overrides must keep the same IsModified test.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [ChildElementInfo(typeof(TextStyleBlockStyleModel))]
    [ChildElementInfo(typeof(TextStyleHyperlinkStylesModel))]
    [Schema("textStyle")]
    public sealed class TextStyleModel : CollectionItemModel
    {
        #region Properties 

        [Schema("name")]
        public StringValue Name { get; set; } = string.Empty;

        [Schema("lev")]
        public EnumValue<TextStyleLevel> Level { get; set; } = TextStyleLevel.H1;

        [Schema("typ")]
        public EnumValue<TextStyleType> Type { get; set; } = TextStyleType.BuiltIn;

        public TextStyleBlockStyleModel BlockStyle
        {
            get => GetElement<TextStyleBlockStyleModel>();
            set => SetElement(value);
        }

        public TextStyleHyperlinkStylesModel HyperlinkStyles
        {
            // Read with FindElement, so null when absent; AddManifestFeatureNames guards for that.
            get => FindElement<TextStyleHyperlinkStylesModel>();
            set => SetElement(value);
        }

        #endregion

        #region Implementation 

        /// <summary>
        /// An unmodified hyperlink styles child is left out even when present; other children
        /// follow the base rule.
        /// </summary>
        protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
        {
            bool result;
            if (childElement is TextStyleHyperlinkStylesModel hyperlinkStyles)
                result = hyperlinkStyles.IsModified;
            else
                result = base.CanAddChildContent(childElement, writer);
            return result;
        }

        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);
            // A null HyperlinkStyles counts as unmodified via ?? false, and a null participant
            // skips the feature through ?. instead of throwing.
            if (HyperlinkStyles?.IsModified ?? false)
                modelWriterParticipant?.AddManifestFeature("TextStyleHyperlinks");
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleModel>(deep);
        }

        #endregion


    }
}
