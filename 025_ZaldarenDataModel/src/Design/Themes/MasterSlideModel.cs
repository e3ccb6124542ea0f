/*
 * Slide master holding theme fonts, optional text styles and its layouts. When the master is
 * written to a file, the layouts are stored as a layout id list pointing to separate layout parts;
 * otherwise they are stored inline as a LayoutsModel. CanAddChildContent picks which of the two is
 * serialized. CreateXElement rebuilds the id list from the layouts before serializing, so the ids
 * written match the current layouts.
 */
using Zaldaren.DataModel.Design.Media;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Design.TextStyles;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;
using Autofac.Core;
using System.Windows.Forms.VisualStyles;
using System.Xml.Linq;
using System.Xml.XPath;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Themes
{
    ///<summary>
    /// Slide Master.
    ///</summary>
    [ChildElementInfo(typeof(ThemeFontsModel))]
    [ChildElementInfo(typeof(TextStylesModel))]
    [ChildElementInfo(typeof(LayoutIdListModel))]
    [ChildElementInfo(typeof(LayoutsModel))]
    [Schema("master")]
    public sealed class MasterSlideModel : BaseLayoutModel
    {
        [Schema("preserve")]
        public BooleanValue Preserve { get; set; } = false;

        public ThemeFontsModel Fonts
        {
            get => GetElement<ThemeFontsModel>();
            set => SetElement(value);
        }

        [NotRequired]
        [ExplicitCopy]
        public TextStylesModel TextStyles
        {
            get => FindElement<TextStylesModel>();
            set => SetElement(value);
        }

        public LayoutIdListModel LayoutIdList
        {
            get => GetElement<LayoutIdListModel>();
            set => SetElement(value);
        }

        public LayoutsModel Layouts
        {
            get => GetElement<LayoutsModel>();
            set => SetElement(value);
        }

        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);
            // Registers the TextStyles property under the manifest feature name
            // "CustomTextStyles", in addition to the base features.
            modelWriterParticipant.AddManifestFeature(nameof(TextStyles), "CustomTextStyles");
        }

        protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
        {
            // For example, writing to a file emits LayoutIdList and omits Layouts, while any other
            // writer gets Layouts inline and no id list.
            return childElement switch
            {
                LayoutIdListModel => writer.IsWritingToFile(),
                LayoutsModel => !writer.IsWritingToFile(),
                _ => base.CanAddChildContent(childElement, writer),
            };
        }

        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {

            if (writer.IsWritingToFile())
            { // Only write the Slide list when writing to file
                // Must run before base.CreateXElement, which serializes LayoutIdList. WriteParts
                // also writes each layout part to the package.
                this.LayoutIdList = Layouts.WriteParts(writer);
            }

            return base.CreateXElement(writer);
        }

        protected override Zaldaren.Package.IModelWriter CreateSlidePartWriter(Zaldaren.Package.IModelWriter writer)
        {
            // A master gets its own slide master part, keyed by PartId.
            return writer.AddNewSlideMasterPart(PartId);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MasterSlideModel>(deep);
        }
    }
}
