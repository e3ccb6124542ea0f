/*
 * Code-behind that only loads this voices list's XAML-defined layout.
 */
namespace ElbeLia.AI.Audio.AudioV2.View;

public partial class ZaldarenVoicesControl
{
    public ZaldarenVoicesControl() => InitializeComponent();
}
