using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;
using Button = Zaldaren.Ribbon.Items.Button;
using ColorPicker = Zaldaren.Ribbon.Items.ColorPicker;

namespace Zaldaren.Tests.Ribbon
{
    /// <summary>
    /// The ribbon tests show forms; Mono's WinForms serves one thread at a time, so they run
    /// apart from the other tests.
    /// </summary>
    [CollectionDefinition("Ribbon forms", DisableParallelization = true)]
    public class RibbonFormsCollection
    {
    }

    [Collection("Ribbon forms")]
    public class RibbonTests
    {
        /// <summary>A tab whose mouse input the test drives as the user would.</summary>
        private sealed class ClickableTab : RibbonTab
        {
            public ClickableTab(string text) : base(text)
            {
            }

            public void Click(Point point)
            {
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
        }

        private static Point Center(WidgetBase widget)
        {
            Rectangle r = widget.Bounds;
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        private static (Form form, ClickableTab tab, RibbonManager manager) ShowRibbon(params WidgetBase[] items)
        {
            var form = new Form { Size = new Size(800, 300) };
            var manager = new RibbonManager();
            var ribbon = new Zaldaren.Ribbon.Controls.Ribbon { Manager = manager };
            var tab = new ClickableTab("Home") { Manager = manager };
            var chunk = new RibbonChunk { Text = "Clipboard" };
            foreach (WidgetBase item in items)
                chunk.Items.Add(item);
            tab.Chunks.Add(chunk);
            ribbon.Controls.Add(tab);
            form.Controls.Add(ribbon);
            manager.OwnerForm = form;
            form.Show();
            tab.MeasureImmediate();
            Application.DoEvents();
            return (form, tab, manager);
        }

        [Fact]
        public void RibbonButtonRunsOnClickAndThroughItsShortcut()
        {
            var button = new Button("Paste") { Shortcut = Keys.F6 };
            int runs = 0;
            button.Activate += (s, e) => runs++;
            var (form, tab, manager) = ShowRibbon(button);
            using (form)
            using (manager)
            {
                Assert.NotEqual(Rectangle.Empty, button.Bounds);

                tab.Click(Center(button));
                Assert.Equal(1, runs);

                Message key = Message.Create(tab.Handle, 0x0100, (IntPtr)Keys.F6, IntPtr.Zero);
                Assert.True(((IMessageFilter)manager).PreFilterMessage(ref key));
                Assert.Equal(2, runs);

                button.Enabled = false;
                Assert.False(((IMessageFilter)manager).PreFilterMessage(ref key));
                Assert.Equal(2, runs);
            }
        }

        [Fact]
        public void GalleryClickSelectsOneItemOfItsGroup()
        {
            var gallery = new RibbonGallery();
            var first = new GalleryButton("One") { AutoToggle = AutoToggleType.Radio };
            var second = new GalleryButton("Two") { AutoToggle = AutoToggleType.Radio };
            gallery.Items.Add(first);
            gallery.Items.Add(second);
            var (form, tab, manager) = ShowRibbon(gallery);
            using (form)
            using (manager)
            {
                tab.Click(Center(first));
                Assert.True(first.Checked);

                tab.Click(Center(second));
                Assert.True(second.Checked);
                Assert.False(first.Checked);
            }
        }

        [Fact]
        public void ColorPickerReturnsTheClickedColor()
        {
            var picker = new ColorPicker();
            picker.ShowGraduations = false;
            picker.Colors.Clear();
            picker.Colors.Add(Color.Red);
            picker.Colors.Add(Color.Blue);
            Color? picked = null;
            picker.ColorPicked += (s, e) => picked = e.Color;
            var (form, tab, manager) = ShowRibbon(picker);
            using (form)
            using (manager)
            {
                WidgetBase blue = null;
                foreach (WidgetBase item in picker.Items)
                    if (item.ForeColor.ToArgb() == Color.Blue.ToArgb())
                        blue = item;
                Assert.NotNull(blue);

                tab.Click(Center(blue));
                Assert.Equal(Color.Blue.ToArgb(), picked?.ToArgb());
            }
        }

        [Fact]
        public void AdvanceSelectedTabMovesByTheGivenNumberOfTabs()
        {
            var form = new Form { Size = new Size(800, 300) };
            var manager = new RibbonManager();
            var ribbon = new Zaldaren.Ribbon.Controls.Ribbon { Manager = manager };
            var tabs = new[] { new RibbonTab("Home"), new RibbonTab("Insert"), new RibbonTab("View") };
            foreach (RibbonTab tab in tabs)
            {
                tab.Manager = manager;
                ribbon.Controls.Add(tab);
            }
            form.Controls.Add(ribbon);
            manager.OwnerForm = form;
            using (form)
            using (manager)
            {
                form.Show();
                Application.DoEvents();
                ribbon.SelectedTab = tabs[0];

                ribbon.AdvanceSelectedTab(2);
                Assert.Same(tabs[2], ribbon.SelectedTab);

                ribbon.AdvanceSelectedTab(-2);
                Assert.Same(tabs[0], ribbon.SelectedTab);
            }
        }

        [Fact]
        public void RightToLeftTextWithoutWrappingStaysRightToLeft()
        {
            using (TextFormattingInformation format = TextFormattingInformation.CreateFormattingInformation(true, false, StringAlignment.Near, false))
            {
                Assert.Equal(StringFormatFlags.DirectionRightToLeft, format.StringFormat.FormatFlags & StringFormatFlags.DirectionRightToLeft);
                Assert.Equal(StringFormatFlags.NoWrap, format.StringFormat.FormatFlags & StringFormatFlags.NoWrap);
            }
        }
    }
}
