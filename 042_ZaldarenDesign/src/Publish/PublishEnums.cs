/*
 * Shared publish constants and the option enums for LMS type, reporting and save location, LRS
 * modes, SCORM edition, quiz submission, publish interactions and their outcomes, and Open XML
 * outline, style and alignment values.
 */
using Zaldaren.Attributes;
using Zaldaren.Windows.Forms.Publishing;
using System;

namespace Zaldaren.Design.Publish;

public static class PublishConstants
{
    public const string LmsTargetPrefix = "lms_";
    public const string WebTargetPrefix = "web_";
    /// <summary>
    /// Static readonly rather than const, so other assemblies read this value at run time instead
    /// of compiling in a copy as they do with the const members.
    /// </summary>
    public static readonly PublishFormat DefaultPublishFormat = PublishFormat.HTML5;
    public const bool DefaultIosSetting = false;
    public const bool DefaultAllowOfflineViewing = true;
}

public enum PublishInteractionKind
{
    InvalidOutputFolder,
    UnpublishableContent,
    HlsFallback,
    AiTutorUnavailable,
    PublishPathTooLong,
    PublishDirectoryNotFound,
    DirectoryPreparationPathTooLong,
    DirectoryPreparationFailure
}

public enum PublishInteractionOutcome
{
    Proceed,
    Cancel,
    Retry
}

[LocalizableDescription(typeof(LmsTypeInfo))]
public enum LmsType
{
    Scorm1_2,
    Scorm2004,
    AICC,
    TinCan,
    Cmi5
}

/// <summary>
/// All is 3, the bitwise OR of Root (1) and Folder (2), so testing All for either flag succeeds.
/// </summary>
[Flags]
public enum LmsSaveOptions
{
    Root = 1,
    Folder = 2,
    All = 3
}

[LocalizableDescription(typeof(LmsReportingInfo))]
public enum LmsReporting
{
    PassedIncomplete,
    PassedFailed,
    CompletedIncomplete,
    CompletedFailed
}

public enum LrsConfigurationMode
{
    QueryString,
    Manual
}

public enum LrsActorMode
{
    QueryString,
    JavaScript
}

[Zaldaren.Attributes.LocalizableDescription(typeof(ScormEditionInfo))]
public enum ScormEdition
{
    Edition2,
    Edition3,
    Edition4
}

public enum QuizSubmissionType
{
    PreCheck,
    KnowledgeCheck,
    FinalAssessment,
    Custom,
    Combined
}

/// <summary>
/// No values are given, so Heading1 is 0, Heading9 is 8 and NoLevel is 9.
/// </summary>
public enum OpenXmlOutlineLevel
{
    Heading1,
    Heading2,
    Heading3,
    Heading4,
    Heading5,
    Heading6,
    Heading7,
    Heading8,
    Heading9,
    NoLevel
}

public enum OpenXmlTextStyle
{
    None = 0,
    Normal = -1,
    Heading1 = -2,
    Heading2 = -3,
    Heading3 = -4,
    Title = -63
}

public enum OpenXmlWordParagraphAlignment
{
    Left = 0,
    Center = 1,
    Right = 2,
    Justify = 3,
    Distribute = 4,
    None = 30
}
