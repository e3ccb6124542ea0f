/*
 * Code-behind for an icon user control that only loads its markup.
 */
using System.Windows.Controls;

namespace ElbeLia.Ai.View;

public partial class AiCcIcon : UserControl
{
    public AiCcIcon() => InitializeComponent();
}
