/*
 * Shows the triggers of the current slide, layer or shape as an owner-drawn Windows Forms list in
 * which each row is a group header, a shape header, a trigger sentence with clickable links, or an
 * "add trigger" placeholder. SetProvider decides whether to rebuild, and LoadProviderDetails fills
 * the rows grouped by slide, shape and player-frame triggers and then restores a selection. Row
 * heights come from measuring each row with DrawTrigger and no Graphics, both in OnMeasureItem and
 * in RecalculateItemSizes. Clicking a link clones it into activelink and shows one of five shared
 * editor controls over it; HideControls closes them all. Selecting a row also changes the shape
 * selection on the stage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.DataModel;
using Zaldaren.Enums;
using Zaldaren.Drawing;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Triggers.UI
{
    /// <summary>
    /// Row layout and painting are all done here. OnPaint draws every visible row itself, and
    /// heights are set per row, so the control is kept out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class TriggersListBox : ListBox
    {
        /// <summary>
        /// Index of the link clicked in OnMouseDown, or -1. LoadProviderDetails reads it before its
        /// own HideControls call resets it, so a rebuild started while a link is being opened can
        /// open the same link again afterwards.
        /// </summary>
        private int hyperlinktoeditindex = -1;
        private TriggerEdit edit;
        private TriggerComboBox combo;
        /// <summary>
        /// Index selected before the current change, used by OnSelectedIndexChanged to tell the
        /// direction of movement and to repaint the row that lost the selection.
        /// </summary>
        private int lastIndex = -1;
        private TriggerNumericEdit timeedit;
        private TriggerOnKeyPressTextBox onkeypressedit;
        private TriggerOpenButton openbutton;

        /// <summary>
        /// Shared text-measurement cache handed to every Trigger.DrawTrigger call, so measuring and
        /// painting the same rows reuse earlier text sizes.
        /// </summary>
        private MeasureTextCache triggerTextSizeCache = null;

        public TriggersListBox()
        {
            // The control paints itself in OnPaint and OnPaintBackground does nothing; double
            // buffering keeps the per-mouse-move invalidations from flickering.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // Variable owner draw makes the list ask OnMeasureItem for each row's height, which is
            // how trigger sentences of different lengths get rows of different heights.
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.SelectionMode = SelectionMode.One;
            this.BorderStyle = BorderStyle.None;
            this.Padding = new Padding(0, 1, 0, 0);

            triggerTextSizeCache = new MeasureTextCache();

            // The editors are created once and reused for every link; they take this list as their
            // owner and are only moved and shown when a link is edited.
            CreatEditControls();
        }

        /// <summary>
        /// Reflected form of the measure-item message that reaches the control itself; seeing it
        /// tells LoadProviderDetails that the list really measured its rows.
        /// </summary>
        private const uint WM_MEASUREITEM = 0x202C;

        private const int WM_VSCROLL = 0x0115;

        private const long SB_THUMBTRACK = 5;

        private const long SB_ENDSCROLL = 8;

        /// <summary>
        /// Reset to false at the start of each rebuild and set by WndProc. If it is still false
        /// after EndUpdate with items present, the handle is recreated so the rows get measured.
        /// </summary>
        private bool MeasureItemMessageReceived = false;

        protected override void WndProc(ref Message m)
        {
            // Only recorded here; the message still goes to the base class so OnMeasureItem runs
            // as usual.
            if (m.Msg == WM_MEASUREITEM)
            {
                MeasureItemMessageReceived = true;
            }

            base.WndProc(ref m);

            // When the vertical scroll bar is scrolled
            if (m.Msg == WM_VSCROLL)
            {
                // The low word of wParam holds the scroll code. Only live thumb dragging and the
                // end of a scroll cause a full repaint, because OnPaint draws rows at their new
                // positions.
                long wParam = m.WParam.ToInt64() & 0xFFFF;

                if (wParam == SB_THUMBTRACK || wParam == SB_ENDSCROLL)
                {
                    this.Invalidate();
                }
            }
        }

        private TriggerHyperlink activelink = null;

        /// <summary>
        /// combo is the only editor whose events are watched here: saving an item reports the
        /// trigger change, and moving the highlight in its list highlights the matching shape on
        /// the stage.
        /// </summary>
        private void CreatEditControls()
        {
            combo = new TriggerComboBox(this);
            combo.OnItemSaved += ComboOnItemSaved;
            combo.HighlightIndexChanged += HighlightIndexChanged;

            timeedit = new TriggerNumericEdit(this);
            onkeypressedit = new TriggerOnKeyPressTextBox(this);
            openbutton = new TriggerOpenButton(this);
            edit = new TriggerEdit(this);
        }

        /// <summary>
        /// Besides the editors this also frees the three lazily created fonts. Every field is set
        /// back to null, so a second call does nothing.
        /// </summary>
        private void DisposeEditControls()
        {
            if (combo != null)
            {
                combo.Dispose();
                combo = null;
            }

            if (timeedit != null)
            {
                timeedit.Dispose();
                timeedit = null;
            }

            if (onkeypressedit != null)
            {
                onkeypressedit.Dispose();
                onkeypressedit = null;
            }

            if (openbutton != null)
            {
                openbutton.Dispose();
                openbutton = null;
            }

            if (edit != null)
            {
                edit.Dispose();
                edit = null;
            }

            if (linkFont != null)
            {
                linkFont.Dispose();
                linkFont = null;
            }

            if (regularFont != null)
            {
                regularFont.Dispose();
                regularFont = null;
            }

            if (boldfont != null)
            {
                boldfont.Dispose();
                boldfont = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Items are disposed and cleared before the native handle is torn down. Editors and
            // fonts are released afterwards whether or not disposing is true; only the scroll-bar
            // wrapper waits for disposing.
            ClearItems();

            base.Dispose(disposing);

            DisposeEditControls();

            if (disposing)
            {
                if (scrollBars != null)
                {
                    scrollBars.Dispose();
                    scrollBars = null;
                }
            }
        }

        private IMetroColorTable ColorTable { get { return MetroTheme.ColorTable; } }

        /// <summary>
        /// Runs when the combo editor saves a value; the active link's trigger is reported to the
        /// open project so other views pick up the change. Nothing happens with no active link, no
        /// trigger or no open project.
        /// </summary>
        private void ComboOnItemSaved(object sender, EventArgs e)
        {
            if (activelink != null)
            {
                if (activelink.Trigger != null)
                {
                    if (ProjectFile.Current != null)
                    {
                        ProjectFile.Current.NotifyTriggerChanged(activelink.Trigger);
                    }
                }
            }
        }

        /// <summary>
        /// While the drop-down list is open, the highlighted entry is shown on the stage. When the
        /// list is closed or the index is out of range, null is passed, which clears the highlight.
        /// </summary>
        private void HighlightIndexChanged(object sender, HighlightIndexChangedArgs e)
        {
            if (e.Combo != null)
            {
                if (e.Combo.DroppedDown && e.Index >= 0 && e.Index < e.Combo.Items.Count)
                {
                    SelectTriggerComboItemOnStage((TriggerComboItem)e.Combo.Items[e.Index]);
                }
                else
                {
                    SelectTriggerComboItemOnStage(null);
                }
            }
        }

        /// <summary>
        /// Has an effect only while a slide is being edited and the current slide can highlight
        /// shapes. A combo entry whose value is not a shape also clears the highlight.
        /// </summary>
        private void SelectTriggerComboItemOnStage(IMetroComboBoxItem item)
        {
            if (!BaseCommand.EditingSlide)
            {
                return;
            }

            ITrigger trigger = ProjectProvider.CurrentSlideBase as ITrigger;
            if (trigger != null)
            {
                trigger.HighlightShape(item != null ? item.Value as IShape : null);
            }
        }

        /// <summary>
        /// A clone of the clicked link whose rectangle is in list-client coordinates rather than
        /// row coordinates; null when no link is being edited.
        /// </summary>
        public TriggerHyperlink ActiveLink
        {
            get { return activelink; }
        }

        /// <summary>
        /// Opens the editor for the link at a given position in the row, which LoadProviderDetails
        /// uses to reopen a link after a rebuild. An index past the end leaves activelink null, and
        /// EditActiveLink then does nothing. A row with no links only closes any open editors.
        /// </summary>
        public void Edit(TriggerControlItem item, int hyperlinkindex)
        {
            if (item == null)
            {
                return;
            }

            if (item.HyperLinks.Count > 0)
            {
                activelink = null;
                if (hyperlinkindex < item.HyperLinks.Count)
                {
                    TriggerHyperlink temp = item.HyperLinks[hyperlinkindex];
                    if (temp != null)
                    {
                        // The row's link is cloned so that moving it into list coordinates does
                        // not change the rectangle the row uses for hit testing. Example: a link
                        // at top 4 in a row that starts at y 120 is placed at y 124.
                        activelink = temp.Clone();
                        Rectangle itemrect = this.GetItemRectangle(item.Index);
                        activelink.Rectangle = new Rectangle(activelink.Rectangle.Left, activelink.Rectangle.Top + itemrect.Top, activelink.Rectangle.Width, activelink.Rectangle.Height);
                    }
                }
                EditActiveLink();
            }
            else
            {
                HideControls();
            }
        }

        /// <summary>
        /// Same as the index overload, but picks the first link whose row-relative rectangle
        /// contains pt; OnMouseDown passes pt already shifted by the row's top. If no link contains
        /// pt, no editor opens.
        /// </summary>
        public void Edit(TriggerControlItem item, Point pt)
        {
            if (item == null)
            {
                return;
            }

            if (item.HyperLinks.Count > 0)
            {
                activelink = null;
                foreach (TriggerHyperlink temp in item.HyperLinks)
                {
                    if (temp.Rectangle.Contains(pt))
                    {
                        activelink = temp.Clone();
                        Rectangle itemrect = this.GetItemRectangle(item.Index);
                        activelink.Rectangle = new Rectangle(activelink.Rectangle.Left, activelink.Rectangle.Top + itemrect.Top, activelink.Rectangle.Width, activelink.Rectangle.Height);
                        break;
                    }
                }

                EditActiveLink();
            }
            else
            {
                HideControls();
            }
        }

        /// <summary>
        /// Picks the editor by the link's control type. A null type still calls Edit(null), so the
        /// link can act without an editor, and any type not listed falls through to the combo,
        /// forced to a drop-down list. Every open editor is closed first, so at most one is shown.
        /// </summary>
        public void EditActiveLink()
        {
            if (activelink != null)
            {
                HideControls();

                if (activelink.TriggerControlType == typeof(TriggerNumericEdit))
                {
                    activelink.Edit(timeedit);
                }
                else if (activelink.TriggerControlType == typeof(TriggerEdit))
                {
                    activelink.Edit(edit);
                }
                else if (activelink.TriggerControlType == typeof(TriggerOnKeyPressTextBox))
                {
                    activelink.Edit(onkeypressedit);
                }
                else if (activelink.TriggerControlType == typeof(TriggerOpenButton))
                {
                    activelink.Edit(openbutton);
                }
                else if (activelink.TriggerControlType == null)
                {
                    activelink.Edit(null);
                }
                else
                {
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    activelink.Edit(combo);
                }
            }
        }

        /// <summary>
        /// True while any editor is visible. Mouse move and mouse leave then skip hover repaints,
        /// so hover colours do not change under an open editor.
        /// </summary>
        private bool InEditMode
        {
            get
            {
                if (edit != null && edit.Visible) return true;
                if (combo != null && combo.Visible) return true;
                if (timeedit != null && timeedit.Visible) return true;
                if (onkeypressedit != null && onkeypressedit.Visible) return true;
                if (openbutton != null && openbutton.Visible) return true;
                return false;
            }
        }

        /// <summary>
        /// The numeric editor is handled first: if it is visible but does not have focus, focus
        /// moves to the list and its value is pushed through UpdateValue before it is hidden.
        /// Resetting hyperlinktoeditindex also cancels any pending reopen of a link.
        /// </summary>
        public void HideControls()
        {
            if (combo != null) combo.Hide();
            if (timeedit != null)
            {
                if (timeedit.Visible)
                {
                    if (!timeedit.Focused)
                    {
                        this.Focus();
                        timeedit.UpdateValue();
                    }
                }
            }
            if (edit != null) edit.Hide();
            if (timeedit != null) timeedit.Hide();
            if (onkeypressedit != null) onkeypressedit.Hide();
            if (openbutton != null) openbutton.Hide();
            hyperlinktoeditindex = -1;
        }

        private Font linkFont = null;

        /// <summary>
        /// The three fonts are built on first use from the theme font names at fixed pixel sizes
        /// (12 underlined for links, 12 regular, 13 semibold for headers) and live until
        /// DisposeEditControls.
        /// </summary>
        private Font LinkFont
        {
            get
            {
                if (linkFont == null)
                {
                    linkFont = new DeviceIndependentFont(MetroTheme.Fontname, 12F, FontStyle.Underline, GraphicsUnit.Pixel, 1, null, true);
                }
                return linkFont;
            }
        }

        private Font regularFont = null;

        private Font RegularFont
        {
            get
            {
                if (regularFont == null)
                {
                    regularFont = new DeviceIndependentFont(MetroTheme.Fontname, 12F, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true);
                }
                return regularFont;
            }
        }

        private Font boldfont = null;

        private Font BoldFont
        {
            get
            {
                if (boldfont == null)
                {
                    boldfont = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, 13F, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true);
                }
                return boldfont;
            }
        }

        private ITriggerProvider provider = null;

        /// <summary>
        /// Set while LoadProviderDetails restores a selection, so OnSelectedIndexChanged does not
        /// change the shape selection on the stage during a rebuild.
        /// </summary>
        private bool selecting = false;

        /// <summary>
        /// Decides whether the list already shows value. When both arguments are the same non-null
        /// object, it counts trigger rows that belong to it or have no owner and returns false if
        /// that differs from its trigger count. Otherwise two nulls are equal, a single null is
        /// not, and two providers are equal only when they return the same slide.
        /// </summary>
        private bool ProvidersEqual(ITriggerProvider provider1, ITriggerProvider provider2)
        {
            if (provider1 == provider2 && provider1 != null && provider2 != null)
            {
                int count = 0;

                foreach (TriggerControlItem item in Items)
                {
                    if (item.TriggerControlItemType == TriggerControlItemType.IsTrigger)
                    {
                        if (item.Trigger != null)
                        {
                            // Rows whose trigger has no owner are counted as well. Example: a
                            // provider with 3 triggers whose list shows only 2 matching rows
                            // returns false here, which forces a rebuild.
                            if (item.Trigger.ITrigger == null || (item.Trigger.ITrigger != null && item.Trigger.ITrigger.Guid == provider1.Owner.Guid))
                            {
                                count = count + 1;
                            }
                        }
                    }
                }

                if (provider1.Triggers.Count != count)
                {
                    return false;
                }
            }

            if (provider1 == null || provider2 == null)
            {
                return provider1 == provider2;
            }

            var slide1 = provider1.GetSlideBase();
            var slide2 = provider2.GetSlideBase();

            if (slide1 == slide2)
            {
                return true;
            }

            // Both remaining cases return false: different slides, or only one side having a
            // slide.
            if ((slide1 != null && slide2 == null) || (slide1 == null))
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Entry point from the owning view. Calls made between BeginDelete and EndDelete are
        /// ignored, so the list does not reload while triggers are being removed.
        /// </summary>
        public void SetProvider(ITriggerProvider value, TriggerProviderChangeReason reason = TriggerProviderChangeReason.Selected)
        {
            if (deleting)
            {
                return;
            }

            // Turns the reason into Add when the providers differ and the reason does not need a
            // clear. ChangeReasonNeedsClear returns true for every reason, so the reason is kept
            // as given.
            if (!ChangeReasonNeedsClear(reason) && !ProvidersEqual(provider, value))
            {
                reason = TriggerProviderChangeReason.Add;
            }

            bool refresh;
            // Structural reasons always rebuild. Any other reason, such as Selected, rebuilds only
            // when ProvidersEqual sees a different slide or a different trigger count.
            switch (reason)
            {
                case TriggerProviderChangeReason.Remove:
                case TriggerProviderChangeReason.TriggerAdded:
                case TriggerProviderChangeReason.TriggerRevomed:
                case TriggerProviderChangeReason.MoveDown:
                case TriggerProviderChangeReason.MoveUp:
                case TriggerProviderChangeReason.Add:
                    {
                        refresh = true;
                        break;
                    }
                default:
                    {
                        refresh = !ProvidersEqual(provider, value);
                        break;
                    }
            }

            // Compared before the field is overwritten; when there is no rebuild this decides
            // between only moving the selection and only re-measuring rows.
            var same = provider == value;

            provider = value;

            if (refresh)
            {
                LoadProviderDetails(value, reason);
            }
            else
            {
                if (!same)
                {
                    // Without a rebuild, a different provider already has rows in the list, so its
                    // first row is selected; -1 clears the selection when it has none.
                    var itemindex = FindFirstItemForProvider(provider);
                    if (itemindex >= 0 && itemindex <= Items.Count - 1)
                    {
                        SelectedIndex = itemindex;
                    }
                    else
                    {
                        SelectedIndex = -1;
                    }
                }
                else
                {
                    // Same provider and no rebuild: the text of the rows may have changed, so only
                    // their heights are measured again.
                    RecalculateItemSizes();
                }
            }
        }

        public ITriggerProvider Provider { get { return provider; } }

        /// <summary>
        /// Items are disposed before they are removed, so each row's resources are released on
        /// every rebuild and on Dispose.
        /// </summary>
        private void ClearItems()
        {
            foreach (var disposable in this.Items.OfType<IDisposable>())
            {
                disposable.Dispose();
            }

            Items.Clear();
        }

        public void DeleteItem(TriggerControlItem item)
        {
            Items.Remove(item);
        }

        /// <summary>
        /// Adds one trigger row under group's group value. Triggers with no owner, internal
        /// triggers and disabled triggers get no row. A null trigger with version -1 becomes the
        /// "add trigger" placeholder row. The index returned by Items.Add is stored on the row
        /// because ItemAtPoint and GetItemRectangle calls depend on it.
        /// </summary>
        private void CreateTriggerItem(TriggerControlItem group, ITriggerProvider triggerProvider, ITriggerBase trigger, int version)
        {
            if (trigger != null)
                if (trigger.ITrigger == null)
                {
                    return;
                }

            TriggerControlItem item;

            if (trigger == null && version == -1)
            {
                item = new TriggerControlItem(group.Group, triggerProvider, null) { Version = version };
                item.Index = Items.Add(item);
            }
            else
            {
                if (trigger != null)
                {
                    if (trigger.TriggerType == TriggerType.Internal || !trigger.Data.Enabled)
                    {
                        return;
                    }
                }

                item = new TriggerControlItem(group.Group, triggerProvider, trigger) { Version = version };
                item.Index = Items.Add(item);
            }
        }

        /// <summary>
        /// Adds a header row with no provider and no trigger; callers pass the returned row so the
        /// rows that follow share its group.
        /// </summary>
        private TriggerControlItem CreateGroupOfType(TriggerControlGroup type, ITriggerCollection coll)
        {
            var item = new TriggerControlItem(type, null, null);
            item.Index = Items.Add(item);
            return item;
        }

        /// <summary>
        /// Adds a shape header row showing the shape's name and time-layer image. Its
        /// InvalidedNeeded event re-measures all rows and repaints, so changes to the shape's
        /// display reach the list.
        /// </summary>
        private void CreateShapeItem(TriggerControlItem group, IShape shape, int version)
        {
            var item = new TriggerControlItem(
                group.Group,
                shape as ITriggerProvider,
                null,
                shape.DisplayName) { Version = version, Image = shape.TimeLayerImage };

            item.InvalidedNeeded += item_InvalidedNeeded;
            item.Index = Items.Add(item);
        }

        private void item_InvalidedNeeded(object sender, EventArgs e)
        {
            RecalculateItemSizes();
            this.Invalidate();
        }

        /// <summary>
        /// Every case, the default included, returns true, so each rebuild clears and refills the
        /// whole list.
        /// </summary>
        private bool ChangeReasonNeedsClear(TriggerProviderChangeReason reason)
        {
            switch (reason)
            {
                case TriggerProviderChangeReason.Add:
                case TriggerProviderChangeReason.Remove:
                    {
                        return true;
                    }
                case TriggerProviderChangeReason.Selected:
                    {
                        return true;
                    }
                case TriggerProviderChangeReason.MoveUp:
                case TriggerProviderChangeReason.MoveDown:
                    {
                        return true;
                    }
                case TriggerProviderChangeReason.TriggerAdded:
                case TriggerProviderChangeReason.TriggerRevomed:
                    {
                        return true;
                    }

                default:
                    {
                        return true;
                    }
            }
        }

        private delegate void LoadProviderDetailsDelegate(ITriggerProvider provider, TriggerProviderChangeReason reason);

        /// <summary>
        /// Rebuilds all rows for provider. Calls from another thread are posted to the UI thread
        /// and return at once. The selected trigger and the pending link index are captured first,
        /// because ClearItems and HideControls lose them, and are restored after the rows are
        /// rebuilt.
        /// </summary>
        private void LoadProviderDetails(ITriggerProvider provider, TriggerProviderChangeReason reason)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new LoadProviderDetailsDelegate(LoadProviderDetails), provider, reason);
                return;
            }

            ITriggerBase sel = SelectedTrigger;
            ISlideBase slide = provider != null ? provider.GetSlideBase() : null;

            int currenthyperlink = hyperlinktoeditindex;

            HideControls();

            // BeginUpdate stops drawing while hundreds of rows may be added; EndUpdate in the
            // finally block runs even if building the rows throws.
            BeginUpdate();
            MeasureItemMessageReceived = false;
            try
            {
                if (provider == null || ChangeReasonNeedsClear(reason))
                {
                    ClearItems();
                }

                if (provider != null)
                {
                    if (ChangeReasonNeedsClear(reason))
                    {
                        // A provider that belongs to a slide is shown with its whole slide: slide
                        // or layer triggers, then shape triggers, then player-frame triggers. A
                        // provider with no slide or no shapes goes to the else branch below.
                        if (slide != null && slide.Shapes != null)
                        {
                            TriggerControlItem gslide = null;
                            // Group headers are created lazily, on the first trigger that reaches
                            // the loop, so an empty group gets no header. The group is OnLayer for
                            // a sub-slide and OnSlide otherwise.
                            if (GetVisibleTriggerCount(slide.Triggers) > 0)
                            {
                                foreach (var trigger in slide.Triggers)
                                {
                                    // Triggers tied to a player frame action and the placeholder
                                    // trigger with the fake Guid are left out here; the
                                    // frame-action ones are listed in the last group.
                                    if (trigger.Data.FrameActionGuid != Guid.Empty)
                                    {
                                        continue;
                                    }
                                    if (trigger.Guid == TriggerCollection.fakeTriggerGuid)
                                    {
                                        continue;
                                    }
                                    if (gslide == null)
                                    {
                                        gslide = CreateGroupOfType(slide is ISubSlide ? TriggerControlGroup.OnLayer : TriggerControlGroup.OnSlide, slide.Triggers);
                                    }
                                    CreateTriggerItem(gslide, slide as ITriggerProvider, trigger, trigger.Version);
                                }
                            }

                            TriggerControlItem gshape = null;
                            int count = 0;

                            // Shapes are copied and sorted by type name, then by display name, so
                            // for example all buttons come together in alphabetical order whatever
                            // their order on the slide.
                            var shapes = new List<IShape>(slide.Shapes);
                            shapes.Sort((shape1, shape2) =>
                            {
                                var result = TriggerWizard.CompareStrings(shape1.GetType().Name, shape2.GetType().Name);
                                if (result == 0)
                                {
                                    result = TriggerWizard.CompareStrings(shape1.DisplayName, shape2.DisplayName);
                                }
                                return result;
                            });

                            foreach (IShape shape in shapes)
                            {
                                // A shape with at least one visible trigger gets a header and its
                                // trigger rows. Hidden triggers are still skipped one by one in
                                // CreateTriggerItem, so a shape with one visible and two internal
                                // triggers shows a header and one row.
                                if (GetVisibleTriggerCount(shape.Triggers) > 0)
                                {
                                    if (shape.Triggers.Count > 0)
                                    {
                                        if (gshape == null)
                                        {
                                            gshape = CreateGroupOfType(TriggerControlGroup.OnShape, shape.Triggers);
                                        }
                                    }
                                    foreach (var trigger in shape.Triggers)
                                    {
                                        // count makes the header appear once, just before the
                                        // shape's first trigger, and is reset after each shape.
                                        if (count == 0)
                                        {
                                            CreateShapeItem(gshape, shape, shape.Triggers.Version);
                                            ++count;
                                        }
                                        CreateTriggerItem(gshape, shape as ITriggerProvider, trigger, trigger.Version);
                                    }
                                    count = 0;
                                }
                                else if (shape is IButtonShape)
                                {
                                    // A button without visible triggers still gets a header plus
                                    // an "add trigger" placeholder row, so triggers can be added
                                    // to it from the list.
                                    if (gshape == null)
                                    {
                                        gshape = CreateGroupOfType(TriggerControlGroup.OnShape, shape.Triggers);
                                    }
                                    CreateShapeItem(gshape, shape, shape.Triggers.Version);
                                    CreateTriggerItem(gshape, shape as ITriggerProvider, null, -1);
                                }
                                // Marker shapes also list the triggers of their description box
                                // and, when present, their title box, each under its own header,
                                // after any rows of the marker itself.
                                if (shape is IMarkerShape)
                                {
                                    var markershape = shape as IMarkerShape;
                                    if (markershape.DescriptionBox.Triggers.Count > 0)
                                    {
                                        if (gshape == null)
                                        {
                                            gshape = CreateGroupOfType(TriggerControlGroup.OnShape, markershape.DescriptionBox.Triggers);
                                        }
                                        foreach (var trigger in markershape.DescriptionBox.Triggers)
                                        {
                                            if (count == 0)
                                            {
                                                CreateShapeItem(gshape, markershape.DescriptionBox, markershape.DescriptionBox.Version);
                                                ++count;
                                            }
                                            CreateTriggerItem(gshape, markershape.DescriptionBox as ITriggerProvider, trigger, trigger.Version);
                                        }
                                        count = 0;
                                    }

                                    if (markershape.TitleBox != null)
                                    {
                                        if (markershape.TitleBox.Triggers.Count > 0)
                                        {
                                            if (gshape == null)
                                            {
                                                gshape = CreateGroupOfType(TriggerControlGroup.OnShape, markershape.TitleBox.Triggers);
                                            }
                                            foreach (var trigger in markershape.TitleBox.Triggers)
                                            {
                                                if (count == 0)
                                                {
                                                    CreateShapeItem(gshape, markershape.TitleBox, markershape.TitleBox.Version);
                                                    ++count;
                                                }
                                                CreateTriggerItem(gshape, markershape.TitleBox as ITriggerProvider, trigger, trigger.Version);
                                            }
                                            count = 0;
                                        }
                                    }
                                }
                            }

                            // gslide is reused for the player-frame group, which collects only the
                            // slide triggers tied to a frame action.
                            gslide = null;
                            foreach (var trigger in slide.Triggers)
                            {
                                if (trigger.Data.FrameActionGuid != Guid.Empty)
                                {
                                    if (gslide == null)
                                    {
                                        gslide = CreateGroupOfType(TriggerControlGroup.OnPlayerFrame, slide.Triggers);
                                    }
                                    CreateTriggerItem(gslide, slide as ITriggerProvider, trigger, trigger.Version);
                                }
                            }
                        }
                        else
                        {
                            // Uses the field rather than the parameter; SetProvider assigns the
                            // field before calling here, so on a direct call from SetProvider both
                            // are the same provider.
                            var triggers = this.provider.Triggers;

                            TriggerControlItem gslide = null;
                            if (GetVisibleTriggerCount(triggers) > 0)
                            {
                                foreach (var trigger in triggers)
                                {
                                    if (gslide == null)
                                    {
                                        gslide = CreateGroupOfType(TriggerControlGroup.OnPlayerFrame, triggers);
                                    }
                                    CreateTriggerItem(gslide, this.provider, trigger, trigger.Version);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                EndUpdate();
                if (Items.Count > 0 && !MeasureItemMessageReceived)
                {
                    // Happens when the width of items is > than total available width of slide.
                    // This code simply recreates the list box to get around an oversight in the listbox drawing logic.
                    this.RecreateHandle();
                }
            }

            // Selecting from here must not select shapes on the stage, so the flag is set and
            // reset in finally even if setting the selection throws.
            selecting = true;
            try
            {
                // The earlier selected trigger is selected again only if it belongs to this
                // provider; the setter finds it by Guid among the new rows.
                if (sel != null && sel.ITrigger != null && sel.ITrigger == provider)
                {
                    SelectedTrigger = sel;
                }
                else if (provider != null && provider.Triggers != null && provider.Triggers.Count > 0)
                {
                    int selidx = -1;

                    if (selidx == -1 || selidx > provider.Triggers.Count - 1)
                    {
                        // Otherwise the navigation trigger is chosen, or the next one when it is
                        // first and others exist. Example: 3 triggers with the navigation trigger
                        // at 0 select index 1; no navigation trigger gives -1 and then 0.
                        selidx = provider.Triggers.IndexOf(TriggerCollection.NavigationTriggerGuid);

                        if (selidx == 0 && provider.Triggers.Count > 1)
                        {
                            selidx = 1;
                        }
                    }

                    if (selidx == -1)
                    {
                        selidx = 0;
                    }
                    SelectedTrigger = provider.Triggers[selidx];
                }
                else if (provider != null && provider.Triggers != null && provider.Triggers.Count == 0)
                {
                    // A button with no triggers has only a header and a placeholder;
                    // FindFirstItemForProvider returns the row after the header, which is the
                    // placeholder.
                    if (provider is IButtonShape)
                    {
                        SelectedIndex = FindFirstItemForProvider(provider);
                    }
                }
            }
            finally
            {
                selecting = false;
            }

            // Reopens the link the user clicked, in the newly built selected row. Edit ignores a
            // null row, and the pending index is cleared either way.
            if (currenthyperlink != -1)
            {
                if (SelectedItem != null)
                {
                    Edit(SelectedItem, currenthyperlink);
                }
                hyperlinktoeditindex = -1;
            }
        }

        /// <summary>
        /// Returns the first row for provider, or the row after it when that first row is a header,
        /// so a shape header at index 5 gives 6. Returns -1 when the provider has no rows.
        /// </summary>
        private int FindFirstItemForProvider(ITriggerProvider provider)
        {
            foreach (TriggerControlItem item in Items)
            {
                if (item.Provider == provider)
                {
                    return item.TriggerControlItemType == TriggerControlItemType.IsTrigger ? item.Index : item.Index + 1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Counts triggers that will get a row, leaving out internal, placeholder-Guid and disabled
        /// ones; an empty collection gives 0. LoadProviderDetails uses it only to decide whether a
        /// group is needed.
        /// </summary>
        private int GetVisibleTriggerCount(ITriggerCollection triggers)
        {
            int result = 0;

            if (triggers != null && triggers.Count == 0)
            {
                return result;
            }

            foreach (var trigger in triggers)
            {
                if (trigger.TriggerType == TriggerType.Internal
                    || trigger.TriggerType == TriggerType.Internal
                    || trigger.Guid == TriggerCollection.fakeTriggerGuid
                    || !trigger.Data.Enabled)
                {
                    continue;
                }

                result = result + 1;
            }

            return result;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Row heights are measured against the client rectangle, so a width change re-measures
            // them all.
            RecalculateItemSizes();
        }

        /// <summary>
        /// Measures every row again without drawing and sends each changed height to the native
        /// list. Open editors are hidden first because their position came from the old row
        /// rectangles.
        /// </summary>
        private void RecalculateItemSizes()
        {
            HideControls();

            bool refresh = false;
            foreach (TriggerControlItem item in Items)
            {
                // A null Graphics makes DrawTrigger only measure and return the height.
                int itemheight = DrawTrigger(item, null, this.ClientRectangle, false);
                if (item.ItemHeight != itemheight)
                {
                    item.ItemHeight = itemheight;
                    user32.SendMessage(this.Handle, Messages.LB_SETITEMHEIGHT, (IntPtr)item.Index, (IntPtr)item.ItemHeight);
                    refresh = true;
                }

            }

            if (refresh)
            {
                // When any height changed, the last row is removed and added again. It returns to
                // the same position, so its stored Index stays right, and the change to the items
                // makes the list lay its rows out again with the new heights.
                TriggerControlItem last = Items.Cast<TriggerControlItem>().Last();
                Items.Remove(last);
                Items.Add(last);
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);

            TriggerControlItem item = ItemAtIndex(e.Index);
            if (item != null)
            {
                // Heights above 255 are clamped, the largest item height a native list box
                // accepts, and the clamped value is stored on the row.
                e.ItemHeight = Math.Min(255, DrawTrigger(item, null, this.ClientRectangle, false));
                item.ItemHeight = e.ItemHeight;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Rows with no visible area are skipped.
            if (e.Bounds.Width <= 0 || e.Bounds.Height <= 0) return;

            TriggerControlItem item = ItemAtIndex(e.Index);
            if (item != null)
            {
                DoDrawItem(item, e, e.Graphics);
            }
        }

        private TriggerControlItem ItemAtIndex(int idx)
        {
            TriggerControlItem item = null;
            if (idx >= 0 && idx < Items.Count)
            {
                item = (TriggerControlItem)Items[idx];
            }
            return item;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (InEditMode)
            {
                return;
            }

            // Works only while no editor is open. Over a trigger row the point is turned into row
            // coordinates, which is what InHyperLink expects, and the cursor becomes a hand over a
            // link. The whole list is repainted so the hover background follows the mouse.
            TriggerControlItem item = ItemAtPoint(e.X, e.Y);
            if (item != null)
            {
                if (item.TriggerControlItemType == TriggerControlItemType.IsTrigger)
                {
                    Point pt = new Point(e.X, e.Y);
                    Rectangle rectangle = GetItemRectangle(item.Index);
                    pt.Y = pt.Y - rectangle.Top;
                    Cursor = (item.InHyperLink(pt)) ? Cursors.Hand : Cursors.Default;
                }
            }
            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Any open editor is closed and the list repainted before the click is handled, so a
            // click anywhere ends editing.
            HideControls();
            Invalidate();

            TriggerControlItem item = ItemAtPoint(e.X, e.Y);
            if (item != null)
            {
                if (item.TriggerControlItemType == TriggerControlItemType.IsTrigger)
                {
                    Point pt = new Point(e.X, e.Y);
                    Rectangle rectangle = GetItemRectangle(item.Index);
                    pt.Y = pt.Y - rectangle.Top;
                    if (item.InHyperLink(pt))
                    {
                        // Clicking a link first makes its owner the selected object on the stage:
                        // a shape is selected alone, or for a slide all selected shapes are
                        // cleared. Only a left click then opens the editor; other buttons only
                        // change the stage selection.
                        hyperlinktoeditindex = item.HyperLinkToEditIndex(pt);
                        IShape shape = item.Provider as IShape;
                        if (shape != null)
                        {
                            if (!shape.Selected)
                            {
                                shape.SelectOnly(ShapeSelectionReason.Trigger);
                            }
                        }
                        if (item.Provider is ISlideBase)
                        {
                            ISlideBase theslide = (ISlideBase)item.Provider;
                            if (theslide.SelectedShapes.Count > 0)
                            {
                                theslide.Shapes.Layers.ClearSelection(ShapeSelectionReason.Trigger);
                            }
                        }
                        if (e.Button == MouseButtons.Left)
                        {
                            Edit(item, pt);
                        }
                    }
                    else
                    {
                        // A click on a trigger row outside its links only selects the row; clicks
                        // on header rows do nothing more.
                        this.SelectedIndex = item.Index;
                    }
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (InEditMode) return;

            this.Invalidate();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            // Both branches end in EditItem, which raises OnEditSelected whichever row it gets.
            if (this.SelectedIndex != -1)
            {
                TriggerControlItem item = ItemAtIndex(this.SelectedIndex);
                if (item != null)
                {
                    EditItem(item);
                }
            }
            else
            {
                EditItem(ItemAtPoint(this.PointToClient(Control.MousePosition)));
            }
        }

        public event EventHandler OnDeleteSelected;

        public event EventHandler OnCopySelected;

        public event EventHandler OnPasteSelected;


        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // The keys act only when a trigger row is selected and only when someone handles the
            // matching event; Delete needs no modifier, while C and V need Control alone.
            if (this.SelectedTrigger == null) return;

            if (e.KeyCode == Keys.Delete && this.OnDeleteSelected != null)
            {
                this.OnDeleteSelected(this, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.C && e.Modifiers == Keys.Control && this.OnCopySelected != null)
            {
                this.OnCopySelected(this, EventArgs.Empty);
            }
            else if (e.KeyCode == Keys.V && e.Modifiers == Keys.Control && this.OnPasteSelected != null)
            {
                this.OnPasteSelected(this, EventArgs.Empty);
            }
        }

        public event EventHandler OnEditSelected;

        /// <summary>
        /// Raises OnEditSelected with layout suspended. Rows are re-measured in the finally block
        /// even when the handler throws, because the edit may change the trigger text.
        /// </summary>
        private void EditItem(TriggerControlItem item)
        {
            if (this.OnEditSelected != null)
            {
                SuspendLayout();

                try
                {
                    this.OnEditSelected(this, EventArgs.Empty);
                }
                finally
                {
                    RecalculateItemSizes();
                    ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Returns null for no selection or an index past the end, and also if the base lookup
        /// throws IndexOutOfRangeException, so callers can always test for null.
        /// </summary>
        public TriggerControlItem SelectedItem
        {
            get
            {
                if (this.SelectedIndex < 0 || this.SelectedIndex > Items.Count - 1) return null;

                try
                {
                    return base.SelectedItem as TriggerControlItem;
                }
                catch (IndexOutOfRangeException)
                {
                }
                return null;
            }
        }

        /// <summary>
        /// Only trigger rows return a trigger; headers and the placeholder return null. The setter
        /// searches rows in order for a trigger with the same Guid and leaves the selection
        /// unchanged when none matches or value is null.
        /// </summary>
        public ITriggerBase SelectedTrigger
        {
            get
            {
                if (this.SelectedIndex < 0 || this.SelectedIndex > Items.Count) return null;

                TriggerControlItem item = ItemAtIndex(this.SelectedIndex);
                if (item != null)
                {
                    if (item.TriggerControlItemType == TriggerControlItemType.IsTrigger)
                    {
                        return item.Trigger;
                    }
                }
                return null;
            }
            set
            {
                int idx = 0;
                foreach (TriggerControlItem item in Items)
                {
                    if (item.TriggerControlItemType == TriggerControlItemType.IsTrigger)
                    {
                        if (item.Trigger != null && value != null && item.Trigger.Guid == value.Guid)
                        {
                            this.SelectedIndex = idx;
                            break;
                        }
                    }
                    idx = idx + 1;
                }
            }
        }

        /// <summary>
        /// Keeps the selection off header rows. When the previous index was 0, -1 or out of range,
        /// the new index is only recorded and the event raised. Otherwise the old row is repainted,
        /// and landing on a header moves on by one in the direction of travel. Each such move sets
        /// SelectedIndex again and runs this method again for the new row.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (lastIndex <= 0 || lastIndex >= Items.Count)
            {
                lastIndex = this.SelectedIndex;
                base.OnSelectedIndexChanged(e);
                return;
            }

            if (lastIndex >= 0)
            {
                this.Invalidate(this.GetItemRectangle(lastIndex));
            }

            bool forward = lastIndex > this.SelectedIndex;
            lastIndex = this.SelectedIndex;

            TriggerControlItem item = ItemAtIndex(this.SelectedIndex);
            if (item != null)
            {
                if (item.TriggerControlItemType != TriggerControlItemType.IsTrigger)
                {
                    if (forward) // moving up the list
                    {
                        // Example: moving up from 3 onto a header at 2 selects 1. A header at 1
                        // has no trigger row above it, so the selection moves down to 2.
                        if (this.SelectedIndex - 1 > 0) // first selectable item
                        {
                            this.SelectedIndex -= 1;
                        }
                        else
                        {
                            this.SelectedIndex += 1;
                        }

                    }
                    else // moving down the list
                    {
                        // Moving down onto a header selects the row after it; a header on the last
                        // row stays selected.
                        if (this.SelectedIndex + 1 <= Items.Count - 1) // last selectable item.
                        {
                            this.SelectedIndex += 1;
                        }
                    }
                }

                // Outside a rebuild, selecting a row also changes the stage selection. An
                // unselected shape is selected alone and provider is set directly, not through
                // SetProvider, so the list is not rebuilt; the event is raised and the method
                // returns.
                if (!selecting)
                {
                    IShape shape = item.Provider as IShape;
                    if (shape != null)
                    {
                        if (!shape.Selected)
                        {
                            shape.SelectOnly(ShapeSelectionReason.Trigger);
                            provider = shape as ITriggerProvider;
                            base.OnSelectedIndexChanged(e);
                            return;
                        }
                    }

                    if (item.Provider is ISlideBase)
                    {
                        ISlideBase theslide = (ISlideBase)item.Provider;
                        if (theslide != null && theslide.SelectedShapes != null)
                        {
                            // Always takes the first entry; the loop relies on each Deselect
                            // removing the shape from SelectedShapes.
                            while (theslide.SelectedShapes.Count > 0)
                            {
                                theslide.SelectedShapes[0].Deselect(ShapeSelectionReason.Trigger);
                            }
                        }
                    }
                }

                base.OnSelectedIndexChanged(e);
            }
            this.Invalidate();
        }

        private TriggerControlItem ItemAtPoint(int x, int y)
        {
            return ItemAtPoint(new Point(x, y));
        }

        /// <summary>
        /// Returns a row only when its stored Index matches its position, so a row whose Index is
        /// out of date is treated as no row.
        /// </summary>
        private TriggerControlItem ItemAtPoint(Point pt)
        {
            var idx = IndexFromPoint(pt);
            if (idx >= 0 && idx < Items.Count)
            {
                TriggerControlItem item = (TriggerControlItem)Items[idx];
                if (item.Index == idx) return item;
            }
            return null;
        }

        /// <summary>
        /// A row is hot when the mouse, in client coordinates, is inside its rectangle; this is
        /// read at paint time, not from mouse events.
        /// </summary>
        private bool IsHot(int idx)
        {
            Rectangle rectangle = GetItemRectangle(idx);
            return rectangle.Contains(this.PointToClient(Control.MousePosition));
        }

        /// <summary>
        /// The background is drawn 2 pixels narrower than the row, then the row type chooses the
        /// drawing: trigger sentence, shape header or group header. Any other type throws.
        /// </summary>
        private void DoDrawItem(TriggerControlItem item, DrawItemEventArgs e, Graphics graphics)
        {
            DrawItemBackGround(
                graphics,
                new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 2, e.Bounds.Height),
                e, item);

            if (item == null)
            {
                return;
            }

            bool selected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);

            switch (item.TriggerControlItemType)
            {
                case TriggerControlItemType.IsTrigger:
                    DrawTrigger(item, graphics, e.Bounds, selected);
                    break;
                case TriggerControlItemType.IsShapeHeader:
                    DrawShapeHeader(item, graphics, e.Bounds);
                    break;
                case TriggerControlItemType.IsGroupHeader:
                    DrawGroupHeader(item, graphics, e.Bounds);
                    break;
                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }

        /// <summary>
        /// Only trigger rows change colour: selected first, then hover, then white. Headers keep
        /// the theme window colour.
        /// </summary>
        private void DrawItemBackGround(Graphics graphics, Rectangle bounds, DrawItemEventArgs e, TriggerControlItem item)
        {
            Color color = MetroTheme.ColorTable.WindowColor;

            if (item != null)
            {
                if (item.TriggerControlItemType == TriggerControlItemType.IsTrigger)
                {
                    bool selected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
                    bool hot = this.IsHot(e.Index);
                    color = (selected) ? MetroTheme.ColorTable.TriggerSelectedColor : (hot) ? MetroTheme.ColorTable.TriggerHoverColor : Color.White;
                }
            }

            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, bounds);
            }
        }

        private void DrawGroupHeader(TriggerControlItem item, Graphics graphics, Rectangle bounds)
        {
            // Group headers use shape-header drawing moved one pixel left; a group header has no
            // image, so its text starts at bounds.Left + 15.
            bounds.Offset(-1, 0);
            DrawShapeHeader(item, graphics, bounds);
        }

        private void DrawShapeHeader(TriggerControlItem item, Graphics graphics, Rectangle bounds)
        {
            if (item.Image != null)
            {
                // The image sits 18 pixels in and is centred vertically, plus 1. Example: a
                // 16-pixel image in a 28-pixel row at y 100 is drawn at y 107.
                Rectangle imagebounds = new Rectangle(
                  bounds.Left + 18,
                  bounds.Top + (bounds.Height - item.Image.Height) / 2 + 1,
                  item.Image.Width,
                  item.Image.Height);

                graphics.DrawImage(item.Image, imagebounds,
                  new Rectangle(0, 0, item.Image.Width, item.Image.Height),
                  GraphicsUnit.Pixel);
            }

            TextFormatFlags format = MetroRenderer.CreateTextFormatFlags(this, ContentAlignment.MiddleLeft, new MetroRendererTextOptions()
            {
                ShowEllipsis = true,
                UseMnemonic = false,
                ShowKeyboardCues = false
            });

            // Text starts at 39 with an image or at 16 without, and its width leaves room on the
            // right. Example: bounds (0, 100, 300, 28) with an image give a text rectangle of (39,
            // 101, 254, 28).
            Rectangle rect = new Rectangle(item.Image != null ? bounds.Left + 20 + 19 : bounds.Left + 16, bounds.Top + 1, bounds.Width - bounds.Left - 16 - 30, bounds.Height);
            MetroRenderer.DrawText(graphics, item.Name, this.BoldFont, rect, ColorTable.WindowTextColor, format);
        }

        /// <summary>
        /// The scroll-bar wrapper is bound to the native handle, so it is replaced each time a
        /// handle is created, including after the RecreateHandle in LoadProviderDetails.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            scrollBars?.Dispose();
            scrollBars = new MetroScrollBarWrapper(this.Handle);
        }

        private MetroScrollBarWrapper scrollBars = null;
        /// <summary>
        /// Left empty because OnPaint paints the whole background itself, which avoids a second
        /// background pass and flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// Paints the app background, then calls OnDrawItem for each row whose rectangle meets the
        /// client area, passing Selected or Default according to the selection mode. Off-screen
        /// rows are skipped.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Painter.PaintAppBackground(e.Graphics, FindForm(), this, default(Rectangle));
            if (Items.Count > 0)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    var rectangle = GetItemRectangle(i);
                    if (rectangle.IntersectsWith(ClientRectangle))
                    {
                        if ((SelectionMode == SelectionMode.One && this.SelectedIndex == i)
                          || (SelectionMode == SelectionMode.MultiSimple && SelectedIndices.Contains(i))
                          || (SelectionMode == SelectionMode.MultiExtended && SelectedIndices.Contains(i))
                          )
                        {
                            OnDrawItem(new DrawItemEventArgs(e.Graphics, this.Font, rectangle, i, DrawItemState.Selected, this.ForeColor, this.BackColor));
                        }
                        else
                        {
                            OnDrawItem(new DrawItemEventArgs(e.Graphics, this.Font, rectangle, i, DrawItemState.Default, this.ForeColor, this.BackColor));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With a Graphics it draws the row; with null it only measures. Either way it returns the
        /// row height. Example: a client rectangle (0, 0, 300, 40) is passed on as (14, 3, 286,
        /// 40).
        /// </summary>
        public int DrawTrigger(TriggerControlItem item, Graphics g, Rectangle textrect, bool isselected)
        {
            return DrawTrigger(item, g, OffSetTextBounds(textrect), isselected, null);
        }

        private Rectangle OffSetTextBounds(Rectangle value)
        {
            Rectangle result = value;
            result.Offset(14, 3);
            result.Width -= 14;
            return result;
        }

        private Rectangle OffSetBounds(Rectangle value)
        {
            Rectangle result = value;
            result.Offset(11, 0);
            result.Width -= 22;
            return result;
        }

        /// <summary>
        /// A row with a trigger is drawn and measured by Trigger.DrawTrigger, which also gets link
        /// and text colours that depend on selection, the two fonts and the shared measurement
        /// cache. A row with no trigger gets the "add trigger" link.
        /// </summary>
        private int DrawTrigger(TriggerControlItem item, Graphics g, Rectangle textrect, bool isselected, StringBuilder text)
        {
            ITriggerBase trigger = item != null ? item.Trigger : null;
            if (trigger != null)
            {
                return ((Trigger)trigger).DrawTrigger(
                  item,
                  g,
                  textrect,
                  isselected,
                  text,
                  isselected ? ColorTable.TriggerLinkSelectedColor : ColorTable.TriggerLinkColor,
                  isselected ? ColorTable.WindowColor : ColorTable.WindowTextColor,
                  this.RegularFont,
                  this.LinkFont, triggerTextSizeCache);
            }
            else
            {
                DrawAddTrigger(item, g, textrect, isselected);
                // Rows without a trigger measure 28 pixels, except a group header of the OnShape
                // group, which gets 0.
                if (item == null || item.TriggerControlItemType != TriggerControlItemType.IsGroupHeader || item.Group != TriggerControlGroup.OnShape)
                {
                    return 28;
                }
            }

            return 0;
        }

        private void DrawAddTrigger(TriggerControlItem item, Graphics g, Rectangle textrect, bool isselected)
        {
            // The row's links are cleared on every call, measuring ones included, and are only
            // added back when a Graphics is given, so the placeholder's link exists only after the
            // row has been painted.
            TriggerHyperLinkCollection hyperlinks = item != null ? item.HyperLinks : null;
            if (hyperlinks != null)
            {
                hyperlinks.Clear();
            }

            if (g == null)
            {
                return;
            }

            string text = Properties.Resources.AddTrigger;

            gdi32.DrawText(g, text, LinkFont, textrect, isselected ? ColorTable.WindowColor : ColorTable.TriggerLinkColor, TextFormatFlags.VerticalCenter);

            if (hyperlinks != null)
            {
                Size size = TextRenderer.MeasureText(text, LinkFont);
                // The link rectangle uses y 0 and the row's text height, in row coordinates like
                // the trigger links, matching the row-relative points built in the mouse handlers;
                // its width is the measured width of the text.
                hyperlinks.Add(
                  new NewTriggerHyperLink(
                    null,
                    new Rectangle(textrect.X, 0, size.Width, textrect.Height),
                    item.Name,
                    item.Provider));
            }
        }

        /// <summary>
        /// Measures a row as OnMeasureItem does, against the current client rectangle, without the
        /// 255 limit.
        /// </summary>
        public int GetTriggerHeight(TriggerControlItem item)
        {
            return DrawTrigger(item, null, this.ClientRectangle, false);
        }

        private bool deleting = false;

        /// <summary>
        /// BeginDelete and EndDelete must be called as a pair: until EndDelete runs, every
        /// SetProvider call is ignored.
        /// </summary>
        internal void BeginDelete()
        {
            deleting = true;
        }

        internal void EndDelete()
        {
            deleting = false;
        }
    }
}
