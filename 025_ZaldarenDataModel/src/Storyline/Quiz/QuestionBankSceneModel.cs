/*
 * Describes a question bank scene as a simulation scene that holds a draw slide GUID and one bank
 * properties child element, and clones itself as its own concrete type.
 */
using System;




using Zaldaren.DataModel.Design.Scenes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Scenes;


using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    [ChildElementInfo(typeof(QuestionBankScenePropertiesModel))]
    public sealed class QuestionBankSceneModel : SimulationSceneModel
    {
        /// <summary>
        /// Starts as Guid.Empty, converted to GuidValue by the initializer, until a draw slide is
        /// assigned.
        /// </summary>
        [Schema("drawG")]
        public SimpleTypes.GuidValue DrawSlideGuid { get; set; } = System.Guid.Empty;

        public QuestionBankScenePropertiesModel Properties
        {
            get { return GetElement<QuestionBankScenePropertiesModel>(); }
            set { SetElement(value); }
        }

        public QuestionBankSceneModel()
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionBankSceneModel>(deep);
        }
    }
}
