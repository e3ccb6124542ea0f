/*
 * Keeps a text hyperlink's Guid identity, its character span (Start, Length) and the rectangles it
 * covers, and saves the identity to XML and binary serialization. AddRectangle merges each new
 * rectangle into a stored one that shares a top or left edge or passes the ContainsInclusive test
 * on the other's TopLeft. GetBounds therefore returns merged rectangles. Clone and the copy
 * constructor carry the rectangles and span over, and Reset empties them before they are collected
 * again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
	[Serializable]
	public sealed class TextHyperlink : HyperlinkBase, ITextHyperlink
	{
		public const string LocalName = "txtHlink";

		private Guid id = Guid.Empty;
		private readonly List<RectangleF> rects = new List<RectangleF>();

        public TextHyperlink(Guid id)
		{
			this.id = id;
		}

        public TextHyperlink(Zaldaren.Model.Text.IHyperlink hyperLink)
		{
			this.id = hyperLink.Id;
		}

        public TextHyperlink(TextHyperlink other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            id = other.id;
            // ToList gives the copy its own list, so later AddRectangle or Reset calls on either
            // object leave the other untouched.
            rects = other.rects.ToList();
            Start = other.Start;
            Length = other.Length;
        }

        public TextHyperlink(XElement xelement, IXContext context) : base(xelement, context)
		{
		}

        /// <summary>
        /// Only Clone calls this, and it skips the base copy, so Clone sets Enabled and TriggerGuid
        /// itself.
        /// </summary>
        private TextHyperlink(Guid id, TextHyperlink other)
        {
            this.id = id;
            rects = other.rects.ToList();
            Start = other.Start;
            Length = other.Length;
        }

        public Guid Id
        {
            get { return id; }
            set { id = value; }
        } //links are strong identified by Guid

        public int Start { get; set; }
        public int Length { get; set; }

		public void Reset()
		{
            rects.Clear();
        
            Start = 0;
            Length = 0;
        }

		/// <summary>
		/// Example: with (0,0,50,10) stored, adding (50,0,30,10) matches on Top, so the stored one
		/// is removed and the union (0,0,80,10) goes back in through recursion; each round removes
		/// one stored rectangle, so merging ends once nothing matches.
		/// </summary>
		public void AddRectangle(RectangleF newRect)
		{
			RectangleF? existingRectInLine = rects.Where(rect => rect.Top == newRect.Top ||
														rect.Left == newRect.Left ||
														rect.ContainsInclusive(newRect.TopLeft()) ||
														newRect.ContainsInclusive(rect.TopLeft()))
                                    .Select(rect => (RectangleF?)rect).FirstOrDefault();

            if (existingRectInLine == null)
            {
				rects.Add(newRect);
				return;
            }

			rects.Remove(existingRectInLine.Value);
			AddRectangle(RectangleF.Union(existingRectInLine.Value, newRect));
		}

        public RectangleF[] GetBounds()
        {
            return rects.ToArray();
        }

		public ITextHyperlink Clone(Guid newId)
		{
			return new TextHyperlink(newId, this) { Enabled = Enabled, TriggerGuid = TriggerGuid };
		}

		public override bool SupportsText => true;

        public override string ToString()
		{
			return "Link: " + Id.ToString();
		}

		protected override XName XName => LocalName;

		public override XElement CreateXElement(IXWriter writer)
		{
			var element = base.CreateXElement(writer);
			element.Add(new XAttribute("g", id));
			return element;
		}

        public override void ReadXElement(XElement xelement, IXContext context)
		{
			base.ReadXElement(xelement, context);
			// The explicit Guid conversion throws if the "g" attribute is missing or not a valid
			// Guid.
			id = (Guid)xelement.Attribute("g");
		}

		#region Serialization

        TextHyperlink(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
			
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Besides the base data only the id is written, under "guid"; rectangles, Start and
            // Length are not stored.
            info.AddValue("guid", id);
        }

		public override void SetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.SetObjectData(info, context);

            // A non-empty "guid" entry wins; otherwise the integer "id" entry (0 when absent)
            // becomes the id through CommonUtils.IntToGuid.
            var intId = Serialization.TryGetInt32(info, "id", 0);
			var guid = Serialization.TryGetGuid(info, "guid", Guid.Empty);

            if (guid != Guid.Empty)
            {
                id = guid;

                return;
            }

			id = CommonUtils.IntToGuid(intId);
		}

		#endregion
	}
}
