/*
 * Draws a row of text tabs for an ITab and lets the user choose one by click or arrow key, passing
 * the choice to tab.Select. Each paint stores the hit rectangles returned by the renderer, and
 * clicks and the cursor use those stored rectangles, so they follow the last paint. Updates from
 * the tab may arrive on another thread and are marshalled to the UI thread, where they set the
 * parent's visibility and repaint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Characters
{
    internal sealed class TabControl : Control
    {
        private readonly ITab tab;
        private readonly ITabFocusManager tabFocusManager;
        /// <summary>
        /// Empty until the first paint, so earlier clicks select nothing and the cursor stays the
        /// base cursor.
        /// </summary>
        private IList<Tuple<string, Rectangle>> items;

        /// <summary>
        /// Shows a hand only over a tab whose flag in tab.Items is true, matching names
        /// case-insensitively.
        /// </summary>
        public override Cursor Cursor => items.Any(tuple =>
            tuple.Item2.Contains(PointToClient(MousePosition)) &&
            tab.Items.First(tabTuple => tabTuple.Item1.Equals(tuple.Item1, StringComparison.OrdinalIgnoreCase)).Item2)
                ? Cursors.Hand
                : base.Cursor;

        public TabControl(ITab tab, ITabFocusManager tabFocusManager)
        {
            this.tab = tab;
            this.tabFocusManager = tabFocusManager;

            items = new List<Tuple<string, Rectangle>>();

            SetStyle(ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.AllPaintingInWmPaint
                     | ControlStyles.ResizeRedraw, true);

            InitializeComponent();

            EventHandler tabUpdatedEventHandler = (sender, args) =>
            {
                try
                {
                    // Updates from other threads go through Invoke, and an ObjectDisposedException
                    // from a control that is already disposed is swallowed.
                    if (InvokeRequired)
                    {
                        Invoke((MethodInvoker) (() => UpdateHandler()));
                        return;
                    }
                    UpdateHandler();
                }
                catch (ObjectDisposedException)
                {
                }
            };

            this.tab.Updated += tabUpdatedEventHandler;
            // The handler is detached on disposal so the tab no longer calls into this control,
            // and ParentChanged applies visibility to a new parent right away.
            Disposed += (sender, args) => this.tab.Updated -= tabUpdatedEventHandler;
            ParentChanged += (sender, args) => UpdateHandler();
        }

        private void UpdateHandler()
        {
            if (Parent != null)
            {
                // The parent container, not this control, is shown or hidden to follow
                // tab.Visible.
                Parent.Visible = tab.Visible;
            }
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Repaints so the focus rectangle appears or disappears.
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs paintEventArgs)
        {
            base.OnPaint(paintEventArgs);

            items =
                MetroRenderer.DrawMetroTextTabs(
                    paintEventArgs.Graphics,
                    tab.Items.Select(tuple => new Tuple<string, bool, bool>(tuple.Item1,
                        tab.SelectedItem.Equals(tuple.Item1, StringComparison.OrdinalIgnoreCase), tuple.Item2)),
                    ClientRectangle, tab.Alignment,
                    tab.HorizontalSpacingPixels, tab.FontSizePixels, tab.SelectedColor, tab.NormalColor,
                    tab.DisabledColor);
            // The focus rectangle is drawn inset by 1 px, and only when focused and the focus
            // manager asks for it.
            if (Focused && tabFocusManager.DrawFocusRectangle)
            {
                ControlPaint.DrawFocusRectangle(paintEventArgs.Graphics, Rectangle.Inflate(ClientRectangle, -1, -1));
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var tabItems = tab.Items.Select(tuple => tuple.Item1).ToList();
            // IndexOf needs an exact match; when none is found it returns -1, so Left does nothing
            // and Right or Down selects the first tab.
            var selectedIndex = tabItems.IndexOf(tab.SelectedItem);

            if (keyData == Keys.Left)
            {
                if (selectedIndex > 0)
                {
                    tab.Select(tabItems[selectedIndex - 1]);
                }
                // The key is consumed even at either end: with three tabs and the last one
                // selected, Right leaves the selection unchanged.
                return true;
            }
            if (keyData == Keys.Right || keyData == Keys.Down)
            {
                if (selectedIndex < tabItems.Count - 1)
                {
                    tab.Select(tabItems[selectedIndex + 1]);
                }
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                // A release outside every stored rectangle selects nothing.
                var tuple = items.FirstOrDefault(tuple1 => tuple1.Item2.Contains(e.Location));
                if (tuple != null)
                {
                    tab.Select(tuple.Item1);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        private IContainer components;

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
