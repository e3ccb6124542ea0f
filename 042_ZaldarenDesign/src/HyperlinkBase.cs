/*
 * Holds the state that every hyperlink kind shares: an enabled flag and the guid of the trigger it
 * fires. That state moves through three channels: XML via ReadXElement/CreateXElement,
 * ISerializable via GetObjectData/SetObjectData, and undo history via Save/Restore, which reuse
 * the serialization keys. Subclasses supply the XML element name and may extend the virtual read
 * and write methods. CopyToClipboard wraps link text and a trigger in HyperlinkClipboardData and
 * puts its XML on the clipboard.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Runtime.Serialization;
using Zaldaren.History;

namespace Zaldaren.Design
{
    [Serializable]
    public abstract class HyperlinkBase : IHyperlink, IXElementCreator, IHistoryData, ISerializable
    {
        private bool enabled;
        private Guid triggerguid = Guid.Empty;
        /// <summary>
        /// Element name that CreateXElement uses; each subclass defines it.
        /// </summary>
        protected abstract XName XName { get; }

        public bool Enabled {
			get { return enabled; }
			set {
				enabled = value;
			}
		}
		
		public virtual bool SupportsText
		{
			get { return false; }
		}
		
		public Guid TriggerGuid
		{
			get { return triggerguid; }
			set { triggerguid = value; }
		}
		
		public void Open(string link)
		{
			if (!CommonUtils.OpenLink(link))
			{
				// Shown only when the link helper reports failure; nothing is thrown.
				MessageBoxEx.ShowWarning("The address of this site is not valid. Check the address and try again.");
			}
		}

		public IDataObject CopyToClipboard(string text, ITriggerBase trigger)
		{
            DataObject data = new DataObject();
			HyperlinkClipboardData clipboardData = new HyperlinkClipboardData(text, trigger);
			// Stored under the version-specific XML format name with autoConvert false, so the
			// payload is offered only in that format.
			data.SetData(HyperlinkClipboardData.XmlDataFormat.Name, false, clipboardData.GenerateXmlData());
			ClipboardEx.SetDataObject(data, true);
			return data;
		}

        public void Clear()
        {
            this.enabled = false;
            // Returns both fields to the values a new instance starts with.
            this.triggerguid = Guid.Empty;
        }

        protected HyperlinkBase()
		{
		}

        protected HyperlinkBase(HyperlinkBase other, CopyOptions copyOptions)
        {
            enabled = other.enabled;
            triggerguid = other.triggerguid;
        }

        protected HyperlinkBase(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        public virtual void ReadXElement(XElement xelement, IXContext context)
        {
            // The explicit XAttribute casts throw if either attribute is missing, so the XML must
            // carry both enabled and trigG.
            enabled = (bool)xelement.Attribute("enabled");
            triggerguid = (Guid)xelement.Attribute("trigG");
        }

        public virtual XElement CreateXElement(IXWriter writer)
        {
            return new XElement(XName, new XAttribute("enabled", enabled),
                new XAttribute("trigG", triggerguid));
        }

        public XElement CreateXElement(IXWriter writer, XName name)
        {
            XElement element = CreateXElement(writer);
            // A null name keeps the subclass XName.
            if (name != null) element.Name = name;
            return element;
        }

        protected HyperlinkBase(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("enabled", enabled);
            info.AddValue("triggerguid", triggerguid);
        }
                
        public virtual IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true);
        }
        
        public virtual void Restore(IHistoryState state)
        {
            StreamingContext streamingContext = new StreamingContext(StreamingContextStates.Other, state);
            // Restore reads the same keys GetObjectData wrote, through the state's
            // SerializationInfo, so history and serialization stay in step.
            SetObjectData(state.Info, streamingContext);
        }

        public virtual void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The XML attribute is trigG but the serialization key is triggerguid, so keep each
            // pair consistent when renaming. The current field values are handed to the helpers
            // alongside each key.
            this.enabled = Serialization.GetBoolean(info, "enabled", enabled);
            this.triggerguid = Serialization.TryGetGuid(info, "triggerguid", triggerguid);
        }
	}
}
