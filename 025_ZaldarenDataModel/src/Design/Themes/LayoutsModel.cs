/*
 * Holds a master's layouts and moves them between package parts and the model. LoadParts rebuilds
 * the children from a layout id list by resolving each id to a part through the context.
 * WriteParts does the reverse: it produces a fresh id list from the layouts' PartIds and writes
 * each layout part only when writing to a file.
 */
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Package;
using System.Linq;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Themes
{
    [ChildElementInfo(typeof(LayoutModel))]
    [Schema("layouts")]
    public sealed class LayoutsModel : SlideCollectionModel
    {
        /// <summary>
        /// With no context, or when an id resolves to no part, that id is skipped, so the
        /// collection can end up empty.
        /// </summary>
        internal void LoadParts(LayoutIdListModel layoutIdListModel, Zaldaren.Package.IModelWriterContext context = null)
        {
            // Clear
            RemoveAllChildren();

            layoutIdListModel.ChildElements
                        .OfType<LayoutIdModel>()
                        .ToList()
                        .ForEach(slideId =>
                        {
                            var slidePart = context?.GetPartById(slideId);
                            if (slidePart != null)
                            {
                                // The part is pushed for the build and popped in finally, so the
                                // context stack stays balanced even if element creation throws.
                                context.Push(slidePart);
                                try
                                {

                                    var element = ElementFactory(slidePart.Document.Root);
                                    element.Parent = this;
                                    // The part's root is attached as the inner element rather than
                                    // read through ReadXElement, unlike in
                                    // MasterSlidesModel.LoadParts.
                                    element.InnerElement = slidePart.Document.Root;
                                    if (element is SlideModel slide)
                                    {
                                        slide.PartId = slideId;
                                    }
                                    AddANode(element);

                                }
                                finally
                                {
                                    context.Pop();
                                }
                            }
                        });

        }

        internal LayoutIdListModel WriteParts(Zaldaren.Package.IModelWriter writer)
        {
            LayoutIdListModel layoutIdListModel = new LayoutIdListModel();

            var layouts = ChildElements.OfType<LayoutModel>().ToList();
            // Ids are listed in child order, and LoadParts walks them back in that same order.
            layoutIdListModel.Append(layouts.Select(slide => new LayoutIdModel() { Text = slide.PartId }));
            if (writer.IsWritingToFile())
            {
                layouts.ForEach(slide => slide.WritePart(writer));
            }

            return layoutIdListModel;
        }

        public LayoutsModel()
        {

        }

        public LayoutsModel(LayoutIdListModel layoutIdListModel, Zaldaren.Package.IModelWriterContext context)
        {
            LoadParts(layoutIdListModel, context);
        }
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LayoutsModel>(deep);
        }
    }
}
