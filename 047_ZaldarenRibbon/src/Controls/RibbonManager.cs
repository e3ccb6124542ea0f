using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Controls;

/// <summary>
/// Manages the ribbon controls of one form: they share its renderer, its customization setting
/// and its accelerators (item shortcuts, key tips), and controls it knows get the context popups
/// assigned to them.
/// </summary>
[ProvideProperty("ContextPopup", typeof(Control))]
public class RibbonManager : Component, IExtenderProvider, IMessageFilter
{
    /// <summary>
    /// An item whose user state (such as a chosen gallery item) the manager saves and restores.
    /// </summary>
    public interface IPersistableItem
    {
        void GetState(XmlTextWriter writer, CultureInfo cultureInfo);

        void SetState(XmlNode stateNode, CultureInfo cultureInfo);
    }

    private readonly List<SandRibbonControlBase> controls = new List<SandRibbonControlBase>();
    private readonly List<Control> normalControls = new List<Control>();
    private readonly List<ContextPopup> contextPopups = new List<ContextPopup>();
    private readonly Dictionary<Control, ContextPopup> controlPopups = new Dictionary<Control, ContextPopup>();
    private readonly Dictionary<Control, ControlSubclass> subclasses = new Dictionary<Control, ControlSubclass>();
    private RibbonRenderer renderer;
    private Form ownerForm;
    private OwnerFormSubclass ownerFormSubclass;
    private RibbonCustomizationType customization = RibbonCustomizationType.Full;
    private Dictionary<Keys, WidgetBase> accelerators;

    /// <summary>Key tips while the user navigates by keyboard.</summary>
    protected QuickAccessController quickAccessController;

    /// <summary>Raised when an item is previewed live (a gallery item under the mouse).</summary>
    public event EventHandler<LivePreviewEventArgs> LivePreview;

    public RibbonManager()
    {
        quickAccessController = new QuickAccessController(this);
    }

    /// <summary>Gets or sets the renderer every managed control draws with.</summary>
    [Browsable(false)]
    public RibbonRenderer Renderer
    {
        get
        {
            if (renderer == null)
            {
                renderer = new RibbonRenderer();
                renderer.RedrawRequired += OnRendererRedrawRequired;
            }
            return renderer;
        }
        set
        {
            if (renderer != null)
                renderer.RedrawRequired -= OnRendererRedrawRequired;
            renderer = value;
            if (renderer != null)
                renderer.RedrawRequired += OnRendererRedrawRequired;
            InvalidateControls();
        }
    }

    private void OnRendererRedrawRequired(object sender, EventArgs e)
    {
        InvalidateControls();
    }

    private void InvalidateControls()
    {
        foreach (SandRibbonControlBase control in controls)
            control.Invalidate(true);
        foreach (Control control in normalControls)
            control.Invalidate(true);
    }

    /// <summary>Gets or sets the form the managed controls stand on.</summary>
    [DefaultValue(null)]
    public Form OwnerForm
    {
        get { return ownerForm; }
        set
        {
            if (value == ownerForm)
                return;
            if (ownerFormSubclass != null)
            {
                ownerFormSubclass.Dispose();
                ownerFormSubclass = null;
            }
            if (ownerForm != null && !DesignMode)
                Application.RemoveMessageFilter(this);
            ownerForm = value;
            if (ownerForm != null && !DesignMode)
            {
                ownerFormSubclass = new OwnerFormSubclass(this, ownerForm);
                Application.AddMessageFilter(this);
            }
        }
    }

    /// <summary>Gets or sets how far the user may customize the ribbon.</summary>
    [DefaultValue(RibbonCustomizationType.Full)]
    public RibbonCustomizationType Customization
    {
        get { return customization; }
        set { customization = value; }
    }

    /// <summary>The ribbon controls the manager manages.</summary>
    [Browsable(false)]
    public IList Controls
    {
        get { return controls.ToArray(); }
    }

    internal void RegisterControl(SandRibbonControlBase control)
    {
        if (!controls.Contains(control))
            controls.Add(control);
        if (ownerForm == null && control.FindForm() != null && !(control is FloatingHostControl))
            OwnerForm = control.FindForm();
        UpdateAcceleratorTable();
    }

    internal void UnregisterControl(SandRibbonControlBase control)
    {
        controls.Remove(control);
        UpdateAcceleratorTable();
    }

    internal void RegisterNormalControl(Control control)
    {
        if (!normalControls.Contains(control))
            normalControls.Add(control);
    }

    internal void UnregisterNormalControl(Control control)
    {
        normalControls.Remove(control);
    }

    internal void RegisterContextPopup(ContextPopup popup)
    {
        if (!contextPopups.Contains(popup))
            contextPopups.Add(popup);
    }

    internal void UnregisterContextPopup(ContextPopup popup)
    {
        contextPopups.Remove(popup);
        List<Control> owners = new List<Control>();
        foreach (KeyValuePair<Control, ContextPopup> pair in controlPopups)
        {
            if (pair.Value == popup)
                owners.Add(pair.Key);
        }
        foreach (Control owner in owners)
            SetContextPopup(owner, null);
    }

    #region Context popups

    bool IExtenderProvider.CanExtend(object extendee)
    {
        return extendee is Control && !(extendee is SandRibbonControlBase) && !(extendee is Form);
    }

    /// <summary>The context popup shown when the user right-clicks the control.</summary>
    [DefaultValue(null)]
    public ContextPopup GetContextPopup(Control control)
    {
        ContextPopup popup;
        return controlPopups.TryGetValue(control, out popup) ? popup : null;
    }

    public void SetContextPopup(Control control, ContextPopup popup)
    {
        ControlSubclass subclass;
        if (popup == null)
        {
            controlPopups.Remove(control);
            if (subclasses.TryGetValue(control, out subclass))
            {
                subclass.Dispose();
                subclasses.Remove(control);
            }
            return;
        }

        controlPopups[control] = popup;
        if (!DesignMode && !subclasses.ContainsKey(control))
            subclasses[control] = new ControlSubclass(this, control);
    }

    /// <summary>Shows the context popup of the control at the given client point.</summary>
    internal void OnControlContextMenu(Control control, Point position, bool keyboard)
    {
        ContextPopup popup = GetContextPopup(control);
        if (popup != null && !control.IsDisposed)
            popup.ShowStandalone(control, position, keyboard);
    }

    #endregion

    #region Accelerators and key tips

    /// <summary>
    /// Collects the shortcuts of every widget of the managed controls, so that
    /// <see cref="ProcessCmdKey"/> can find them.
    /// </summary>
    internal void UpdateAcceleratorTable()
    {
        accelerators = null;
    }

    private Dictionary<Keys, WidgetBase> Accelerators
    {
        get
        {
            if (accelerators == null)
            {
                accelerators = new Dictionary<Keys, WidgetBase>();
                foreach (SandRibbonControlBase control in controls)
                {
                    if (control.RootWidget == null)
                        continue;
                    ArrayList widgets = new ArrayList();
                    SandRibbonControlBase.RecursePopulateWidgets(widgets, control.RootWidget.Items, control.RootWidget.ExtraItems);
                    foreach (WidgetBase widget in widgets)
                    {
                        if (widget.Shortcut != Keys.None && !accelerators.ContainsKey(widget.Shortcut))
                            accelerators.Add(widget.Shortcut, widget);
                    }
                }
            }
            return accelerators;
        }
    }

    /// <summary>
    /// Key presses in the owner form go to the accelerator table first: a key that is a widget's
    /// shortcut runs that widget and goes no further.
    /// </summary>
    bool IMessageFilter.PreFilterMessage(ref Message m)
    {
        const int WM_KEYDOWN = 0x0100;
        const int WM_SYSKEYDOWN = 0x0104;
        if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN)
            return false;

        Control target = Control.FromChildHandle(m.HWnd);
        if (target == null || target.FindForm() != ownerForm)
            return false;

        Keys keyData = (Keys)(int)m.WParam.ToInt64() | Control.ModifierKeys;
        return ProcessCmdKey(keyData);
    }

    /// <summary>
    /// Runs the widget whose shortcut the keys are; returns whether one was found and enabled.
    /// </summary>
    internal bool ProcessCmdKey(Keys keyData)
    {
        WidgetBase widget;
        if (Accelerators.TryGetValue(keyData, out widget) && widget.Enabled && widget.Visible)
        {
            widget.PerformActivate();
            return true;
        }
        return false;
    }

    /// <summary>Starts keyboard navigation by key tips (the Alt key was pressed alone).</summary>
    internal void StartQuickAccess()
    {
        quickAccessController.Start();
    }

    /// <summary>Starts keyboard navigation with the first key tip letter already typed.</summary>
    internal void StartQuickAccess(char key)
    {
        quickAccessController.Start();
        quickAccessController.Type(key);
    }

    internal KeyTip[] GetTopLevelKeyTips()
    {
        List<KeyTip> tips = new List<KeyTip>();
        foreach (SandRibbonControlBase control in controls)
            tips.AddRange(control.GetTopLevelKeyTips());
        return tips.ToArray();
    }

    #endregion

    /// <summary>Raises <see cref="LivePreview"/>.</summary>
    protected virtual void OnLivePreview(LivePreviewEventArgs e)
    {
        LivePreview?.Invoke(this, e);
    }

    internal void RaiseLivePreview(LivePreviewEventArgs e)
    {
        OnLivePreview(e);
    }

    internal string GetString(string name)
    {
        return Resources.MessageAccess.GetMessage(name);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            OwnerForm = null;
            quickAccessController.End();
            foreach (ControlSubclass subclass in subclasses.Values)
                subclass.Dispose();
            subclasses.Clear();
            if (renderer != null)
                renderer.RedrawRequired -= OnRendererRedrawRequired;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Keyboard navigation by key tips: while active, the letters typed pick the top-level key
    /// tip of that letter (a tab, the application button, a toolbar item) and activate its
    /// widget; Escape ends it.
    /// </summary>
    protected class QuickAccessController : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_CHAR = 0x0102;
        private const int WM_LBUTTONDOWN = 0x0201;

        private readonly RibbonManager manager;
        private string typed = string.Empty;

        internal QuickAccessController(RibbonManager manager)
        {
            this.manager = manager;
        }

        /// <summary>Whether key tips are being shown.</summary>
        public bool Active { get; private set; }

        internal void Start()
        {
            if (Active)
                return;
            Active = true;
            typed = string.Empty;
            Application.AddMessageFilter(this);
        }

        internal void End()
        {
            if (!Active)
                return;
            Active = false;
            Application.RemoveMessageFilter(this);
        }

        internal void Type(char key)
        {
            typed += char.ToUpperInvariant(key);
            KeyTip[] tips = manager.GetTopLevelKeyTips();
            bool partial = false;
            foreach (KeyTip tip in tips)
            {
                if (tip.QuickAccessKey == typed)
                {
                    End();
                    tip.Widget.PerformActivate();
                    return;
                }
                partial |= tip.Matches(typed);
            }
            if (!partial)
                End();
        }

        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_KEYDOWN:
                    if ((Keys)(int)m.WParam == Keys.Escape)
                    {
                        End();
                        return true;
                    }
                    break;
                case WM_CHAR:
                    char c = (char)(int)m.WParam;
                    if (!char.IsControl(c))
                    {
                        Type(c);
                        return true;
                    }
                    break;
                case WM_LBUTTONDOWN:
                    End();
                    break;
            }
            return false;
        }
    }
}
