/*
 * Ribbon duplicate slide button built on the general duplicate command. In the composition view it
 * uses the slide view's slide commands when they exist, and otherwise it falls back to the base
 * duplication.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
  using System.Windows.Forms;

  using Zaldaren.Design.Properties;
  using Zaldaren.Resources;

  public sealed class RibbonDuplicateSlideCommand : DuplicateCommand
  {
    internal RibbonDuplicateSlideCommand()
    {
      Image = StockResources.GetSharedImage(StockImages.DesignDuplicateSlide);

      Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;

      this.Enabled = false;
      this.QuickAccessKey = "D";
      this.Shortcut = Shortcut.None;
    }

    public override string Text
    {
      get
      {
        return Resources.RibbonDuplicateSlideCommandText;
      }
    }

    public override string ToolTipTitle
    {
      get
      {
        return Zaldaren.Resources.Properties.Resources.DuplicateSlideToolTip;
      }
    }

    protected override void OnExecute(params object[] values)
    {
      // Only the composition view with a slide view that provides non-null slide commands takes
      // this path. The early return stops the base duplication from also running.
      if ((View == Zaldaren.Design.CurrentView.Composition) &&
          (SlideView is Zaldaren.Design.ISlideCommandsProvider provider))
      {
        ISlideCommands commands = provider.SlideCommands;
        if (commands != null)
        {
          commands.Duplicate();
          return;
        }
      }

      base.OnExecute(values);
    }

    protected override void OnUpdate()
    {
      // Enabled needs a project, a current slide and a stage, and is off in the shape designer and
      // while a shape is being edited. Visibility is always on.
      this.Enabled = (HasProject) &&
                     (ProjectProvider.CurrentSlide != null) &&
                     (Stage != null) &&
                     (View != Zaldaren.Design.CurrentView.ShapeDesigner) &&
                     (!EditingShapeState);
      this.Visible = true;

      return;
    }
  }
}
