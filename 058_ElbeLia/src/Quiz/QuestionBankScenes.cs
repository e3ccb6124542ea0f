/*
 * Holds the project's question bank scenes. Children read from XML are built by the scene factory,
 * and the list written on save keeps only items that a save filter, resolved from the container,
 * includes. It also answers whether a bank name is already taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;
using Autofac;

namespace ElbeLia.Quiz
{
    [System.Serializable]
    public sealed class QuestionBankScenes : global::Zaldaren.Design.Scenes, IQuestionBankScenes
    {

        public QuestionBankScenes(IProject project)
            : base(project)
        {

        }

        public QuestionBankScenes(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {

        }

        /// <summary>
        /// Every child element becomes a question bank scene, whatever its content.
        /// </summary>
        protected override IScene CreateChildItem(System.Xml.Linq.XElement xelement, IXContext context)
        {
            return exSceneFactory.CreateQuestionBankScene(xelement, context);
        }

        /// <summary>
        /// The filter is resolved on every save. Items it rejects are left out of the written list,
        /// and the rest keep their order.
        /// </summary>
        protected override List<IScene> GetListToPersist(IXWriter writer)
        {
            var saveFilter = ContainerFactoryBase.Container.Resolve<ISaveFilter>();

            return base.GetListToPersist(writer).Where(saveFilter.IsIncluded).ToList();
        }

        /// <summary>
        /// Unlike QuestionBankScene.NameExists, no scene is skipped, so a bank's own name counts as
        /// used. Matching is case-insensitive, and a null name throws.
        /// </summary>
        public bool IsBankNameUsed(string name)
        {
            foreach (IQuestionBankScene scene in this)
            {
                if (string.CompareOrdinal(scene.Name.ToLower(), name.ToLower()) == 0)
                {
                    return true;
                }

            }

            return false;
        }


        /// <summary>
        /// References to this member are compile errors because of the error flag; the body only
        /// defers to the base.
        /// </summary>
        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            return false;
        }
        #region ISerializable Members

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]

        private QuestionBankScenes(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

    }

}
