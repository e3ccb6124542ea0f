namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing;

/// <summary>
/// Interface for panels that manage an insertion operation (Insert Pool, Insert Results to Map, Insert Results Slides)
/// and need to signal when the user has clicked Insert.
/// </summary>
public interface IQuizPanel
{
    /// <summary>
    /// Called by the tabs dialog when the user clicks Insert.
    /// Allows the panel to dispose of any background processes before the operation begins.
    /// </summary>
    void NotifyInsertClicked();
}
