/*
 * Slide collection that rebuilds itself from the package parts listed in a slide id list, and
 * writes its slides back out as parts along with a new id list. Loading parses the parts in
 * parallel but adds the slides in list order. Writing relies on each slide's PartId for both the
 * id list and the part names.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace Zaldaren.DataModel.Design.Slides
{
    [Schema("slides")]
    public class SlidesModel : SlideCollectionModel
    {
        internal void LoadParts(SlideIdListModel slideIdListModel, Zaldaren.Package.IModelWriterContext context = null)
        {
            RemoveAllChildren();

            var slideIds = slideIdListModel.ChildElements.OfType<SlideIdModel>().ToList();

            var slideModels = new ConcurrentDictionary<SlideIdModel, ModelElement>();
            var slideParts = new ConcurrentDictionary<SlideIdModel, Zaldaren.Package.IPart>();
            // Parts are looked up one at a time before the parallel step; with no context every
            // entry is null and no slide is loaded.
            slideIds.ForEach(slideId => slideParts[slideId] = context?.GetPartById(slideId));

            Parallel.ForEach(slideIds, slideId =>
            {
                if (slideParts.TryGetValue(slideId, out var part) && part != null)
                {
                    var slideModel = ElementFactory(part.Document.Root);
                    slideModel.Parent = this;
                    slideModel.ReadXElement(part.Document.Root, context);

                    if (slideModel is SlideModel slide)
                    {
                        slide.PartId = slideId;
                        // Runs inside the parallel loop, so dispatch calls may overlap and arrive
                        // in any order.
                        SlideModel.Messages.Dispatch(new SlideModel.Messages.SlideLoaded(slide));
                    }

                    slideModels.TryAdd(slideId, slideModel);
                }
            });

            // This sequential pass restores list order. For ids A, B and C where B had no part,
            // the children end up as A then C.
            slideIds.ForEach(slideId =>
            {
                if (slideModels.TryGetValue(slideId, out var slideModel))
                    AddANode(slideModel);
            });
        }

        internal SlideIdListModel WriteParts(Zaldaren.Package.IModelWriter writer)
        {
            var slideIdListModel = new SlideIdListModel();

            var slides = ChildElements.OfType<SlideModel>().ToList();

            slideIdListModel.Append(slides.Select(slide => new SlideIdModel { Text = slide.PartId }));

            if (writer.IsWritingToFile())
                slides.ForEach(slide => slide.WritePart(writer));

            return slideIdListModel;
        }

        protected override ModelElement CloneModel(bool deep) => CloneModel<SlidesModel>(deep);
    }
}
