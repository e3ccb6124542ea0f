/*
 * Stores one numeric operand as text, with a sign flag and a kind: a literal, a property ($
 * prefix) or a variable (# prefix). SetValue parses a prefixed string and ToString rebuilds it, so
 * "-#speed" parses to a negative var named speed and prints back as "-#speed".
 */
namespace Zaldaren.Bridgewater.Player.Animations
{
	using Objects;

	public sealed class bwTypedNumber : bwInfiniteLifetimeMarshalByRefObject
	{
		private string m_strValue = "0";
		private eValueType m_eType = eValueType.str;

		private bool m_bNeg = false;

		private const char TYPE_PROPERTY = '$';
		private const char TYPE_VAR = '#';

		public bwTypedNumber()
		{
		}

		public bwTypedNumber(string strValue, eValueType eType)
		{
			// Expects a non-empty string. Only the sign is stripped here, and the kind comes from
			// eType, so ("-5", str) prints as "-5".
			m_bNeg = strValue[0] == '-';
			if (m_bNeg)
				m_strValue = strValue.Substring(1);
			else
				m_strValue = strValue;
			m_eType = eType;
		}

		public override string ToString()
		{
			string ret = m_bNeg ? "-" : "";
			if (m_eType == eValueType.property)
				ret += TYPE_PROPERTY + m_strValue;
			else if (m_eType == eValueType.var)
				ret += TYPE_VAR + m_strValue;
			else
				ret += m_strValue;
			return ret;
		}

		public void SetValue(string strTypedValue)
		{
			m_bNeg = strTypedValue[0] == '-';
			string strValue;
			if (m_bNeg)
				strValue = strTypedValue.Substring(1);
			else
				strValue = strTypedValue;
			if (strValue[0] == TYPE_PROPERTY)
			{
				m_eType = eValueType.property;
				m_strValue = strValue.Substring(1);
			}
			else if (strValue[0] == TYPE_VAR)
			{
				m_eType = eValueType.var;
				m_strValue = strValue.Substring(1);
			}
			else
			{
				m_eType = eValueType.str;
				m_strValue = strValue;
			}
		}
	}
}
