/*
 * Wraps a ribbon gallery so that its image, text, enabled and visible state, quick access key and
 * tooltip follow a bound ICommand. It also tracks which child item is hot. Assigning Command
 * subscribes to the command's Updated event and runs Update at once, so the gallery mirrors the
 * command from then on; Dispose clears Command to detach the handler. The tooltip is rebuilt from
 * the command's tooltip string on every read. Hot-item changes raise HotItemChanged, and
 * ScrollSelectedIntoView scrolls to the first current gallery button, deferred through the host
 * control's message queue when a handle exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Ribbon
{
    using Zaldaren.Ribbon;
    using Zaldaren.Ribbon.Items.Containers;
    using Zaldaren.Ribbon.ToolTips;

    /// <summary>
    /// Represents a ribbon gallery that can be bound to an <see cref="T:Zaldaren.Ribbon.ICommand"/>.
    /// </summary>
    public class RibbonGallery : Zaldaren.Ribbon.Items.Containers.RibbonGallery, ICommandControl, IRibbonContextPopupProvider
    {
        private ICommand _command;

        /// <summary>
        /// Backing field; it may still hold an item whose Hot flag has since been cleared, and the
        /// getter below discards such an item on read.
        /// </summary>
        private Zaldaren.Ribbon.Items.WidgetBase hotitem;

        public Zaldaren.Ribbon.Items.WidgetBase HotItem
        {
            get
            {
                if (hotitem != null)
                {
                    // A stale hot item is dropped here without raising HotItemChanged, so
                    // listeners only hear about changes made through the setter.
                    if (!hotitem.Hot)
                    {
                        hotitem = null;
                    }
                }
                return hotitem;
            }
            set
            {
                if (hotitem != value)
                {
                    hotitem = value;
                    NotifyHotItemChanged();
                }
            }
        }

        private void NotifyHotItemChanged()
        {
            OnHotItemChanged(EventArgs.Empty);
        }

        public void SetHotItem(Zaldaren.Ribbon.Items.WidgetBase hotItem)
        {
            // Null clears the hot item, and a hot item replaces the current one. A non-hot item
            // clears the hot item only if it is the current one; any other non-hot item leaves the
            // state as it was.
            if (hotItem == null)
                HotItem = hotItem;
            else if (hotItem.Hot)
                HotItem = hotItem;
            else if (hotitem == hotItem)
                HotItem = null;
        }

        public event EventHandler HotItemChanged;

        protected virtual void OnHotItemChanged(EventArgs e)
        {
            HotItemChanged?.Invoke(this, e);
        }

        public RibbonContextPopup ContextPopup { get; set; }

        [System.ComponentModel.Browsable(false)]
        public ICommand Command
        {
            get
            {
                return _command;
            }
            set
            {
                // Assigning the same command again does nothing and does not re-sync the gallery.
                if (_command != value)
                {
                    if (_command != null)
                        _command.Updated -= command_Updated;
                    _command = value;
                    if (_command != null)
                    {
                        _command.Updated += command_Updated;
                        // Pushes the command's current state into the gallery right away instead
                        // of waiting for its next Updated event.
                        command_Updated(_command, new CommandEventArgs(_command));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the selected child of the ribbon gallery. This is the first child whose <see cref="RibbonGalleryButton.Current"/> property is set to
        /// <see langword="true"/>. This property returns null if there is no selected child.
        /// </summary>
        public RibbonGalleryButton Selected
        {
            get
            {
                // Scans the items in order and skips any that are not RibbonGalleryButton; the
                // first one with Current set wins, and later current buttons are ignored.
                foreach (Zaldaren.Ribbon.Items.WidgetBase item in this.Items)
                {
                    RibbonGalleryButton button = item as RibbonGalleryButton;
                    if (button != null)
                    {
                        if (button.Current)
                            return button;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Scrolls until the selected item is visible.
        /// </summary>
        public void ScrollSelectedIntoView()
        {
            // With a live handle, the scroll is posted through BeginInvoke and runs later on the
            // UI thread, so Selected is read at that time rather than now; without a handle it
            // runs synchronously.
            if (this.HostControl != null && this.HostControl.IsHandleCreated)
                HostControl.BeginInvoke(new EventHandler(InternalScrollIntoView), this, EventArgs.Empty);
            else
                InternalScrollIntoView(this, EventArgs.Empty);
        }

        private void InternalScrollIntoView(object sender, EventArgs e)
        {
            Zaldaren.Ribbon.Items.WidgetBase selected = Selected;
            if (selected != null)
                EnsureChildVisible(selected);
        }

        public virtual void Shrink()
        {
        }

        public virtual bool Expand(int extraSpace)
        {
            return false;
        }

        public override SuperToolTip ToolTip
        {
            get
            {
                var toolTip = base.ToolTip;
                // Creates and stores an empty SuperToolTip only when none exists and the command
                // supplies non-empty tooltip text, so later reads reuse the same instance.
                if (toolTip == null
                    && _command != null
                    && !String.IsNullOrEmpty(_command.GetTooltip(this)))
                {
                    toolTip = new SuperToolTip(String.Empty);
                    base.ToolTip = toolTip;
                }
                if (toolTip != null
                    && _command != null
                    && !String.IsNullOrEmpty(_command.GetTooltip(this)))
                {
                    string tip = _command.GetTooltip(this);
                    // Splits at the first '|' only. "Paste|Insert from clipboard" gives feature
                    // name "Paste" and description "Insert from clipboard", while "A|B|C" gives
                    // "A" and "B|C". Text without '|' becomes the feature name with an empty
                    // description.
                    string[] parts = tip.Split(new char[] { '|' }, 2);
                    if (parts.Length > 1)
                    {
                        toolTip.FeatureName = SuperToolTipHelper.IndentFeatureName(parts[0]);
                        toolTip.Description = parts[1];
                    }
                    else
                    {
                        toolTip.FeatureName = SuperToolTipHelper.IndentFeatureName(tip);
                        toolTip.Description = String.Empty;
                    }
                    toolTip.ShowHelp = _command.ShowF1;
                }
                return toolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }

        protected virtual void Update(ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            Image image = command.Image;
            // The image is only touched when the reference differs, and it is cleared before the
            // new one is assigned.
            if (this.Image != image)
            {
                this.Image = null;
                this.Image = image;
            }
            this.Enabled = command.Enabled;
            this.Visible = command.Visible;
            this.Text = command.Text;
            string quickAccessKey = command.QuickAccessKey;
            // An empty quick access key from the command leaves the gallery's existing key
            // unchanged.
            if (!String.IsNullOrEmpty(quickAccessKey))
                this.QuickAccessKey = quickAccessKey;
        }

        private void command_Updated(object sender, CommandEventArgs e)
        {
            Update(e.Command);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Every child's Enabled is overwritten with the gallery's value, so a child that was
            // disabled on its own becomes enabled again when the gallery is enabled.
            foreach (Zaldaren.Ribbon.Items.WidgetBase item in this.Items)
                item.Enabled = this.Enabled;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Setting Command to null runs the setter, which removes the Updated handler so the
            // command's event no longer references this gallery.
            Command = null;
        }

        protected override void DrawForeground(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            try
            {
                base.DrawForeground(context);
            }
            catch
            {
            }
        }
    }
}
