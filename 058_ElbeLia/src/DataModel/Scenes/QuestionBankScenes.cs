/*
 * Holds a project's question bank scenes as a collection that commits automatically on change.
 * Each child is built from its model by the scene factory, and when saving, scenes the save filter
 * rejects are left out. It also checks case-insensitively whether a bank name is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Storyline.Quiz;
using ElbeLia.DataModel.Storyline;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.Design.DataModel.Scenes;
using Zaldaren.Design.Publish;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;
using ElbeLia.Slides;
using Autofac;

namespace ElbeLia.DataModel.Scenes
{
    [Serializable]
    public sealed class QuestionBankScenes : Scenes<QuestionBankScenesModel, QuestionBankSceneModel,
        MovieSlidesModel>, IQuestionBankScenes
    {
        protected override bool AutoCommitOnChange => true;

        public QuestionBankScenes(IProject project, QuestionBankScenesModel model) : base(project, model)
        {}

        protected override IScene CreateChildItem(QuestionBankSceneModel childModel)
        {
            return exSceneFactory.CreateQuestionBankScene(childModel);
        }

        /// <summary>
        /// Resolves ISaveFilter from the container on every save and keeps only the scenes it
        /// includes; if the base list has three scenes and the filter rejects one, two are written.
        /// </summary>
        protected override List<IScene> GetListToPersist(IXWriter writer)
        {
            var saveFilter = Configuration.ContainerFactoryBase.Container.Resolve<ISaveFilter>();
            return base.GetListToPersist(writer).Where(saveFilter.IsIncluded).ToList();
        }

        /// <summary>
        /// Unlike QuestionBankScene.NameExists, no scene is skipped, so a bank's own name counts as
        /// used; both names are lowered, then compared ordinally.
        /// </summary>
        public bool IsBankNameUsed(string name)
        {
            foreach (var scene in this)
            {
                if (string.CompareOrdinal(scene.Name.ToLower(), name.ToLower()) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        #region Serialization

        QuestionBankScenes(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

    }
}
