using System.IO;

namespace Zaldaren.Ribbon;

/// <summary>
/// A document in the recent documents list.
/// </summary>
public class DocumentInformation
{
    private string group = string.Empty;
    private string toolTip = string.Empty;

    public DocumentInformation(string fileName)
        : this(fileName, Path.GetFileName(fileName))
    {
    }

    public DocumentInformation(string fileName, string title)
    {
        FileName = fileName;
        Title = title;
    }

    /// <summary>The path of the document.</summary>
    public string FileName { get; }

    /// <summary>The text shown for the document.</summary>
    public string Title { get; }

    /// <summary>The heading the document is listed under; empty for none.</summary>
    public string Group
    {
        get { return group; }
        set { group = value ?? string.Empty; }
    }

    /// <summary>The tooltip text; empty for none.</summary>
    public string ToolTip
    {
        get { return toolTip; }
        set { toolTip = value ?? string.Empty; }
    }

    /// <summary>User data.</summary>
    public object Tag { get; set; }
}
