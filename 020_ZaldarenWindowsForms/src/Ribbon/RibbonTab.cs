/*
 * A ribbon tab page that takes its text, enabled state, availability and quick access key from an
 * optional ICommand. It hosts a chunk strip, a right-justified preview chunk and a row of command
 * buttons pinned to its right edge. BeginUpdate and EndUpdate bracket batch changes: while the
 * flag is set, layout is skipped and every RibbonChunk defers as well. Tabs sort by Index, which a
 * secondary editing context command can override. A right-click on an item whose parent offers a
 * context popup opens that popup, and the wait cursor follows the application-wide setting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public class RibbonTab : Zaldaren.Ribbon.Controls.RibbonTab, ICommandControl, IComparable<RibbonTab>
    {
        const int RightButtonRightMargin = 14;
        const int RightButtonSpace = 5;

        ICommand _command;
        [Browsable(false)]
        public ICommand Command
        {
            get
            {
                return _command;
            }
            set
            {
                if (_command != value)
                {
                    if (_command != null)
                    {
                        _command.Updated -= command_Updated;
                    }

                    _command = value;

                    if (_command != null)
                    {
                        _command.Updated += command_Updated;

                        command_Updated(_command, new CommandEventArgs(_command));
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every Updated event of the command and once when the command is assigned.
        /// </summary>
        void Update(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            Text = command.Text;
            Enabled = command.Enabled;
            // The command's visibility is applied to Available, not Visible.
            Available = command.Visible;

            var widget = GetTabWidget();

            if (widget is not null)
            {
                string keyString = command.QuickAccessKey;
                if (!string.IsNullOrEmpty(keyString))
                {
                    widget.QuickAccessKey = keyString;
                }

                // A left margin given at construction is applied again on each update, and the
                // widget's other edges are kept.
                if (leftMargin.HasValue)
                {
                    widget.Margin = new WidgetEdges(leftMargin.Value, widget.Margin.Top, widget.Margin.Right, widget.Margin.Bottom);
                }
            }
        }

        private void command_Updated(object sender, CommandEventArgs e)
        {
            Update(e.Command);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            Command = null;
        }
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Text is trimmed and given one trailing space, so "  Home " is stored as "Home ".
                // Passing the getter's result back in leaves it unchanged. The value must not be
                // null, since Trim is called on it.
                value = value.Trim();
                value += ' ';
                base.Text = value;
            }
        }

        public override Cursor Cursor
        {
            get
            {
                if (UseWaitCursor)
                {
                    return Cursors.WaitCursor;
                }

                return base.Cursor;
            }

            set
            {
                base.Cursor = value;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // When the application-wide wait cursor is on, this message is answered with the wait
            // cursor and not passed to the base. Before that, a control-level UseWaitCursor still
            // set after the application's was turned off is cleared.
            if (m.Msg == 32)
            {
                if (UseWaitCursor && !Application.UseWaitCursor)
                {
                    UseWaitCursor = false;
                }
                if (Application.UseWaitCursor)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    return;
                }
            }
            base.WndProc(ref m);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var item = GetItemAt(new Point(e.X, e.Y));

                // Only an item hosted in a RibbonTab whose parent provides a context popup
                // qualifies. Otherwise, or when the popup is null, the base handles the release.
                if (item is not null && item.ParentItem is IRibbonContextPopupProvider p && item.HostControl is RibbonTab)
                {
                    var popup = p.ContextPopup;
                    if (popup != null)
                    {
                        Point itemOffset = Point.Empty;
                        // For a Gallery other than RibbonGallery, the viewport offset is
                        // subtracted: a click at (120, 40) with offset (0, 30) places the popup at
                        // (120, 10).
                        if (item.ParentItem is Gallery && !(item.ParentItem is RibbonGallery))
                        {
                            itemOffset = ((Gallery)item.ParentItem).ViewportOffset;
                        }
                        Point popupXY = new Point(e.X - itemOffset.X, e.Y - itemOffset.Y);


                        popup.ShowParentedToWidget(item, popupXY, false);

                        return;
                    }
                }
            }

            base.OnMouseUp(e);
        }



        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Becoming visible runs layout again unless a batch update is open.
            if (Visible && !updateInProgress)
            {
                PerformLayout();
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (updateInProgress)
            {
                return;
            }

            // Once the handle exists, base layout runs only if the chunk strip's own layout
            // reports true.
            if (IsHandleCreated && !chunkstrip.PerformLayout())
            {
                return;
            }

            base.OnLayout(levent);
        }

        int index = -1;
        public int Index
        {
            get
            {
                // A secondary editing context command supplies the index. Otherwise the stored
                // value is used, which is -1 until set.
                var cmd = Command as ISecondaryEditingContextCommand;
                if (cmd != null)
                {
                    return cmd.Index;
                }
                return index;
            }
            set
            {
                index = value;
            }
        }

        public string SecondaryEditingContextReference { get; set; }

        internal bool DisplayAsSecondaryEditingContextTab
        {
            get
            {
                // True only with a non-empty reference, and then only when there is no secondary
                // editing context command or its tab is contextual.
                if (!string.IsNullOrEmpty(SecondaryEditingContextReference))
                {
                    var cmd = Command as ISecondaryEditingContextCommand;
                    if (cmd == null || cmd.TabIsContextual)
                        return true;
                }

                return false;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // The ribbon is notified after the base has handled the press.
            ribbon.NotifyTabMouseDown(this, e);
        }

        public ScrollableStripLayout Strip
        {
            get
            {
                // Null when the root widget is not a ScrollableStripLayout.
                return RootWidget as ScrollableStripLayout;
            }
        }


        readonly RibbonChunkStrip chunkstrip;
        readonly List<Control> rightButtons;

        readonly CustomRibbon ribbon;
        readonly int? leftMargin;


        public RibbonTab(CustomRibbon ribbon, int? leftMargin = null)
          : this(ribbon, string.Empty, leftMargin)
        { }

        public RibbonTab(CustomRibbon ribbon, string text, int? leftMargin = null)
          : base(text)
        {
            this.leftMargin = leftMargin;
            this.ribbon = ribbon;
            chunkstrip = new RibbonChunkStrip(this);
            rightButtons = new List<Control>();
        }


        RibbonChunk rightButtonsChunk;



        internal void AddPreviewRightItem(WidgetBase item)
        {
            // The right-justified chunk is created and added to Chunks on the first call only.
            if (rightButtonsChunk is null)
            {
                rightButtonsChunk = new RibbonPreviewRightChunk()
                {
                    ItemSpacing = 2,
                    Stretch = true,
                    CenterLayout = false,
                    FurtherOptions = false,
                    LayoutOrder = LayoutOrder.MeasureAndLayoutTogether,
                    ItemJustification = ItemJustification.Right
                };

                Chunks.Add(rightButtonsChunk);
            }

            // Inserting at 0 places each new item before the items added earlier.
            rightButtonsChunk.Items.Insert(0, item);
        }

        internal void AddRightButton(ICommand command)
        {

            // Buttons are only collected here. EndAddRightButtons positions them and adds them to
            // Controls.
            rightButtons.Add(new RibbonRightButton(command));
        }
        internal void EndAddRightButtons()
        {
            // Placement works leftward from the last button. With Width 800 and two 39 pixel
            // buttons, rightmost starts at 786, the last button goes to x 747, and after the 5
            // pixel gap the first goes to 703. Each button is centred vertically and anchored
            // right, so later resizes keep its distance to the right edge.
            int rightmost = Width - RightButtonRightMargin;

            for (int i = rightButtons.Count - 1; i > -1; i--)
            {
                Control button = rightButtons[i];
                rightmost -= button.Width;

                button.Location = new Point(rightmost, (Height - button.Height) / 2);
                button.Anchor = AnchorStyles.Right | AnchorStyles.Top;

                Controls.Add(button);

                rightmost -= RightButtonSpace;
            }
        }

        bool updateInProgress;

        #region IComparable<RibbonTab> Members

        /// <summary>
        /// Orders tabs by ascending Index, and equal indices compare as equal.
        /// </summary>
        public int CompareTo(RibbonTab other)
        {
            if (Index > other.Index)
            {
                return 1;
            }
            else if (Index < other.Index)
            {
                return -1;
            }

            return 0;
        }

        #endregion




        public void BeginUpdate()
        {
            updateInProgress = true;

            foreach (RibbonChunk chunk in Chunks.OfType<RibbonChunk>())
            {
                chunk.BeginUpdate();
            }
        }

        public void EndUpdate()
        {
            // Clearing the flag does not start a layout by itself.
            updateInProgress = false;

            foreach (RibbonChunk chunk in Chunks.OfType<RibbonChunk>())
            {
                chunk.EndUpdate();
            }
        }

    }
}
