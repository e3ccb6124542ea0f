/*
 * Ribbon popup offering five preset character-spacing values, in points, plus an entry that opens
 * the font dialog. A preset click writes its constant to FormatterContext.CharacterSpacing. Before
 * each display, the presets are re-checked against the current spacing.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class CharacterSpacingRibbonPopup : RibbonPopup
{
    #region Fields

    /// <summary>
    /// These values are both written by the menu items and compared with == in OnBeforePopup, so a
    /// preset is checked only when the current spacing equals it exactly.
    /// </summary>
    private const float VeryTightPoints = -3f;
    private const float TightPoints = -1.5f;
    private const float NormalPoints = 0f;
    private const float LoosePoints = 3f;
    private const float VeryLoosePoints = 6f;

    private RibbonMenuItem veryTightMenuItem;
    private RibbonMenuItem tightMenuItem;
    private RibbonMenuItem normalMenuItem;
    private RibbonMenuItem looseMenuItem;
    private RibbonMenuItem veryLooseMenuItem;
    private RibbonMenuItem moreSpacingMenuItem;
    private RibbonMenu menu;

    #endregion

    #region UI

    private void InitializeComponent ()
    {
        this.menu = new RibbonMenu ();
        this.menu.Items.Add (this.veryTightMenuItem = new RibbonMenuItem (Resources.CharSpacingVeryTight));
        this.menu.Items.Add (this.tightMenuItem = new RibbonMenuItem (Resources.CharSpacingTight));
        this.menu.Items.Add (this.normalMenuItem = new RibbonMenuItem (Resources.CharSpacingNormal));
        this.menu.Items.Add (this.looseMenuItem = new RibbonMenuItem (Resources.CharSpacingLoose));
        this.menu.Items.Add (this.veryLooseMenuItem = new RibbonMenuItem (Resources.CharSpacingVeryLoose));
        this.menu.Items.Add (this.moreSpacingMenuItem = new RibbonMenuItem (Resources.CharSpacingMoreSpacing));
        this.veryTightMenuItem.Activate += (s, e) => this.ApplySpacingValue (VeryTightPoints);
        this.tightMenuItem.Activate += (s, e) => this.ApplySpacingValue (TightPoints);
        this.normalMenuItem.Activate += (s, e) => this.ApplySpacingValue (NormalPoints);
        this.looseMenuItem.Activate += (s, e) => this.ApplySpacingValue (LoosePoints);
        this.veryLooseMenuItem.Activate += (s, e) => this.ApplySpacingValue (VeryLoosePoints);
        // The main form is flagged as having a ribbon popup open while the font dialog call runs.
        // The finally clears the flag even if showing the dialog throws.
        this.moreSpacingMenuItem.Activate += delegate
        {
            try
            {
                MainFormBase.Current.SetRibbonPopUpOpen (true);
                FontDialog.Show (BaseCommand.SlideView.InplaceEditor);
            }
            finally
            {
                MainFormBase.Current.SetRibbonPopUpOpen (false);
            }
        };
        this.Items.Add (this.menu);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Calls ReFocusNotesPaneIfNeeded (only when a stage exists) before writing the new spacing
    /// value.
    /// </summary>
    private void ApplySpacingValue (float spacingValue)
    {
        Zaldaren.Design.Commands.BaseCommand.Stage?.ReFocusNotesPaneIfNeeded(null);
        FormatterContext.CharacterSpacing = spacingValue;
    }

    #endregion

    #region Object Overrides

    protected internal override void OnBeforePopup (BeforePopupEventArgs e)
    {
        // When the spacing is null, every comparison below is false and no preset is checked.
        float? spacing = FormatterContext.CharacterSpacing;
        this.veryTightMenuItem.Checked = spacing == VeryTightPoints;
        this.tightMenuItem.Checked = spacing == TightPoints;
        this.normalMenuItem.Checked = spacing == NormalPoints;
        this.looseMenuItem.Checked = spacing == LoosePoints;
        this.veryLooseMenuItem.Checked = spacing == VeryLoosePoints;
        // Check marks are set before the base call, so they are already current for the rest of
        // the popup sequence.
        base.OnBeforePopup (e);
    }

    #endregion

    #region Properties

    public RibbonMenu Menu => this.menu;

    #endregion

    #region Creation and Cleanup

    public CharacterSpacingRibbonPopup ()
    {
        this.InitializeComponent ();
    }

    protected override void Dispose (bool disposing)
    {
        // The menu is disposed only on an explicit dispose; it is nulled so a second call skips
        // it.
        base.Dispose (disposing);
        if (disposing && this.menu != null)
        {
            this.menu.Dispose ();
            this.menu = null;
        }
    }

    #endregion
}
