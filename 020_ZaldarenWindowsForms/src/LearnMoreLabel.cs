using System;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// A "learn more" link: a click asks for help (HelpRequested), which the owner answers with the
    /// topic it names. Written from its callers (044's ControlButtonsPanel, PublishSuccess).
    /// </summary>
    public class LearnMoreLabel : LinkLabelEx
    {
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            OnHelpRequested(new HelpEventArgs(MousePosition));
        }
    }
}
