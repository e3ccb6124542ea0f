/*
 * Stores a list of question GUIDs as QuestionIdModel children and exposes them as a List<Guid>
 * that is rebuilt from the children on each read.
 */
using System;


using System.Collections.Generic;


using System.Linq;


using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    [ChildElementInfo(typeof(QuestionIdModel))]
    [Schema("questionIdLst")]
    public sealed class QuestionIdListModel : ModelCompositeElement
    {
        public List<Guid> Value
        {
            // Returns a fresh list through the implicit operator, so adding to it leaves the
            // children unchanged; assign Value to keep the edits.
            get { return (List<Guid>)this; }
            set
            {
                ReplaceList(value);
            }
        }

        public QuestionIdListModel()
        {

        }

        public QuestionIdListModel(List<Guid> value)
        {
            value?.ForEach(g => AppendChild(new QuestionIdModel(g)));
        }

        public static implicit operator List<Guid>(QuestionIdListModel value)
        {
            return value.ChildElements.OfType<QuestionIdModel>().Select(g => g.Value.Value).ToList();
        }

        void ReplaceList(List<Guid> value)
        {
            // Clearing first makes assignment a replacement: with children [c], setting [a, b]
            // leaves exactly a and then b.
            RemoveAllChildren();
            value.ForEach(g => AppendChild(new QuestionIdModel(g)));
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionIdListModel>(deep);
        }
    }
}
