/*
 * Keeps a document's horizontal and vertical guides in two typed lists, and handles selecting,
 * adding, removing, hit-testing, pasting and persisting them. The public lookups hand out fresh
 * IGuide lists, so the stored lists change only through the mutating and reading methods. Those
 * methods announce changes through Command.NotifyGuideChanged or
 * ProjectFile.Current.NotifyGuideChanged. The same lists are written to XML by CreateXElement and
 * ReadXElement, and to a SerializationInfo by GetObjectData and the private constructor. Restore
 * reads back the keys GetObjectData writes.
 */
namespace Zaldaren.Design
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using Zaldaren;
    using Zaldaren.Design.Commands;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.History;
    using Zaldaren.Model;
    using Zaldaren.Runtime.Serialization;
    using Orientation = System.Windows.Forms.Orientation;

    [Serializable]
    public sealed class Guides : IHistoryData, ISerializable
    {
        private List<HorizontalGuide> horizontalguides;

        private List<VerticalGuide> verticalguides;

        /// <summary>
        /// A new list is built on every access, so adding to or removing from it leaves the stored
        /// guides unchanged.
        /// </summary>
        public IList<IGuide> HorizontalGuides => horizontalguides.Cast<IGuide>().ToList();

        public IList<IGuide> VerticalGuides => verticalguides.Cast<IGuide>().ToList();

        /// <summary>
        /// SingleOrDefault gives null when nothing is selected and throws if more than one guide is
        /// selected; SetSelection keeps it to one by clearing first.
        /// </summary>
        public IGuide SelectedGuide =>
            HorizontalGuides.Concat(VerticalGuides).SingleOrDefault(guide => guide.Selected);

        public Guides()
        {
            verticalguides = new List<VerticalGuide>();
            horizontalguides = new List<HorizontalGuide>();
        }

        /// <summary>
        /// Both lists are set only by ReadXElement here, so this constructor depends on it
        /// assigning both fields.
        /// </summary>
        public Guides(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        /// <summary>
        /// Reads the same two keys that GetObjectData writes; the key constants must stay in step
        /// with it.
        /// </summary>
        private Guides(SerializationInfo info, StreamingContext context)
        {
            verticalguides = (List<VerticalGuide>)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, SerializationConstants.VerticalGuides, typeof(List<VerticalGuide>));
            horizontalguides = (List<HorizontalGuide>)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, SerializationConstants.HorizontalGuides, typeof(List<HorizontalGuide>));
        }

        public void ClearSelection()
        {
            foreach (var guide in horizontalguides) guide.Selected = false;
            foreach (var guide in verticalguides) guide.Selected = false;
        }

        /// <summary>
        /// The argument must be a Guide instance, because the cast is needed to set Selected.
        /// </summary>
        public void SetSelection(IGuide guide)
        {
            ClearSelection();
            ((Guide) guide).Selected = true;
        }

        /// <summary>
        /// A guide that is neither a VerticalGuide nor a HorizontalGuide is ignored and raises no
        /// notification; adding the same guide twice stores it twice.
        /// </summary>
        public void Add(IGuide guide)
        {
            if (guide is VerticalGuide v)
            {
                verticalguides.Add(v);
                Command.NotifyGuideChanged();
            }

            if (guide is HorizontalGuide h)
            {
                horizontalguides.Add(h);
                Command.NotifyGuideChanged();
            }
        }

        public void Remove(IGuide guide)
        {
            if (guide is VerticalGuide v)
            {
                verticalguides.Remove(v);
                Command.NotifyGuideChanged();
            }

            if (guide is HorizontalGuide h)
            {
                horizontalguides.Remove(h);
                Command.NotifyGuideChanged();
            }
        }

        /// <summary>
        /// Drops every guide of the same orientation at exactly the same position, with no
        /// tolerance, then adds the given one. Add notifies, and the last line notifies again.
        /// Example: with vertical guides at 40 and 42, updating with a vertical guide at 40 removes
        /// only the one at 40.
        /// </summary>
        public void Update(IGuide guide)
        {
            if (guide is VerticalGuide)
                verticalguides.RemoveAll(v => v.Position == guide.Position);

            if (guide is HorizontalGuide)
                horizontalguides.RemoveAll(h => h.Position == guide.Position);

            Add(guide);
            Command.NotifyGuideChanged();
        }

        /// <summary>
        /// Vertical guides are tested against x and horizontal ones against y, and a vertical hit
        /// is returned first. A guide at 100 matches 96 through 104, since the distance must be
        /// under 5.
        /// </summary>
        public Guide? GetGuide(int x, int y)
        {
            var tolerance = 5;

            return (Guide)verticalguides?.Find(v => IsWithinTolerance(v.Position, x, tolerance)) ??
                   horizontalguides?.Find(h => IsWithinTolerance(h.Position, y, tolerance));
        }

        /// <summary>
        /// A null input is ignored, which lets CanPaste always return true. The clone is shifted
        /// with MoveByAmount(5) until no guide of its orientation lies within 4 of it. A clone at
        /// an existing guide's exact position is therefore moved at least once, because a distance
        /// of 0 counts as a hit.
        /// </summary>
        public void Paste(IGuide? copiedGuide)
        {
            if (copiedGuide is null) return;
            var clonedGuide = copiedGuide.Clone();
            while (GetGuide(clonedGuide.Position, clonedGuide.Orientation) is not null)
            {
                clonedGuide.MoveByAmount(5);
            }

            Add(clonedGuide);
            SetSelection(clonedGuide);

            ProjectFile.Current.NotifyGuideChanged();
        }

        public bool CanCopy()
        {
            return this.SelectedGuide is not null;
        }

        public bool CanPaste()
        {
            return true;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerializationConstants.VerticalGuides, verticalguides);
            info.AddValue(SerializationConstants.HorizontalGuides, horizontalguides);
        }

        public XElement CreateXElement(IXWriter writer, XName name)
        {
            var xelement = new XElement(name);

            xelement.Add(verticalguides.CreateXElement(SerializationConstants.VerticalXml,
                item => item.CreateXElement(writer, SerializationConstants.Guide)));
            xelement.Add(horizontalguides.CreateXElement(SerializationConstants.HorizontalXml,
                item => item.CreateXElement(writer, SerializationConstants.Guide)));

            return xelement;
        }

        public void ReadXElement(XElement xelement, IXContext context)
        {
            verticalguides = xelement
                .Element(SerializationConstants.VerticalXml).ToList<VerticalGuide>(item => new VerticalGuide(item, context));
            horizontalguides = xelement
                .Element(SerializationConstants.HorizontalXml).ToList<HorizontalGuide>(item => new HorizontalGuide(item, context));
        }

        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true);
        }

        /// <summary>
        /// Missing keys fall back to empty lists. Selection is cleared after both lists are
        /// replaced, so no restored guide stays selected.
        /// </summary>
        public void Restore(IHistoryState state)
        {
            verticalguides = state.Info.TryGetValue(SerializationConstants.VerticalGuides, new List<VerticalGuide>());
            horizontalguides = state.Info.TryGetValue(SerializationConstants.HorizontalGuides, new List<HorizontalGuide>());
            ClearSelection();
            ProjectFile.Current.NotifyGuideChanged();
        }

        /// <summary>
        /// Paste uses this check. Horizontal searches only horizontal guides; any other orientation
        /// searches vertical guides.
        /// </summary>
        private IGuide? GetGuide(int position, Orientation orientation)
        {
            var tolerance = 5;
            if (orientation == Orientation.Horizontal)
                return horizontalguides?.Find(h => IsWithinTolerance(h.Position, position, tolerance));
            return verticalguides?.Find(v => IsWithinTolerance(v.Position, position, tolerance));
        }

        /// <summary>
        /// Subtracting as long keeps positions near the int limits from overflowing, for example
        /// int.MaxValue minus -1. The comparison is strict, so a distance of exactly 5 is a miss.
        /// </summary>
        private static bool IsWithinTolerance(int guidePosition, int position, int tolerance)
        {
            return Math.Abs((long)guidePosition - (long)position) < tolerance;
        }

        /// <summary>
        /// Holds the SerializationInfo keys and XML element names. Renaming one means data written
        /// under the old name is not found when it is read.
        /// </summary>
        private static class SerializationConstants
        {
            public const string VerticalGuides = "verticalguides";

            public const string HorizontalGuides = "horizontalguides";

            public const string VerticalXml = "vert";

            public const string HorizontalXml = "horz";

            public const string Guide = "guide";
        }
    }
}
