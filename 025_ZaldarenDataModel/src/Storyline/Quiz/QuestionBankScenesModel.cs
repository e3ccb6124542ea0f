/*
 * Collects question bank scenes as a scenes list named bankLst, with QuestionBankSceneModel
 * declared as its child type; the XElement constructor passes loading straight to ScenesModel.
 */
using System.Xml.Linq;
using Zaldaren.DataModel.Design.Scenes;
using Zaldaren.DataModel.Enums;


using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    [ChildElementInfo(typeof(QuestionBankSceneModel))]
    [Schema("bankLst")]
    public sealed class QuestionBankScenesModel : ScenesModel
    {
        public QuestionBankScenesModel()
        {
        }

        public QuestionBankScenesModel(XElement element, Zaldaren.Package.IModelWriterContext context = null) 
            : base(element, context)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionBankScenesModel>(deep);
        }
    }
}
