/*
 * Ribbon popup that hosts a modern colour picker under a heading. Each colour picked in the picker
 * is raised as ColorPicked, carrying the popup's context string. Before each display, the picker
 * receives CurrentColor, or Empty when Indeterminate is set. The picker also decides which window
 * messages close the popup. An optional menu, created on first use of Menu, has its items disabled
 * while the picker's combo box is open. Dispose unhooks the picker's events and disposes the
 * picker and the menu.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Drawing;
using Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Graphics = System.Drawing.Graphics;
using Size = System.Drawing.Size;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using SolidBrush = System.Drawing.SolidBrush;
using Pen = System.Drawing.Pen;
using Brushes = System.Drawing.Brushes;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.Ribbon.Popups;

using Resources = Zaldaren.Design.Properties.Resources;

[ToolboxItem (false)]
public class ColorRibbonPopup : RibbonContextPopup
{
    /// <summary>
    /// Starts as Empty until a caller or subclass sets CurrentColor.
    /// </summary>
    ThemeColor color = ThemeColor.Empty;

    protected const string FillMenuGroupName = "fill";
    private readonly bool full;
    private readonly bool supportFloatingColorPicker;
    private ThemeColorPicker themecolorpicker;
    private readonly Func<IThemeColors> themeColorsOverrideFunc;
    private ModernColorPickerContainer modernColorPicker;
    private RibbonMenu menu;
    readonly string context = FormatterContext.ColorContextNone;
    readonly bool supportthemes = true;
    readonly bool supportlivepreview = true;

    #region UI

    void InitializeComponent ()
    {
        // SupportOpacity is read virtually here, so subclass overrides apply. The constructor
        // assigns every field before calling this method, so those values are already set.
        this.modernColorPicker = new ModernColorPickerContainer (this.SupportOpacity, this.SupportLivePreview, this.Context);
        this.modernColorPicker.ThemeColorPicked += this.ModernColorPicker_ThemeColorPicked;
        this.modernColorPicker.CloseColorPickerRequested += this.ModernColorPicker_CloseColorPickerRequested;
        this.modernColorPicker.ComboBoxOpened += this.ModernColorPicker_ComboBoxOpened;

        // With the floating picker, the heading is a picker-aware item placed inside its own menu;
        // otherwise a plain text heading is used. The picker is always added after the heading.
        if (supportFloatingColorPicker)
        {
            RibbonMenu ribbonMenu = new ();
            ribbonMenu.Items.Add (new ModernColorPickerRibbonPopupHeading (this.modernColorPicker));
            this.Items.Add (ribbonMenu);
        }
        else
        {
            this.Items.Add (new RibbonPopupHeading (Resources.ColorSelector));
        }
        this.Items.Add (this.modernColorPicker);
    }

    void ModernColorPicker_ThemeColorPicked (object sender, ThemeColorPickedEventArgs e)
    {
        this.NotifyColorPicked (e.ThemeColor);
    }

    private void ModernColorPicker_CloseColorPickerRequested (object sender, EventArgs e)
    {
        this.HidePopup();
    }

    /// <summary>
    /// Opening the combo box (Value true) disables the menu items, and closing it re-enables them.
    /// </summary>
    private void ModernColorPicker_ComboBoxOpened (object sender, EventArgs<bool> e)
    {
        this.SetSubMenusEnabled(!e.Value);
    }

    #endregion

    #region Events (Custom)

    public event ThemeColorContextEventHandler ColorPicked;

    protected virtual void OnColorPicked (ThemeColorContextEventArgs e)
    {
        if (this.ColorPicked != null)
        {
            this.ColorPicked (this, e);
        }
    }

    #endregion

    #region Methods (Custom)

    protected internal void NotifyColorPicked (ThemeColor themeColor)
    {
        this.OnColorPicked (new ThemeColorContextEventArgs (themeColor, this.Context));
    }

    /// <summary>
    /// A plain Color is wrapped in a ThemeColor and follows the same event path as theme colours.
    /// </summary>
    protected void NotifyColorPicked (System.Drawing.Color color)
    {
        this.NotifyColorPicked(ThemeColor.FromColor(color, 100000));
    }

    #endregion

    #region Object Overrides

    /// <summary>
    /// The separator colour is swapped for the heading colour only during the base draw, then
    /// restored, so later drawing with this renderer sees the original value.
    /// </summary>
    protected override void DrawForeground (RenderingContext context)
    {
        Color color = context.Renderer.ColorTable.MenuSeparator;
        context.Renderer.ColorTable.MenuSeparator = MetroTheme.ColorTable.RibbonPopupHeading;
        base.DrawForeground (context);
        context.Renderer.ColorTable.MenuSeparator = color;
    }

    #endregion

    #region Properties

    public ThemeColor CurrentColor
    {
        get => this.color;
        set => this.color = value;
    }

    /// <summary>
    /// When true, the picker is given Empty instead of CurrentColor.
    /// </summary>
    public bool Indeterminate { get; set; }

    public ThemeColorPicker ThemeColorPicker => this.themecolorpicker;

    /// <summary>
    /// Created and appended to Items on first access. Because the constructor has already added the
    /// heading and picker, the menu always lands after them.
    /// </summary>
    public RibbonMenu Menu
    {
        get
        {
            if (this.menu == null)
            {
                this.menu = new RibbonMenu ();
                base.Items.Add (this.menu);
            }
            return this.menu;
        }
    }

    public bool Full => this.full;

    public string Context => this.context;
    

    public bool SupportThemes => this.supportthemes;

    public bool SupportLivePreview => this.supportlivepreview;

    /// <summary>
    /// Get-only auto property: only the constructor assigns it, and subclasses may override it.
    /// </summary>
    protected virtual bool SupportOpacity { get; }

    #endregion

    #region Creation and Cleanup

    /// <summary>
    /// Defaults: live preview on, floating picker on, opacity off.
    /// </summary>
    public ColorRibbonPopup (string context, bool supportthemes = true, bool full = false) :
        this(context, supportthemes, full, true, true, false, null, null, false)
    {}

    public ColorRibbonPopup (string context, bool supportthemes, bool full, bool supportLivePreview, bool supportFloatingColorPicker = true, bool supportAutomatic = false, ThemeColorScheme? colorSchemeOverride = null, Func<IThemeColors> themeColorsOverrideFunc = null, bool supportOpacity = false)
    {
        this.context = context;
        this.supportthemes = supportthemes;
        this.full = full;
        this.supportFloatingColorPicker = supportFloatingColorPicker;
        this.themeColorsOverrideFunc = themeColorsOverrideFunc;
        this.supportlivepreview = supportLivePreview;
        this.SupportOpacity = supportOpacity;
        this.InitializeComponent ();
    }

    /// <summary>
    /// The decision to close the popup is delegated entirely to the colour picker.
    /// </summary>
    protected internal override bool ShouldClosePopup (int msg)
    {
        return this.modernColorPicker.ShouldClosePopup (msg);
    }

    protected internal override void OnBeforePopup (BeforePopupEventArgs e)
    {
        // The base handling runs first, then the picker is refreshed with the current colour.
        base.OnBeforePopup (e);
        this.PopulateColors ();
    }

    protected override void Dispose (bool disposing)
    {
        base.Dispose (disposing);
        if (disposing)
        {
            this.CleanUp ();
        }
    }

    /// <summary>
    /// Each part is checked for null and then nulled, so a repeated dispose skips it. Picker events
    /// are unhooked before the picker is disposed.
    /// </summary>
    void CleanUp ()
    {
        if (this.themecolorpicker != null)
        {
            this.themecolorpicker.Dispose ();
            this.themecolorpicker = null;
        }
        if (this.modernColorPicker != null)
        {
            this.modernColorPicker.ThemeColorPicked -= this.ModernColorPicker_ThemeColorPicked;
            this.modernColorPicker.CloseColorPickerRequested -= this.ModernColorPicker_CloseColorPickerRequested;
            this.modernColorPicker.ComboBoxOpened -= this.ModernColorPicker_ComboBoxOpened;
            this.modernColorPicker.Dispose ();
            this.modernColorPicker = null;
        }
        if (this.menu != null)
        {
            this.menu.Dispose ();
            this.menu = null;
        }
    }

    #endregion

    #region Methods (Private)

    protected void PopulateColors ()
    {
        this.modernColorPicker.UpdateCurrentThemeColor(this.Indeterminate ? ThemeColor.Empty : this.CurrentColor);
    }

    /// <summary>
    /// Returns early when Menu was never accessed, since no menu exists yet.
    /// </summary>
    private void SetSubMenusEnabled (bool enabled)
    {
        if (this.menu == null)
        {
            return;
        }
        foreach (RibbonMenuItem ribbonMenuItem in this.menu.Items.OfType<RibbonMenuItem> ())
        {
            // An item ends up enabled only when enabled is true and its command is not explicitly
            // disabled. An item with no command counts as enabled, because null != false.
            ribbonMenuItem.Enabled = enabled && ribbonMenuItem.Command?.Enabled != false;
        }
    }

    #endregion

    #region Nested Classes

    /// <summary>
    /// While drawing is true, Checked reports false, so the base foreground draws the item
    /// unchecked; the item then paints its own swatch and border.
    /// </summary>
    private class AutomaticMenuItem : RibbonMenuItem
    {
        #region Object Overrides

        public override bool Checked
        {
            get
            {
                if (this.drawing)
                {
                    return false;
                }
                return base.Checked;
            }
            set => base.Checked = value;
        }

        protected override void DrawBackground (RenderingContext context)
        {
            base.DrawBackground (context);
            // A checked item that is not hot gets its whole bounds filled with the highlight
            // border colour.
            if (this.Checked && !this.Hot)
            {
                using (SolidBrush solidBrush = new (context.Renderer.ColorTable.HighlightBorderColor))
                {
                    context.Graphics.FillRectangle (solidBrush, this.Bounds);
                }
            }
        }

        protected override void DrawForeground (RenderingContext context)
        {
            this.drawing = true;
            try
            {
                base.DrawForeground (context);
            }
            finally
            {
                this.drawing = false;
            }
            // A 14x14 swatch, 4 px from the left and centred vertically; with a height of 22 its
            // top is Y + 11 - 7 = Y + 4.
            Rectangle rect = new (this.Bounds.X + 4, this.Bounds.Y + this.Bounds.Height / 2 - 7, 14, 14);
            if (this.Checked)
            {
                using (Pen pen = new (Color.FromArgb (226, 228, 231)))
                {
                    // The light border sits one pixel outside the swatch and is drawn before it.
                    context.Graphics.DrawRectangle (pen, rect.Left - 1, rect.Top - 1, rect.Width + 1, rect.Height + 1);
                }
            }
            context.Graphics.FillRectangle (Brushes.Black, rect);
        }

        #endregion

        #region Fields

        /// <summary>
        /// True only while the base foreground draw runs; the finally resets it even if that draw
        /// throws.
        /// </summary>
        private bool drawing;

        #endregion

        #region Creation and Cleanup

        public AutomaticMenuItem (string text) : base (text) {}
        #endregion
    }

    #endregion
}
