/*
 * Shape-type codes 1 to 29 plus -2, each tagged with a BaseName attribute that carries a readable
 * label for the kind of shape; the mixed value is labelled "Unknown".
 */
using System.ComponentModel;
using DisplayNameAttribute=System.ComponentModel.DisplayNameAttribute;

namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum MsoShapeType
{

    [BaseName("Unknown")]
    msoShapeTypeMixed = -2,

    [BaseName("Shape")]
    msoAutoShape = 1,

    [BaseName("Callout")]
    msoCallout = 2,

    [BaseName("Chart")]
    msoChart = 3,

    [BaseName("Comment")]
    msoComment = 4,

    [BaseName("Freeform")]
    msoFreeform = 5,

    [BaseName("Group")]
    msoGroup = 6,

    [BaseName("Embedded Object")]
    msoEmbeddedOLEObject = 7,

    [BaseName("Form")]
    msoFormControl = 8,

    [BaseName("Line")]
    msoLine = 9,

    [BaseName("Linked Object")]
    msoLinkedOLEObject = 10,

    [BaseName("Linked Picture")]
    msoLinkedPicture = 11,

    /// <summary>
    /// The label does not follow the member name here: code that reads the attribute gets "Linked
    /// Control", not a name built from the identifier.
    /// </summary>
    [BaseName("Linked Control")]
    msoOLEControlObject = 12,

    [BaseName("Picture")]
    msoPicture = 13,

    [BaseName("Placeholder")]
    msoPlaceholder = 14,

    /// <summary>
    /// Labels are free text with uneven spacing, for example "TextEffect" here but "Embedded
    /// Object" above, so they cannot be rebuilt from member names.
    /// </summary>
    [BaseName("TextEffect")]
    msoTextEffect = 15,

    [BaseName("Media")]
    msoMedia = 16,

    [BaseName("TextBox")]
    msoTextBox = 17,

    [BaseName("ScriptAnchor")]
    msoScriptAnchor = 18,

    [BaseName("Table")]
    msoTable = 19,

    [BaseName("Canvas")]
    msoCanvas = 20,

    [BaseName("Diagram")]
    msoDiagram = 21,

    [BaseName("Ink")]
    msoInk = 22,

    [BaseName("Ink Comment")]
    msoInkComment = 23,

    [BaseName("Smart Art")]
    msoSmartArt = 24,

    [BaseName("Slicer")]
    msoSlicer = 25,

    [BaseName("Web Video")]
    msoWebVideo = 26,

    [BaseName("ContentApp")]
    msoContentApp = 27,

    [BaseName("Graphic")]
    msoGraphic = 28,

    [BaseName("Linked Graphic")]
    msoLinkedGraphic = 29,
}
