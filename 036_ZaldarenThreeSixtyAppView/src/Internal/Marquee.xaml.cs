/*
 * User control that exposes a ButtonSkin dependency property, so a parent can set or bind the skin
 * that its XAML uses.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System.Windows;
using System.Windows.Controls;
using Zaldaren.ThreeSixty.App.ViewModel;
using Zaldaren.Wpf.View;

internal sealed partial class Marquee : UserControl
{
    /// <summary>
    /// It is registered with empty metadata, so the property starts at the ButtonSkin type's
    /// default value.
    /// </summary>
    public static readonly DependencyProperty ButtonSkinProperty = DependencyProperty.Register(nameof(ButtonSkin), typeof(ButtonSkin), typeof(Marquee), new());

    public Marquee()
    {
        InitializeComponent();
    }

    public ButtonSkin ButtonSkin { get => (ButtonSkin)GetValue(ButtonSkinProperty); set => SetValue(ButtonSkinProperty, value); }
}
