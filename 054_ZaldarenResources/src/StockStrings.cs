namespace Zaldaren.Resources
{
    using System.Resources;

    /// <summary>
    /// Each member except None names its resource string through the key in its Resource attribute,
    /// not through its own name, so renaming a member leaves the lookup unchanged while editing the
    /// key string breaks it. Keys are spelled exactly as they stand, in mixed case for some
    /// entries, so a key must be copied from the resource file rather than derived from the member
    /// name.
    /// </summary>
    public enum StockStrings
    {
        /// <summary>
        /// None is the first member, so it has the value zero and is what a default or
        /// uninitialized StockStrings holds; it carries no Resource attribute and so has no key to
        /// look up.
        /// </summary>
        None,
        /// <summary>
        /// project open filter
        /// </summary>
        [Resource("projectopenfilter")] ProjectOpenFilter,
        /// <summary>
        /// project save filter
        /// </summary>
        [Resource("projectsavefilter")] ProjectSaveFilter,
        /// <summary>
        /// This is the default extension for project files.
        /// </summary>
        [Resource("defaultext")]
        DefaultExt,
        /// <summary>
        /// project template open filter
        /// </summary>
        [Resource("projecttemplateopenfilter")] ProjectTemplateOpenFilter,
        /// <summary>
        /// This is the default extension for project template files.
        /// </summary>
        [Resource("defaulttemplateext")]
        DefaultTemplateExt,
        /// <summary>
        /// This string is formatted. (0) is a string which is the version used to import a presentation.
        /// </summary>
        [Resource("wrongflashversion")]
        WrongFlashVersion,
        /// <summary>
        /// This is the URL of the flash download.
        /// </summary>
        [Resource("getflashurl")]
        GetFlashUrl, 
        /// <summary>
        /// Add an image that is smaller than the slide size
        /// </summary>
        [Resource("badimage")]
        BadImage,
        /// <summary>
        /// This is displayed when the presentation is Loading
        /// </summary>
        [Resource("loading")]
        Loading,
        /// <summary>
        /// This is displayed when the presentation is Saving
        /// </summary>
        [Resource("saving")]
        Saving,
        /// <summary>
        /// Displayed when the operation does not have sufficient memory.
        /// </summary>
        [Resource("outofmemory")]
        OutOfMemory,
        /// <summary>
        /// Displayed when a user tries to import an unsupported image type.
        /// </summary>
        [Resource("unsupportedimage")]
        UnsupportedImage,
        /// <summary>
        /// Displayed when a user tries to import an unsupported video type.
        /// </summary>
        [Resource("unsupportedmovie")]
        UnsupportedMovie,
        /// <summary>
        /// Displayed when a user tries to import an unsupported audio type.
        /// </summary>
        [Resource("unsupportedaudio")]
        UnsupportedAudio,
        /// <summary>
        /// Displayed when user tries to import MP4 video with unsupported codec.
        /// </summary>
        [Resource("unsupportedmp4codec")]
        UnsupportedMp4Codec,

        /// <summary>
        /// picture open filter
        /// </summary>
        [Resource("pictureopenfilter")] PictureOpenFilter,
        /// <summary>
        /// picture save filter
        /// </summary>
        [Resource("picturesavefilter")] PictureSaveFilter,		
        /// <summary>
        /// theme save filter
        /// </summary>
        [Resource("themesavefilter")] ThemeSaveFilter,
        /// <summary>
        /// theme open filter
        /// </summary>
        [Resource("themeopenfilter")] ThemeOpenFilter,
        /// <summary>
        /// movie open filter
        /// </summary>
        [Resource("movieopenfilter")] MovieOpenFilter,
        /// <summary>
        /// swf open filter
        /// </summary>
        [Resource("swfopenfilter")] SwfOpenFilter,
        /// <summary>
        /// sound open filter
        /// </summary>
        [Resource("soundopenfilter")] SoundOpenFilter,
        /// <summary>
        /// Sound exporting filter
        /// </summary>
        [Resource("soundexportfilter")] SoundExportFilter,
        /// <summary>
        /// This is the filter used in the Insert Presentation dialog.
        /// </summary>
        [Resource("powerpointopenfilter")] PowerPointOpenFilter,
        /// <summary>
        /// Carries no summary; like the other entries it is identified only by its key.
        /// </summary>
        [Resource("untitled")] Untitled,
        /// <summary>
        /// This is an informational string. It appears in the Preferences browser.
        /// </summary>
        [Resource("readingpreferences")] ReadingPreferences,
        /// <summary>
        /// This is an informational string. It appears in the Customize Interface dialog.
        /// </summary>
        [Resource("initializingcommands")] InitializingCommands,
        /// <summary>
        /// This is an informational string. It appears in the Save Template dialog.
        /// </summary>
        [Resource("savetemplate")] SaveTemplate,
        /// <summary>
        /// This is an informational string. It appears in the Save dialogs.
        /// </summary>
        [Resource("saveproject")] SaveProject,
        /// <summary>
        /// This is an informational string. It appears in the Save dialogs.
        /// </summary>
        [Resource("savenewproject")] SaveNewProject,
        /// <summary>
        /// This is an informational string. It appears in the Save dialogs.
        /// </summary>
        [Resource("addingviews")] AddingViews,

        /// <summary>
        /// This url points to the AICC test site.
        /// </summary>
        [Resource("aicc_url")] AICCUrl,
        [Resource("publishcontent")] PublishContent,
        [Resource("publishingslide")] PublishingSlide,		
        [Resource("previewingslide")] PreviewingSlide,			

        [Resource("clicktoaddtext")] ClickToAddText,
        [Resource("clicktoaddtitle")] ClickToAddTitle,
        [Resource("clicktoaddsubtitle")] ClickToAddSubtitle,

        [Resource("clicktoaddchoice")] ClickToAddChoice,
        
        /// <summary>
        /// This key is in mixed case while its neighbours are lower case, so it must match the
        /// resource file's spelling as written here.
        /// </summary>
        [Resource("ClickToAddStatement")] ClickToAddStatement,

        [Resource("typequestionhere")] TypeQuestionHere,

        [Resource("alttext")] AltText,

        /// <summary>
        /// These layout keys keep the ChoiceLayout_ prefix and mixed case of the member names; they
        /// are listed one per choice layout and must stay in step with the resource file.
        /// </summary>
        [Resource("ChoiceLayout_VerticalList")] ChoiceLayout_VerticalList,
        [Resource("ChoiceLayout_HorizontalList")] ChoiceLayout_HorizontalList,
        [Resource("ChoiceLayout_BasicCycle")] ChoiceLayout_BasicCycle,
        [Resource("ChoiceLayout_RadialCycle")] ChoiceLayout_RadialCycle,
        [Resource("ChoiceLayout_TiledMatrix")] ChoiceLayout_TiledMatrix,
        [Resource("ChoiceLayout_PyramidList")] ChoiceLayout_PyramidList,
        /// <summary>
        /// Warning texts about imported SWF content sit next to the checkbox labels that let a user
        /// suppress a repeated prompt.
        /// </summary>
        [Resource("warnswfreferencesroot")] WarnSWFReferencesRoot,
        [Resource("warnswfversion")] WarnSWFVersion,
        [Resource("dontaskagain")] DontAskAgain,
        [Resource("dontshowagain")] DontShowAgain,
        
        [Resource("flvcodecrequired")] FlvCodecRequired,
        [Resource("warnflvversion")] WarnFLVVersion,					
        [Resource("nopresentations")] NoPresentations,
        /// <summary>
        /// The member name and its key differ here, so searching the resource file for the member
        /// name will not find the entry.
        /// </summary>
        [Resource("insertintoapas")] InsertAs,
        [Resource("worddefaultfooter")] WordDefaultFooter,

        [Resource("wordfooter")] WordFooter,
        [Resource("savepublishtopresenter")] SavePublishToPresenter,

        [Resource("browseforfolder")]
        BrowseForFolder,
        [Resource("makewriteable")]
        MakeWriteable,
        [Resource("alreadyopen")]
        AlreadyOpen,
        [Resource("fileinuse")]
        FileInUse,
        [Resource("filenotfound")]
        FileNotFound,

        /// <summary>
        /// These decision warnings use mixed-case keys, unlike most entries in this enum.
        /// </summary>
        [Resource("DecisionWarnNoText")]
        DecisionWarnNoText,
        [Resource("DecisionWarnTooFewChoices")]
        DecisionWarnTooFewChoices,
        [Resource("DecisionWarnNoCorrectChoice")]
        DecisionWarnNoCorrectChoice,
        [Resource("DecisionWarnIncompleteChoice")]
        DecisionWarnIncompleteChoice,

        [Resource("savedecision")]
        SaveDecision,
        
        [Resource("saveasfailed")]
        SaveAsFailed,

        [Resource("incompatibleproject")]
        IncompatibleProject,

        
            /// <summary>
        /// Resource Label
        /// </summary>
        [Resource("checkforupdatesoption")]
        CheckForUpdatesOption,
        /// <summary>
        /// Resource Label
        /// </summary>
        [Resource("checkforupdatesoptiondesc")]
        CheckForUpdatesOptionDesc,

        [Resource("contactusoption")]
        ContactUsOption,
        [Resource("contactusoptiondesc")]
        ContactUsOptionDesc,
        [Resource("contactusurl")]
        ContactUsUrl,

        /// <summary>
        /// Resource Label
        /// </summary>
        [Resource("activateoption")]
        ActivateOption,
        /// <summary>
        /// Resource Label
        /// </summary>
        [Resource("activateoptiondesc")]
        ActivateOptionDesc,

        /// <summary>
        /// Resource Label
        /// </summary>
        [Resource("communityoption")]
        CommunityOption,
        /// <summary>
        /// Resource Label
        /// </summary>
        [Resource("communityoptiondesc")]
        CommunityOptionDesc,
        [Resource("communityurl")]
        CommunityUrl,

        /// <summary>
        /// Resource Label
        /// </summary>
        [Resource("goonlineoption")]
        GoOnlineOption,
        /// <summary>
        /// Resource Label
        /// </summary>
        [Resource("goonlineoptiondesc")]
        GoOnlineOptionDesc,
        [Resource("goonlineurl")]
        GoOnlineUrl,		

        /// <summary>
        /// Resource Label
        /// </summary>
        [Resource("aboutoption")]
        AboutOption,
        /// <summary>
        /// Resource Label
        /// </summary>
        [Resource("aboutoptiondesc")]
        AboutOptionDesc,

        [Resource("aotrackingdesc")]
        AOTrackingDesc,
        [Resource("aomaxitems")]
        AOMaxItems,
        [Resource("aoconnectionfail")]
        AOConnectionFail,
        [Resource("aofileext")]
        AOFileExt,		
        [Resource("aomanagecontent")]
        AOManageContent,		
        [Resource("aofreetrial")]
        AOFreeTrial,

        [Resource("hyperlinkinserttitle")]
        HyperlinkInsertTitle,
        [Resource("hyperlinkedittitle")]
        HyperlinkEditTitle,
        [Resource("hyperlinkinsertcontent")]
        HyperlinkInsertContent,
        [Resource("hyperlinkeditcontent")]
        HyperlinkEditContent,


        /// <summary>
        /// These members keep lower-case, underscore names that match their keys, so the member
        /// names do not follow the casing used elsewhere in the enum.
        /// </summary>
        [Resource("help_tutorials_url")]
        help_tutorials_url,
        [Resource("help_support_url")]
        help_support_url,
        [Resource("help_reportbug_url")]
        help_reportbug_url,
        [Resource("help_forums_url")]
        help_forums_url,
        [Resource("help_elearnblog_url")]
        help_elearnblog_url,
        [Resource("help_wordofmouth_url")]
        help_wordofmouth_url,
        [Resource("help_wiki_url")]
        help_wiki_url,
        [Resource("help_buynow_url")]
        help_buynow_url,
        [Resource("help_productpage_url")]
        help_productpage_url,
        [Resource("help_more_tuts")]
        help_more_tuts,
        /// <summary>
        /// Sits among the help links, but by its key it names an identifier rather than a link.
        /// </summary>
        [Resource("product_id")]
        product_id,

        [Resource("betaurl")]
        BetaUrl,

        [Resource("replayslide")]
        ReplaySlide,
        [Resource("replayscene")]
        ReplayScene,
        [Resource("replayall")]
        ReplayAll,

        [Resource("invalidfilename")] InvalidFilename,

        [Resource("optimized_cdrom")] Optimized_CdRom,
        [Resource("optimized_web")] Optimized_Web,
        [Resource("optimized_custom")] Optimized_Custom,

        [Resource("fontheadings")] FontHeadings,
        [Resource("fontbody")] FontBody,

        [Resource("placeholdertitlelayouttext")] PlaceholderTitleLayoutText,
        [Resource("placeholdertitletext")] PlaceholderTitleText,

        [Resource("placeholdersubtitlelayouttext")] PlaceholderSubTitleLayoutText,
        [Resource("placeholdersubtitletext")] PlaceholderSubTitleText,

        [Resource("placeholderbodylayouttext")] PlaceholderBodyLayoutText,
        [Resource("placeholderbodytext")] PlaceholderBodyText,

        [Resource("placeholdertextlayouttext")] PlaceholderTextLayoutText,
        [Resource("placeholdertexttext")] PlaceholderTextText,
        
        [Resource("placeholdercontentlayouttext")] PlaceholderContentLayoutText,
        [Resource("placeholdercontenttext")] PlaceholderContentText,

        [Resource("placeholderpicturelayouttext")] PlaceholderPictureLayoutText,
        [Resource("placeholderpicturetext")] PlaceholderPictureText,

        [Resource("placeholdercharacterlayouttext")] PlaceholderCharacterLayoutText,
        [Resource("placeholdercharactertext")] PlaceholderCharacterText,


        [Resource("placeholderinteractionlayouttext")] PlaceholderInteractionLayoutText,
        [Resource("placeholderinteractiontext")] PlaceholderInteractionText,
        
        [Resource("placeholderdecisionlayouttext")] PlaceholderDecisionLayoutText,
        [Resource("placeholderdecisiontext")] PlaceholderDecisionText,

        [Resource("placeholdermedialayouttext")] PlaceholderMediaLayoutText,
        [Resource("placeholdermediatext")] PlaceholderMediaText,

        [Resource("placeholderclipartlayouttext")] PlaceholderClipArtLayoutText,
        [Resource("placeholdercliparttext")] PlaceholderClipArtText,

        /// <summary>
        /// Three keys cover the slide usage counts, with separate entries for none and for exactly
        /// one, so each count can take its own wording.
        /// </summary>
        [Resource("usedbynoslides")] UsedByNoSlides,
        [Resource("usedby1slide")] UsedBy1Slide,
        /// <summary>
        /// The capital X in this key is part of the key and must be kept as written.
        /// </summary>
        [Resource("usedbyXslides")] UsedByXSlides,

        [Resource("notdefaultapp")] NotDefaultApp,
        [Resource("alwaysperformthischeck")] AlwaysPerformThisCheck,


        /// <summary>
        /// Help entries are numbered from 1 through 26 with matching keys; code that builds these
        /// names from a number has to stay within that range.
        /// </summary>
        [Resource("help1")] Help1,
        [Resource("help2")] Help2,
        [Resource("help3")] Help3,
        [Resource("help4")] Help4,		
        [Resource("help5")] Help5,
        [Resource("help6")] Help6,
        [Resource("help7")] Help7,
        [Resource("help8")] Help8,
        [Resource("help9")] Help9,		
        [Resource("help10")] Help10,
        [Resource("help11")] Help11,
        [Resource("help12")] Help12,
        [Resource("help13")] Help13,
        [Resource("help14")] Help14,		
        [Resource("help15")] Help15,
        [Resource("help16")] Help16,
        [Resource("help17")] Help17,
        [Resource("help18")] Help18,
        [Resource("help19")] Help19,		
        [Resource("help20")] Help20,
        [Resource("help21")] Help21,
        [Resource("help22")] Help22,
        [Resource("help23")] Help23,
        [Resource("help24")] Help24,		
        [Resource("help25")] Help25,
        [Resource("help26")] Help26,
        /// <summary>
        /// The base link and product identifier close the enum; adding members after them gives the
        /// new members higher values and leaves every existing value unchanged, while inserting
        /// members earlier in the enum shifts the values of everything after them.
        /// </summary>
        [Resource("helpbaseurl")] HelpBaseUrl,
        [Resource("helpproductid")] HelpProductId,
    }
}
