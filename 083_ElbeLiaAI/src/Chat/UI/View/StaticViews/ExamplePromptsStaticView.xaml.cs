/*
 * Code-behind whose constructor only loads the view's XAML-defined content, adding no logic.
 */
using System.Windows;
using System.Windows.Controls;
namespace ElbeLia.AI.Chat.UI.View.StaticViews;
public partial class ExamplePromptsStaticView
{
    public ExamplePromptsStaticView()
    {
        InitializeComponent();
    }
}
