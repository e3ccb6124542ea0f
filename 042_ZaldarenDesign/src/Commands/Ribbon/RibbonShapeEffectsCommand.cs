/*
 * A ribbon command that opens a popup of shape effects (reflection, glow, soft edges and shadow)
 * and applies the chosen one to the shapes in FormatterContext. The popup is created lazily with
 * this command as its IFormatterContext. Each of its four selection events sets one property
 * inside a wait cursor and an undo group named after the effect. The effect properties and
 * GetAppearance are virtual pass-throughs to FormatterContext, so a derived class can redirect
 * where effects are read and written. BeforePopup is an empty virtual hook. OnUpdate enables the
 * command only while a slide is being edited and its shapes support at least one effect.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonShapeEffectsCommand : RibbonShapeBaseCommand, IRibbonPopupCommand, IFormatterContext
{
    /// <summary>
    /// The constructor is protected, so instances come from derived classes.
    /// </summary>
    protected RibbonShapeEffectsCommand()
    {
        this.Image = StockResources.GetSharedImage(StockImages.StarFill);
        this.QuickAccessKey = "SE";
    }

    public override string Text => Properties.Resources.RibbonShapeEffectsCommandText;

    public override string ToolTipTitle => Properties.Resources.RibbonShapeEffectsCommandToolTipTitle;

    private ShapeEffectsRibbonPopup? popup;
    public IRibbonPopup Popup
    {
        get
        {
            if (this.popup is null)
            {
                // The popup is given this command, which implements IFormatterContext through the
                // members below.
                this.popup = new ShapeEffectsRibbonPopup(this);
                this.popup.ReflectionSelected += this.popup_ReflectionSelected;
                this.popup.GlowSelected += this.popup_GlowSelected;
                this.popup.SoftEdgeSelected += this.popup_SoftEdgeSelected;
                this.popup.ShadowSelected += this.popup_ShadowSelected;
                // The handler is bound once, when the popup is created. Because BeforePopup is
                // virtual, a subclass override is the code that runs.
                this.popup.BeforePopup += this.BeforePopup;
            }
            return this.popup;
        }
    }

    protected virtual void BeforePopup(object sender, Zaldaren.Ribbon.BeforePopupEventArgs e)
    { }

    /// <summary>
    /// The undo group wraps the single property assignment, so the change becomes one undo step
    /// labelled with the effect name. The wait cursor spans the whole operation.
    /// </summary>
    private void popup_ReflectionSelected(object sender, ReflectionEventArgs e)
    {
        using (new WaitCursor())
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.Reflection))
            {
                // The assignment goes through the virtual property, so any subclass override
                // decides where the value lands.
                this.ReflectionType = e.Type;
            }
        }
    }

    private void popup_GlowSelected(object sender, GlowEventArgs e)
    {
        using (new WaitCursor())
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.Glow))
            {
                this.GlowType = e.Type;
            }
        }
    }

    private void popup_SoftEdgeSelected(object sender, SoftEdgeEventArgs e)
    {
        using (new WaitCursor())
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.SoftEdges))
            {
                this.SoftEdgeType = e.Type;
            }
        }
    }

    private void popup_ShadowSelected(object sender, ShadowEventArgs e)
    {
        using (new WaitCursor())
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.Shadow))
            {
                this.ShadowPreset = e.Preset;
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The popup is disposed and nulled, so a later Popup access would build a new one.
        if (disposing && this.popup is not null)
        {
            this.popup.Dispose();
            this.popup = null;
        }
    }


    protected override void OnUpdate()
    {
        this.Visible = true;

        if (EditingSlide)
        {
            // Enabling requires a current slide, at least one shape to format, and at least one of
            // the four effects reporting BoolState.True. Any other BoolState value counts as not
            // supported.
            this.Enabled =
                ProjectProvider.CurrentSlide is not null &&
                FormatterContext.ShapesToFormat.Count > 0 &&
                (this.SupportsEffect(VisualEffect.Glow) == Enums.BoolState.True ||
                this.SupportsEffect(VisualEffect.Reflection) == Enums.BoolState.True ||
                this.SupportsEffect(VisualEffect.Shadow) == Enums.BoolState.True ||
                this.SupportsEffect(VisualEffect.SoftEdges) == Enums.BoolState.True);
        }
        else
        {
            this.Enabled = false;
        }
    }

    public virtual Enums.ShadowPreset ShadowPreset
    {
        get => FormatterContext.ShadowPreset;
        set => FormatterContext.ShadowPreset = value;
    }

    /// <summary>
    /// This member is not virtual, unlike the effect properties, so every subclass uses
    /// FormatterContext's answer.
    /// </summary>
    public Enums.BoolState SupportsEffect(VisualEffect effect)
    {
        return FormatterContext.SupportsEffect(effect);
    }

    public virtual Enums.ReflectionType ReflectionType
    {
        get => FormatterContext.ReflectionType;
        set => FormatterContext.ReflectionType = value;
    }

    public virtual Enums.GlowType GlowType
    {
        get => FormatterContext.GlowType;
        set => FormatterContext.GlowType = value;
    }

    public virtual Enums.SoftEdgeType SoftEdgeType
    {
        get => FormatterContext.SoftEdgeType;
        set => FormatterContext.SoftEdgeType = value;
    }

    /// <summary>
    /// By default this returns the shape's own appearance. It is virtual so subclasses can supply
    /// another one.
    /// </summary>
    public virtual IAppearance GetAppearance(IShape shape)
    {
        return shape.Appearance;
    }
}
