/*
 * Preview command that leaves the preview and opens the previewed slide for editing. It is visible
 * when the preview view offers default commands, and enabled only when that view is also ready.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
  using System.Windows.Forms;

  using Zaldaren.Design.Properties;
  using Zaldaren.Design.UI;
  using Zaldaren.Resources;
  using Zaldaren.Windows.Forms;

  public class RibbonEditSlideCommand : BaseCommand
  {
    protected RibbonEditSlideCommand()
    {
      this.Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.PreviewReadyChanged;

      this.Enabled = false;
      this.Visible = true;
      Image = StockResources.GetSharedImage(StockImages.DesignerDuplicate);
      Shortcut = Shortcut.None;
      QuickAccessKey = "E";
    }

    public override string Text
    {
      get
      {
        return StockResources.GetString("PreviewEditSlide");
      }
    }

    public override string ToolTipTitle
    {
      get
      {
        return Zaldaren.Resources.Properties.Resources.EditCurrentPreviewSlideToolTip;
      }
    }

    protected override void OnExecute(params object[] values)
    {
      // The slide is read before the preview is closed. With no slide, nothing happens.
      ISlide slide = PreviewView.CurrentSlide;

      if (slide != null)
      {
        // The preview is closed, with false, before the slide is opened for editing.
        PreviewCommand.Close(false);
        PreviewView.Edit(slide);
      }

      return;
    }

    protected override void OnUpdate()
    {
      // A missing preview view hides and disables the command.
      this.Visible = PreviewView?.AreDefaultCommandsAvailable ?? false;
      this.Enabled = this.Visible && PreviewView?.Ready == true;
      return;
    }
  }
}
