/*
 * Contract for writing undo history data to an XML string and reading such XML back.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Undo
{
    public interface IUndoXmlSerializer
    {
        string GenerateXmlData(IHistoryData historyData);
        /// <summary>
        /// Reading gives no return value; results arrive only through the supplied callback's
        /// XElement and IXContext arguments.
        /// </summary>
        void ReadXmlData(string xml, Action<XElement, IXContext> readXElementAction);
    }
}
