
/*
 * Menu command that duplicates the current slide layout. It has only a menu title, with empty
 * ribbon text and tooltip, and stays enabled and visible at every update.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
  using System.Windows.Forms;

  using Zaldaren.Design.Properties;
  using Zaldaren.Resources;
  using Zaldaren.Windows.Forms;
  using Resources = Zaldaren.Design.Properties.Resources;

  public sealed class RibbonDuplicateLayoutCommand : BaseCommand
  {
    private RibbonDuplicateLayoutCommand()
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

    public override string MenuTitle => Resources.AndDuplicateLayout;

    public override string ToolTipTitle
    {
      get 
      {
        return string.Empty;
      }
    }

    protected override void OnExecute(params object[] values)
    {
      // Acts only when the current slide is a layout; otherwise execution does nothing. The
      // strip's duplication runs inside one undo group, so it undoes as a single step.
      if (ProjectProvider.CurrentSlide is IBaseLayout)
      {
        using (UndoManager.BeginUndoGrouping(Resources.DuplicateLayout))
        {
          SlideView.Strip.DuplicateLayout();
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
