using System;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>Mono's WinForms serves one thread at a time, so these run with the other form tests.</summary>
    [Collection("Ribbon forms")]
    public class LinkLabelTests
    {
        // The view model hides the link while its panel is hidden: the link stays hidden when the
        // panel is shown again.
        [Fact]
        public void ALinkHiddenWhileItsPanelIsHiddenStaysHidden()
        {
            var model = new Model();
            using (var panel = new Panel())
            using (var label = new Zaldaren.Windows.Forms.View.LinkLabel())
            {
                panel.Controls.Add(label);
                label.Initialize(model);
                panel.Visible = false;

                model.SetVisible(false);
                panel.Visible = true;

                Assert.False(label.Visible);
            }
        }

        private sealed class Model : ILinkLabel
        {
            public event EventHandler VisibleChanged;

            public event EventHandler TextChanged { add { } remove { } }

            public bool Visible { get; private set; } = true;

            public string Text => "Folder";

            public void Click()
            {
            }

            public void SetVisible(bool visible)
            {
                Visible = visible;
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
