using System;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;

/// <summary>
/// FilePath and UserData are optional context. userData defaults to null.
/// </summary>
public sealed class ImportTypeSelectedEventArgs : EventArgs
{
    public ImportFileType ImportType { get; }
    public string FilePath { get; }
    public object UserData { get; }

    public ImportTypeSelectedEventArgs(ImportFileType importType, string filePath, object userData = null)
    {
        ImportType = importType;
        FilePath = filePath;
        UserData = userData;
    }
}

/// <summary>
/// Represents the types of content that can be imported.
/// </summary>
public enum ImportFileType
{
    /// <summary>
    /// None stands for no selection yet; the other values each name one kind of source file the
    /// import flow can take.
    /// </summary>
    None,
    PowerPoint,
    QuizMaker,
    Engage,
    Storyline,
    Template,
    QuestionsFromFile,
}

/// <summary>
/// Defines the delegate for when an import type has been selected.
/// </summary>
public delegate void ImportTypeSelectedHandler(object sender, ImportTypeSelectedEventArgs args);
