/*
 * Windows Forms panel that shows one publish target's settings as link buttons for audio quality,
 * player, tracking, publish scope and formats. Each link opens a dialog, writes any accepted
 * change back into the project or target and marks the project dirty where needed, then calls
 * UpdateUI to refresh the link texts and panel visibility. The publish scope (WriterType plus
 * TargetGuid) and the language selection are saved and restored as XML through GetState and
 * SetState. SetState ends with UpdatePublishScope, which points the target context at a slide, a
 * scene or the whole project. Visibility of the formats panel depends on savedFormat, which a
 * dispatcher subscription updates, and on the list of HTML5-only reasons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using System.Xml;
using Autofac;
using Zaldaren;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.ThreeSixty;
using Zaldaren.Design.Publish.ThreeSixty.ViewModel;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.FeatureRestrictions;
using Zaldaren.Design.UI.PlayerProperties;
using Zaldaren.Design.UI.Publish;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Doubles.Xml;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using ElbeLia.Properties;
using Zaldaren.Resources.Properties;
using ElbeLia.Shared;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Xml;
using DispatcherMessages = Zaldaren.ApplicationDispatcher.Messages;
using IMobileTargetProperties = Zaldaren.Windows.Forms.IMobileTargetProperties;

namespace ElbeLia.Publish;

using Resources = ElbeLia.Properties.Resources;
using ReachThreeSixty = Zaldaren.Design.Publish.ReachThreeSixty;

public partial class exPublishProperties : PublishPropertiesBase
{
    /// <summary>
    /// Filters dispatcher OnSetState messages down to this target's UI; Dispose releases it, and
    /// the parameterless constructor never creates it.
    /// </summary>
    private IDisposable onTargetSetStateSubscription;

    /// <summary>
    /// Read once in the constructor, so later edits to the project are not seen by
    /// GetHtml5OnlyReasons.
    /// </summary>
    private readonly bool projectHasSeekTimelineTrigger;

    /// <summary>
    /// Read once in the constructor, like the seek-trigger flag, and used as one HTML5-only reason.
    /// </summary>
    private readonly bool projectHas360Media;

    /// <summary>
    /// These three strings are written to the scope attribute by GetState and parsed back by
    /// SetState; changing one breaks reading previously saved state.
    /// </summary>
    private const string PublishScene = "scene";
    private const string PublishSlide = "slide";
    private const string PublishProject = "project";

    /// <summary>
    /// Null until the first matching OnSetState message; SetPublishFormatVisibility shows
    /// panelFormats only when this differs from the default format.
    /// </summary>
    private PublishFormat? savedFormat;

    /// <summary>
    /// Always true here, so panelMiddle (the publish scope link) is always visible.
    /// </summary>
    protected bool ShowPublishScope
    {
        get
        {
            return true;
        }
    }

    protected string TrackingLabelText
    {
        get
        {
            return Resources.PublishPropertiesTrackingLabel;
        }
    }

    /// <summary>
    /// Builds only the designer controls, with no target, click handlers or dispatcher
    /// subscription.
    /// </summary>
    public exPublishProperties()
    {
        InitializeComponent();
    }

    public exPublishProperties(IPublishTarget target, bool showLMS) :
        base(target)
    {
        InitializeComponent();

        // InitUI already calls UpdateUI before the two project flags below are computed; OnLoad
        // calls UpdateUI again once they are set.
        InitUI();

        projectHasSeekTimelineTrigger = ((IProject)ProjectFile.Current.Project).HasSeekTimelineTriggers();
        projectHas360Media = ((IProject)ProjectFile.Current.Project).HasThreeSixtyDegreeImage();

        panelBottom.Visible = showLMS;

        panelMiddle.Visible = ShowPublishScope;

        panelFormats.Visible = target.SupportsPublishFormats;

        panelMain.Visible = target.ExposesPlayerOptions;

        var dispatcher = ContainerFactoryBase.Container.Resolve<IMessageDispatcher>();

        // The (object) cast makes this a reference comparison, so only state changes of this
        // control's own target UI get through. The handler casts that UI to PublishMobileTarget
        // and fails if it is any other type.
        onTargetSetStateSubscription = dispatcher.GetObservable<BaseTarget.Messages.OnSetState>()
            .Where(s => (object)s.Target == Target.UI)
            .Subscribe(_ =>
            {
                savedFormat = ((PublishMobileTarget)target.UI).Format;

                SetPublishFormatVisibility();
            });
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        UpdateUI();
    }

    #region Init UI

    private void InitUI()
    {
        linkLabelFormats.Click += LinkLabelFormats_Click;

        linkLabelQuality.Click += linkLabelQuality_Click;
        linkLabelPlayer.Click += linkLabelPlayer_Click;
        linkLabelTracking.Click += linkLabelTracking_Click;
        linkLabelPublish.Click += linkLabelPublish_Click;

        linkLabelHtml5Info.Image = SR.GetSharedImage(SharedImages.InfoIcon14x14);
        linkLabelHtml5Info.Cursor = Cursors.Hand;
        linkLabelHtml5Info.Click += LinkLabelHtml5Info_Click;

        linkLabelModernPlayerInfo.Image = SR.GetSharedImage(SharedImages.InfoIcon14x14);
        linkLabelModernPlayerInfo.Cursor = Cursors.Hand;
        linkLabelModernPlayerInfo.Click += LinkLabelModernPlayerInfo_Click;

        linkLabelTrackingOptionsInfo.Image = SR.GetSharedImage(SharedImages.InfoIcon14x14);
        linkLabelTrackingOptionsInfo.Cursor = Cursors.Hand;
        linkLabelTrackingOptionsInfo.Click += (_, _) => ShowTrackingOptionsWarningDialog();

        // Only these five value links get the trigger link colour; the info icon links keep their
        // own look.
        foreach (var link in new[]
        {
            linkLabelFormats, linkLabelQuality, linkLabelPlayer, linkLabelTracking, linkLabelPublish
        })
        {
            link.SetSingleLinkColor(MetroTheme.ColorTable.TriggerLinkColor);
        }

        // Move anything that is a Metro Link Label in any of the inner panels - 6
        foreach (var panel in Controls.OfType<PanelEx>())
        foreach (var label in panel.Controls.OfType<MetroLinkLabel>())
            label.Left -= 6;


        UpdateUI();
    }

    /// <summary>
    /// Snapshots the LMS data as XML before the dialog so that the project is marked dirty only if
    /// the accepted dialog really changed something. On cancel nothing is copied back. On OK the
    /// chosen LMS type is copied onto the target.
    /// </summary>
    private void ShowTrackingDialog(LmsTargetContext lmsTargetContext)
    {
        var lms = lmsTargetContext.LmsData;

        var text = lms.ToXml();
        if (!ReportingTrackingDialog.Show(StoryFile.CurrentProject.QuizManager, lms, new ReportingOptions()))
            return;

        ((LmsTarget)lmsTargetContext.UI).Lms = lms.Lms;

        if (text != lms.ToXml())
        {
            ProjectProvider.Current.MakeDirty();
        }
    }

    /// <summary>
    /// Same snapshot, compare and mark-dirty flow as the LmsTargetContext overload, but for LMS/LRS
    /// data and targets.
    /// </summary>
    private void ShowTrackingDialog(LmsLrsTargetContext lmsLrsTargetContext)
    {
        var lms = (LmsLrsData)lmsLrsTargetContext.LmsData;

        var text = lms.ToXml();
        if (!ReportingTrackingDialog.Show(StoryFile.CurrentProject.QuizManager, lms, new ReportingOptions()))
            return;

        ((LmsLrsTarget)lmsLrsTargetContext.UI).Lms = lms.Lms;

        if (text != lms.ToXml())
        {
            ProjectProvider.Current.MakeDirty();
        }
    }

    /// <summary>
    /// Limits the dialog to the activity and tracking option tabs, with tracking options opened
    /// first, and marks the project dirty on any OK, changed or not.
    /// </summary>
    private void ShowTrackingDialog(ReachThreeSixty.TargetContext targetContext)
    {
        var data = (LmsLrsData)targetContext.LmsData;

        var options = new ReportingOptions(new[]
            { ReportingOptions.Tab.ExActivity, ReportingOptions.Tab.ExTrackingOptions },
            ReportingOptions.Tab.ExTrackingOptions);
        if (ReportingTrackingDialog.Show(StoryFile.CurrentProject.QuizManager, data, options))
            ProjectProvider.Current.MakeDirty();
    }

    /// <summary>
    /// Only review targets have a callout to dismiss; every other target makes this a no-op.
    /// </summary>
    private void HideFeatureCalloutIfAppropriate()
    {
        if (Target is ReviewTargetContext reviewTargetContext)
        {
            reviewTargetContext.DismissReviewBackupsCallout();
        }
    }

    /// <summary>
    /// Used for review targets, which have no LMS data, so null is passed and the project is marked
    /// dirty on any OK.
    /// </summary>
    private static void ShowTrackingDialog()
    {
        var p = StoryFile.CurrentProject;
        var userOptions = new ReportingOptions(false);
        var dialogResult = ReportingTrackingDialog.Show(p.QuizManager, null, userOptions);

        if (!dialogResult) return;

        ProjectProvider.Current.MakeDirty();
    }

    private void linkLabelTracking_Click(object sender, EventArgs e)
    {
        HideFeatureCalloutIfAppropriate();

        // The first matching case wins, so a context that matches more than one pattern uses the
        // earliest. Contexts that match none open no dialog but still refresh the UI.
        switch (Target)
        {
            case ReachThreeSixty.TargetContext targetContext:
                ShowTrackingDialog(targetContext);
                break;
            case LmsLrsTargetContext lmsLrsTargetContext:
                ShowTrackingDialog(lmsLrsTargetContext);
                break;
            case LmsTargetContext lmsTargetContext:
                ShowTrackingDialog(lmsTargetContext);
                break;
            case ReviewTargetContext:
                ShowTrackingDialog();
                break;
        }

        UpdateUI();
    }

    private void linkLabelPlayer_Click(object sender, EventArgs e)
    {
        HideFeatureCalloutIfAppropriate();

        if (!ShowPlayerProperties())
            return;

        // The factory's current player becomes the project's player only after the dialog returns
        // true. Its title is then pushed to every target that has a UI, and targets without one
        // are skipped.
        StoryFile.CurrentProject.PlayerData = StoryFile.CurrentProject.PlayersFactory.CurrentPlayer;
        StoryFile.CurrentProject.MakeDirty();

        var title = StoryFile.CurrentProject.PlayerData.GetTitle();

        foreach (var publishTarget in Target.PublishTargets.Targets)
        {
            publishTarget.UI?.UpdateTitle(title);
        }

        UpdateUI();
    }

    private void linkLabelPublish_Click(object sender, EventArgs e)
    {
        HideFeatureCalloutIfAppropriate();

        // The dialog starts from the current scope. Only on OK are the new values stored and
        // applied to the target context before the texts are refreshed.
        using (var dialog = new PublishScopeDialog(StoryFile.CurrentProject, WriterType, TargetGuid))
        {
            if (dialog.ShowDialog() != DialogResult.OK) return;

            WriterType = dialog.WriterType;
            TargetGuid = dialog.TargetGuid;
            UpdatePublishScope();
            UpdateUI();
        }
    }

    private void LinkLabelHtml5Info_Click(object sender, EventArgs e)
    {
        ShowHtml5OnlyDialog();
    }

    private void LinkLabelModernPlayerInfo_Click(object sender, EventArgs e)
    {
        UnifiedPlayerOnlyFeatures.ShowModernPlayerOnlyDialog(ParentForm);
    }

    protected bool ShowPlayerProperties()
    {
        var playersFactory = StoryFile.CurrentProject.PlayersFactory;
        return PlayerPropertiesDialog.Show(playersFactory);
    }

    /// <summary>
    /// When any HTML5-only reason exists, the restrictions view is shown instead of the formats
    /// dialog. Target.UI must implement IMobileTargetProperties for the cast below.
    /// </summary>
    private void LinkLabelFormats_Click(object sender, EventArgs e)
    {
        if (ShowHtml5OnlyDialog())
        {
            return;
        }

        using (var dialog = new PublishFormatsDialog())
        {
            new PublishFormatsViewModel(dialog, (IMobileTargetProperties)Target.UI).Show(this);

            UpdateUI();
        }
    }

    private bool ShowHtml5OnlyDialog()
    {
        var reasons = GetHtml5OnlyReasons().ToList();

        if (!reasons.Any()) return false;

        ContainerFactoryBase.Container.Resolve<FeatureRestrictionsView>()
            .Show(Resources.Html5OnlyFeatures, Resources.Html5OnlyFeatures_Message, reasons,
                InProductContentId.PublishHTMLOnlyFeatures, ParentForm);
        return true;
    }

    private void linkLabelQuality_Click(object sender, EventArgs e)
    {
        HideFeatureCalloutIfAppropriate();

        // Without a target UI the compression dialog still opens with empty settings, but its
        // result is discarded.
        var oldSettings = Target.UI is not null ? Target.UI.AudioSettingsXml : string.Empty;
        var settings = base.ShowPublishCompression(oldSettings);

        if (Target.UI is not null)
        {
            var project = ProjectProvider.Current;
            string oldPublishSettings = project.PublishSettings;
            Target.UI.AudioSettingsXml = settings;
            // Rebuilds the project-wide publish settings from all targets after this target's
            // audio XML is replaced. The project is marked dirty even when nothing changed.
            project.PublishSettings = Target.PublishTargets.GetPublishSettingsXmlString(Target);
            project.MakeDirty();

            // The change message is sent only when the audio XML string differs, and it carries
            // the project settings from before the update.
            if (settings != oldSettings)
            {
                DispatcherMessages.Dispatch(new PublishCompressionSettingsChanged(oldPublishSettings));
            }

            UpdateUI();
        }
    }

    /// <summary>
    /// Only a TargetContext is updated. A slide scope needs the slide to exist. A scene scope needs
    /// the scene to exist and hold at least one slide, and it sets the combined Scene and Project
    /// flags. In every other case the scope falls back to the whole project and WriterType is
    /// reset, e.g. WriterType Scene with an empty scene becomes Project.
    /// </summary>
    public void UpdatePublishScope()
    {
        if (Target is TargetContext tc)
        {
            switch (WriterType)
            {
                case PlayerWriterType.Slide:
                    var slide = StoryFile.CurrentProject.GetSlide(TargetGuid);
                    if (slide != null)
                    {
                        tc.PlayerContentProvider = slide as IPlayerContentProvider;
                        tc.PublishType = PlayerWriterType.Slide;
                        return;
                    }

                    break;
                case PlayerWriterType.Scene:
                    var scene = StoryFile.CurrentProject.GetScene(TargetGuid);
                    if (scene != null && scene.Slides.Count > 0)
                    {
                        tc.PlayerContentProvider = scene as IPlayerContentProvider;
                        tc.PublishType = PlayerWriterType.Scene | PlayerWriterType.Project;
                        return;
                    }

                    break;
            }

            tc.PlayerContentProvider = StoryFile.CurrentProject;
            tc.PublishType = PlayerWriterType.Project;
            WriterType = PlayerWriterType.Project;
        }
    }

    protected void UpdateUI()
    {
        linkLabelQuality.Text = Target.UI is not null
            ? GetOptimizationString(Target.UI.AudioSettingsXml!)
            : string.Empty;

        var story = StoryFile.CurrentProject;

        linkLabelPlayer.Text = GetLinkLabelPlayerText(story);

        labelTracking.Text = TrackingLabelText;

        linkLabelTracking.Text = UpdateLinkLabelTrackingText(story);

        linkLabelPublish.Text = GetLinkLabelPublishText();

        // The three info links are hidden on every refresh and shown again only when their
        // condition still holds.
        linkLabelHtml5Info.Hide();
        linkLabelTrackingOptionsInfo.Hide();
        linkLabelModernPlayerInfo.Hide();

        if (savedFormat != null)
            SetPublishFormatVisibility();

        // Whatever savedFormat held before, after this block it equals the default format, so the
        // last SetPublishFormatVisibility call leaves panelFormats hidden.
        if (savedFormat != PublishConstants.DefaultPublishFormat)
        {
            savedFormat = PublishConstants.DefaultPublishFormat;
            SetPublishFormatVisibility();
        }

        if (HasHtml5OnlyReasons())
        {
            panelFormats.Hide();
        }

        // The modern-player info icon appears only for a classic player in a project that uses
        // modern-only features. It is placed right after the player link, whose width follows its
        // text.
        if (!IsModernUnifiedPlayer(story) && UnifiedPlayerOnlyFeatures.UsedFeatures().Any())
        {
            linkLabelModernPlayerInfo.Left = linkLabelPlayer.Right;
            linkLabelModernPlayerInfo.Show();
        }

        labelFormats.Text = Resources.FormatsColon;
        linkLabelFormats.Text = GetPublishFormatLinkText(Target.UI as IMobileTargetProperties);
    }

    /// <summary>
    /// The name of the target's publish format (HTML5 is the only one).
    /// </summary>
    private static string GetPublishFormatLinkText(IMobileTargetProperties targetProperties)
    {
        // A null argument compares as not HTML5 and gives an empty string.
        return targetProperties?.Format == PublishFormat.HTML5 ? Zaldaren.Resources.Properties.Resources.HTML5Only : string.Empty;
    }

    private void SetPublishFormatVisibility()
    {
        if (Target.SupportsPublishFormats && savedFormat != PublishConstants.DefaultPublishFormat)
        {
            panelFormats.Show();
        }
        else
        {
            panelFormats.Hide();
        }
    }

    /// <summary>
    /// Checks are in priority order: multiple modes, then results, then trigger, then slides
    /// viewed, then none. The first mode that matches decides the text.
    /// </summary>
    private string UpdateLinkLabelTrackingText(Story story)
    {
        var trackingMode = story.QuizManager.TrackingMode;
        if (trackingMode.HasMultipleTrackingModesSelected())
        {
            return Resources.MultipleTrackingOptions;
        }

        if (trackingMode.HasFlag(TrackingMode.Results))
        {
            // More than one quiz with an enabled submission trigger shows the "multiple" text,
            // exactly one names its result slide, and none shows the unassigned text.
            var resultSlides = story.QuizManager.QuizzesWithEnabledSubmissionTriggers.ToList();
            if (resultSlides.Count > 1)
            {
                return Resources.MultipleResultSlides;
            }

            if (resultSlides.Count == 1)
            {
                return string.Format(Resources.ResultsSlideX, ProjectFile.Current.Project
                    .GetSlide(resultSlides[0].ResultSlideGuid).DisplayName);
            }

            return Resources.ResultsSlideUnassigned;
        }

        if (trackingMode.HasFlag(TrackingMode.Trigger))
            return Zaldaren.Resources.Properties.Resources.CompleteCourseTrigger;

        if (trackingMode.HasFlag(TrackingMode.Slides))
        {
            var slidesViewedMode = ((IQuizManager)story.QuizManager).SlidesViewedTrackingData.TotalSlidesSource;
            // The total comes from a different item of the SlideNumbers tuple for each slide
            // source; an unknown source throws.
            var totalSlidesCount = slidesViewedMode switch
            {
                SlidesViewedMode.AllSlidesInProject => ((IQuizManager)story.QuizManager).SlideNumbers.Item2,
                SlidesViewedMode.SlidesInMenu => ((IQuizManager)story.QuizManager).SlideNumbers.Item1,
                SlidesViewedMode.NumberedSlidesInProject => ((IQuizManager)story.QuizManager).SlideNumbers.Item5,
                _ => throw new ArgumentOutOfRangeException()
            };
            var totalSlidesRequiredForCompletion =
                ((IQuizManager)story.QuizManager).SlidesViewedTrackingData.CalculateRequiredSlidesViewedCount();

            // Clamps the required count, e.g. required 12 of total 10 becomes 10, and -1 also
            // becomes the total, so the text never asks for more slides than exist.
            if (totalSlidesRequiredForCompletion is -1 || totalSlidesRequiredForCompletion > totalSlidesCount)
            {
                totalSlidesRequiredForCompletion = totalSlidesCount;
            }

            slidesViewedMode = ((IQuizManager)story.QuizManager).SlidesViewedTrackingData.TotalSlidesSource;
            var unformatted = slidesViewedMode switch
            {
                SlidesViewedMode.AllSlidesInProject => Resources.SlidesViewedXofY,
                SlidesViewedMode.SlidesInMenu => Resources.SlidesViewedInMenuXofY,
                SlidesViewedMode.NumberedSlidesInProject => Resources.SlidesViewedXofY,
                _ => throw new ArgumentOutOfRangeException()
            };
            // The required count fills the first placeholder and the total fills the second.
            return string.Format(unformatted, totalSlidesRequiredForCompletion, totalSlidesCount);
        }

        return Resources.NoTrackingOptions;
    }

    private string GetLinkLabelPlayerText(Story story)
    {
        // Player type "unified" shows the Modern label and anything else shows Classic, followed
        // by " - " and the player name.
        var playerType = story.PlayerData.PlayerType == "unified" ? Zaldaren.Resources.Properties.Resources.Modern : Zaldaren.Resources.Properties.Resources.Classic;
        return playerType + " - " + story.PlayerData.Name;
    }

    /// <summary>
    /// Falls back to the entire-project text, with its mnemonic stripped, for project scope or when
    /// the stored slide or scene no longer exists.
    /// </summary>
    private string GetLinkLabelPublishText()
    {
        switch (WriterType)
        {
            case PlayerWriterType.Slide:
                var slide = StoryFile.CurrentProject.GetSlide(TargetGuid);
                if (slide != null)
                {
                    return slide.DisplayName;
                }

                break;
            case PlayerWriterType.Scene:
                var scene = StoryFile.CurrentProject.GetScene(TargetGuid);
                if (scene != null)
                {
                    return scene.DisplayName;
                }

                break;
        }

        return Resources.PreviewEntireProject.StripMnemonic();
    }

    public override void Reload()
    {
        base.Reload();

        UpdateUI();
    }

    #endregion

    #region Get/Set State 

    /// <summary>
    /// Prefixed with the target UI's control name, so targets with different names keep separate
    /// elements in one state document; Target.UI must implement IControl.
    /// </summary>
    private string NodeName => ((IControl)Target.UI).Name + "PublishScope";

    private string LanguageNodeName => ((IControl)Target.UI).Name + "LanguagePublishScope";

    /// <summary>
    /// Any WriterType other than exactly Slide or Scene, including combined flags, is saved as
    /// project.
    /// </summary>
    private string PublishScopeString => WriterType switch
    {
        PlayerWriterType.Slide => PublishSlide,
        PlayerWriterType.Scene => PublishScene,
        _ => PublishProject
    };

    public PlayerWriterType WriterType { get; set; }
    public Guid TargetGuid { get; set; }

    public override void GetState(IXmlTextWriter writer)
    {
        base.GetState(writer);

        PublishSettingsWriter.WritePublishScopeElement(writer, NodeName, PublishScopeString, TargetGuid);

        if (Target.SupportsLanguages)
        {
            // Selected languages are written first and flagged true; project languages that are
            // not selected follow, flagged false.
            var languageOptions = Target.UI.Languages.Select(item => (item, true))
                .Concat(ProjectProvider.Current.Languages
                    .Where(item => !Target.UI.Languages.Contains(item))
                    .Select(item => (item, false)));

            PublishSettingsWriter.WriteLanguageOptionsElement(writer, LanguageNodeName, languageOptions,
                Target.UI.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder);
        }
    }

    /// <summary>
    /// Base state is applied first. Scope, guid and languages are then read from this target's own
    /// elements, and UpdatePublishScope runs last so the target context matches what was loaded.
    /// </summary>
    public override void SetState(string state)
    {
        base.SetState(state);

        if (!string.IsNullOrEmpty(state))
        {
            var doc = new XmlDocument();
            doc.LoadXml(state);

            var node = doc.DocumentElement.SelectSingleNode(NodeName);
            if (node != null)
            {
                var scope = node.GetAttribute("scope", string.Empty);
                // A missing or empty scope keeps the current WriterType, and any unknown value
                // maps to project.
                if (!string.IsNullOrEmpty(scope))
                {
                    WriterType = scope switch
                    {
                        PublishScene => PlayerWriterType.Scene,
                        PublishSlide => PlayerWriterType.Slide,
                        _ => PlayerWriterType.Project
                    };
                }

                TargetGuid = XmlConvert.ToGuid(node.GetAttribute("guid", XmlConvert.ToString(Guid.Empty)));
            }

            if (Target.SupportsLanguages)
            {
                if (Features.Localization.IsAvailable())
                {
                    var projectCultureInfos = ProjectProvider.Current.Languages;

                    var languagesNode = doc.DocumentElement.SelectSingleNode(LanguageNodeName);
                    // Only state that has the primaryLanguage attribute is read as a saved
                    // language selection; anything else gets the default language list.
                    if (languagesNode?.Attributes["p:primaryLanguage"] != null)
                    {
                        // Only the value "1" means one combined folder; any other value or a
                        // missing attribute means separate folders.
                        Target.UI.LanguageOutputType = languagesNode.Attributes["p:singleOutput"]?.Value == "1"
                            ? LanguageOutputType.CombinedIntoOneFolder
                            : LanguageOutputType.SeparatedIntoIndividualFolders;

                        var childNodes = languagesNode.ChildNodes.OfType<XmlElement>().ToList();
                        // Keeps child elements marked selected="1" whose language still exists in
                        // the project, so deleted languages are dropped.
                        var cultureInfos = childNodes
                            .Select(childNode => new { Name = childNode.Name, Selected = childNode.GetAttribute("selected") })
                            .Where(cultureInfoNode => cultureInfoNode.Selected == "1")
                            .Select(cultureInfoNode => (ILanguage)new Language(cultureInfoNode.Name))
                            .Where(cultureInfo => projectCultureInfos.Any(projectCultureInfo => projectCultureInfo.Equals(cultureInfo))).ToList();

                        // Adds project languages that have no element at all, matched by name
                        // ignoring case, so languages added after the state was saved start out
                        // selected.
                        cultureInfos.AddRange(projectCultureInfos.Where(cultureInfo => childNodes.Find(node => node.Name.EqualsIgnoreCase(cultureInfo.Name)) == null));
                        // Review targets take the list as is; every other target passes it through
                        // PublishLanguageFilter.FilterForPlg.
                        Target.UI.Languages = Target is ReviewTargetContext ? cultureInfos : PublishLanguageFilter.FilterForPlg(cultureInfos);
                    }
                    else
                    {
                        // set the default languages for an existing project
                        Target.UI.Languages = Target is ReviewTargetContext ?
                            projectCultureInfos.ToList() :
                            PublishLanguageFilter.FilterForPlg(projectCultureInfos.ToList());
                    }
                }
            }
            else if (Features.Localization.IsAvailable())
            {
                // Targets without language support still receive every project language,
                // unfiltered.
                Target.UI.Languages = ProjectProvider.Current.Languages.ToList();
            }
        }
        else
        {
            // Default to publishing all
            WriterType = PlayerWriterType.Project;

            if (Features.Localization.IsAvailable())
            {
                var projectCultureInfos = ProjectProvider.Current.Languages;
                Target.UI.Languages = Target is ReviewTargetContext ?
                    projectCultureInfos.ToList() :
                    PublishLanguageFilter.FilterForPlg(projectCultureInfos.ToList());
            }
        }

        UpdatePublishScope();
    }
    #endregion

    public override bool HasHtml5OnlyReasons()
    {
        return GetHtml5OnlyReasons().Any();
    }

    /// <summary>
    /// Built lazily, so each caller's enumeration re-checks the player, the LMS type and the
    /// tracking options. The two project flags are the values captured in the constructor.
    /// </summary>
    private IEnumerable<string> GetHtml5OnlyReasons()
    {
        if (IsModernUnifiedPlayer(StoryFile.CurrentProject))
        {
            yield return ManifestFeatures.GetDescription(ManifestFeatures.ModernPlayer.FeatureName,
                System.Globalization.CultureInfo.CurrentCulture);
        }

        if (IsCmi5Selected())
        {
            yield return Resources.Publishtocmi5;
        }

        if (projectHasSeekTimelineTrigger)
        {
            yield return ManifestFeatures.GetDescription(ManifestFeatures.TriggersSeekTimeline.FeatureName,
                System.Globalization.CultureInfo.CurrentCulture);
        }

        if (projectHas360Media)
        {
            yield return ManifestFeatures.GetDescription(ManifestFeatures.ThreeSixtyDegreeImage.FeatureName,
                System.Globalization.CultureInfo.CurrentCulture);
        }

        // Each selected expanded tracking option returned by the detector becomes its own reason.
        foreach (var badTrackingOption in ProjectTrackingModeDetector.GetSelectedExpandedTrackingOptions(StoryFile.CurrentProject))
            yield return badTrackingOption;
    }

    private static bool IsModernUnifiedPlayer(Story story)
    {
        return story.PlayerData.PlayerType == "unified";
    }

    private bool IsCmi5Selected()
    {
        // Only LMS contexts can select cmi5. A null LmsData or any other target gives false.
        if (Target is LmsTargetContext lmsTargetContext)
        {
            var lmsData = lmsTargetContext.LmsData;
            return lmsData?.Lms == LmsType.Cmi5;
        }

        return false;
    }

    /// <summary>
    /// Lists the same expanded tracking options that GetHtml5OnlyReasons reports, this time under
    /// the unsupported LMS tracking mode title.
    /// </summary>
    private void ShowTrackingOptionsWarningDialog()
    {
        ContainerFactoryBase.Container.Resolve<FeatureRestrictionsView>()
            .Show(Zaldaren.Design.Properties.Resources.UnsupportedLmsTrackingMode,
                Zaldaren.Design.Properties.Resources.AODoesNotSupportExpandedTracking,
                ProjectTrackingModeDetector.GetSelectedExpandedTrackingOptions(StoryFile.CurrentProject).ToList(),
                InProductContentId.UnsupportedLms, ParentForm);
    }
}
