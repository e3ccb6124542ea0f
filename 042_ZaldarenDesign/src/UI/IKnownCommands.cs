using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
/// Host commands for AI and translation features, so views do not depend on the main form.
/// </summary>
public interface IKnownCommands
{
	ICommand InsertAiImage { get; }
	ICommand InsertAiSfx { get; }
	ICommand InsertAiTts { get; }

	/// <summary>
	/// Side-panel AI Chat toggle (host key set by MainForm; same key in preview).
	/// </summary>
	ICommand SidePanelAiChat { get; }

	/// <summary>
	/// Shows floating AI Writer for editing a text box without copy/paste. Bound to host context.
	/// </summary>
	ICommand ShowAiWriter { get; }

	/// <summary>
	/// Inserts AI Chat output or bound AI Writer result into the slide editor.
	/// </summary>
	ICommand InsertAiWriter { get; }

	ICommand TranslateCourse { get; }
}
