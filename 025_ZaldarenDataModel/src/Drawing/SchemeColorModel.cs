/*
 * Composite element tagged "schemeClr" that names a theme color through its "val" attribute,
 * starting at ThemeColorType.None. While manifest feature names are gathered, it adds the base
 * class's names first and then its own feedback-color feature.
 */
namespace Zaldaren.DataModel.Drawing
{
    using Zaldaren.DataModel.SimpleTypes;

    [Schema("schemeClr")]
    public sealed class SchemeColorModel : ModelCompositeElement
    {
        [Schema("val")]
        public EnumValue<Enums.ThemeColorType> ThemeColorType { get; set; } = Enums.ThemeColorType.None;

        /// <summary>
        /// Only Correct and Incorrect count as feedback colors; for those, "CustomFeedbackColors"
        /// is added after the base names, and any other value, None included, adds nothing.
        /// </summary>
        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            bool IsFeedbackColor()
            {
                return ThemeColorType == Enums.ThemeColorType.Correct || ThemeColorType == Enums.ThemeColorType.Incorrect;
            }

            base.AddManifestFeatureNames(modelWriterParticipant);

            if (IsFeedbackColor())
            {
                modelWriterParticipant.AddManifestFeature("CustomFeedbackColors");
            }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SchemeColorModel>(deep);
        }
    }
}
