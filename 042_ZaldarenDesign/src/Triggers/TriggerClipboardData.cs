/*
 * Moves triggers between the clipboard and memory as XML. For copying, the object wraps an
 * existing list, and GetDataObject places its serialized XML under one of two clipboard formats:
 * the single-trigger format for exactly one trigger and the list format otherwise. For pasting,
 * the object is constructed from an XML string, ReadXElement rebuilds the triggers through the
 * context, and the instance then owns those triggers and disposes them. The static Present checks
 * let callers test the clipboard, or a given data object, for either format before pasting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using IDataObject = System.Windows.Forms.IDataObject;

namespace Zaldaren.Design.Triggers
{
    public sealed class TriggerClipboardData : XSerializableClipboardData, IDisposable
    {
        private const string LocalName = "triggerListClipboardData";

        /// <summary>
        /// These are the default formats, one for a single Trigger and one for a list, used when
        /// the clipboard binding gives no override.
        /// </summary>
        private static readonly DataFormats.Format XmlFormat =
            ClipboardEx.GetVersionSpecificDataFormat(typeof(Trigger), "xml");

        private static readonly DataFormats.Format XmlListFormat =
            ClipboardEx.GetVersionSpecificDataFormat(typeof(List<ITriggerBase>), "xml");

        private readonly bool shouldDisposeTriggers;
        
        /// <summary>
        /// Uses the override from the current clipboard binding when that binding implements
        /// ITriggerClipboardOverride and returns a non-null format, otherwise the default above. It
        /// is read on every access, so a change of binding takes effect at once.
        /// </summary>
        public static DataFormats.Format XmlDataFormat => (Design.UI.Ribbon.FormatterContext.ClipboardBinding as ITriggerClipboardOverride)?.TriggerDataXmlFormatOverride ?? XmlFormat;

        public static DataFormats.Format XmlDataListFormat => (Design.UI.Ribbon.FormatterContext.ClipboardBinding as ITriggerClipboardOverride)?.TriggerDataXmlListFormatOverride ?? XmlListFormat;

        public List<ITriggerBase> Triggers { get; private set; }
        
        public TriggerClipboardData(List<ITriggerBase> triggers)
        {
            Triggers = triggers;
        }

        public TriggerClipboardData(string xml)
            : base(xml)
        {
            shouldDisposeTriggers = true;
        }

        /// <summary>
        /// Only instances built from XML dispose their triggers; an instance wrapping a caller's
        /// list leaves disposal to the caller. Triggers that are not IDisposable are skipped.
        /// </summary>
        public void Dispose()
        {
            if (!shouldDisposeTriggers)
            {
                return;
            }

            foreach (ITriggerBase trigger in Triggers)
            {
                (trigger as IDisposable)?.Dispose();
            }
        }

        public IDataObject GetDataObject()
        {
            var dataObject = new DataObject();

            // For example, one trigger goes under XmlDataFormat, while zero, two or more triggers
            // go under XmlDataListFormat.
            var name = Triggers.Count == 1 ? XmlDataFormat.Name : XmlDataListFormat.Name;

            // autoConvert is false, so the data is offered only under this format name.
            dataObject.SetData(name, false, GenerateXmlData());

            return dataObject;
        }

        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            var element = new XElement(LocalName);

            // An empty list yields a bare root element, which ReadXElement turns back into an
            // empty list.
            if (Enumerable.Any(Triggers))
            {
                // note: valid xml is one top level element
                // when creating for clipboard, need to use a parent xml name (child xml elements are then serialized as children).
                var triggersElement = new XElement(SerializationConstants.Triggers);

                foreach (var slideTrigger in Triggers)
                {
                    triggersElement.Add(slideTrigger.CreateXElement(writer, name));
                }

                element.Add(triggersElement);    
            }
            
            return element;
        }

        public override void ReadXElement(XElement element, IXContext context)
        {
            // Each child of the triggers element is one trigger, as CreateXElement writes them.
            Triggers = element.Element(SerializationConstants.Triggers)?.Elements().Select(context.CreateTrigger).ToList() ?? new List<ITriggerBase>();
        }

        /// <summary>
        /// Fetches the clipboard's data object when none is passed, and answers false if there is
        /// none.
        /// </summary>
        public static bool SingleTriggerPresent(IDataObject dataObject = null)
        {
            dataObject ??= ClipboardEx.GetDataObject();

            if (dataObject == null)
            {
                return false;
            }

            return SingleXmlTriggerPresent(dataObject);
        }
        
        public static bool SingleXmlTriggerPresent(IDataObject dataObject = null)
        {
            dataObject ??= ClipboardEx.GetDataObject();

            if (dataObject == null)
            {
                return false;
            }

            return dataObject.GetDataPresent(XmlDataFormat.Name);
        }


        /// <summary>
        /// Uses the same null handling as SingleTriggerPresent but checks for the list format
        /// instead.
        /// </summary>
        public static bool MultipleTriggersPresent(IDataObject dataObject = null)
        {
            dataObject ??= ClipboardEx.GetDataObject();

            if (dataObject == null)
            {
                return false;
            }

            return MultipleXmlTriggersPresent(dataObject);
        }

        public static bool MultipleXmlTriggersPresent(IDataObject dataObject = null)
        {
            dataObject ??= ClipboardEx.GetDataObject();

            if (dataObject == null)
            {
                return false;
            }

            return dataObject.GetDataPresent(XmlDataListFormat.Name);
        }

        private static class SerializationConstants
        {
            public const string Triggers = "triggers";
        }
    }
}
