/*
 * Hosts a web preview for a Stage and watches the application's message loop. The constructor
 * registers the control as an application message filter and Dispose removes it. Timer messages
 * that reach the filter hide the stage's preview whenever this control lacks focus, and kill-focus
 * messages naming a TimelinePlayButton are discarded. UpdateRegion cuts a thin strip just above
 * the playbar out of the window region.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Timeline.View;
using Zaldaren.Windows.Forms.Web;
using WebBrowser = Zaldaren.Windows.Forms.Web.WebBrowser;

namespace Zaldaren.Design;


[ToolboxItem(false)]
public sealed class PreviewWebObject : WebBrowser, IMessageFilter
{
    /// <summary>
    /// Standard Win32 message codes tested by WndProc and PreFilterMessage.
    /// </summary>
    private const int WM_KILLFOCUS = 0x0008;
    private const int WM_MOUSEACTIVATE = 0x0021;
    private const int WM_TIMER = 0x0113;
    private const int WM_LBUTTONDOWN = 0x0201;
    private const int WM_RBUTTONDOWN = 0x0204;
    private const int WM_MBUTTONDOWN = 0x0207;

    private readonly Stage stage;

    public PreviewWebObject(Stage stage) : base(false)
    {
        this.stage = stage;
        Application.AddMessageFilter(this);
    }

    public bool ShowControls { get; set; }

    public float ZoomScale { get; set; }

    public float PlaybarHeight { get; set; }

    internal void UpdateRegion()
    {
        if (ShowControls && PlaybarHeight > 0f)
        {
            var width = Width;
            var height = Height;
            var playbarHeight = (int)PlaybarHeight;
            using var screen = new Region(new Rectangle(0, 0, width, height));
            // The excluded strip is 6 units scaled by zoom, ending where the playbar begins. With
            // Height 400, PlaybarHeight 40 and ZoomScale 1.5 it runs from y 351 to 360 across the
            // full width.
            var lineOverlap = 6f * ZoomScale;
            screen.Exclude(new RectangleF(0, height - playbarHeight - lineOverlap, width, lineOverlap));
            using var graphics = Graphics.FromHwnd(Handle);
            var handle = screen.GetHrgn(graphics);
            var owned = false;
            try
            {
                user32.InvalidateRgn(Handle, handle, true);
                user32.SetWindowRgn(Handle, handle, true);
                owned = true;
            }
            finally
            {
                // ReleaseHrgn runs only if SetWindowRgn has not taken the handle; once taken, the
                // window uses it for its region and the system owns it.
                if (!owned)
                {
                    screen.ReleaseHrgn(handle);
                }
            }
        }
    }

    protected override void WndProc(ref Message m)
    {
        switch (m.Msg)
        {
            // Mouse activation and button-down messages go straight to default window handling and
            // skip the base control's own processing of them.
            case WM_MOUSEACTIVATE:
            case WM_LBUTTONDOWN:
            case WM_RBUTTONDOWN:
            case WM_MBUTTONDOWN:
                DefWndProc(ref m);
                break;
            default:
                base.WndProc(ref m);
                break;
        }
    }

    protected override void Dispose(bool disposing)
    {
        Application.RemoveMessageFilter(this);
        base.Dispose(disposing);
    }

    public bool PreFilterMessage(ref Message m)
    {
        if (m.Msg == WM_TIMER)
        {
            if (!Focused)
            {
                stage.HidePreview();
            }
        }
        else
        {
            if (m.Msg == WM_KILLFOCUS)
            {
                // For WM_KILLFOCUS the WParam holds the window gaining focus. Returning true drops
                // the message when that window belongs to a TimelinePlayButton.
                if (Control.FromChildHandle(m.WParam) is TimelinePlayButton button)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
