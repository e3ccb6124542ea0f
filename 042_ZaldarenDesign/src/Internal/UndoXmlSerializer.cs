/*
 * Converts undo history entries to compact XML strings and reads them back. Only data implementing
 * IXElementCreator can be written; other types yield null. Writing and reading both set their
 * contexts to keep design metadata and flag the content as undo data.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Design.Document;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.Internal
{
    class UndoXmlSerializer : IUndoXmlSerializer
    {
        /// <summary>
        /// Used as a set: it records each unsupported type, so the debugger break happens only once
        /// per type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, object?> AssertedTypes = new ConcurrentDictionary<Type, object?>();
        const string UndoDataXNameSuffix = "UndoData";
        public string GenerateXmlData(IHistoryData data)
        {
            if (data is IXElementCreator xElementCreator)
            {
                var writer = new EmptyWriter(ignoreDesignMetaData: false, isUndoData: true);
                // The root element is named after the runtime type plus "UndoData", so a type
                // named Shape produces ShapeUndoData.
                var rootName = xElementCreator.GetType().Name + UndoDataXNameSuffix;
                var root = xElementCreator.CreateXElement(writer, rootName);
                var doc = new XDocument(root);
                var eventData = doc.ToString(SaveOptions.DisableFormatting);
                return eventData;
            }

            var notImplementedType = data.GetType();
            // TryAdd is true only the first time a type is seen, and the break happens only with a
            // debugger attached.
            if (AssertedTypes.TryAdd(notImplementedType, null) && System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Debugger.Break();
            return null;
        }

        public void ReadXmlData(string xml, Action<XElement, IXContext>? readXElementAction)
        {
            // Null, empty or whitespace-only input is a no-op, and the callback is not invoked.
            if (string.IsNullOrWhiteSpace(xml))
                return;

            var doc = XDocument.Parse(xml);
            // The context is disposed when the method returns, so the callback must not keep it.
            using var context = new EmptyStreamingContext(ignoreDesignMetaData: false, isUndoData: true);
            readXElementAction?.Invoke(doc.Root!, context);
        }
    }
}
