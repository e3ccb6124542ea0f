using System;
using System.Drawing;
using System.Threading;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model; using Zaldaren.Windows.Forms.Metro; using Zaldaren.Configuration;

namespace Zaldaren.Design.Triggers.UI {
    /// <summary>
    /// A item intented for a trigger combobox, which gets displayed in a <see cref="TriggerComboControl"/>.
    /// </summary>
    public sealed class TriggerWizardComboItem : DisposableBase, IMetroComboBoxItem {
        private bool? canSelect;
        private Image image;
        internal bool ischecked;

        /// <summary>
        /// Constructs a new item.
        /// </summary>
        public TriggerWizardComboItem()
            : this(Guid.Empty, null, string.Empty) {
            // The parameterless form is the Unassigned entry; its empty name renders as Unassigned
            // in DisplayName.
            IsUnassigned = true;
        }

        /// <summary>
        /// Constructs a new item.
        /// </summary>
        /// <param name="guid">The guid to store.</param>
        /// <param name="obj">The object to store.</param>
        /// <param name="displayname">The name to render</param>
        public TriggerWizardComboItem(Guid guid, object obj, string displayname)
            : this(guid, obj, displayname, string.Empty, string.Empty, false) {
        }

        private string displayname = string.Empty;
        private ContentAlignment imageAlignment = ContentAlignment.MiddleLeft;
        private int itemHeight;

        /// <summary>
        /// Constructs a new item.
        /// </summary>
        /// <param name="guid">The guid to store.</param>
        /// <param name="obj">The object to store.</param>
        /// <param name="displayname">The name to render</param>
        public TriggerWizardComboItem(Guid guid, object obj, string displayname, bool isHeader, bool isEnabled = true)
            : this(guid, obj, displayname, string.Empty, string.Empty, isHeader, isEnabled) {
        }

        /// <summary>
        /// Constructs a new item.
        /// </summary>
        /// <param name="guid">The guid to store.</param>
        /// <param name="obj">The object to store.</param>
        /// <param name="displayname">The name to render.</param>
        /// <param name="typename">The type name to render.</param>
        /// <param name="name">The name to store.</param>
        public TriggerWizardComboItem(Guid guid, object obj, string displayname, string typename, string name)
            : this(guid, obj, displayname, typename, name, false) {
        }

        /// <summary>
        /// Constructs a new item.
        /// </summary>
        /// <param name="guid">The guid to store.</param>
        /// <param name="obj">The object to store.</param>
        /// <param name="displayname">The name to render.</param>
        /// <param name="typename">The type name to render.</param>
        /// <param name="name">The name to store.</param>
        public TriggerWizardComboItem(Guid guid, object obj, string displayname, string typename, string name, bool isHeader, bool isEnabled = true) {
            ThumbnailId = Guid.Empty;
            Guid = guid;
            Object = obj;
            DisplayName = displayname ?? string.Empty;
            TypeName = typename ?? string.Empty;
            Name = name ?? string.Empty;
            IsHeader = isHeader;
            IsEnabled = isEnabled;
            Valid = true;
            Checked = false;
            ActionSubType = ActionSubType.Specific;
            // The thumbnail is loaded later on the current UI context. This throws if no
            // SynchronizationContext is installed, for example outside a WinForms message loop.
            SynchronizationContext.Current.Post(InitThumbnail, null);
        }

        /// <summary>
        /// Copies a metro item. Headers store no object, and the image is copied so disposing this
        /// item leaves the source untouched. No thumbnail is posted.
        /// </summary>
        internal TriggerWizardComboItem(IMetroComboBoxItem metroComboBoxItem) {
            Object = metroComboBoxItem.IsHeader ? null : metroComboBoxItem.Value;
            DisplayName = metroComboBoxItem.Description;
            Warning = metroComboBoxItem.Warning;
            CanSelect = metroComboBoxItem.CanSelect;
            IsHeader = metroComboBoxItem.IsHeader;
            IsEnabled = metroComboBoxItem.IsEnabled;
            Image = metroComboBoxItem.Image;
            ImageAlignment = metroComboBoxItem.ImageAlignment;
            ItemHeight = metroComboBoxItem.ItemHeight;
        }

        /// <summary>
        /// Only ITimeManager objects get a thumbnail. The id is assigned once so repeated calls
        /// reuse the same cache key.
        /// </summary>
        private void InitThumbnail(object state) {
            var manager = Object as ITimeManager;
            if (manager == null) {
                return;
            }
            var loadimage = ThumbnailId == Guid.Empty || Image == null;
            ThumbnailId = ThumbnailId == Guid.Empty ? Guid.NewGuid() : ThumbnailId;
            var thumbnailFactory = manager.GetThumbnail();
            if (thumbnailFactory != null && loadimage) {
                // The callback's thumbnail is disposed after use, which works because the Image
                // setter keeps its own copy.
                thumbnailFactory.BeginGetThumbnail((asyncResult) => {
                    using (var thumbnail = thumbnailFactory.EndGetThumbnail(asyncResult)) {
                        Image = thumbnail.Image;
                    }
                },  120, ThumbnailId);
            } else {
                var time = Object as ITime;
                if (time != null && loadimage) {
                    Image = time.TimeLayerImage;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this item represents Unassigned.
        /// </summary>
        public bool IsUnassigned { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail id.
        /// </summary>
        public Guid ThumbnailId { get; set; }

        /// <summary>
        /// Gets or sets the action subtype.
        /// </summary>
        public ActionSubType ActionSubType { get; set; }

        /// <summary>
        /// Gets or sets whether this <see cref="TriggerComboItem"/> can be triggerable.
        /// </summary>
        public bool CanSelect {
            get {
                // An explicit true always permits selection. A false or unset value falls back to
                // "not a header and enabled", so false cannot block a normal item.
                return (canSelect.HasValue && canSelect.Value) || (!IsHeader && IsEnabled);
            }
            set { canSelect = value; }
        }

        /// <summary>
        /// The guid to store.
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// The object to store.
        /// </summary>
        public object Object { get; private set; }

        /// <summary>
        /// The name to render
        /// </summary>
        public string DisplayName {
            get {
                // An empty name falls back to a branch item's name, and then to Unassigned.
                if (string.IsNullOrEmpty(displayname)) {

                    var item = Object as IBranchItem;
                    if (item != null) {
                        return item.DisplayName;
                    }
                }
                return displayname.Length == 0 ? Properties.Resources.Unassigned : displayname;
            }
            private set {
                displayname = value;
            }
        }

        /// <summary>
        /// The type name to render.
        /// </summary>
        public string TypeName { get; private set; }

        /// <summary>
        /// The name to store.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Returns this instance name as a string.
        /// </summary>
        /// <returns>This instance name as a string.</returns>
        public override string ToString() {
            return DisplayName;
        }

        /// <summary>
        /// Gets or sets the valid flag.
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// Gets or sets the warning message.
        /// </summary>
        public string Warning { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        public Image Image {
            get { return image; }
            set {
                // Stores a private copy and disposes the previous one, so callers keep ownership
                // of the image they pass in.
                if (!ReferenceEquals(image, value)) {
                    var oldimage = image;
                    image = value == null ? null : new Bitmap(value);
                    if (oldimage != null) {
                        oldimage.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the alignment of the image.
        /// </summary>
        public ContentAlignment ImageAlignment {
            get { return imageAlignment; }
            set { imageAlignment = value; }
        }

        /// <summary>
        /// Gets or sets whether this item is checked.
        /// </summary>
        public bool Checked {
            get { return ischecked; }
            set {
                // The event fires on every assignment, even when the value is unchanged.
                ischecked = value;
                if (OnCheckStateChange != null) {
                    OnCheckStateChange(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Event fired when the checked state is changed.
        /// </summary>
        public event EventHandler OnCheckStateChange;

        /// <summary>
        /// Disposes of all managed resources.
        /// </summary>
        protected override void DisposeManagedResources() {
            // Releases the owned bitmap copy; Object is cleared without being disposed.
            if (image != null) {
                image.Dispose();
                image = null;
            }
            Object = null;
        }

        /// <summary>
        /// Disposes of all unmanaged resources.
        /// </summary>
        protected override void DisposeUnmanagedResources() {

        }

        object IMetroComboBoxItem.Value {
            get { return Object; }
        }

        string IMetroComboBoxItem.Description {
            get { return DisplayName; }
        }

        bool IMetroComboBoxItem.CanSelect {
            get { return CanSelect; }
        }

        /// <summary>
        /// Gets or sets whether this instance represents a header. These cannot be selected.
        /// </summary>
        public bool IsHeader { get; set; }

        /// <summary>
        /// Gets or sets whether this instance is enabled. If false, it can no longer be selected.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// The height of the item in the combo box.
        /// </summary>
        public int ItemHeight {
            get {
                // Zero means unset and gives the default height of 24.
                return itemHeight != 0 ? itemHeight : 24;
            }
            set { itemHeight = value; }
        }
    }
} //end of root namespace
