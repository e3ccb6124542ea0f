/*
 * Holds the Id and Weight of one question counted by a result. A list of these supports lookup by
 * Id. ResultQuestionData reads and writes both values straight through its model, and only legacy
 * serialized data is read field by field. Two items are equal when both Id and Weight match, and
 * the hash code mixes the same two values, so equal items hash alike. ResultQuestionDataList wraps
 * each child model in a ResultQuestionData and finds the first item with a given Id.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.Design.Publish;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel.History;

namespace ElbeLia.DataModel.Quiz
{
    [Serializable]
    public sealed class ResultQuestionData : HistoryCollectionItem<ResultQuestionDataModel>, IResultQuestionData
    {
        public Guid ID
        {
            get
            {
                return Model.Id;
            }
            set
            {
                Model.Id = value;
            }
        }

        public int Weight
        {
            get
            {
                return Model.Weight;
            }
            set
            {
                Model.Weight = value;
            }
        }

        /// <summary>
        /// Uses the base's parameterless constructor, then writes both values into the model it
        /// provides.
        /// </summary>
        public ResultQuestionData(Guid id, int weight)
        {
            Model.Id = id;
            Model.Weight = weight;
        }

        public ResultQuestionData(ResultQuestionDataModel model)
            : base(model)
        {

        }

        private ResultQuestionData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        /// <summary>
        /// Each handler gets the entry in turn: the base first, then the "id" and then the "weight"
        /// handler. The method stops at the first one that reports the entry handled. False means
        /// none of them took it.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (entry.GetSimpleValue(c, "id", Model.Id))
            {
                return true;
            }

            if (entry.GetSimpleValue(c, "weight", Model.Weight))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Identical references match at once. A null or an object of another type fails the cast,
        /// giving false, before the field comparison runs.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as ResultQuestionData;
            return other != null && this.Equals(other);
        }

        public override int GetHashCode()
        {
            // Multiplying the Id hash by 397 before the XOR keeps Id and Weight from cancelling.
            // For example, an Id hash of 1 with weight 5 gives 397 ^ 5 = 392.
            return (Model.Id.Value.GetHashCode() * 397) ^ Model.Weight.Value;
        }

        private bool Equals(ResultQuestionData other)
        {
            // Both fields must match. Two items with the same Id but different weights are not
            // equal.
            return Model.Id.Value.Equals(other.ID) && Model.Weight.Value == other.Weight;
        }

        /// <summary>
        /// The static object.Equals returns true when both sides are null and false when only one
        /// is. Otherwise it calls the Equals override above.
        /// </summary>
        public static bool operator ==(ResultQuestionData left, ResultQuestionData right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ResultQuestionData left, ResultQuestionData right)
        {
            return !Equals(left, right);
        }
    }

    [Serializable]
    public sealed class ResultQuestionDataList : ModelCollectionBase<ResultQuestionDataListModel, ResultQuestionDataModel, IResultQuestionData>, IResultQuestionDataList
    {
        public ResultQuestionDataList(ResultQuestionDataListModel model)
            : base(model)
        {
        }

        private ResultQuestionDataList(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override IResultQuestionData CreateChildItem(ResultQuestionDataModel childModel)
        {
            return new ResultQuestionData(childModel);
        }

        /// <summary>
        /// Returns null when no item has the Id. With duplicate Ids, the earliest in collection
        /// order wins.
        /// </summary>
        public IResultQuestionData GetDataFromId(Guid id)
        {
            return this.FirstOrDefault(data => data.ID == id);
        }
    }
}
