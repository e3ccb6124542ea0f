namespace Zaldaren.Design.Commands;

/// <summary>
/// Shows the format background panel on the toolbox (used for the RibbonGallery)
/// </summary>
public sealed class FormatBackgroundStyleCommand : FormatBackgroundCommand
{
    internal FormatBackgroundStyleCommand()
    {
    }

    protected override void OnUpdate()
    {
        // Unlike the base command, stays visible and ignores selection and shape editing, so the
        // gallery entry is always shown.
        Enabled = HasProject && ProjectProvider.CurrentSlide is not null;
        Visible = true;
    }
}
