/*
 * An XmlTextReader used as XmlSerializer's input. It stops MoveToContent from skipping whitespace
 * and similar nodes while the reader is inside g elements, tracking the nesting depth through its
 * start and end element overrides.
 */
using System.Xml;

namespace Zaldaren.Globalization.Internal.Xliff.V1_2
{
    internal sealed class XliffReader : XmlTextReader
    {
        private int groupCount;

        public XliffReader(string url) : base(url)
        {
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            XmlResolver = null;
        }

        public override XmlNodeType MoveToContent()
        {
            // Inside a g element the current node is returned as is, so whitespace text there
            // reaches the serializer and is kept in Items.
            if (groupCount > 0)
            {
                return NodeType;
            }

            return base.MoveToContent();
        }

        public override void ReadStartElement()
        {
            // Entering a target resets the depth, so a count left over from earlier content cannot
            // carry into the next target.
            if (Name == "target")
            {
                groupCount = 0;
            }

            if (Name == "g")
            {
                ++groupCount;
            }

            base.ReadStartElement();
        }

        public override void ReadEndElement()
        {
            if (Name == "g")
            {
                --groupCount;
            }

            base.ReadEndElement();
        }
    }
}
