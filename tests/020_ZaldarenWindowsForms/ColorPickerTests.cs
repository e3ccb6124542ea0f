using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>Mono's WinForms serves one thread at a time, so these run with the other form tests.</summary>
    [Collection("Ribbon forms")]
    public class ColorPickerTests
    {
        /// <summary>A click on a swatch as the mouse gives it (ColorItem is sealed).</summary>
        private static void Click(Control control) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });

        private static void WithPicker(Action<ColorPicker, ColorPickerUI> test)
        {
            IToolTipProvider previous = ZaldarenApplication.ToolTipProvider;
            // What the program sets at start.
            Zaldaren.Configuration.IDE.DesignMode = false;
            ZaldarenApplication.ToolTipProvider = new DefaultToolTipProvider();
            var form = new Form { Size = new Size(300, 200) };
            var picker = new ColorPicker { Location = new Point(10, 10), Size = new Size(40, 22), Color = Color.White };
            form.Controls.Add(picker);
            try
            {
                form.Show();
                Application.DoEvents();
                picker.PerformClick();
                Assert.True(picker.DroppedDown);
                test(picker, (ColorPickerUI)picker.Popup);
            }
            finally
            {
                form.Dispose();
                ZaldarenApplication.ToolTipProvider = previous;
            }
        }

        [Fact]
        public void ColorPickerReturnsTheClickedSwatchColor()
        {
            WithPicker((picker, popup) =>
            {
                Color? changed = null;
                picker.OnColorChanged += (s, e) => changed = e.Color;
                ColorItem swatch = popup.Controls.OfType<ColorItem>().First(c => c.BackColor.ToArgb() != Color.White.ToArgb() && !c.Transparent);

                Click(swatch);

                Assert.False(picker.DroppedDown);
                Assert.Equal(swatch.BackColor.ToArgb(), picker.Color.ToArgb());
                Assert.Equal(swatch.BackColor.ToArgb(), changed?.ToArgb());
            });
        }

        [Fact]
        public void CancelledPickerKeepsItsColor()
        {
            WithPicker((picker, popup) =>
            {
                bool changed = false;
                picker.OnColorChanged += (s, e) => changed = true;

                popup.CancelPopup();

                Assert.False(picker.DroppedDown);
                Assert.Equal(Color.White.ToArgb(), picker.Color.ToArgb());
                Assert.False(changed);
            });
        }
    }
}
