/*
 * Holds publish settings that map to a reach360 XML element: LMS data, course duration and due
 * date with their enable flags, a notify admin id and notes for the admin. ToXml writes them as a
 * tab-indented string. FromXml parses such a string and then calls Initialize so the LMS data is
 * bound to the given quiz. AdminProfiles is excluded from the XML.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using Zaldaren.Design.ReachThreeSixty;

namespace Zaldaren.Design.Publish.ReachThreeSixty;

[Serializable]
[XmlRoot("reach360")]
public sealed class ReachData
{
    /// <summary>
    /// This default is applied only by the quiz constructor; the parameterless one leaves
    /// CourseDuration as a new default object.
    /// </summary>
    private static readonly TimeSpan DefaultDuration = TimeSpan.FromMinutes(30);

    [XmlElement("lms")]
    public LmsLrsData LmsData { get; set; }

    [XmlAttribute("courseDurationEnabled")]
    public bool CourseDurationEnabled { get; set; }

    [XmlElement("courseDuration")]
    public CourseDuration CourseDuration { get; set; }

    [XmlAttribute("courseCompletionCertificateEnabled")]
    public bool CourseCompletionCertificateEnabled { get; set; }

    [XmlAttribute("courseDueDateEnabled")]
    public bool CourseDueDateEnabled { get; set; }

    [XmlElement("courseDueDate")]
    public CourseDueDate CourseDueDate { get; set; }

    [XmlElement("notifyAdminId")] public string NotifyAdminId { get; set; }

    [XmlElement("notesForAdmin")] public string NotesForAdmin { get; set; }

    [XmlIgnore]
    public List<AdminProfile> AdminProfiles { get; set; } = [];

    /// <summary>
    /// XmlSerializer needs this constructor; it gives a new instance non-null child objects.
    /// </summary>
    public ReachData()
    {
        LmsData = new LmsLrsData();
        CourseDuration = new CourseDuration();
        CourseDueDate = new CourseDueDate();
    }

    /// <summary>
    /// After this() runs, LmsData and CourseDuration are replaced, while CourseDueDate keeps the
    /// default from the chained constructor.
    /// </summary>
    public ReachData(IQuizData quiz) : this()
    {
        LmsData = new LmsLrsData(quiz);
        CourseDuration = CourseDuration.FromTimeSpan(DefaultDuration);
    }

    /// <summary>
    /// This runs after deserialization, because the serializer cannot pass the quiz to LmsData.
    /// </summary>
    internal void Initialize(IQuizData quiz)
    {
        LmsData.Initialize(quiz);
    }

    public string ToXml()
    {
        XmlSerializerFactory factory = new();
        XmlSerializer xmlSerializer = factory.CreateSerializer(typeof(ReachData));

        using StringWriter stringWriter = new();
        using XmlTextWriter writer = new(stringWriter)
        {
            Indentation = 1,
            IndentChar = '\t',
            Formatting = Formatting.Indented
        };

        xmlSerializer?.Serialize(writer, this);
        stringWriter.Flush();

        return stringWriter.ToString();
    }

    public static ReachData FromXml(IQuizData quiz, string xml)
    {
        XmlSerializerFactory factory = new();
        XmlSerializer xmlSerializer = factory.CreateSerializer(typeof(ReachData));

        using StringReader stringReader = new(xml);
        using XmlTextReader reader = new(stringReader)
        {
            DtdProcessing = DtdProcessing.Ignore
        };

        // CanDeserialize checks the root element. Another root, or an exception during
        // deserialization, yields null, so callers must handle a null result.
        if (xmlSerializer != null && xmlSerializer.CanDeserialize(reader))
        {
            try
            {
                ReachData reachData = (ReachData)xmlSerializer.Deserialize(reader);
                reachData!.Initialize(quiz);

                return reachData;
            }
            catch
            {
                return null;
            }
        }

        return null;
    }
}
