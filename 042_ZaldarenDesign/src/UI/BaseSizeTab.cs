/*
 * A base page for size tabs that reads the selected shapes from its owning tab. It records whether
 * any shapes exist and takes the slide size from the first one. A nesting update counter lets
 * subclasses skip work while Updating is true.
 */
namespace Zaldaren.Design.UI;

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Windows.Forms;

[ToolboxItem(false)]
public class BaseSizeTab : Design.Toolbox.ToolTab
{
    public BaseSizeTab()
    {
        this.InitializeComponent();
    }

    public BaseSizeTab(ITab tab)
        : this()
    {
        this.tab = tab;
    }

    /// <summary>The dialog's tab entry this page belongs to (its shapes come from there).</summary>
    private readonly ITab tab;

    protected bool enabled = true;

    protected float slidewidth;

    protected float slideheight;

    public virtual void ValidateControls()
    {
    }

    public virtual void UpdateControls(bool moved, bool shapesChanged)
    {
        // Outside design mode the page is enabled only when there are shapes, and the slide width
        // and height come from the first shape's slide. With no shapes, the previous slide size is
        // kept.
        if (!Zaldaren.Configuration.IDE.DesignMode)
        {
            IReadOnlyList<IShape> shapes = this.Shapes;
            this.enabled = shapes != null && shapes.Count > 0;
            if (this.enabled && shapes != null)
            {
                Size size = shapes[0].Slide.Size;
                this.slidewidth = size.Width;
                this.slideheight = size.Height;
            }
        }
    }

    public void SizeAndPosition_Closing(object sender, System.EventArgs e)
    {
        this.OnClosing();
    }

    protected virtual void OnClosing()
    {
    }

    private int updatecount;

    public virtual void BeginUpdate()
    {
        this.updatecount++;
    }

    public virtual void EndUpdate()
    {
        // Clamping at zero means an unmatched EndUpdate cannot cancel out a later BeginUpdate.
        this.updatecount--;
        if (this.updatecount < 0)
        {
            this.updatecount = 0;
        }
    }

    protected bool Updating => this.updatecount > 0;

    public IReadOnlyList<IShape> Shapes
    {
        get
        {
            // Shapes are available only outside design mode and when the owning tab implements
            // IBaseSizeTab. Otherwise the result is null, which UpdateControls treats as no
            // shapes.
            if (!Zaldaren.Configuration.IDE.DesignMode && this.tab != null)
            {
                if (this.tab is IBaseSizeTab baseSizeTab)
                {
                    return baseSizeTab.Shapes;
                }
            }
            return null;
        }
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // labelDescription
        // 
        this.labelDescription.AccessibleName = "labelDescription";
        // 
        // BaseSizeTab
        // 
        this.Name = "BaseSizeTab";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
