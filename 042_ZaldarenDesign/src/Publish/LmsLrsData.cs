/*
 * Uses the same <lms> XML shape as LmsData, plus serialized LrsData and ReportToLms elements, with
 * auto-properties in place of backing fields. FromXml deserializes with the same root check and
 * null-on-failure rule. Initialize then passes the quiz, which the XML cannot carry, to the root,
 * course, lesson and LRS data.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish;

[XmlRoot("lms")]
[Serializable]
public sealed class LmsLrsData : ILmsData
{
	[XmlIgnore]
	public IQuizData Quiz { get; private set; }

	[XmlAttribute("type")]
	public LmsType Lms { get; set; }

	[XmlAttribute("edition")]
	public ScormEdition ScormEdition { get; set; }

	[XmlAttribute("reporting")]
	public LmsReporting Reporting { get; set; }

	[XmlElement("course")]
	public LmsCourse Course { get; set; }

	[XmlElement("lesson")]
	public LmsLesson Lesson { get; set; }

	[XmlElement("trackingData")]
	public TrackingData TrackingData { get; set; }

	[XmlElement("LrsData")]
	public LrsData LrsData { get; set; }

	/// <summary>
	/// Defaults to true, and the initializer stays in effect when the XML has no ReportToLms
	/// element.
	/// </summary>
	[XmlElement("ReportToLms")]
	public bool ReportToLms { get; set; } = true;

	public LmsLrsData()
	{
		TrackingData = new TrackingData();
	}

	public LmsLrsData(IQuizData quiz) : this()
	{
		Quiz = quiz;
		Course = new LmsCourse(quiz);
		Lesson = new LmsLesson(quiz);
		LrsData = new LrsData(quiz);
	}

	internal void Initialize(IQuizData quiz)
	{
		Quiz = quiz;
		Course.quiz = quiz;
		Lesson.quiz = quiz;
		// Creates LRS data when the XML had no LrsData element, so after FromXml the LrsData is
		// always bound to the quiz.
		if (LrsData == null)
		{
			LrsData = new LrsData(quiz);
		}
		else
		{
			LrsData.quiz = quiz;
		}
	}

	public string ToXml()
	{
		var factory = new XmlSerializerFactory();
		var serializer = factory.CreateSerializer(typeof(LmsLrsData));
		// Using declarations dispose the writers at method exit, after the string has been read.
		using var stringWriter = new StringWriter();
		using var xmlTextWriter = new XmlTextWriter(stringWriter);
		xmlTextWriter.Indentation = 1;
		xmlTextWriter.IndentChar = '\t';
		xmlTextWriter.Formatting = Formatting.Indented;
		serializer?.Serialize(xmlTextWriter, this);
		stringWriter.Flush();
		return stringWriter.ToString();
	}

	public static LmsLrsData FromXml(IQuizData quiz, string xml)
	{
		var factory = new XmlSerializerFactory();
		var serializer = factory.CreateSerializer(typeof(LmsLrsData));
		using var stringReader = new StringReader(xml);
		using var xmlTextReader = new XmlTextReader(stringReader);
		// A null resolver stops external DTDs and entities from being fetched.
		xmlTextReader.XmlResolver = null;

		if (serializer != null && serializer.CanDeserialize(xmlTextReader))
		{
			try
			{
				var result = (LmsLrsData)serializer.Deserialize(xmlTextReader);
				result.Initialize(quiz);
				return result;
			}
			catch
			{
				return null;
			}
		}

		return null;
	}
}
