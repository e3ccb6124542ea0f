/*
 * Collection of slide masters, each loaded from and written to its own package part. LoadParts
 * clears the children and handles each id in the master id list that the context resolves. For
 * each one it builds the element from the part's root, reads it with that part pushed on the
 * context, and records the id as the master's PartId. WriteParts builds a new MasterIdListModel
 * from the masters' PartIds and writes each master part only when the writer targets a file.
 */
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Package;
using System.Collections.Generic;
using System.Linq;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Themes
{
    ///<summary>
    /// Slide Master List.
    ///</summary>
    [ChildElementInfo(typeof(MasterSlideModel))]
    [Schema("slides")]
    public sealed class MasterSlidesModel : SlideCollectionModel
    {
        /// <summary>
        /// Ids the context cannot resolve are skipped rather than failing, and so is every id when
        /// the context is null.
        /// </summary>
        internal void LoadParts(MasterIdListModel slideIdListModel, Zaldaren.Package.IModelWriterContext context = null)
        {
            // Clear
            RemoveAllChildren();

            slideIdListModel.ChildElements
                        .OfType<SlideIdModel>()
                        .ToList()
                        .ForEach(slideId =>
                        {
                            var slidePart = context?.GetPartById((string)slideId);
                            if(slidePart != null)
                            {
                                context.Push(slidePart);
                                try
                                {
                                    
                                    var element = ElementFactory(slidePart.Document.Root);
                                    element.Parent = this;
                                    // The root is read with the context while this master's part
                                    // is the one pushed on it.
                                    element.ReadXElement(slidePart.Document.Root, context);
                                    if (element is SlideModel slide)
                                    {
                                        slide.PartId = slideId;
                                    }
                                    AddANode(element);
                                  
                                }
                                finally 
                                {
                                    // Popped in finally, so a read failure leaves the context as
                                    // it was before this master.
                                    context.Pop();
                                }
                            }
                        });

        }

        internal MasterIdListModel WriteParts(Zaldaren.Package.IModelWriter writer)
        {
            MasterIdListModel masterIdListModel = new MasterIdListModel();

            var layouts = ChildElements.OfType<MasterSlideModel>().ToList();
            // Each master contributes its PartId in child order, even when no parts are written to
            // a file.
            masterIdListModel.Append(layouts.Select(slide => new SlideIdModel() { Text = slide.PartId }));
            if (writer.IsWritingToFile())
            {
                layouts.ForEach(slide => slide.WritePart(writer));
            }

            return masterIdListModel;
        }

        public MasterSlidesModel()
        {

        }

        public MasterSlidesModel(MasterIdListModel masterIdListModel, Zaldaren.Package.IModelWriterContext context)
        {
            LoadParts(masterIdListModel, context);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MasterSlidesModel>(deep);
        }
    }
}
