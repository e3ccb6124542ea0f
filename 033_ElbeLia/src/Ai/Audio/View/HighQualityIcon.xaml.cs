/*
 * Code-behind that only initializes the high-quality icon's markup.
 */
namespace ElbeLia.Ai.Audio.View;

public partial class HighQualityIcon
{

    public HighQualityIcon()
    {
        InitializeComponent();
    }
}
