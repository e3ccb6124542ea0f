namespace Zaldaren.ClosedCaptionsEditor.View;

/// <summary>
///     Interaction logic for Playhead.xaml
/// </summary>
public partial class Playhead
{
    /// <summary>
    /// Loads the XAML layout of the playhead.
    /// </summary>
    public Playhead()
    {
        this.InitializeComponent();
    }
}
