/*
 * Tab page that can stand for a slide page: once a slide is attached, its pinned state, caption,
 * editable name and closability are read from or written to the slide rather than the tab. The
 * Slide setter moves event subscriptions from the old slide to the new one. A renamed slide then
 * repaints its tab header, and a removed slide asks the main form to close its page. Disposing
 * detaches the slide, which drops those subscriptions. Without a slide the page keeps the plain
 * TabPage behaviour.
 */
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Configuration;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Linq;
using System.Threading;

namespace Zaldaren.Design.Controls;

[ToolboxItem(false)]
public class CustomTabPage : TabPage
{
    private ISlidePage slide;
    private SlideThumbnail thumbnail;
    
    /// <summary>
    /// Lock object created on first use by SyncRoot and kept out of serialization.
    /// </summary>
    [NonSerialized] 
    private object _syncRoot;
    
    /// <summary>
    /// Reads always return the theme window color; a value that is set reaches the base control but
    /// is not what the getter returns.
    /// </summary>
    public sealed override Color BackColor
    {
        get => MetroTheme.ColorTable.WindowColor;
        set => base.BackColor = value;
    }
    
    public CustomTabPage()
    {
        // Allow pin
        CanPin = Features.SlideTabImprovements.IsAvailable(false);
    }

    public override bool IsPinned
    {
        get => this.Slide?.IsPinned ?? base.IsPinned;
        set
        {
            if (IsPinned == value)
            {
                return;
            }
            
            // Pages are captured before the change. Pinning counts the other pinned pages while
            // this one is still unpinned, and unpinning counts after the flag is cleared. With two
            // other pinned pages, this page moves to index 3 in either case.
            var pages = TabControl.TabPages.GetTabPages();

            // Pin
            if (value)
            {
                int pinnedCount =(from page in pages.OfType<CustomTabPage>() where page.IsPinned select page).Count();
                TabControl.TabPages.SetChildIndex(this, pinnedCount + 1);
            }

            // Fire to parent/data model
            if (Slide != null)
            {
                Slide.IsPinned = value;
            }
            else
            {
                base.IsPinned = value;
            }


            // Unpin
            if (!value)
            {
                int pinnedCount = (from page in pages.OfType<CustomTabPage>() where page.IsPinned select page).Count();
                TabControl.TabPages.SetChildIndex(this, pinnedCount + 1);
            }
        }

    }

    
    [Browsable(false)]
    public override Image Thumbnail 
    {
        get
        {
            if (Slide != null)
            {
                var image = SlideThumbnail;
                if (image != null)
                {
                    return image.Image;
                }
            }
            
            
            return base.Thumbnail;
        }
    }

    [Browsable(false)]
    public virtual ISlidePage Slide
    {
        get => slide;

        set
        {
            if (ReferenceEquals(slide, value))
            {
                return;
            }

            if (slide != null)
            {
                slide.NameChanged -= slide_NameChanged;
                slide.Removed -= slide_Removed;
            }

            slide = value;

            if (slide != null)
            {
                slide.NameChanged += slide_NameChanged;
                slide.Removed += slide_Removed;
            }

            // Name editing is enabled only for a slide whose own CanEditName is true; a null slide
            // disables it.
            CanEditName = slide is { CanEditName: true };
            TabControl?.Invalidate(TabBounds);
        }
    }

    public virtual bool IsEmpty => this.Slide == null;

    private void slide_Removed(object sender, EventArgs e)
    {
        // Removal events sent by an IShapeState are ignored, and the page stays open.
        if (sender is IShapeState)
        {
            return;
        }

        MainForm form = MainFormBase.Current as MainForm;
        form.CloseSlidePage(this.Slide);
    }

    private void slide_NameChanged(object sender, EventArgs e)
    {
        TabControl?.Invalidate(TabBounds);
    }

    public override int EditFieldLeftMargin => 1;

    /// <summary>
    /// Gets the edit field top margin.
    /// </summary>
    public override int EditFieldTopMargin => 0;

    public override int EditFieldBottomMargin => 0;

    public override int EditFieldRightMargin => Features.SlideTabImprovements.IsAvailable(false) == false ? 15 : 0;

    [Browsable(false)]
    public SlideThumbnail SlideThumbnail => this.thumbnail;

    public virtual object SyncRoot
    {
        get
        {
            if (_syncRoot == null)
            {
                // CompareExchange installs the object only if none exists yet, so callers racing
                // on first access all get the same instance.
                Interlocked.CompareExchange(ref _syncRoot, new object(), null);
            }
            return _syncRoot;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.Slide = null;
        }
        base.Dispose(disposing);
    }


    public override bool CanClose
    {
        get
        {
            // With both a slide and a host tab control, the control's AllowTabClosing decides; the
            // setter writes only the base value, which is used otherwise.
            if(slide != null && TabControl != null)
            {
                return TabControl.AllowTabClosing;
            }
            return base.CanClose;
        }
        set => base.CanClose = value;
    }


    public override string Text
    {
        get
        {
            // An empty tab caption falls back to the slide's display name.
            if (slide != null && string.IsNullOrEmpty(base.Text))
            {
                return slide.DisplayName;
            }

            return base.Text;
        }
        set
        {
            // A non-empty caption renames the slide. An empty one goes to the base text, after
            // which the getter shows the display name again.
            if (slide != null && !string.IsNullOrEmpty(value))
            {
                slide.EditName = value;
            }
            else
            {
                base.Text = value;
            }
        }
    }

    [Browsable(false)]
    public override string EditText
    {
        get => slide != null ? slide.EditName : base.EditText;
        set
        {
            // As with Text, only non-empty values are passed to the slide's editable name, while
            // the getter always reads the slide's name when a slide is attached.
            if (slide != null && !string.IsNullOrEmpty(value))
            {
                slide.EditName = value;
            }
            else
            {
                base.EditText = value;
            }
        }
    }
}
