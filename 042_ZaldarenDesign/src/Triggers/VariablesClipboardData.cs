/*
 * Carries a list of variables through the clipboard as XML under a version-specific data format.
 * Built from a live list, it leaves those variables to their owner. Built from an XML string, it
 * marks the variables it reads as its own, so Dispose releases them. Serialization writes one
 * child element per variable, and ReadXElement reads them back through the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Triggers
{
    public sealed class VariablesClipboardData : XSerializableClipboardData, IVariablesClipboardData, IDisposable
    {
        public const string LocalName = "variablesClipboardData";
        /// <summary>
        /// Set only by the XML constructor. Variables passed to the list constructor belong to the
        /// caller, so Dispose leaves them alone.
        /// </summary>
        readonly bool shouldDisposeVariables;

        public VariablesClipboardData(List<IVariable> variables) => Variables = variables;

        public VariablesClipboardData(string xml) : base(xml) => shouldDisposeVariables = true;

        public List<IVariable> Variables { get; private set; }

        public void Dispose()
        {
            if (!shouldDisposeVariables)
                return;

            // Null entries in the list are skipped rather than throwing.
            foreach (var variable in Variables)
                variable?.Dispose();
        }

        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            var element = new XElement(LocalName);
            // An empty list writes a bare root element with no variables child. ReadXElement turns
            // that back into an empty list, not null.
            if (Variables.Any())
            {
                var variables = new XElement(SerializationConstants.Variables);
                foreach (var variable in Variables)
                    variables.Add(variable.CreateXElement(writer, name));

                element.Add(variables);
            }
            return element;
        }

        public override void ReadXElement(XElement element, IXContext context)
        {
            // Each child of the variables element is one variable, as CreateXElement writes them.
            Variables = element.Element(SerializationConstants.Variables)?.Elements().Select(context.CreateVariable).ToList() ?? new List<IVariable>();
        }

        /// <summary>
        /// Clipboard format under which this data is placed, made specific to this type and tagged
        /// "xml".
        /// </summary>
        public static readonly DataFormats.Format XmlDataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(VariablesClipboardData), "xml");

        private static class SerializationConstants
        {
            public const string Variables = "variables";
        }
    }
}
