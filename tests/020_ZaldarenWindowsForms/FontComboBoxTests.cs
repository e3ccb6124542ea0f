using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>Mono's WinForms serves one thread at a time, so these run with the other form tests.</summary>
    [Collection("Ribbon forms")]
    public class FontComboBoxTests
    {
        [Fact]
        public void EditPortionWithNoFontSelectedPaintsWithoutError()
        {
            using (var combo = new FontComboBox())
            using (var bitmap = new Bitmap(195, 22))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // The list draws its edit portion as index -1 while no font is selected.
                var e = new DrawItemEventArgs(graphics, combo.Font, new Rectangle(0, 0, 195, 22), -1, DrawItemState.None);

                typeof(ComboBox).GetMethod("OnDrawItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { e });
            }
        }
    }
}
