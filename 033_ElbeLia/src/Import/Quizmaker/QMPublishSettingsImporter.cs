/*
 * Copies publish settings from a Quizmaker project's settings XML into the story's publish
 * settings. CreatePuplishSettings first has the publish targets save their state so the story's
 * settings XML is current. It then walks two XML documents with the same ProcessXml routine. With
 * setting false it reads attribute and node values from the Quizmaker XML into the instance
 * fields; with setting true it writes those fields into the story's XML. The fields and the story
 * reference are the state shared by the two passes, so the read pass must run first, and the
 * written XML then replaces story.PublishSettings.
 */
using System;
using System.Xml;
using Zaldaren.Design.Publish;
using ElbeLia.Publish;
using ElbeLia.Shapes.Interactions;
using Zaldaren.QuizmakerImport.Model;

namespace ElbeLia.Import.Quizmaker;

/// <summary>
/// imports publish settings from a quizmaker project
/// </summary>
internal class QMPublishSettingsImporter
{
    /// <summary>
    /// Creates the PublishTargets whose SaveState brings the story's settings XML up to date before
    /// it is read. It is required: the constructor rejects null.
    /// </summary>
    private readonly ExPublishTargetsFactory publishTargetsFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="QMPublishSettingsImporter"/> class.
    /// </summary>
    /// <param name="publishTargetsFactory">The publish targets factory.</param>
    /// <exception cref="System.ArgumentNullException">publishTargetsFactory</exception>
    public QMPublishSettingsImporter(ExPublishTargetsFactory publishTargetsFactory)
    {
        this.publishTargetsFactory = publishTargetsFactory ?? throw new ArgumentNullException(nameof(publishTargetsFactory));

    }

    /// <summary>
    /// Values captured in the read pass and written back in the write pass, one per attribute or
    /// element handled in ProcessXml. They are not cleared between calls, so a value whose element
    /// is missing from a later project's XML keeps what an earlier call read.
    /// </summary>
    private string ao_manual;
    private string ao_manualfolder;
    private string ao_minviewcount;
    private string ao_pwd;
    private string ao_reporting;
    private string ao_savepwd;
    private string ao_url;
    private string ao_user;
    private string ao_uuid;
    private string course_creator;
    private string course_desc;
    private string course_duration;
    private string course_id;
    private string course_keywords;
    private string course_title;
    private string course_url;
    private string course_ver;
    private string course_xml;
    private string directory;
    private string ftp_anonymous;
    private string ftp_directory;
    private string ftp_email;
    private string ftp_password;
    private string ftp_port;
    private string ftp_server;
    private string ftp_username;
    private string ftp_uuid;
    private string lesson_id;
    private string lesson_title;
    private string lesson_xml;
    private string lms_edition;
    private string lms_reporting;
    private string lms_type;
    private string ppt_presentation;
    private string ppt_slide;
    /// <summary>
    /// Sets the direction of every GetOrSet helper: false copies from the XML into the fields, true
    /// copies from the fields into the XML.
    /// </summary>
    private bool setting;
    /// <summary>
    /// Set by CreatePuplishSettings and used by ProcessCourseXml, which stores course details on it
    /// as quiz data.
    /// </summary>
    private Story story;
    private string word_value;

    /// <summary>
    /// imports the publish settings of a legacy quiz project into the story
    /// </summary>
    /// <param name="quizproj">Legacy Quiz Project</param>
    /// <param name="story">Story to make changes to</param>
    public void CreatePuplishSettings(QuizProject quizproj, Story story)
    {
        this.story = story;

        string xml = quizproj.PublishSettingsXml;
        // A project with null or empty settings XML leaves the story's publish settings untouched.
        if (!string.IsNullOrEmpty(xml))
        {
            try
            {
                string newXml;

                using (PublishTargets publishTargets = publishTargetsFactory.Create(story))
                {
                    // the PropertyTable will not persist between openings of PublishSettingsDialog,
                    // resulting in a potential mix of settings between story file and
                    // the new ones from quizmaker, in order to circumvent this, we must
                    // manually persist the PropertyTable, which will keep the imported settings
                    publishTargets.SaveState();
                    newXml = story.PublishSettings;
                }

                XmlDocument xd = new XmlDocument();
                xd.LoadXml(xml);
                // Read pass: fills the fields from the Quizmaker XML. It must come before the
                // write pass, which uses those fields.
                setting = false;
                ProcessXml(xd);

                XmlDocument xd2 = new XmlDocument();
                xd2.LoadXml(newXml);

                setting = true;
                // Write pass over the story's current XML. Only non-empty attribute values replace
                // existing ones, so settings absent from the Quizmaker project keep the story's
                // values.
                ProcessXml(xd2);

                // Reached only when both passes succeed. An exception from parsing or processing
                // is caught below, and the story keeps the settings SaveState left it with.
                story.PublishSettings = xd2.OuterXml;
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// In the write pass, a null or empty value leaves the attribute as it is. In the read pass, a
    /// missing attribute reads as an empty string, since XmlElement.GetAttribute returns that for
    /// an absent attribute. Example: an ftp element without a port attribute reads ftp_port as
    /// empty, and the write pass then keeps the story's port.
    /// </summary>
    private void GetOrSetAttribute(XmlElement e, string attribute, ref string value)
    {
        if (setting)
        {
            if (!string.IsNullOrEmpty(value))
            {
                e.SetAttribute(attribute, value);
            }
        }
        else
        {
            value = e.GetAttribute(attribute);
        }
    }

    /// <summary>
    /// Unlike GetOrSetAttribute, the write direction assigns InnerText even when the value is
    /// empty, replacing the node's text.
    /// </summary>
    private void GetOrSetNode(XmlElement node, ref string value)
    {
        if (setting)
        {
            node.InnerText = value;
        }
        else
        {
            value = node.InnerText;
        }
    }

    private void ProcessXml(XmlDocument xd)
    {
        if (xd.DocumentElement != null)
        {
            // Each child of the root is cast to XmlElement, so a non-element child such as a
            // comment throws, and the outer catch ends the import.
            foreach (XmlElement e in xd.DocumentElement.ChildNodes)
            {
                // Element names are matched case-insensitively by lower-casing them; attribute
                // names are used exactly as written.
                switch (e.Name.ToLower())
                {
                    case "publish":
                        GetOrSetAttribute(e, "p:directory", ref directory);
                        break;
                    case "ap":
                        GetOrSetAttribute(e, "p:presentation", ref ppt_presentation);
                        GetOrSetAttribute(e, "p:slide", ref ppt_slide);
                        break;
                    case "ao":
                        GetOrSetAttribute(e, "reporting", ref ao_reporting);
                        GetOrSetAttribute(e, "minviewcount", ref ao_minviewcount);
                        GetOrSetAttribute(e, "url", ref ao_url);
                        GetOrSetAttribute(e, "user", ref ao_user);
                        GetOrSetAttribute(e, "pwd", ref ao_pwd);
                        GetOrSetAttribute(e, "savepwd", ref ao_savepwd);
                        GetOrSetAttribute(e, "manual", ref ao_manual);
                        GetOrSetAttribute(e, "manualfolder", ref ao_manualfolder);
                        GetOrSetAttribute(e, "uuid", ref ao_uuid);
                        break;
                    case "lms":
                        GetOrSetAttribute(e, "type", ref lms_type);
                        GetOrSetAttribute(e, "edition", ref lms_edition);
                        GetOrSetAttribute(e, "reporting", ref lms_reporting);
                        foreach (XmlElement e2 in e.ChildNodes)
                        {
                            switch (e2.Name.ToLower())
                            {
                                case "course":
                                    // Write pass with captured course XML: ProcessCourseXml runs
                                    // only to store keywords, creator, id and description on the
                                    // story's quiz data, and its result is dropped. The whole
                                    // content of the story's course element is then replaced by
                                    // the Quizmaker course content.
                                    if (setting && !string.IsNullOrEmpty(course_xml))
                                    {
                                        ProcessCourseXml(e2.OuterXml);
                                        e2.InnerXml = course_xml;
                                    }
                                    else
                                    {
                                        // In the read pass, this keeps the course element's inner
                                        // XML for the write pass and fills the course fields. In
                                        // the write pass it runs only when nothing was captured:
                                        // it applies the fields to the quiz data but leaves this
                                        // element unchanged.
                                        course_xml = ProcessCourseXml(e2.OuterXml);
                                    }

                                    break;
                                case "lesson":
                                    if (setting && !string.IsNullOrEmpty(lesson_xml))
                                    {
                                        // Same pattern as the course element, but ProcessLessonXml
                                        // changes nothing outside its own parsed copy, so in the
                                        // write pass only the InnerXml replacement alters the
                                        // story's XML.
                                        ProcessLessonXml(e2.OuterXml);
                                        e2.InnerXml = lesson_xml;
                                    }
                                    else
                                    {
                                        lesson_xml = ProcessLessonXml(e2.OuterXml);
                                    }

                                    break;
                            }
                        }

                        break;
                    case "publishtoword":
                        // Reads or writes the value attribute of the publishtoword element's first
                        // child.
                        GetOrSetAttribute(e.FirstChild as XmlElement, "value", ref word_value);
                        break;
                    case "ftp":
                        GetOrSetAttribute(e, "server", ref ftp_server);
                        GetOrSetAttribute(e, "port", ref ftp_port);
                        GetOrSetAttribute(e, "anonymous", ref ftp_anonymous);
                        GetOrSetAttribute(e, "email", ref ftp_email);
                        GetOrSetAttribute(e, "username", ref ftp_username);
                        GetOrSetAttribute(e, "passsword", ref ftp_password);
                        GetOrSetAttribute(e, "directory", ref ftp_directory);
                        GetOrSetAttribute(e, "uuid", ref ftp_uuid);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Parses a separate copy of the course element, so GetOrSetNode writes land in that copy, not
    /// in the story's XML. In the write pass its lasting effect is to copy the non-empty keywords,
    /// creator, course id and description onto the story through IQuizData. It returns the copy's
    /// inner XML, or an empty string when there is no root.
    /// </summary>
    private string ProcessCourseXml(string xml)
    {
        Design.Publish.IQuizData quizData = story;
        XmlDocument xd = new XmlDocument();
        xd.LoadXml(xml);
        if (xd.DocumentElement != null)
        {
            foreach (XmlElement e2 in xd.DocumentElement.ChildNodes)
            {
                switch (e2.Name.ToLower())
                {
                    case "title":
                        GetOrSetNode(e2, ref course_title);
                        break;
                    case "desc":
                        GetOrSetNode(e2, ref course_desc);
                        break;
                    case "id":
                        GetOrSetNode(e2, ref course_id);
                        break;
                    case "ver":
                        GetOrSetNode(e2, ref course_ver);
                        break;
                    case "duration":
                        GetOrSetNode(e2, ref course_duration);
                        break;
                    case "keywords":
                        GetOrSetNode(e2, ref course_keywords);
                        break;
                    case "creator":
                        GetOrSetNode(e2, ref course_creator);
                        break;
                    case "url":
                        GetOrSetNode(e2, ref course_url);
                        break;
                }
            }
        }

        // Only these four fields reach the quiz data, each only when non-empty; title, version,
        // duration and url are captured but not applied here.
        if (setting && !string.IsNullOrEmpty(course_keywords))
        {
            quizData.Keywords = course_keywords;
        }

        if (setting && !string.IsNullOrEmpty(course_creator))
        {
            quizData.Creator = course_creator;
        }

        if (setting && !string.IsNullOrEmpty(course_id))
        {
            quizData.CourseIds.Id = course_id;
        }

        if (setting && !string.IsNullOrEmpty(course_desc))
        {
            quizData.Description = course_desc;
        }

        if (xd.DocumentElement != null)
        {
            return xd.DocumentElement.InnerXml;
        }

        return string.Empty;
    }

    /// <summary>
    /// Reads or writes lesson title and id in a parsed copy of the lesson element. It returns that
    /// copy's inner XML, or empty when there is no root.
    /// </summary>
    private string ProcessLessonXml(string xml)
    {
        XmlDocument xd = new XmlDocument();
        xd.LoadXml(xml);
        if (xd.DocumentElement != null)
        {
            foreach (XmlElement e2 in xd.DocumentElement.ChildNodes)
            {
                switch (e2.Name.ToLower())
                {
                    case "title":
                        GetOrSetNode(e2, ref lesson_title);
                        break;
                    case "id":
                        GetOrSetNode(e2, ref lesson_id);
                        break;
                }
            }

            return xd.DocumentElement.InnerXml;
        }

        return string.Empty;
    }
}
