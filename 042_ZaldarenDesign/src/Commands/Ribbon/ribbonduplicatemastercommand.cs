
/*
 * Menu command that duplicates the slide master of the current slide inside one undo group and
 * makes the copy the strip's default layout. It shows only a menu title and is always enabled and
 * visible.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
  using System.Windows.Forms;

  using Zaldaren.Design.Properties;
  using Zaldaren.Resources;
  using Zaldaren.Windows.Forms;
  using Resources = Zaldaren.Design.Properties.Resources;

  public sealed class RibbonDuplicateMasterCommand : BaseCommand
  {
    private RibbonDuplicateMasterCommand()
    {
      this.Enabled = true;
      this.Visible = true;
    }

    public override string Text
    {
      get
      {
        return string.Empty;
      }
    }

    public override string MenuTitle => Resources.AndDuplicateSlideMaster;

    public override string ToolTipTitle
    {
      get
      {
        return string.Empty;
      }
    }

    protected override void OnExecute(params object[] values)
    {
      // Needs both an open project and a current slide; otherwise nothing happens.
      if (Project != null)
      {
        if (ProjectProvider.CurrentSlide != null)
        {
          var master = ProjectProvider.CurrentSlide.MasterSlide;
          using (UndoManager.BeginUndoGrouping(Resources.DuplicateMaster))
          {
            // Duplicate receives the master's own master slides collection and two true flags, and
            // its result becomes the default layout.
            SlideView.Strip.DefaultLayout = master.Duplicate(master.MasterSlides, true, true);
          }
        }
      }
    }

    protected override void OnUpdate()
    {
      this.Enabled = true;
      this.Visible = true;
      return;
    }
  }
}
