using Zaldaren.Text.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
/// The text pane that edits the current slide's notes. The formatter context tells it apart from
/// the slide's own text editors, so that notes are formatted with the notes text styles.
/// </summary>
public class NotesTextPane : TextPane
{
}
