/*
 * Holds a quiz's LMS publishing settings (standard, SCORM edition, reporting mode, course, lesson
 * and tracking data) and round-trips them through XmlSerializer under an <lms> root. The quiz
 * reference is XmlIgnore'd, so FromXml takes the quiz as an argument and passes it to the root,
 * course and lesson after deserializing. The lesson's title and identifier fall back to the quiz's
 * reporting name through that reference.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Zaldaren.IO;
using Zaldaren.Xml;

namespace Zaldaren.Design.Publish;

[XmlRoot("lms")]
[Serializable]
public sealed class LmsData : ILmsData
{
	/// <summary>
	/// XmlSerializer uses this constructor. Only tracking data is created, so course and lesson
	/// stay null unless the XML supplies them.
	/// </summary>
	public LmsData()
	{
		trackingData = new();
	}

	/// <summary>
	/// Chains to the parameterless constructor for tracking data, then binds a new course and
	/// lesson to the same quiz.
	/// </summary>
	public LmsData(IQuizData quiz)
		: this()
	{
		this.quiz = quiz;
		course = new(quiz);
		lesson = new(quiz);
	}

	private IQuizData quiz;
	[XmlIgnore]
	public IQuizData Quiz { get { return this.quiz; } }

	private LmsType lms;
	[XmlAttribute("type")]
	public LmsType Lms { get { return this.lms; } set { this.lms = value; } }

	[XmlIgnore]
	public bool ReportToLms { get; set; }

	/// <summary>
	/// Always null, so for this type LmsLrs.SaveToFile's LRS check falls back to the service's
	/// ThreeSixty flag.
	/// </summary>
	[XmlIgnore]
	public LrsData LrsData => null;

	private ScormEdition scormedition;
	[XmlAttribute("edition")]
	public ScormEdition ScormEdition { get { return this.scormedition; } set { this.scormedition = value; } }

	private LmsReporting reporting;
	[XmlAttribute("reporting")]
	public LmsReporting Reporting { get { return this.reporting; } set { this.reporting = value; } }

	private LmsCourse course;
	[XmlElement("course")]
	public LmsCourse Course { get { return this.course; } set { this.course = value; } }

	private LmsLesson lesson;
	[XmlElement("lesson")]
	public LmsLesson Lesson { get { return this.lesson; } set { this.lesson = value; } }

	private TrackingData trackingData;
	[XmlElement("trackingData")]
	public TrackingData TrackingData { get { return this.trackingData; } set { this.trackingData = value; } }

	public string ToXml()
	{
		var factory = new XmlSerializerFactory();
		var serializer = factory.CreateSerializer(typeof(LmsData));
		using (var stringWriter = new StringWriter())
		using (var xmlTextWriter = new XmlTextWriter(stringWriter))
		{
			xmlTextWriter.Indentation = 1;
			xmlTextWriter.IndentChar = '\t';
			xmlTextWriter.Formatting = Formatting.Indented;
			serializer?.Serialize(xmlTextWriter, this);
			stringWriter.Flush();
			return stringWriter.ToString();
		}
	}

	/// <summary>
	/// Returns null when the root is not &lt;lms&gt; (CanDeserialize fails), or when deserializing
	/// or reattaching the quiz throws, which includes XML without a course or lesson element.
	/// </summary>
	public static LmsData FromXml(IQuizData quiz, string xml)
	{
		var factory = new XmlSerializerFactory();
		var serializer = factory.CreateSerializer(typeof(LmsData));
		using (var stringReader = new StringReader(xml))
		using (var xmlTextReader = new XmlTextReader(stringReader))
		{
			// A null resolver stops external DTDs and entities from being fetched while reading.
			xmlTextReader.XmlResolver = null;
			if (serializer != null && serializer.CanDeserialize(xmlTextReader))
			{
				try
				{
					var result = (LmsData)serializer.Deserialize(xmlTextReader);
					result.quiz = quiz;
					result.course.quiz = quiz;
					result.lesson.quiz = quiz;
					return result;
				}
				catch
				{
					return null;
				}
			}
		}
		return null;
	}

	private static string GetAttribute(string xml, string attributeName, string defaultValue)
	{
		if (string.IsNullOrEmpty(defaultValue))
		{
			var document = new XmlDocument();
			document.LoadXml(xml);
			if (document.DocumentElement != null)
			{
				return XmlHelper.GetAttribute(document.DocumentElement, attributeName);
			}
		}
		return defaultValue;
	}
}
