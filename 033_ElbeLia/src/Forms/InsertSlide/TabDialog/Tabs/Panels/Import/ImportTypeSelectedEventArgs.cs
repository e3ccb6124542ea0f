namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;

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
