/*
 * A table stage object built on bwObjGroup, so its cells are handled as group content, with the
 * row count, column count and a header-rows flag read from XML attributes. All three properties
 * are plain stored values and nothing here checks their range.
 */
using System.Xml.Serialization;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
	public sealed class bwTableObject : bwObjGroup
	{
		public const string XML_NODE_NAME = "table";

        private int m_intRowsCount;
        private int m_intColsCount;
        private bool m_boolHeaderRows;

		public bwTableObject()
		{
		}

		public bwTableObject(DrawingTheme drawingTheme)
			: base(drawingTheme)
		{
		}

		public bwTableObject(string strId, int nXPos, int nYPos, int nWidth, int nHeight
			, int nDepth, bool bResume = false)
			: base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
		{
		}

        [XmlAttribute("rowCount")]
        public int RowsCount
        {
            get { return m_intRowsCount; }
            set { m_intRowsCount = value; }
        }

        [XmlAttribute("colCount")]
        public int ColsCount
        {
            get { return m_intColsCount; }
            set { m_intColsCount = value; }
        }

        /// <summary>
        /// This is a flag for whether header rows exist, not a count of them; it defaults to false
        /// when the attribute is missing.
        /// </summary>
        [XmlAttribute("headerRows")]
        public bool HeaderRows
        {
            get { return m_boolHeaderRows; }
            set { m_boolHeaderRows = value; }
        }
    }
}
