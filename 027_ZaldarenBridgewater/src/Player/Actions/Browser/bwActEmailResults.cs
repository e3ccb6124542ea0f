/*
 * Defines an "emailresults" action holding a target address and the quiz whose results are sent.
 * It also records how the quiz id is typed. Every value is an XML attribute, and the strings
 * default to empty.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
	public sealed class bwActEmailResults : bwAction
	{
		#region Constructor(s)

		public bwActEmailResults()
		{
		}

		/// <summary>
		/// The parameter shares the property's name, so "this." is needed to assign to the property
		/// rather than back to the parameter.
		/// </summary>
		public bwActEmailResults(
			string EmailAddress
			)
		{
			this.EmailAddress = EmailAddress;
		}

		#endregion

		#region Constants

		public const string XML_NODE_NAME = "emailresults";

		#endregion

		#region Public Methods

		//////////////////////////////////////////////////////////////////
		// EmailAddress
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("address")]
		public string EmailAddress
		{
			get { return m_strAddress; }
			set { m_strAddress = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Quiz Id
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("quizid")]
		public string QuizId
		{
			get { return m_strQuizId; }
			set { m_strQuizId = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Quiz Id Type
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("quizidtype")]
		public eValueType QuizIdType
		{
			// The quiz id type is stored alongside QuizId as its own attribute. It stays at
			// eValueType.str unless quizidtype is given.
			get { return m_eQuizIdType; }
			set { m_eQuizIdType = value; }
		}

		#endregion

		#region Public Members

		/// <summary>
		/// String defaults are empty, so an action built with the parameterless constructor still
		/// writes address="" and quizid="".
		/// </summary>
		private string m_strAddress = "";
		private string m_strQuizId  = "";
		private eValueType m_eQuizIdType = eValueType.str;

		#endregion
	}
}
