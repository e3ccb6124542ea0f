/*
 * Code-behind for an icon control that only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.AI.View;

public partial class AiCcIcon : UserControl
{
    public AiCcIcon() => InitializeComponent();
}
