/*
 * Code-behind that only loads this control's XAML-defined layout.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class AdditionalDirectionsToolView : UserControl
{
    public AdditionalDirectionsToolView()
    {
        this.InitializeComponent();
    }
}
