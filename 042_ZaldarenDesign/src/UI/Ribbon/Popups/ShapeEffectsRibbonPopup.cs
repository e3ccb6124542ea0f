/*
 * Builds and runs a ribbon popup whose single menu offers four shape effects: shadow, reflection,
 * glow and soft edges. PopulateMenu builds the menu tree once, when the root menu is still empty,
 * and on every call resets which entries are enabled from the formatter context. Each effect's
 * sub-popup has a BeforePopup handler that fills its gallery or menu and marks the entry that
 * matches the context's current value. Gallery buttons and soft-edge items are given this popup as
 * their owner. The Notify methods and the relayed ShadowRibbonPopup selection raise the public
 * selection events, always with a null sender.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups;

using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

/// <summary>
/// Acts as a live-preview appearance provider by passing shape lookups to the formatter context
/// when one is present.
/// </summary>
public sealed class ShapeEffectsRibbonPopup : RibbonPopup, IShapeEffectsRibbonPopup, ILivePreviewAppearanceProvider
{
    /// <summary>
    /// Root menu, created in InitializeComponent before PopulateMenu runs, because PopulateMenu
    /// reads its item count to decide whether to build.
    /// </summary>
    private Zaldaren.Windows.Forms.Ribbon.RibbonMenu menu;
    private Zaldaren.Windows.Forms.Ribbon.RibbonPopupGallery presetgallery;
    /// <summary>
    /// Nested shadow popup created by PopulateMenu; only its Gallery is hosted in the shadow entry,
    /// and its shadow selections are relayed through this popup's ShadowSelected event.
    /// </summary>
    private ShadowRibbonPopup shadowpopup;
    private Zaldaren.Windows.Forms.Ribbon.RibbonPopupGallery reflectiongallery;
    private Zaldaren.Windows.Forms.Ribbon.RibbonPopupGallery glowgallery;
    private Zaldaren.Windows.Forms.Ribbon.RibbonMenu softedgesmenu;
    /// <summary>
    /// The four entries are created by the first PopulateMenu call; every later call only changes
    /// their Enabled state.
    /// </summary>
    private Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem shadow;
    private Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem reflection;
    private Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem glow;
    private Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem softedges;
    /// <summary>
    /// Tells PopulateMenu which effects are supported, and tells the BeforePopup handlers the
    /// current reflection, glow and soft-edge values.
    /// </summary>
    private readonly IFormatterContext formatterContext;

    /// <summary>
    /// Called from the constructor after formatterContext is set, so the full menu is built and its
    /// enabled states are set before the popup is first shown.
    /// </summary>
    private void InitializeComponent()
    {
        menu = new Zaldaren.Windows.Forms.Ribbon.RibbonMenu();
      
        //menu
        Items.Add(menu);
        menu.DrawMargin = false;
        this.ResizeType = PopupResizeType.None;

        PopulateMenu();
    }


    /// <summary>
    /// Menu exists from construction; ShadowPopup, ReflectionGallery, GlowGallery and SoftEdgesMenu
    /// return objects made by the first PopulateMenu call, and Dispose sets them to null.
    /// </summary>
    public Zaldaren.Windows.Forms.Ribbon.RibbonMenu Menu
    {
        get { return menu; }
    }

    public Zaldaren.Windows.Forms.Ribbon.RibbonPopupGallery PresetGallery
    {
        get { return presetgallery; }
    }

    public ShadowRibbonPopup  ShadowPopup
    {
        get { return shadowpopup; }
    }

    public Zaldaren.Windows.Forms.Ribbon.RibbonPopupGallery ReflectionGallery
    {
        get { return reflectiongallery; }
    }

    public Zaldaren.Windows.Forms.Ribbon.RibbonPopupGallery GlowGallery
    {
        get { return glowgallery; }
    }

    public Zaldaren.Windows.Forms.Ribbon.RibbonMenu SoftEdgesMenu
    {
        get { return softedgesmenu; }
    }


    /// <summary>
    /// Handlers receive a null sender, so the chosen reflection must be read from the event args.
    /// </summary>
    public event ReflectionEventHandler ReflectionSelected;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    private void OnReflectionSelected(ReflectionEventArgs e)
    {
        // With no subscribers the delegate is null, and invoking it would throw.
        if (ReflectionSelected != null)
        {
            ReflectionSelected(null, e);
        }
    }

    internal void NotifyReflectionSelected(Zaldaren.Enums.ReflectionType type)
    {
        OnReflectionSelected(new ReflectionEventArgs(type));
    }




    public event GlowEventHandler GlowSelected;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    private void OnGlowSelected(GlowEventArgs e)
    {
        if (GlowSelected != null)
        {
            GlowSelected(null, e);
        }
    }

    /// <summary>
    /// Public, unlike the other Notify methods, which are internal.
    /// </summary>
    public void NotifyGlowSelected(Zaldaren.Enums.GlowType type)
    {
        OnGlowSelected(new GlowEventArgs(type));
    }


    public event SoftEdgeEventHandler SoftEdgeSelected;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    private void OnSoftEdgeSelected(SoftEdgeEventArgs e)
    {
        if (SoftEdgeSelected != null)
        {
            SoftEdgeSelected(null, e);
        }
    }

    internal void NotifySoftEdgeSelected(Zaldaren.Enums.SoftEdgeType type)
    {
        OnSoftEdgeSelected(new SoftEdgeEventArgs(type));
    }




    public event ShadowEventHandler ShadowSelected;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    private void OnShadowSelected(ShadowEventArgs e)
    {
        if (ShadowSelected != null)
        {
            ShadowSelected(null, e);
        }
    }

    internal void NotifyShadowSelected(Zaldaren.Enums.ShadowPreset shadowPreset)
    {
        OnShadowSelected(new ShadowEventArgs(shadowPreset));
    }

    /// <summary>
    /// Runs PopulateMenu again each time the popup opens. The menu is already built by then, so in
    /// practice this only refreshes which effect entries are enabled.
    /// </summary>
    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        
        PopulateMenu();

        return ;
    }


    public void PopulateMenu()
    {
        // Because of this guard, entries, sub-popups and BeforePopup subscriptions are created
        // only once; without it, each open would add duplicate entries and subscribe the handlers
        // again.
        if (menu.Items.Count == 0)
        {
            // The third argument is 80 here and for reflection and glow; soft edges takes its
            // value from GetShoftEdgesMenuWidth instead.
            shadow = new EffectMenuItem(Zaldaren.Design.Properties.Resources.AndShadow, Zaldaren.Resources.StockImages.SizeMediumGroup, 80);
            shadowpopup = new ShadowRibbonPopup(this.formatterContext);
            shadowpopup.ShadowSelected += new ShadowEventHandler(shadowpopup_ShadowSelected);


            // The shadow entry hosts the nested popup's gallery, not the popup object, and a menu
            // with the shadow-options command is appended after it.
            shadow.Items.Add(shadowpopup.Gallery);

            Zaldaren.Windows.Forms.Ribbon.RibbonMenu ribbonMenu  = new Zaldaren.Windows.Forms.Ribbon.RibbonMenu();
            ribbonMenu.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RibbonShadowOptions")));
            shadow.Items.Add(ribbonMenu);

            // Once added to an entry, the gallery's parent is expected to be a Popup; the as-cast
            // yields null otherwise, and the subscription below would then throw.
            Zaldaren.Ribbon.Items.Menuing.Popup shadowPopup = shadowpopup.Gallery.ParentItem as Zaldaren.Ribbon.Items.Menuing.Popup;
            shadowPopup.BeforePopup += new BeforePopupEventHandler(shadow_BeforePopup);

            shadowPopup.PopupAnimation = Zaldaren.Ribbon.PopupAnimation.None;
            shadowPopup.HideAnimation = Zaldaren.Ribbon.PopupAnimation.None;
         
            menu.Items.Add(shadow);

            reflection = new EffectMenuItem(Zaldaren.Design.Properties.Resources.AndReflection, Zaldaren.Resources.StockImages.AlignmentMixedRight, 80);
            reflectiongallery = new Zaldaren.Windows.Forms.Ribbon.RibbonPopupGallery();
            reflection.Items.Add(reflectiongallery);
            reflectiongallery.ViewportSize = new System.Drawing.Size(198, 308);
            Zaldaren.Ribbon.Items.Menuing.Popup reflectionPopup = reflectiongallery.ParentItem as Zaldaren.Ribbon.Items.Menuing.Popup;
            reflectionPopup.BeforePopup += new BeforePopupEventHandler(reflection_BeforePopup);

            reflectionPopup.PopupAnimation = Zaldaren.Ribbon.PopupAnimation.None;
            reflectionPopup.HideAnimation = Zaldaren.Ribbon.PopupAnimation.None;
         
            menu.Items.Add(reflection);


            glow = new EffectMenuItem(Zaldaren.Design.Properties.Resources.AndGlow, Zaldaren.Resources.StockImages.AlignmentMixedCenter, 80);
            glowgallery = new Zaldaren.Windows.Forms.Ribbon.RibbonPopupGallery();
            glow.Items.Add(glowgallery);
            glowgallery.ViewportSize = new System.Drawing.Size(338, 324);  
            Zaldaren.Ribbon.Items.Menuing.Popup glowPopup = glowgallery.ParentItem as Zaldaren.Ribbon.Items.Menuing.Popup;
            glowPopup.BeforePopup += new BeforePopupEventHandler(glow_BeforePopup);

            glowPopup.PopupAnimation = Zaldaren.Ribbon.PopupAnimation.None;
            glowPopup.HideAnimation = Zaldaren.Ribbon.PopupAnimation.None;
         
            menu.Items.Add(glow);

            // The width passed for soft edges depends on the UI culture; see
            // GetShoftEdgesMenuWidth.
            softedges = new EffectMenuItem(Zaldaren.Design.Properties.Resources.AndSoftEdges, Zaldaren.Resources.StockImages.ZOrderSendForward, GetShoftEdgesMenuWidth());
            softedgesmenu = new Zaldaren.Windows.Forms.Ribbon.RibbonMenu();
            softedges.Items.Add(softedgesmenu);
            softedgesmenu.DrawMargin = false;
           
            Zaldaren.Ribbon.Items.Menuing.Popup softedgesPopup = softedgesmenu.ParentItem as Zaldaren.Ribbon.Items.Menuing.Popup;
            softedgesPopup.BeforePopup += new BeforePopupEventHandler(softEdge_BeforePopup);

            softedgesPopup.PopupAnimation = Zaldaren.Ribbon.PopupAnimation.None;
            softedgesPopup.HideAnimation = Zaldaren.Ribbon.PopupAnimation.None;
            // This sub-popup also disables resizing, matching the ResizeType set on this popup in
            // InitializeComponent.
            softedgesPopup.ResizeType = PopupResizeType.None;
            
            menu.Items.Add(softedges);
        }

        // An entry is disabled only when the context reports BoolState.False for that effect; any
        // other BoolState value leaves it enabled. These four lines run on every call, including
        // when building is skipped.
        this.shadow.Enabled = (this.formatterContext.SupportsEffect(VisualEffect.Shadow ) != Enums.BoolState.False);
        this.reflection.Enabled = (this.formatterContext.SupportsEffect(VisualEffect.Reflection) != Enums.BoolState.False);
        this.glow.Enabled = (this.formatterContext.SupportsEffect(VisualEffect.Glow) != Enums.BoolState.False);
        this.softedges.Enabled = (this.formatterContext.SupportsEffect(VisualEffect.SoftEdges) != Enums.BoolState.False);
    }


    /// <summary>
    /// Compares the exact culture name. For example, "cy-GB" gives 100, while the neutral "cy" or
    /// "en-GB" gives 80.
    /// </summary>
    private int GetShoftEdgesMenuWidth()
    {
        if (System.Globalization.CultureInfo.CurrentUICulture.Name == "cy-GB")
        {
            return 100;
        }
        else
        {
            return 80;
        }
    }


    public ShapeEffectsRibbonPopup(IFormatterContext formatterContext)
        : base()
    {
        // Must be assigned before InitializeComponent, because PopulateMenu queries this context
        // to set the enabled states.
        this.formatterContext = formatterContext;
        InitializeComponent();
    }

    /// <summary>
    /// Disposes the base first, then the held galleries, popups and root menu; each field is set to
    /// null, so a second Dispose call skips them.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (presetgallery != null)
	        {
		        presetgallery.Dispose();
                presetgallery = null;
	        }
             
            if (shadowpopup != null)
	        {
		        shadowpopup.Dispose();
                shadowpopup = null;
	        }
             
            if (reflectiongallery != null)
	        {
		        reflectiongallery.Dispose();
                reflectiongallery = null;
	        }
             
            if (glowgallery != null)
	        {
		        glowgallery.Dispose();
                glowgallery = null;
	        }
             
            if (softedgesmenu != null)
	        {
		        softedgesmenu.Dispose();
                softedgesmenu = null;
	        }
             
           if (menu != null)
	        {
		          menu.Dispose();
                  menu = null;
	        }
             
       }
    }

 

    /// <summary>
    /// Rebuilds the gallery from scratch on every call; clearing first keeps repeated opens from
    /// piling up duplicates. Resulting order: a heading, the None button, a second heading, then
    /// nine variations.
    /// </summary>
    public void PopulateReflections()
    {
       reflectiongallery.Items.Clear();

        // Shows the wait cursor while the buttons are created; disposing the object at the end of
        // the using block ends it.
        using (new Zaldaren.Windows.Forms.WaitCursor())
        {

            reflectiongallery.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonPopupHeading(Zaldaren.Resources.Properties.Resources.PopupHeadingNoReflection));

            //none
            reflectiongallery.Items.Add(new ReflectionGalleryButton(this, ReflectionType.None));

            reflectiongallery.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonPopupHeading(Zaldaren.Resources.Properties.Resources.PopupHeadingReflectionVariations));

            // reflection variations
            reflectiongallery.Items.Add(new ReflectionGalleryButton(this, ReflectionType.Full));
            reflectiongallery.Items.Add(new ReflectionGalleryButton(this, ReflectionType.Half));
            reflectiongallery.Items.Add(new ReflectionGalleryButton(this, ReflectionType.Tight));
            reflectiongallery.Items.Add(new ReflectionGalleryButton(this, ReflectionType.Tight5));
            reflectiongallery.Items.Add(new ReflectionGalleryButton(this, ReflectionType.Half5));
            reflectiongallery.Items.Add(new ReflectionGalleryButton(this, ReflectionType.Full5));
            reflectiongallery.Items.Add(new ReflectionGalleryButton(this, ReflectionType.Tight10));
            reflectiongallery.Items.Add(new ReflectionGalleryButton(this, ReflectionType.Half10));
            reflectiongallery.Items.Add(new ReflectionGalleryButton(this, ReflectionType.Full10));
        }
    }

    /// <summary>
    /// Refills the reflection gallery and then marks the current value. Only the first button whose
    /// Type equals the context's ReflectionType gets Current; every other button is cleared, and
    /// headings are skipped by the as-cast.
    /// </summary>
    void reflection_BeforePopup(object sender, BeforePopupEventArgs e)
    {
        this.PopulateReflections();

        var type = this.formatterContext.ReflectionType;
        bool hasCurrent = false;
        foreach (var widget in reflectiongallery.Items)
        {
            ReflectionGalleryButton button = widget as ReflectionGalleryButton;
            if (button != null)
            {
                // The hasCurrent flag limits marking to one button. For example, if the context
                // reports Half5, only the Half5 button is Current; if no button matches, none is
                // marked.
                if ((hasCurrent == false) && (button.Type == type))
                {
                    button.Current = true;
                    hasCurrent = true;
                }
                else
                {
                    button.Current = false;
                }
            }
        }
    }


    /// <summary>
    /// Like PopulateReflections, this clears and rebuilds each time. It adds a None button and then
    /// 24 glow buttons, six accents at each of the 7, 11, 15 and 24 px sizes, grouped by size.
    /// </summary>
    public void PopulateGlows()
    {

        glowgallery.Items.Clear();

        using (new Zaldaren.Windows.Forms.WaitCursor())
        {
            glowgallery.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonPopupHeading(Zaldaren.Resources.Properties.Resources.PopupHeadingNoGlow));

            //none
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.None));

            glowgallery.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonPopupHeading(Zaldaren.Resources.Properties.Resources.PopupHeadingGlowVariations));

            // glow 
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent1_7px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent2_7px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent3_7px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent4_7px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent5_7px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent6_7px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent1_11px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent2_11px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent3_11px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent4_11px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent5_11px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent6_11px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent1_15px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent2_15px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent3_15px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent4_15px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent5_15px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent6_15px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent1_24px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent2_24px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent3_24px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent4_24px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent5_24px));
            glowgallery.Items.Add(new GlowGalleryButton(this, GlowType.Accent6_24px));
        }
    }

    void glow_BeforePopup(object sender, BeforePopupEventArgs e)
    {
        this.PopulateGlows();

        var glowType = this.formatterContext.GlowType;
        // Copies the gallery items into an array and iterates that snapshot instead of the live
        // collection.
        Zaldaren.Ribbon.Items.WidgetBase[] items = new Zaldaren.Ribbon.Items.WidgetBase[glowgallery.Items.Count];
        glowgallery.Items.CopyTo(items, 0);

        // Same first-match rule as the reflection handler: at most one glow button is marked
        // Current, and all others are cleared.
        bool hasCurrent = false;
        
        foreach (var widget in items)
        {
            GlowGalleryButton button = widget as GlowGalleryButton;
            if (button != null)
            {
                if ((hasCurrent == false) && (button.Type == glowType))
                {
                    button.Current = true;
                    hasCurrent = true;
                }
                else
                {
                    button.Current = false;
                }
            }
        }
    }


    void shadow_BeforePopup(object sender, BeforePopupEventArgs e)
    {
        // Shadow filling is left entirely to the nested popup; this handler does no marking of its
        // own.
        this.ShadowPopup.PopulatePopup();
    }


    /// <summary>
    /// Unlike reflections and glows, the soft-edge items are built only while the menu is empty, so
    /// they persist across opens. The menu holds None plus six widths from 1 to 67 px.
    /// </summary>
    public void PopulateSoftEdges()
    {
        if(this.softedgesmenu.Items.Count == 0)
        {
            using (new Zaldaren.Windows.Forms.WaitCursor())
            {
                this.softedgesmenu.Items.Add(new SoftEdgeMenuItem(this, SoftEdgeType.None));
                this.softedgesmenu.Items.Add(new SoftEdgeMenuItem(this, SoftEdgeType.Soft1Px));
                this.softedgesmenu.Items.Add(new SoftEdgeMenuItem(this, SoftEdgeType.Soft3Px));
                this.softedgesmenu.Items.Add(new SoftEdgeMenuItem(this, SoftEdgeType.Soft7Px));
                this.softedgesmenu.Items.Add(new SoftEdgeMenuItem(this, SoftEdgeType.Soft13Px));
                this.softedgesmenu.Items.Add(new SoftEdgeMenuItem(this, SoftEdgeType.Soft33Px));
                this.softedgesmenu.Items.Add(new SoftEdgeMenuItem(this, SoftEdgeType.Soft67Px));
            }
        }
    }

    /// <summary>
    /// Marks the current soft edge with Checked rather than Current, using the same rule: only the
    /// first item whose Type matches is checked and the rest are unchecked.
    /// </summary>
    void softEdge_BeforePopup(object sender, BeforePopupEventArgs e)
    {
        this.PopulateSoftEdges();

        var type = this.formatterContext.SoftEdgeType;
        bool hasCurrent = false;
        foreach (var widget in this.softedgesmenu.Items)
        {
            SoftEdgeMenuItem item = widget as SoftEdgeMenuItem;
            if (item != null)
            {
                if ((hasCurrent == false) && (item.Type == type))
                {
                    item.Checked = true;
                    hasCurrent = true;
                }
                else
                {
                    item.Checked = false;
                }
            }
        }
    }


    /// <summary>
    /// Forwards the nested popup's event args unchanged; OnShadowSelected raises them with a null
    /// sender.
    /// </summary>
    private void shadowpopup_ShadowSelected(object sender, ShadowEventArgs e)
    {
        this.OnShadowSelected(e);
    }

    /// <summary>
    /// Uses the context's appearance for the shape when a context exists; otherwise falls back to
    /// the shape's own Appearance.
    /// </summary>
    public IAppearance GetAppearance(IShape shape)
    {
        if (formatterContext != null)
        {
            return formatterContext.GetAppearance(shape);
        }
        else
        {
            return shape.Appearance;
        }
    }
}
