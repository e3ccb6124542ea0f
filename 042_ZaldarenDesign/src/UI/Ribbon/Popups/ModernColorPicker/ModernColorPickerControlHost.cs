/*
 * A WinForms UserControl that hosts the WPF picker in an ElementHost docked to fill it. It
 * forwards the public calls down to the picker and re-raises the picker's three events with itself
 * as sender. ColorPickerSize is read once from the WPF control at construction. Dispose unhooks
 * the events and disposes the element host and the picker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker
{
    [DesignerCategory("")]
    public class ModernColorPickerControlHost : System.Windows.Forms.UserControl
    {
        private readonly System.Windows.Forms.Integration.ElementHost elementHost;
        private readonly ModernColorPickerControl colorPicker;
        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose when not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public event ThemeColorPickedEventHandler ThemeColorPicked;
        public event EventHandler CloseColorPickerRequested;
        public event EventHandler<EventArgs<bool>> ComboBoxOpened;

        public System.Drawing.Size ColorPickerSize { get; }

        public ModernColorPickerControlHost(bool supportOpacity, bool supportLivePreview, string context)
        {
            this.InitializeComponent();
            // The Metro ribbon application-menu background fills the control behind the element
            // host.
            this.BackColor = MetroTheme.ColorTable.RibbonApplicationMenuBackground;

            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this.elementHost);

            this.colorPicker = new ModernColorPickerControl(supportOpacity, supportLivePreview, context);
            this.colorPicker.InitializeComponent();
            // Taken once, after the picker has set its height for the opacity option. The ribbon
            // container returns this value when measuring, so later height changes on the picker
            // are not reflected.
            this.ColorPickerSize = new System.Drawing.Size((int)this.colorPicker.Width, (int)this.colorPicker.Height);

            // The picker becomes the host's WPF content, so it sits inside the docked ElementHost.
            this.elementHost.Child = this.colorPicker;

            // Each picker event is re-raised with this host as sender; Dispose removes these same
            // handlers.
            this.colorPicker.ThemeColorPicked += colorPicker_ThemeColorPicked;
            this.colorPicker.CloseColorPickerRequested += colorPicker_CloseColorPickerRequested;
            this.colorPicker.ComboBoxOpened+= colorPicker_ComboBoxOpened;
        }

        public void UpdateBounds(Rectangle bounds)
        {
            // Sets position and size in a single assignment, taken from the ribbon item's laid-out
            // bounds.
            this.Bounds = bounds;
        }

        /// <summary>
        /// Sets the specified theme color as the picked one.
        /// </summary>
        /// <param name="themeColor">Color to set as picked one.</param>
        public void UpdateCurrentThemeColor(ThemeColor themeColor)
        {
            this.colorPicker.UpdateCurrentThemeColor(themeColor);
        }

        public void FloatColorPicker()
        {
            this.colorPicker.FloatColorPicker();
        }
        
        internal bool ShouldClosePopup(int msg)
        {
            return this.colorPicker.ShouldClosePopup(msg);
        }

        private void colorPicker_ThemeColorPicked(object sender, ThemeColorPickedEventArgs e)
        {
            ThemeColorPicked?.Invoke(this, e);
        }

        private void colorPicker_CloseColorPickerRequested(object sender, System.EventArgs e)
        {
            CloseColorPickerRequested?.Invoke(this, e);
        }

        private void colorPicker_ComboBoxOpened(object sender, EventArgs<bool> e)
        {
            ComboBoxOpened?.Invoke(this, e);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            // Handlers are removed before the picker is disposed. Disposing the picker disposes
            // its view model and clears its DataContext.
            if (disposing)
            {
                this.colorPicker.ThemeColorPicked -= colorPicker_ThemeColorPicked;
                this.colorPicker.CloseColorPickerRequested -= colorPicker_CloseColorPickerRequested;
                this.colorPicker.ComboBoxOpened -= colorPicker_ComboBoxOpened;
                this.elementHost.Dispose();
                this.colorPicker.Dispose();
            }

            // The base runs last, after the hosted controls are released.
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
