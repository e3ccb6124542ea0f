/*
 * Stores a question's guid and an integer weight, and carries both through copy construction,
 * legacy SerializationInfo entries and XML attributes on a resultData element. Every path writes
 * and reads the guid as a string. Equality is by value on the pair, so two separate instances with
 * the same guid and weight compare equal, hash alike and satisfy ==.
 */
using Zaldaren;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Publish;

namespace ElbeLia.Quiz
{
    /// <summary>
    /// Data that represents a result that can be associated with each question. This makes it possible to give
    /// a user different results based on which questions they got right.
    /// </summary>
    [Serializable]
    public sealed class ResultQuestionData : HistoryCollectionItem, IResultQuestionData
    {
        private Guid id;
        private int weight;

        protected override XName XName => "resultData";

        public Guid ID { get => id; set => id = value; }

        public int Weight { get => weight; set => weight = value; }

        public ResultQuestionData(Guid id, int weight)
        {
            this.id = id;
            this.weight = weight;
        }

        public ResultQuestionData(ResultQuestionData other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            id = other.id;
            weight = other.weight;
        }

        public ResultQuestionData(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private ResultQuestionData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Called once per serialized entry. The base gets the first claim, then the id and
            // weight names are matched, and false tells the caller that no one recognized the
            // entry.
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }
            else
            {
                string s = null;
                if (Serialization.GetString(entry, c, "id", ref s))
                {
                    id = new Guid(s);
                    return true;
                }
                if (Serialization.GetInt32(entry, c, "weight", ref weight))
                {
                    return true;
                }
            }

            return false;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("id", id.ToString());
            info.AddValue("weight", weight);
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);

            xelement.Add(new XAttribute("id", id.ToString()),
                         new XAttribute("weight", weight));

            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // Both attributes are required. A missing id makes the Guid constructor throw, and a
            // missing weight makes the int cast throw, so the expected input is XML written by
            // CreateXElement.
            id = new Guid((string)xelement.Attribute("id"));
            weight = (int)xelement.Attribute("weight");
        }

        #region equals

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is ResultQuestionData data && Equals(data);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The unchecked block lets the multiply by 397 wrap on overflow instead of
                // throwing. XOR with the weight then makes the same guid with weights 1 and 2 hash
                // differently.
                return (id.GetHashCode() * 397) ^ weight;
            }
        }

        private bool Equals(ResultQuestionData other)
        {
            return id.Equals(other.id) && weight == other.weight;
        }

        public static bool operator ==(ResultQuestionData left, ResultQuestionData right)
        {
            // Uses the static object.Equals. It returns true for two nulls, false when only one
            // side is null, and otherwise calls the Equals override above.
            return Equals(left, right);
        }

        public static bool operator !=(ResultQuestionData left, ResultQuestionData right)
        {
            return !Equals(left, right);
        }

        #endregion equals
    }
}
