/*
 * Extends the Storyline scene list for Quizmaker and declares question draw scenes and result
 * scenes as its child types; its constructors and its clone defer to StorylineScenesModel.
 */
using System.Xml.Linq;
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Storyline.Scenes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    [ChildElementInfo(typeof(QuestionDrawSceneModel))]
    [ChildElementInfo(typeof(ResultSceneModel))]
    public sealed class QuizMakerScenesModel : StorylineScenesModel
    {
        public QuizMakerScenesModel()
        {
        }

        public QuizMakerScenesModel(XElement element, Zaldaren.Package.IModelWriterContext context = null) 
            : base(element, context)
        {
        }
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuizMakerScenesModel>(deep);
        }
    }
}
