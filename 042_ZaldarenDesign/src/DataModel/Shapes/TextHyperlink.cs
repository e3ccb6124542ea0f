/*
 * A hyperlink over a run of text, identified by a Guid kept in its model. Start, Length and a list
 * of hit rectangles live only on the object. Reset clears them, and AddRectangle merges each new
 * rectangle with one on the same row or column. GetBounds hands out a copy of that list. Clone
 * copies the model under a new id. Legacy binary data may hold either a guid or an old integer id.
 */
namespace Zaldaren.Design.DataModel.Shapes
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.Serialization;
    using Zaldaren.DataModel;
    using Zaldaren.DataModel.Design.Shapes;
    using Zaldaren.DataModel.SimpleTypes;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Utility;

    [Serializable]
    public sealed class TextHyperlink : HyperlinkBase<TextHyperlinkModel>, ITextHyperlink
    {
        /// <summary>
        /// Hit rectangles are kept on the object only, not in the model, and are rebuilt through
        /// Reset and AddRectangle.
        /// </summary>
        private readonly List<RectangleF> rects = new List<RectangleF>();

        public TextHyperlink(TextHyperlinkModel model) : base(model)
        {
        }

        private TextHyperlink(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public Guid Id
        {
            get { return Model.Id; }
            set { Model.Id = value; }
        }

        /// <summary>
        /// Plain properties that are not stored in the model, so Clone and serialization do not
        /// carry them.
        /// </summary>
        public int Start { get; set; }
        public int Length { get; set; }

        public void Reset()
        {
            rects.Clear();
            Start = 0;
            Length = 0;
        }

        /// <summary>
        /// The first stored rectangle whose top or left matches the new one, within
        /// FloatingPointHelper's tolerance, is replaced by their union. For example, (0,10,50,12)
        /// and (50,10,30,12) share top 10 and become (0,10,80,12). Returning right after the change
        /// stops the enumeration over the modified list, so at most one rectangle is merged.
        /// </summary>
        public void AddRectangle(RectangleF r)
        {
            foreach (var rect in rects.Where(rect => FloatingPointHelper.Equal(rect.Top, r.Top) || FloatingPointHelper.Equal(rect.Left, r.Left)))
            {
                rects.Remove(rect);
                rects.Add(RectangleF.Union(rect, r));
                return;
            }
            rects.Add(r);
        }

        /// <summary>
        /// ToArray returns a copy, so callers cannot change the stored list.
        /// </summary>
        public RectangleF[] GetBounds()
        {
            return rects.ToArray();
        }

        /// <summary>
        /// The clone gets newId, Enabled and TriggerGuid from this link, but not Start, Length or
        /// the rectangles.
        /// </summary>
        public ITextHyperlink Clone(Guid newId)
        {
            var clone = new TextHyperlink(Model.Clone<TextHyperlinkModel>(true))
            {
                Id = newId,
                Enabled = Enabled,
                TriggerGuid = TriggerGuid
            };

            return clone;
        }

        public override bool SupportsText
        {
            get { return true; }
        }

        public override string ToString()
        {
            return "Link: " + Id.ToString();
        }

        /// <summary>
        /// A non-empty guid wins; otherwise the old integer id is turned into a guid with
        /// IntToGuid, so older data still gets an id.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            var oldId = Serialization.TryGetInt32(info, SerializationConstants.Id);
            var guid = Serialization.TryGetGuid(info, SerializationConstants.Guid);
            Model.Id = guid != Guid.Empty ? guid : CommonUtils.IntToGuid(oldId);
        }

        /// <summary>
        /// Keys used in old binary streams; renaming them would stop old ids from being read.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Id = "id";
            public const string Guid = "guid";
        }
    }
}
