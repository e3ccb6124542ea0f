/*
 * Keeps the captured actions of a recording as a history-aware collection. When the collection is
 * loaded from XML, each child element is rebuilt through ActionFactory. The class lets callers
 * reorder the actions, step to the neighbour of a given action and write the whole list back out
 * as XML. Binary serialization is blocked at compile time.
 */
using Diagnostics = Zaldaren.Diagnostics;
using MessagePack;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.History;
using ElbeLia.Capture.Actions.Helper;
using ElbeLia.Capture.Actions.Interfaces;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Capture.Actions.Model
{
    [Serializable]
    public sealed class Actions : HistoryCollectionBase<IAction>, IActions
    {
        public Actions()
        {
        }

        public Actions(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context)
        {
        }

        protected override IAction CreateChildItem(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        {
            // The factory decides which concrete action type each element becomes.
            return ActionFactory.Create(xelement, context);
        }

        /// <summary>
        /// Orders the actions by the index they were created with (ActionBase's comparison).
        /// </summary>
        public void Sort()
        {
            // Default comparer means the order comes entirely from IAction's own comparison.
            Sort(System.Collections.Generic.Comparer<IAction>.Default.Compare);
        }

        public IAction GetNextAction(IAction item)
        {
            var list = AsReadOnly();
            int index = list.IndexOf(item);
            // The last item has no successor, so it yields null. An empty list also gives null
            // here, because IndexOf returns -1, which equals Count - 1 when Count is 0.
            if (index == list.Count - 1)
                return null;

            return list[index + 1];
        }

        public IAction GetPreviousAction(IAction item)
        {
            var list = AsReadOnly();
            int index = list.IndexOf(item);
            // The first item has no predecessor and yields null.
            if (index == 0)
                return null;

            return list[index - 1];
        }

        public void SaveXml(string filename, bool skipUniqueIDs)
        {
            Diagnostics.Loggers.Capture.LogInformation("*** Writing Actions as XML to {FileName}", filename ?? string.Empty);

            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            // Reset puts the settings back to defaults before the explicit choices below are
            // applied.
            settings.Reset();
            settings.Indent = true;
            settings.NewLineOnAttributes = true;
            // ASCII output means any non-ASCII character must be escaped by the writer.
            settings.Encoding = System.Text.Encoding.ASCII;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(filename, settings))
            {
                if (writer != null)
                {
                    // Each action writes its own element under a single Actions root, in the
                    // collection's current order. Call Sort first if creation order matters.
                    writer.WriteStartElement("Actions");
                    foreach (IAction action in AsReadOnly())
                    {
                        action.WriteXml(writer, skipUniqueIDs);
                    }

                    writer.WriteEndElement();
                    writer.Flush();
                }
            }
        }

        /// <summary>
        /// Passing true to Obsolete turns any call to this constructor into a compile error.
        /// </summary>
        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        private Actions(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
