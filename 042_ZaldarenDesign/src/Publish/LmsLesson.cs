/*
 * Lesson title and identifier each store only an override and otherwise fall back to the quiz's
 * reporting name. The quiz field is internal so LmsData and LmsLrsData can reattach it after XML
 * deserialization.
 */
using System.Xml.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish;

public sealed class LmsLesson
{
	public LmsLesson() { }
	public LmsLesson(IQuizData quiz)
	{
		this.quiz = quiz;
	}
	internal IQuizData quiz;
	[XmlIgnore]
	public IQuizData Quiz { get { return this.quiz; } }

	private string title = string.Empty;
	[XmlElement("title")]
	public string Title
	{
		get
		{
			if (string.IsNullOrEmpty(this.title))
			{
				return this.quiz.ReportingName;
			}
			return this.title;
		}
		set
		{
			// Example: with reporting name "Quiz A", assigning "Quiz A" stores an empty string, so
			// the getter keeps following the quiz name if it later changes.
			if (quiz != null && value == quiz.ReportingName)
			{
				value = string.Empty;
			}
			this.title = value;
		}
	}
	/// <summary>
	/// Checks the raw field, since the property never returns empty while the quiz has a reporting
	/// name.
	/// </summary>
	public bool ShouldSerializeTitle()
	{
		return !string.IsNullOrEmpty(title);
	}
	/// <summary>
	/// Language-specific fallback, used by LmsLrs when each language is published to its own
	/// folder.
	/// </summary>
	public string GetTitleForLanguage(ILanguage language)
	{
		if (string.IsNullOrEmpty(this.title))
		{
			return this.quiz.ReportingNameForLanguage(language);
		}
		return this.title;
	}

	private string id = string.Empty;
	[XmlElement("id")]
	public string Identifier
	{
		get
		{
			if (string.IsNullOrEmpty(this.id))
			{
				return this.quiz.ReportingName;
			}
			return this.id;
		}
		set
		{
			if (quiz != null && value == quiz.ReportingName)
			{
				value = string.Empty;
			}
			this.id = value;
		}
	}
	/// <summary>
	/// XmlSerializer convention: an empty identifier is left out of the XML.
	/// </summary>
	public bool ShouldSerializeIdentifier()
	{
		return !string.IsNullOrEmpty(id);
	}
	public string GetIdentifierForLanguage(ILanguage language)
	{
		if (string.IsNullOrEmpty(this.id))
		{
			return this.quiz.ReportingNameForLanguage(language);
		}
		return this.id;
	}
}
