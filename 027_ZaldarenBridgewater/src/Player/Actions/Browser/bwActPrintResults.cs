/*
 * Defines a "printresults" action that chooses which parts of a quiz result to print: the user's
 * score, the passing score, pass or fail, the quiz review and optionally the user's name. Each
 * property has an XML attribute and a JSON name with the same text, so both formats share one set
 * of keys. There is only a parameterless constructor, so every value comes from the field defaults
 * or from the serializer.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
	public sealed class bwActPrintResults : bwAction
	{
		#region Constructor(s)

		public bwActPrintResults()
		{
		}
		#endregion

		#region Constants

		/// <summary>
		/// The node name, "printresults", is the same in XML and in the property-name style used
		/// below.
		/// </summary>
		public const string XML_NODE_NAME = "printresults";

		#endregion

		#region Public Methods

		//////////////////////////////////////////////////////////////////
		// ShowUserScore
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("showuserscore")]
		[JsonProperty(PropertyName = "showuserscore")]
		public bool ShowUserScore
		{
			get { return m_bShowUserScore; }
			set { m_bShowUserScore = value; }
		}

		//////////////////////////////////////////////////////////////////
		// ShowPassingScore
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("showpassingscore")]
		[JsonProperty(PropertyName = "showpassingscore")]
		public bool ShowPassingScore
		{
			get { return m_bShowPassingScore; }
			set { m_bShowPassingScore = value; }
		}

		//////////////////////////////////////////////////////////////////
		// ShowPassFail 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("showpassfail")]
		[JsonProperty(PropertyName = "showpassfail")]
		public bool ShowPassFail
		{
			get { return m_bShowPassFail; }
			set { m_bShowPassFail = value; }
		}

		//////////////////////////////////////////////////////////////////
		// ShowQuizReview  
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("showquizreview")]
		[JsonProperty(PropertyName = "showquizreview")]
		public bool ShowQuizReview
		{
			get { return m_bShowQuizReview; }
			set { m_bShowQuizReview = value; }
		}

		//////////////////////////////////////////////////////////////////
		// DisplayUserName 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("displayusername")]
		[JsonProperty(PropertyName = "displayusername")]
		public bool DisplayUserName
		{
			get { return m_bDisplayUserName; }
			set { m_bDisplayUserName = value; }
		}

		//////////////////////////////////////////////////////////////////
		// UserNameVariable
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("usernamevar")]
		[JsonProperty(PropertyName = "usernamevar")]
		public string UserNameVariable
		{
			get { return m_strUserVarName; }
			set { m_strUserVarName = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Quiz Id
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("quizid")]
		[JsonProperty(PropertyName = "quizid")]
		public string QuizId
		{
			get { return m_strQuizId; }
			set { m_strQuizId = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Quiz Id Type
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("quizidtype")]
		[JsonProperty(PropertyName = "quizidtype")]
		public eValueType QuizIdType
		{
			get { return m_eQuizIdType; }
			set { m_eQuizIdType = value; }
		}

		#endregion

		#region Public Members

		private bool   m_bDisplayUserName;
		/// <summary>
		/// The four show flags default to true, so an action deserialized without those attributes
		/// prints all four parts.
		/// </summary>
		private bool   m_bShowUserScore   = true;
		private bool   m_bShowPassingScore = true;
		private bool   m_bShowPassFail    = true;
		private bool   m_bShowQuizReview  = true;
		/// <summary>
		/// The strings start empty rather than null, so both are written even when unset.
		/// </summary>
		private string m_strUserVarName   = "";
		private string m_strQuizId        = "";
		private eValueType m_eQuizIdType = eValueType.str;

		#endregion
	}
}
