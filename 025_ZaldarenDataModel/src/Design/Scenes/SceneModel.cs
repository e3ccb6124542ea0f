/*
 * Models a named scene whose slides are written in one of two ways. For a file write,
 * Slides.WriteParts returns a slide id list that is kept in place of the slides; any other write
 * puts the slides inline. Reading reverses this when a non-empty id list is found. The sealed
 * SceneModel binds the generic base to SlidesModel.
 */
using Zaldaren.DataModel.SchemaManagement;
#region

namespace Zaldaren.DataModel.Design.Scenes
{
    using System;
    using System.Xml.Linq;

    using Zaldaren.DataModel.Design.Slides;
    using Zaldaren.DataModel.SimpleTypes;

    #endregion

    [ChildElementInfo(typeof (SlidesModel))]
    [Schema("scene")]
    public sealed class SceneModel : SceneModel<SlidesModel>
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SceneModel>(deep);
        }
    }
}

namespace Zaldaren.DataModel.Design.Scenes
{
    using System;
    using System.Xml.Linq;

    using Zaldaren.DataModel.Design.Slides;
    using Zaldaren.DataModel.SimpleTypes;

    [ChildElementInfo(typeof (SlideIdListModel))]
    public abstract class SceneModel<TSlidesModel> : CollectionItemModel where TSlidesModel : SlidesModel, new()
    {
        [Schema("name")]
        public StringValue Name { get; set; } = "";

        [Schema("desc")]
        public StringValue Description { get; set; } = "";

        [Schema("primaryId")]
        public GuidValue PrimaryId { get; set; } = System.Guid.Empty;

        public SlideIdListModel SlideIdList
        {
            get { return GetElement<SlideIdListModel>(); }
            set { SetElement(value); }
        }

        public TSlidesModel Slides
        {
            get { return GetElement<TSlidesModel>(); }
            protected set { SetElement(value); }
        }

        /// <summary>
        /// Admits exactly one slide form per write: the id list only for file writes and the slide
        /// collection only for other writes. Any other child falls through to the base rule.
        /// </summary>
        protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
        {
            if (childElement is SlideIdListModel)
            {
                return writer.IsWritingToFile();
            }

            if (childElement is TSlidesModel)
            {
                return !writer.IsWritingToFile();
            }

            return base.CanAddChildContent(childElement, writer);
        }

        /// <summary>
        /// Builds the id list before the base creates the element, so CanAddChildContent then
        /// admits the list that was just written.
        /// </summary>
        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            if (writer.IsWritingToFile())
            {
                SlideIdList = Slides.WriteParts(writer);
            }
            return base.CreateXElement(writer);
        }

        protected internal override void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext context = null)
        {
            base.ReadXElement(element, context);

            // Only an id list that has children triggers loading. The list is detached first so it
            // is not kept as a child, and with no context the ids are dropped without loading any
            // slides.
            if (FindElement<SlideIdListModel>()?.HasChildren == true)
            {
                var slideIDs = SlideIdList;
                SlideIdList = null;
                if (context != null)
                {
                    Slides.LoadParts(slideIDs, context);
                }
            }
        }

        protected SceneModel()
        {
        }

        protected SceneModel(XElement element, Zaldaren.Package.IModelWriterContext context = null)
        {
            Load(element, context);
        }
    }
}
