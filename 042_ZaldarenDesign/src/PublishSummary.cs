/*
 * Holds counts and flags describing a published project, stored as XML attributes with the
 * lower-case names given below.
 */
using System.Xml.Serialization;

namespace Zaldaren.Design;

public sealed class PublishSummary
{
    /// <summary>
    /// Without a project, both player bars default to required, while the counts stay zero and the
    /// start path stays null.
    /// </summary>
    private PublishSummary()
    {
        RequiresPlayerTopBar = true;
        RequiresPlayerBottomBar = true;
    }

    /// <summary>
    /// Copies the project's published values once; later changes to the project do not reach this
    /// instance.
    /// </summary>
    internal PublishSummary(IProject project)
    {
        SlideCount = project.PublishedSlideCount;
        AdditionalStepCount = project.PublishedAdditionalStepCount;
        NavigationCount = project.PublishedNavigationCount;
        StartObjectPath = project.PublishedStartObjectPath;
        RequiresPlayerTopBar = project.PublishedContentRequiresPlayerTopBar;
        RequiresPlayerBottomBar = project.PublishedContentRequiresPlayerBottomBar;
    }

    [XmlAttribute("slidecount")]
    public int SlideCount { get; set; }

    [XmlAttribute("additionalstepcount")]
    public int AdditionalStepCount { get; set; }

    [XmlAttribute("navigationcount")]
    public int NavigationCount { get; set; }
    [XmlAttribute("startobjectpath")]
    public string StartObjectPath { get; set; }

    [XmlAttribute("requiresplayertopbar")]
    public bool RequiresPlayerTopBar { get; set; }

    [XmlAttribute("requiresplayerbottombar")]
    public bool RequiresPlayerBottomBar { get; set; }
}
