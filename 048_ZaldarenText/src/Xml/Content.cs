/*
 * XML-serializable list of blocks. The constructors turn any IContent or IBlock sequence into
 * Block copies, and ReadXml and WriteXml treat the blocks as consecutive Block child elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zaldaren.Text.Xml
{
    [Serializable]
    public class Content : ContentBase, IXmlSerializable
    {
        public Block[] blocks;

        #region Construction

        public Content()
        {
        }

        public Content(IContent that)
        {
            // Each block goes through Block(IBlock), which drops zero-length spans.
            blocks = that.Blocks
                .Select(b => new Block(b))
                .ToArray();
        }

        public Content(IEnumerable<IBlock> blocks)
        {
            this.blocks = blocks
                .Select(b => new Block(b))
                .ToArray();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A null array reads as no blocks.
        /// </summary>
        public override IEnumerable<IBlock> Blocks => blocks ?? Enumerable.Empty<IBlock>();

        #endregion

        #region XmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // An empty element leaves blocks unchanged; for a new Content that is null, which
            // reads as no blocks.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            reader.Read();

            var blockList = new List<Block>();
            // Each Block.ReadXml consumes its own element, so the loop ends at the first element
            // that is not a Block, or at the end tag.
            while (reader.IsStartElement(nameof(Block)))
            {
                var block = new Block();
                block.ReadXml(reader);
                blockList.Add(block);
            }
            blocks = blockList.ToArray();

            // Consumes the Content end tag.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // A null blocks array writes no Block elements.
            foreach (var block in blocks ?? Enumerable.Empty<Block>())
            {
                writer.WriteStartElement(nameof(Block));
                block.WriteXml(writer);
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
