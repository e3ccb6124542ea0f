namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;

/// <summary>
/// Represents the various views/panels of the import process
/// </summary>
public enum ImportView
{
    /// <summary>
    /// The stages of the import panel, from choosing a type through slide selection and progress to
    /// completion or error.
    /// </summary>
    TypeSelect,
    SlideSelect,
    Progress,
    Complete,
    Error,
}

/// <summary>
/// Raised whenever the import panel switches to a different stage.
/// </summary>
public delegate void ImportViewChanged(object sender, ImportView view);
