using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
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

        /// <summary>A key typed in the hex box as the keyboard gives it.</summary>
        private static void Press(Control control, char key) =>
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new KeyPressEventArgs(key) });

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

        [Fact]
        public void RecentRowHoldsEachPickedColourOnce()
        {
            WithPicker((picker, popup) =>
            {
                // A key of this test's own, emptied first; the swatches are rebuilt and the recent
                // row read again from it.
                popup.Productname = "Tests";
                popup.Productversion = nameof(RecentRowHoldsEachPickedColourOnce);
                Registry.CurrentUser.DeleteSubKeyTree(popup.RegistryPath, false);
                try
                {
                    picker.HideTransparent = true;
                    ColorItem[] swatches = popup.Controls.OfType<ColorItem>().ToArray();
                    ColorItem first = swatches.First(c => c.BackColor.ToArgb() != Color.White.ToArgb());
                    ColorItem second = swatches.Last(c => c.BackColor.ToArgb() != first.BackColor.ToArgb());

                    // Each pick closes the picker; opening it again gives it the picked colour.
                    Click(first);
                    picker.PerformClick();
                    Click(second);
                    picker.PerformClick();

                    ColorItem[] shown = popup.Controls.OfType<ColorItem>().ToArray();
                    int recentTop = shown.Max(c => c.Top);
                    Assert.Equal(
                        new[] { first.BackColor.ToArgb(), second.BackColor.ToArgb() }.OrderBy(c => c),
                        shown.Where(c => c.Top == recentTop).Select(c => c.BackColor.ToArgb()).OrderBy(c => c));
                    Assert.Equal(shown.Length, shown.Select(c => c.Location).Distinct().Count());
                }
                finally
                {
                    Registry.CurrentUser.DeleteSubKeyTree(popup.RegistryPath, false);
                }
            });
        }

        [Fact]
        public void HexBoxTakesNoColourFromTextThatIsNotHex()
        {
            WithPicker((picker, popup) =>
            {
                var hexBox = (Control)typeof(ColorPickerUI).GetField("colorvaluetextBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(popup);

                // Pasted text: only typed keys are filtered.
                hexBox.Text = "GG0000";
                Press(hexBox, '\r');

                Assert.True(picker.DroppedDown);
                Assert.Equal(Color.White.ToArgb(), picker.Color.ToArgb());
            });
        }
    }
}
