using Zaldaren.Windows.Forms.Controls;

namespace Zaldaren.Design.Controls;

/// <summary>
/// The main window's tab control: the story view's tab and one tab per open slide.
/// </summary>
public class CustomTabControl : TabControl
{
}
