/*
 * The LMS/LRS publish target's context keeps the course's reporting settings (LmsLrsData) and
 * turns them into saved state and published files. SetState parses the state XML and loads LmsData
 * from its "lms" element, or else builds defaults from the quiz data, before the base class reads
 * the rest. GetState writes the same data back after the base state. On publish, the base files
 * are written first, then LmsLrs files for the default language, then an xAPI or cmi5 descriptor.
 * Most members dereference LmsData, which this class assigns only in SetState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Serilog;

namespace Zaldaren.Design.Publish;

using System.Xml;

public partial class LmsLrsTarget : SwfTarget
{
}

public class LmsLrsTargetContext: Zaldaren.Design.Publish.TargetContext
{
    internal const string LmsTargetNodeName = "lms";

    public override InProductContentId? InProductContentId => Zaldaren.InProductContentId.PublishLmsLrsTarget;

    protected virtual IQuizData QuizData => this.Project;

    public override bool SupportsTrackingData => true;

    public virtual LmsLrsData LmsData { get; protected set; }
    
    /// <summary>
    /// int.MaxValue is a sentinel meaning "follow MaxViewCount" rather than a real count.
    /// </summary>
    private int minviewcount = int.MaxValue;

    /// <summary>
    /// Number of media browse events (i.e. next and back buttons) needed to mark as complete.
    /// </summary>
    public int MinViewCount
    {
        get
        {
            // With the sentinel stored, the getter tracks the project's current maximum. If
            // MaxViewCount is 10 and then becomes 12, it returns 12; a stored 7 stays 7.
            if (this.minviewcount == int.MaxValue)
            {
                return this.MaxViewCount;
            }
            return this.minviewcount;
        }
        set
        {
            // A value equal to the current maximum is stored as the sentinel, so it keeps
            // following later changes to the project's maximum instead of freezing at today's
            // number.
            if (value == this.MaxViewCount)
            {
                value = int.MaxValue;
            }
            this.minviewcount = value;
        }
    }

    public int MaxViewCount => this.Project.MaxLMSViewCount;

    #region Constructors

    public LmsLrsTargetContext()
    {
        // Save and SkipWelcome are added to the HTML5 player and its launch page; the reporting
        // parts are added or removed later from the LMS settings.
        this.Parts |= PlayerParts.Save | PlayerParts.SkipWelcome;
    }

    #endregion Constructors

    #region Methods

    public override void GetState(Zaldaren.Doubles.Xml.IXmlTextWriter writer)
    {
        base.GetState(writer);

        //write state
        this.WriteState(writer);
    }

    public override void SetState(string state)
    {
        if (state == null)
        {
            throw new ArgumentNullException(nameof(state));
        }

        // An empty state skips parsing, because XmlDocument.LoadXml throws on an empty string;
        // LmsData then falls back to defaults below.
        if (state.Length > 0)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(state);
            if (xd.DocumentElement != null)
            {
                this.ReadData(xd);
            }
        }

        // Runs when the state has no "lms" element, or when it is empty, so later members never
        // see a null LmsData. Data already set is kept.
        if (this.LmsData == null)
        {
            this.LmsData = new LmsLrsData(this.QuizData);
        }

        base.SetState(state);
    }

    public override LmsReporting GetReporting()
    {
        return this.LmsData.Reporting;
    }

    public override int GetMinItemsToComplete()
    {
        return this.MinViewCount;
    }

    protected override IXApiData GetXApiData()
    {
        return this.LmsData.LrsData;
    }

    protected override IDictionary<string, object> CreatePublishBeginSettingsAnalyticsProperties(PublishArgs publishArgs)
    {
        var analyticsProperties = base.CreatePublishBeginSettingsAnalyticsProperties(publishArgs);

        // The check needs at least two UI languages.
        if (this.UI.Languages.Count > 1)
        {
            // Ideally the source language will have picked unique LMS course IDs, and we can detect rogue games in other languages 
            var sourceLanguageId = this.LmsData.Course.Identifiers.Id;
            // Every project language gets the source course id as its reference id.
            var referenceIdsLookup = this.Project.Languages.ToDictionary(lang => lang, _ => sourceLanguageId);
            var idsPerLanguage = this.LmsData.Course.Identifiers.GetVariantIdsForCourseId(referenceIdsLookup);
            // For example, with a source id of "C1" and a French variant id of "C1-fr", the result
            // is true. If every language still resolves to "C1", it is false.
            bool hasUniqueLmsIds = idsPerLanguage.Values.Any(id => id != sourceLanguageId);
            analyticsProperties.Add("publish-lms-unique-lms-ids-per-language", hasUniqueLmsIds);
        }
        return analyticsProperties;
    }

    protected override void SaveFiles(IPlayerService service, string folder, string title)
    {
        base.SaveFiles(service, folder, title);
        
        // Default language
        this.SaveFiles(service, folder, title, LmsSaveOptions.All);
        // The descriptor is written after the LmsLrs files for the same folder.
        this.SaveDescriptor(service, folder);
    }

    /// <summary>
    /// An xAPI (Tin Can) or cmi5 package is described by its own descriptor (tincan.xml, cmi5.xml),
    /// made by the player's writer from the course's metadata in the publish language; the other
    /// standards' manifests come with LmsLrs's files.
    /// </summary>
    internal void SaveDescriptor(IPlayerService service, string folder)
    {
        // Nothing is written unless the service can write player files and LMS reporting is
        // switched on.
        if (service is not IPlayerWriter writer || !this.LmsData.ReportToLms)
        {
            return;
        }

        var language = service.PublishSettings.Language;
        if (this.LmsData.Lms == LmsType.TinCan)
        {
            // The activity id the Reporting and Tracking dialog edits, else its default for the course id.
            var meta = this.Project.GetMetaObject(service, language);
            var activityId = this.LmsData.Course.XApiActivityIds[language, meta.Project.CourseId];
            // A blank stored activity id falls back to a default built from the course id. Whether
            // that default is a URN depends on the project's UseXApiUrns setting.
            if (string.IsNullOrWhiteSpace(activityId))
            {
                activityId = Triggers.XApiHelper.GetDefaultXApiActivityId(meta.Project.CourseId, this.Project.UseXApiUrns);
            }

            writer.CreateTinCanDescriptor(meta, activityId, language?.Name, folder);
        }
        else if (this.LmsData.Lms == LmsType.Cmi5)
        {
            writer.CreateCmi5Descriptor(this.Project.GetMetaObject(service, language), folder);
        }
    }

    /// <summary>
    /// The only call passes LmsSaveOptions.All and no language, so language stays null.
    /// </summary>
    private void SaveFiles(IPlayerService service, string folder, string title, LmsSaveOptions saveOptions, ILanguage language = null)
    {
        // LmsLrs writes nothing unless LMS or LRS reporting is on, so a target with both off
        // publishes only the base files.
        if (this.LmsData.ReportToLms || this.LmsData.LrsData.ReportToLrs)
        {
            LmsLrs.SaveToFile(
                service,
                folder,
                title,
                this.LmsData,
                this.Project.PlayerData.NavigationSettings,
                this.Project.PlayerData.GetLanguages(service),
                this.Project.PlayerData.ColorScheme.GetHtmlPageBgColor(this.Project.PlayerData.NavigationSettings.BrowserSettings.PageColor.ToColor(this.Project.DefaultTheme.DefaultContentMaster.ThemeColors, this.Project.DefaultTheme.DefaultContentMaster.ColorScheme)),
                this.Project.PlayerData.ColorScheme.GetHtmlPagePreloaderColor(),
                this.Project.PlayerData.Browsersettings,
                this.UI.Languages,
                saveOptions,
                language);
        }
    }

    protected virtual void WriteState(Zaldaren.Doubles.Xml.IXmlTextWriter writer)
    {
        PublishSettingsWriter.WriteLmsData(writer, this.LmsData);
    }

    protected virtual void ReadData(System.Xml.XmlDocument xd)
    {
        // Looks for a child element named "lms" directly under the document element. The element's
        // full outer XML, not only its contents, is passed to LmsLrsData.FromXml.
        var lmsNode = xd.DocumentElement?.SelectSingleNode(LmsTargetNodeName);
        if (lmsNode != null)
        {
            this.LmsData = LmsLrsData.FromXml(this.QuizData, lmsNode.OuterXml);
        }
    }

    #endregion Methods
}
