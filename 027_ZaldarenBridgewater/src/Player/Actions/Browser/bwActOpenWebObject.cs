/*
 * Defines an "open_webobject" action that places content from a url at a given x and y position
 * with a width and height, under an id. All six values are XML attributes, and the same six values
 * decide both equality and hashing.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
	// This class cannot be inherited
	public sealed class bwActOpenWebObject : bwAction
	{
		#region Constructor(s)

		public bwActOpenWebObject()
		{
		}

		/// <summary>
		/// The six-value constructor sets everything at once. The parameterless one leaves the id
		/// and url empty and all four numbers at 0.
		/// </summary>
		public bwActOpenWebObject(
			string strId,
			string strUrl,
			int nXPos,
			int nYPos,
			int nWidth,
			int nHeight
			)
		{
			m_strId = strId;
			m_strUrl = strUrl;
			m_nXPos = nXPos;
			m_nYPos = nYPos;
			m_nWidth = nWidth;
			m_nHeight = nHeight;
		}

		#endregion

		#region Constants

		public const string XML_NODE_NAME = "open_webobject";

		#endregion

		#region Public Members

		/// <summary>
		/// The position and size fields share one rule: they are ints taken verbatim from the XML,
		/// with no bounds check.
		/// </summary>
		private int m_nXPos;
		private int m_nYPos;
		private int m_nWidth;
		private int m_nHeight;
		private string m_strId = "";
		private string m_strUrl = "";

		#endregion

		#region Public Methods

		//////////////////////////////////////////////////////////////////
		// Id 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("id")]
		public string Id
		{
			get { return m_strId; }
			set { m_strId = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Url 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("url")]
		public string Url
		{
			get { return m_strUrl; }
			set { m_strUrl = value; }
		}

		//////////////////////////////////////////////////////////////////
		// XPos 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("xpos")]
		public int XPos
		{
			get { return m_nXPos; }
			set { m_nXPos = value; }
		}

		//////////////////////////////////////////////////////////////////
		// YPos 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("ypos")]
		public int YPos
		{
			get { return m_nYPos; }
			set { m_nYPos = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Width
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("width")]
		public int Width
		{
			get { return m_nWidth; }
			set { m_nWidth = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Height 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("height")]
		public int Height
		{
			get { return m_nHeight; }
			set { m_nHeight = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Overrides 
		//////////////////////////////////////////////////////////////////

		public override bool Equals(object obj)
		{
			var action = obj as bwActOpenWebObject;
			if (action == null)
				return false;

			// Id is compared first, but all six values must match. An action moved by one unit in
			// XPos is a different action.
			return (Id == action.Id &&
				Height == action.Height &&
				Width == action.Width &&
				Url == action.Url &&
				XPos == action.XPos &&
				YPos == action.YPos);
		}

		public override int GetHashCode()
		{
			// Because XOR ignores order, swapping XPos with YPos, or Width with Height, gives the
			// same hash; Equals still separates them.
			return Id.GetHashCode() ^
				Height.GetHashCode() ^
				Width.GetHashCode() ^
				Url.GetHashCode() ^
				XPos.GetHashCode() ^
				YPos.GetHashCode();
		}

		#endregion
	}
}
