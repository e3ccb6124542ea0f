/*
 * XML document holding one Content field, serialized as a Content element. The IDocument and
 * IContent constructors copy their input into a new Content.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zaldaren.Text.Xml
{
    [Serializable]
    public class Document : DocumentBase
    {
        [XmlElement(nameof(Content))]
        public Content content;

        /// <summary>
        /// A null field yields a fresh empty Content on every get; it is not stored.
        /// </summary>
        public override IContent Content => content ?? new Content();

        public override IDynamicBlockStyle ThemeStyle => null;

        public Document()
        {
        }

        public Document(IDocument that)
        {
            content = new Content(that.Content);
        }

        public Document(IContent content)
        {
            this.content = new Content(content);
        }
    }
}
