/*
 * The project root for a story: a required scenes child plus quiz manager and cursor context
 * children marked NotRequired, each read and replaced by type. Its three constructors forward to
 * ProjectModel, building the model either empty, bound to a package part, or bound to a part and
 * an XML element.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Design.Projects;
using Zaldaren.DataModel.Package;
using System.Xml.Linq;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline
{
    [Schema("story")]
    [ChildElementInfo(typeof(Scenes.SimulationScenesModel))]
    [ChildElementInfo(typeof(Quiz.QuizManagerModel))]
    [ChildElementInfo(typeof(CursorContextModel))]
    public sealed class StoryModel : ProjectModel
    {
        public Scenes.SimulationScenesModel Scenes
        {
            get { return GetElement<Scenes.SimulationScenesModel>(); }
            set { SetElement(value); }
        }

        [NotRequired]
        public Quiz.QuizManagerModel QuizManager
        {
            get { return GetElement<Quiz.QuizManagerModel>(); }
            set { SetElement<Quiz.QuizManagerModel>(value); }
        }

        [NotRequired]
        public CursorContextModel CursorContext
        {
            get { return GetElement<CursorContextModel>(); }
            set { SetElement<CursorContextModel>(value); }
        }

        public StoryModel()
        {
        }

        public StoryModel(IPart part)
            : base(part)
        {
        }

        /// <summary>
        /// Passes both the part and the XElement to ProjectModel, so the story is built over that
        /// element rather than a new one.
        /// </summary>
        public StoryModel(IPart part, XElement element)
            : base(part, element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<StoryModel>(deep);
        }
    }
}
