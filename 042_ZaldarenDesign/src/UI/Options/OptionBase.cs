/*
 * Base control for option pages. The constructor turns on double-buffered user painting, scrolling
 * and a fixed starting size, and makes the page fill its parent outside the designer. SaveState
 * and LoadState do nothing here, so pages override them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Options;

[ToolboxItem(false)]
public class OptionBase : BaseUserControl
{
    protected OptionBase()
    {
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.DoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);

        AutoScroll = true;
        BackColor = Color.Transparent;
        Dock = IDE.DesignMode ? DockStyle.None : DockStyle.Fill;
        CausesValidation = false;
        Size = new Size(456, 344);
    }

    public virtual void SaveState(XmlTextWriter writer)
    {
    }

    public virtual void LoadState(string state)
    {
    }
}
