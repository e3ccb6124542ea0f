namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Templates;

/// <summary>
/// Defines something that supports a refresh operation.
/// </summary>
internal interface IRefreshView
{
    /// <summary>
    /// Refreshes instance.
    /// </summary>
    void Refresh();
}
