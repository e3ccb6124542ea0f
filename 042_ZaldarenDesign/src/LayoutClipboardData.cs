/*
 * Carries a set of layouts through the clipboard as XML, together with the project data they
 * depend on. Building from live layouts copies the list, collects assets, variables and extra data
 * from the project for them, and records the union of their manifest feature names. Serializing
 * writes the base content and then a layouts element; reading rebuilds each child element as a new
 * Layout. Only layouts produced through deserialization are disposed along with this object.
 */
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design
{
    public sealed class LayoutClipboardData : ClipboardDataBase, ILayoutClipboardData
    {
        private static class SerializationConstants
        {
            public const string Layouts = "layouts";
        }

        public const string LocalName = "layoutClipboardData";
        public new static readonly DataFormats.Format XmlDataFormat = ClipboardEx.GetVersionSpecificDataFormat(typeof(LayoutClipboardData), "xml");

        /// <summary>
        /// Set only in OnDeserialization, so layouts handed in by a caller stay with the caller,
        /// while deserialized copies are disposed here.
        /// </summary>
        [NonSerialized]
        private bool disposeLayouts;

        public override XName XName => LocalName;

        public List<ILayout> Layouts { get; private set; }

        public LayoutClipboardData(IProject project, IEnumerable<ILayout> layouts) : base(project, false)
        {
            disposeLayouts = false;
            Layouts = new List<ILayout>(layouts);
            // Each layout must also be a clipboard project data provider, because the Cast call
            // throws for any layout that is not.
            var list = Layouts.Cast<IClipboardProjectDataProvider>().ToList();
            ProjectData.Assets.GetAssets(project, list);
            ProjectData.Variables.GetVariables(project, list);
            ProjectData.ExtraData.GetExtraData(project, list);
            // A set, so a feature named by several layouts is listed once.
            var manifest = new HashSet<string>();
            foreach (var layout in Layouts)
                manifest.UnionWith(layout.ManifestFeatureNames);
            ManifestFeatureNames = manifest;
        }

        public LayoutClipboardData(string xml) : base(xml)
        {
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            if (disposeLayouts)
                foreach (var layout in Layouts)
                    ((IDisposable)layout).Dispose();
        }

        public override void OnDeserialization(object sender)
        {
            disposeLayouts = true;
        }

        public override XElement CreateXElement(IXWriter writer, XName? name = null)
        {
            var xElement = base.CreateXElement(writer, name);
            // An empty list writes no layouts element, and reading such XML then leaves the list
            // empty.
            if (Layouts.Any())
            {
                var layouts = new XElement(SerializationConstants.Layouts);
                foreach (var layout in Layouts)
                    layouts.Add(layout.CreateXElement(writer, null));
                xElement.Add(layouts);
            }
            return xElement;
        }

        public override void ReadXElement(XElement element, IXContext context)
        {
            base.ReadXElement(element, context);
            // Creates the list if none has been assigned yet; an existing list is appended to
            // rather than replaced.
            Layouts ??= new List<ILayout>();
            var layoutsElements = element.Element(SerializationConstants.Layouts);
            if (layoutsElements == null)
                return;
            Layouts.AddRange(layoutsElements.Elements().Select(xElement => new Layout(xElement, context)));
        }
    }
}
