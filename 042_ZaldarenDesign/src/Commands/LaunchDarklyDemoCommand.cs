/*
 * Demo command whose availability comes from the feature flag returned by Feature; running it
 * shows a fixed message box.
 */
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

public sealed class LaunchDarklyDemoCommand : FeatureCommand
{
    public override string Text => "LaunchDarkly Demo";

    public override string ToolTipTitle => "Demo of Launch Darkly feature flag";
    
    protected override void OnExecute(params object[] values)
    {
        MessageBoxEx.Show("Launch Darkly!");
    }

    /// <summary>
    /// This must return the flag object that controls when the command is offered.
    /// </summary>
    public override IFeature Feature
    {
        get { return Features.LaunchDarklyDemo; }
    }
}
