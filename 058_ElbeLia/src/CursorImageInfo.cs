using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia
{
    /// <summary>
    /// A mouse cursor of a recording: its id, its hotspot (the click point within the image) and
    /// its image, kept in memory. Stored under the element name "cur" with the id and the hotspot
    /// ("hotSpot"); the project's own cursors (ProjectCursorImageInfo) keep their image as an
    /// asset instead. A cursor carries no layouts, variables, extra data or text, so the parts of
    /// the copy-and-paste remapping that its project cursor takes part in find nothing here.
    /// </summary>
    [Serializable]
    public class CursorImageInfo : CollectionItem, ICursorImageInfo
    {
        private Guid id = Guid.Empty;
        private Point hotspot;
        private Image icon;

        protected override XName XName => "cur";

        public CursorImageInfo()
        {
        }

        public CursorImageInfo(Image icon, Point hotspot, Guid id)
        {
            this.icon = icon;
            this.hotspot = hotspot;
            this.id = id;
        }

        public CursorImageInfo(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected CursorImageInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public Guid Id
        {
            get => id;
            set => id = value;
        }

        public Point Hotspot
        {
            get => hotspot;
            set => hotspot = value;
        }

        /// <summary>
        /// A new container over a copy of the image (the caller disposes it), or null when the
        /// cursor has none.
        /// </summary>
        public virtual IImageContainer GetIcon()
        {
            lock (SyncRoot)
            {
                return icon == null ? null : new ImageContainer((Image)icon.Clone());
            }
        }

        public virtual void SetIcon(Image value)
        {
            lock (SyncRoot)
            {
                icon = value;
            }
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var xe = base.CreateXElement(writer);
            xe.Add(new XAttribute("id", id), hotspot.CreateXElement("hotSpot"));
            return xe;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            id = xelement.Attribute("id", Guid.Empty);
            hotspot = xelement.HasElement("hotSpot") ? xelement.Element("hotSpot").ToPoint() : Point.Empty;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("id", id);
            info.AddValue("hotspot", hotspot);
            info.AddValue("icon", icon);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }
            object value;
            if ((value = entry.GetValue("id")) != null)
            {
                id = (Guid)value;
                return true;
            }
            if ((value = entry.GetValue("hotspot")) != null)
            {
                hotspot = (Point)value;
                return true;
            }
            if ((value = entry.GetValue("icon")) != null)
            {
                icon = (Image)value;
                return true;
            }
            return false;
        }

        public List<Guid> GetLayoutGuids(IProject project) => new List<Guid>();

        public void UpdateGuids(GuidChangedEventArgs e)
        {
        }

        public List<Guid> GetVariableGuids() => new List<Guid>();

        public void UpdateVariable(IVariable oldVariable, IVariable newVariable)
        {
        }

        public void RenameVariable(IVariable variable, string oldName, string newName)
        {
        }

        public IEnumerable<Guid> GetExtraDataGuids(IProject project) => new List<Guid>();

        public object GetExtraDataObject(Guid guid) => null;

        public void UpdateExtraData(object extraDataObject, Guid guid)
        {
        }

        public bool UpgradeAutofit() => false;

        public void DowngradeAutofit()
        {
        }

        public void ScaleText(float scale)
        {
        }
    }
}
