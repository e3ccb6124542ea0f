using System.Linq;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

/// <summary>
/// Menu item that displays a gallery drop-down of alternative widgets.
/// </summary>
public class VariablesGallery : RibbonMenuItem
{
    /// <summary>
    /// Sub-menu
    /// </summary>
    protected readonly RibbonMenu subMenu;

    private readonly RibbonPopupGallery gallery;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="text"></param>
    protected VariablesGallery(string text) : base(text)
    {
        // The viewport starts at the maximum height; SizeGalleryToContent shrinks it once the
        // items are known.
        gallery = new()
                      {
                          ViewportSize = new(GalleryWidth, MaxGalleryHeight)
                      };
        subMenu = new();
        // The sub-menu is wrapped in the gallery by default, so the protected constructor yields a
        // scrollable list until a subclass resizes it.
        gallery.Items.Add(subMenu);
        Items.Add(gallery);
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="text"></param>
    /// <param name="menuItems"></param>
    public VariablesGallery(string text, WidgetBase[] menuItems) : this(text)
    {
        subMenu.Items.AddRange(menuItems);
        // Must run after the items are added, because the height is computed from the item count.
        SizeGalleryToContent();
        // The command has no action of its own; its update pass only mirrors whether any child
        // item is checked.
        Command = new RunDelegateCommand(text, RefreshCheckedState);
    }

    private void RefreshCheckedState()
    {
        // Only RibbonMenuItem children count; other widget types in the sub-menu never mark the
        // menu as checked.
        Command.Checked = subMenu.Items.OfType<RibbonMenuItem>().Any(it => it.Checked);
    }

    /// <summary>
    /// gallery width
    /// </summary>
    public static int GalleryWidth = 280;

    private const int
        LineHeight = 22, // height of each alternative line
        MaxGalleryHeight = 638, // max height of the gallery window
        HeightPadding = 4; // extra padding in the gallery

    /// <summary>
    /// Sizes the gallery window to fit content, if possible
    /// </summary>
    protected void SizeGalleryToContent()
    {
        // adjust viewport height to fit the contents as best as possible
        var reqHeight = Math.Max(1, subMenu.Items.Count) * LineHeight + HeightPadding;
        // Example: 10 items give 10 * 22 + 4 = 224 pixels; 29 items give 642, which is capped at
        // 638.
        gallery.ViewportSize = new(GalleryWidth,
                                   Math.Min(reqHeight, MaxGalleryHeight));
        
        // recreate specific controls, depending on need
        Items.Clear();
        // Above the cap the list needs the scrolling gallery; otherwise the sub-menu is shown
        // directly and the gallery is left out.
        if (reqHeight > MaxGalleryHeight)
        {
            // gallery is too long to size to content
            gallery.Items.Clear();
            // Clearing first keeps the sub-menu from being added to the gallery twice when this
            // method runs more than once.
            gallery.Items.Add(subMenu);
            Items.Add(gallery);
        }
        else
        {
            // gallery is small and can sized to content
            Items.Add(subMenu);
        }
    }

    /// <summary>
    /// Run delegate command, for toggle checked state of menu
    /// </summary>
    [SkipAutomaticCommandLoading]
    protected sealed class RunDelegateCommand : CommandBase
    {
        private readonly Action onUpdate;

        public override string Text { get; }

        public override string ToolTipTitle => string.Empty;

        public RunDelegateCommand(string text, Action onUpdate)
        {
            Text = text;
            this.onUpdate = onUpdate;
            Ready = true;
        }

        /// <summary>
        /// Executing does nothing; the command exists only so that OnUpdate can refresh the checked
        /// state.
        /// </summary>
        protected override void OnExecute(params object[] values) {}
        
        protected override void OnUpdate()
        {
            onUpdate?.Invoke();
        }
    }
}
