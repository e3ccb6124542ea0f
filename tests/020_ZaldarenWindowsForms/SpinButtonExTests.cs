using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>Mono's WinForms serves one thread at a time, so these run with the other form tests.</summary>
    [Collection("Ribbon forms")]
    public class SpinButtonExTests
    {
        [Theory]
        [InlineData(0.7, Keys.Up, 0.8)]
        [InlineData(0.3, Keys.Down, 0.2)]
        public void AnArrowKeyMovesOneTenthStep(double value, Keys key, double expected)
        {
            using (var spin = new SpinButtonEx { Increment = 0.1, Value = value })
            {
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(spin.TextBox, new object[] { new KeyEventArgs(key) });

                Assert.Equal(expected, spin.Value, 10);
            }
        }

        [Fact]
        public void TypedDecimalsArePaddedAndFollowTheArrows()
        {
            using (var spin = new SpinButtonEx { Increment = 0.5 })
            {
                spin.TextBox.Text = "1.2";
                typeof(Control).GetMethod("OnLostFocus", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(spin.TextBox, new object[] { EventArgs.Empty });
                Assert.Equal("1.20", spin.TextBox.Text);

                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(spin.TextBox, new object[] { new KeyEventArgs(Keys.Up) });
                Assert.Equal("1.50", spin.TextBox.Text);
            }
        }
    }
}
