/*
 * Represents XML elements that have no model type, holding their prefix, local name, namespace and
 * text. Its MakeSureParsed does nothing, so an assigned InnerElement stays unparsed and
 * CreateXElement returns it as is. The text is filled only when ReadXElement is called through
 * Load or directly.
 */
using Zaldaren.DataModel.Properties;
using Zaldaren.DataModel.SimpleTypes;
using System;
using System.Xml.Linq;

namespace Zaldaren.DataModel
{
    public sealed class ModelUnknownElement : ModelCompositeElement
    {
        private readonly string namespaceUri;
        private readonly string tagName;
        private readonly string prefix;
        private string text;

        internal ModelUnknownElement()
        {
            this.tagName = string.Empty;
            this.prefix = string.Empty;
            this.namespaceUri = string.Empty;
        }

        public ModelUnknownElement(string name) : this()
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // The name goes through SplitName, so "x:note" gives prefix "x" and local name "note".
            SplitName(name, out prefix, out tagName);
        }

        public ModelUnknownElement(string qualifiedName, string namespaceUri) : this()
        {
            if (qualifiedName == null)
            {
                throw new ArgumentNullException(nameof(qualifiedName));
            }

            SplitName(qualifiedName, out prefix, out tagName);
            this.namespaceUri = namespaceUri;
        }

        /// <summary>
        /// A null prefix or namespace becomes an empty string, while a null localName throws; the
        /// local name is taken as given, without splitting.
        /// </summary>
        public ModelUnknownElement(string prefix, string localName, string namespaceUri): this()
        {
            if (prefix == null)
            {
                prefix = string.Empty;
            }

            if (namespaceUri == null)
            {
                namespaceUri = string.Empty;
            }

            this.prefix = prefix;
            this.namespaceUri = namespaceUri;

            this.tagName = localName ?? throw new ArgumentNullException(nameof(localName));
        }

        protected override void MakeSureParsed()
        {
        }

        /// <summary>
        /// Only the local name is returned; the prefix is not included.
        /// </summary>
        public override string LocalName => tagName;

        public override void RemoveAllChildren()
        {
            base.RemoveAllChildren();
            // Clearing the children also clears the stored text.
            this.text = null;
        }

        protected internal override void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext context = null)
        {
            base.ReadXElement(element, context);

            // Text is kept only for elements without child elements; for example, <a>hi</a> stores
            // "hi", while <a><b/></a> stores nothing.
            if (element.HasElements == false)
            {
                this.text = element.Value;
            }
        }

        public override void AddContentTo(XElement element, IModelWriterParticipant writerParticipant)
        {
            base.AddContentTo(element,writerParticipant);

            // Setting XElement.Value replaces all content that the base call added.
            if (Text != null)
            {
                element.Value = Text;
            }
        }

        public string Text
        {
            get
            {
                MakeSureParsed();
                return text;
            }
        }

        /// <summary>
        /// The clone takes the name parts, the same InnerElement object and the text; the deep flag
        /// is not consulted.
        /// </summary>
        protected override ModelElement CloneModel(bool deep) =>
            new ModelUnknownElement(prefix, tagName, namespaceUri)
        {
            InnerElement = InnerElement,
            text = Text
        };
    }
}
