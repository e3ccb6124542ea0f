using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.Commands.Ai
{
  /// <summary>
  /// Opens the AI audio dialog for text-to-speech generation from the text editor context menu.
  /// </summary>
  internal class InsertAiTtsContextMenuCommand : InsertAiTtsCommand
  {

    /// <inheritdoc />
    public override string ToolTipTitle => string.Empty;

    /// <inheritdoc />
    protected override AiAudioDialogLaunchMode DialogLaunchMode => AiAudioDialogLaunchMode.New;

    /// <summary>
    /// Initializes a new instance of the <see cref="InsertAiTtsContextMenuCommand"/> class.
    /// </summary>
    public InsertAiTtsContextMenuCommand()
    {
      // No project events drive updates; the context menu calls OnUpdate when it opens.
      Events = ProjectEvent.None;
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
      // Enabled for a single inline-editable text box, or while the in-place editor holds a shape.
      Enabled = false;

      if (BaseCommand.EditingSlide && ProjectProvider.CurrentSlide is not null)
      {
        if (FormatterContext.Shapes.Count == 1 && FormatterContext.Shapes[0] is ITextBoxBase && FormatterContext.Shapes[0].CanInlineEdit)
        {
          Enabled = true;
        }
        else if (BaseCommand.SlideView.InplaceEditor.Shape != null)
        {
          Enabled = true;
        }
      }

      // Hidden when disabled so the context menu does not show a dead item.
      Visible = Enabled;
    }

  }
}
