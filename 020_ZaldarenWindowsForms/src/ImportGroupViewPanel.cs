using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Scrolling panel that shows the items of an <see cref="IImportViewData"/> as groups of
    /// thumbnails: one <see cref="ImportGroupControl"/> per top-level item, stacked from the top, each
    /// holding an <see cref="ImportChildControl"/> per child item. It keeps single selection
    /// across the groups and reports selection changes and double-clicks.
    /// </summary>
    public class ImportGroupViewPanel : Panel
    {
        private readonly List<ImportGroupControl> groups = new List<ImportGroupControl>();
        private IImportViewData viewData;
        private ImportChildSize childSize = ImportChildSize.Small;
        private bool showGroupHeaders = true;
        private bool positioning;

        /// <summary>
        /// Raised with the item whose selection changed as sender.
        /// </summary>
        public event EventHandler OnSelectionChange;

        /// <summary>
        /// Raised with the double-clicked control as sender.
        /// </summary>
        public event EventHandler OnItemDoubleClicked;

        public ImportGroupViewPanel()
        {
            AutoScroll = true;
            DoubleBuffered = true;
        }

        public bool AllowMultiSelect { get; set; }

        /// <summary>
        /// Whether the last selected item can be unselected, by a click on it or on the background.
        /// </summary>
        public bool AllowNoSelection { get; set; } = true;

        public bool AllowClearAllOnBackgroundSelect { get; set; }

        public bool SingleClickToSelect { get; set; }

        public bool ShowGroupHeaders
        {
            get => this.showGroupHeaders;
            set
            {
                this.showGroupHeaders = value;
                RelayoutGroups();
            }
        }

        public ImportChildSize ChildSize
        {
            get => this.childSize;
            set
            {
                this.childSize = value;
                foreach (var child in this.groups.SelectMany(group => group.Children))
                {
                    child.Size = new Size(ChildWidth, ChildHeight);
                }

                RelayoutGroups();
            }
        }

        public int ChildWidth => ChildSizeData.Width;

        public int ChildHeight => ChildSizeData.Height;

        private Size ChildSizeData => typeof(ImportChildSize).GetField(this.childSize.ToString())
            .GetCustomAttribute<ImportChildSizeDataAttribute>().Size;

        /// <summary>
        /// The control last selected or unselected.
        /// </summary>
        public ImportViewBaseControl CurrentItem { get; set; }

        public List<ImportGroupControl> Groups => this.groups;

        public int SelectedChildCount => this.groups.Sum(group => group.SelectedChildrenCount);

        /// <summary>
        /// Setting the data replaces the groups with new ones built from its items.
        /// </summary>
        public IImportViewData ViewData
        {
            get => this.viewData;
            set
            {
                this.viewData = value;
                LoadGroups();
            }
        }

        public void SelectAll()
        {
            foreach (var child in this.groups.SelectMany(group => group.Children))
            {
                child.Selected = true;
            }

            Invalidate(true);
        }

        public void SelectNone()
        {
            foreach (var child in this.groups.SelectMany(group => group.Children))
            {
                child.Selected = false;
            }

            Invalidate(true);
        }

        /// <summary>
        /// Called by the controls when their item's selection changed; in single selection a
        /// newly selected child unselects every other one.
        /// </summary>
        public void NotifySelectionChange(object sender)
        {
            if (!AllowMultiSelect)
            {
                var selected = this.groups.SelectMany(group => group.Children).FirstOrDefault(child => ReferenceEquals(child.Item, sender));
                if (selected != null && selected.Selected)
                {
                    var keep = new List<ImportChildControl> { selected };
                    foreach (var group in this.groups)
                    {
                        group.DeselectGroup(keep);
                    }
                }
            }

            OnSelectionChange?.Invoke(sender, EventArgs.Empty);
        }

        public void NotifyChildDoubleClicked(object item)
        {
            OnItemDoubleClicked?.Invoke(item, EventArgs.Empty);
        }

        public void DoMouseWheel(MouseEventArgs e)
        {
            OnMouseWheel(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (e.Button == MouseButtons.Left && AllowClearAllOnBackgroundSelect && AllowNoSelection && SingleClickToSelect)
            {
                SelectNone();
            }
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            RelayoutGroups();
        }

        private void LoadGroups()
        {
            SuspendLayout();
            try
            {
                foreach (var group in this.groups)
                {
                    group.OnCollapsed -= group_OnCollapsed;
                    Controls.Remove(group);
                    group.Dispose();
                }

                this.groups.Clear();
                CurrentItem = null;

                if (this.viewData != null)
                {
                    var tabIndex = 0;
                    foreach (var item in this.viewData.Items)
                    {
                        var group = new ImportGroupControl(item) { Sizing = true, Parent = this, Width = ClientSize.Width, TabIndex = tabIndex++ };
                        group.BeginAddChildren();
                        foreach (var child in item.Children)
                        {
                            group.AddChild(child, tabIndex++);
                        }

                        group.EndAddChildren();
                        group.Sizing = false;
                        group.OnCollapsed += group_OnCollapsed;
                        this.groups.Add(group);
                    }
                }
            }
            finally
            {
                ResumeLayout();
            }

            PositionGroups();
        }

        private void group_OnCollapsed(object sender, EventArgs e)
        {
            PositionGroups();
        }

        /// <summary>
        /// Lays every group's children out again for the current width, then stacks the groups.
        /// </summary>
        private void RelayoutGroups()
        {
            foreach (var group in this.groups)
            {
                group.Sizing = true;
                try
                {
                    group.Width = ClientSize.Width;
                    group.EndAddChildren();
                }
                finally
                {
                    group.Sizing = false;
                }
            }

            PositionGroups();
        }

        /// <summary>
        /// Stacks the groups from the top of the scrolled area, each at its calculated height.
        /// </summary>
        private void PositionGroups()
        {
            if (this.positioning)
            {
                return;
            }

            this.positioning = true;
            try
            {
                var y = AutoScrollPosition.Y;
                foreach (var group in this.groups)
                {
                    group.Sizing = true;
                    group.SetBounds(0, y, ClientSize.Width, group.Height);
                    group.Sizing = false;
                    y = group.Bottom;
                }
            }
            finally
            {
                this.positioning = false;
            }

            Invalidate();
        }
    }
}
