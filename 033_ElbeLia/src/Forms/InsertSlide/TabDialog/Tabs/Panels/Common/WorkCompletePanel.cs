using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Common;

/// <summary>
/// Screen shown when the work of a tab (an import) has finished: a centred completion label.
/// </summary>
[ToolboxItem(false)]
public sealed class WorkCompletePanel : BaseTab
{
    private readonly MetroLabel labelComplete;

    public WorkCompletePanel()
    {
        labelComplete = new MetroLabel
        {
            AutoSize = false,
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleCenter,
            Text = ElbeLia.Properties.Resources.CompleteLabel
        };
        Controls.Add(labelComplete);
    }
}
