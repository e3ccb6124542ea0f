/*
 * Holds a point as six bwTypedNumber operands: x, y, dx, dy and the multipliers mdx and mdy, each
 * exposed as a string XML attribute. Getters print each operand with its sign and $ or # prefix,
 * and setters parse that form back through SetValue, so a variable or property reference survives
 * a round trip. Every constructor fills all six operands, which the accessors depend on. The
 * multipliers default to 1 and the others to 0.
 */
namespace Zaldaren.Bridgewater.Player.Animations
{
	using System.Globalization;
	using System.Xml.Serialization;
	using Objects;

	public sealed class bwVarPoint : bwInfiniteLifetimeMarshalByRefObject
	{
		private bwTypedNumber m_XPos = null;
		private bwTypedNumber m_YPos = null;
		private bwTypedNumber m_DX = null;
		private bwTypedNumber m_DY = null;
		private bwTypedNumber m_MDX = null;
		private bwTypedNumber m_MDY = null;

		public bwVarPoint()
		{
			m_XPos = new bwTypedNumber();
			m_YPos = new bwTypedNumber();
			m_DX = new bwTypedNumber();
			m_DY = new bwTypedNumber();
			m_MDX = new bwTypedNumber("1", eValueType.str);
			m_MDY = new bwTypedNumber("1", eValueType.str);
		}

		public bwVarPoint(float x, float y, float dx = 0, float dy = 0, float mdx = 1.0f, float mdy = 1.0f)
		{
			// InvariantCulture keeps '.' as the decimal mark, so 2.5f becomes "2.5" on any system
			// and -2.5f is stored as a negative "2.5". The default 1.0f formats as "1".
			m_XPos = new bwTypedNumber(x.ToString(CultureInfo.InvariantCulture), eValueType.str);
			m_YPos = new bwTypedNumber(y.ToString(CultureInfo.InvariantCulture), eValueType.str);
			m_DX = new bwTypedNumber(dx.ToString(CultureInfo.InvariantCulture), eValueType.str);
			m_DY = new bwTypedNumber(dy.ToString(CultureInfo.InvariantCulture), eValueType.str);
			m_MDX = new bwTypedNumber(mdx.ToString(CultureInfo.InvariantCulture), eValueType.str);
			m_MDY = new bwTypedNumber(mdy.ToString(CultureInfo.InvariantCulture), eValueType.str);
		}

		public bwVarPoint(string strXPos, eValueType typeX, string strYPos, eValueType typeY,
			string strDX = "0", eValueType typeDX = eValueType.str, string strDY = "0", eValueType typeDY = eValueType.str,
			string strMDX = "1", eValueType typeMDX = eValueType.str, string strMDY = "1", eValueType typeMDY = eValueType.str)
		{
			m_XPos = new bwTypedNumber(strXPos, typeX);
			m_YPos = new bwTypedNumber(strYPos, typeY);
			m_DX = new bwTypedNumber(strDX, typeDX);
			m_DY = new bwTypedNumber(strDY, typeDY);
			m_MDX = new bwTypedNumber(strMDX, typeMDX);
			m_MDY = new bwTypedNumber(strMDY, typeMDY);
		}

	#region Public bwVarPoint Methods
		/// <summary>
		/// Determines if the mdx should be serialized
		/// </summary>
		public bool ShouldSerializemdx()
		{
			// Leaves mdx out while it prints as exactly "1", which is how the float constructor's
			// default appears. A value such as "1.0" or "#m" is still written.
			return m_MDX != null && m_MDX.ToString() != "1";
		}

		/// <summary>
		/// Determines if the mdy should be serialized
		/// </summary>
		public bool ShouldSerializemdy()
		{
			return m_MDY != null && m_MDY.ToString() != "1";
		}
	#endregion

	#region Class Accessors
		/// <summary>
		/// x position
		/// </summary>
		[XmlAttribute("x")]
		public string x
		{
			get { return m_XPos.ToString (); }
			// Setting needs a non-empty string. For example, "#left" stores a var operand named
			// left.
			set { m_XPos.SetValue (value); }
		}

		/// <summary>
		/// y position
		/// </summary>
		[XmlAttribute("y")]
		public string y
		{
			get { return m_YPos.ToString (); }
			set { m_YPos.SetValue (value); }
		}

		/// <summary>
		/// x depth top left corner
		/// </summary>
		[XmlAttribute("dx")]
		public string dx
		{
			get { return m_DX.ToString (); }
			set { m_DX.SetValue (value); }
		}

		/// <summary>
		/// y depth top left corner
		/// </summary>
		[XmlAttribute("dy")]
		public string dy
		{
			get { return m_DY.ToString (); }
			set { m_DY.SetValue (value); }
		}

		/// <summary>
		/// multiplier for x depth top left corner
		/// </summary>
		[XmlAttribute("mdx")]
		public string mdx
		{
			get { return m_MDX.ToString (); }
			set { m_MDX.SetValue (value); }
		}

		/// <summary>
		/// multiplier for y depth top left corner
		/// </summary>
		[XmlAttribute("mdy")]
		public string mdy
		{
			get { return m_MDY.ToString (); }
			set { m_MDY.SetValue (value); }
		}
	#endregion
	}
}
