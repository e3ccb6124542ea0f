/*
 * Embeds the WPF rounded-corner options view in a Windows Forms control for the ribbon popup. It
 * reports a fixed size that depends on link state and UI culture, raises ControlSizeChanged when
 * either link button is checked so the container re-measures, and takes its bounds from the
 * container's layout.
 */
using System.Windows.Forms;
using System;
using System.Windows.Forms.Integration;
using System.Drawing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Design.UI.Ribbon.Popups.RoundedCorners;

[global::System.ComponentModel.DesignerCategory("")]
public class RoundedCornersOptionsControlHost : UserControl
{
    private readonly ElementHost elementHost;
    private readonly RoundedCornersOptionsControl roundedCornersOptionsControl;
    private System.ComponentModel.IContainer components;

    public event Action ControlSizeChanged;

    public Size OptionsControlSize
    {
        get
        {
            if (roundedCornersOptionsControl == null)
                return new Size(0, 0);

            // Linked corners show one value rather than four, so the view is shorter: 160×138
            // linked, 160×168 unlinked.
            var size = new Size(160, roundedCornersOptionsControl.IsLinked ? 138 : 168);

            // Other cultures widen to 200 and add 16 to the height, so unlinked becomes 200×184.
            if (Workspace.ZaldarenCulture != Windows.Forms.ZaldarenCultureCode.English)
            {
                size.Width = 200;
                size.Height += 16;
            }

            return size;
        }
    }

    public RoundedCornersOptionsControlHost()
    {
        InitializeComponent();

        BackColor = Windows.Forms.Metro.MetroTheme.ColorTable.RibbonApplicationMenuBackground;
        elementHost = new ElementHost { Dock = DockStyle.Fill };
        Controls.Add(elementHost);
        roundedCornersOptionsControl = new RoundedCornersOptionsControl();
        elementHost.Child = roundedCornersOptionsControl;

        roundedCornersOptionsControl.LinkButton.Checked += LinkButton_Checked;
        roundedCornersOptionsControl.UnlinkButton.Checked += LinkButton_Checked;
    }

    private void LinkButton_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
        ControlSizeChanged?.Invoke();
    }

    public void UpdateBounds(Rectangle bounds)
    {
        Bounds = bounds;
    }

    public void RefreshOptions()
    {
        roundedCornersOptionsControl.RefreshOptions(true);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();

        // The ElementHost is added to Controls, not to components, so it is disposed here
        // explicitly.
        if (disposing)
            elementHost.Dispose();

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        AutoScaleMode = AutoScaleMode.Font;
    }
}
