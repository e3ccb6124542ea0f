using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Tests.WindowsForms
{
    public class MetroFormTests
    {
        [Fact]
        public void MetroFormWithItsControlsLaysOut()
        {
            RunOnStaThread(() =>
            {
                using var form = new MetroForm { Text = "Layout", StartPosition = FormStartPosition.Manual, Location = new Point(40, 40) };
                form.ClientSize = new Size(300, 200);
                // The form's own frame: 3 px borders and a 46 px caption around the client area.
                Assert.Equal(new Size(306, 252), form.Size);

                var label = new MetroLabel { Text = "Name", Dock = DockStyle.Top };
                var check = new MetroCheckBox { Text = "Remember", Location = new Point(10, 165) };
                var ok = new MetroButton { Text = "OK", Size = new Size(80, 25), Location = new Point(210, 165), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
                form.Controls.AddRange(new Control[] { ok, check, label });

                form.Show();
                Application.DoEvents();
                Assert.Equal(new Size(300, 200), form.ClientSize);

                form.Size = new Size(406, 302);
                Application.DoEvents();

                Assert.Equal(new Size(400, 250), form.ClientSize);
                Assert.Equal(new Rectangle(0, 0, 400, label.Height), label.Bounds);
                Assert.Equal(new Point(10, 165), check.Location);
                Assert.Equal(new Rectangle(310, 215, 80, 25), ok.Bounds);
            });
        }

        [Fact]
        public void CaptionButtonsAndFrameAnswerHitTests()
        {
            RunOnStaThread(() =>
            {
                using var form = new HitTestingMetroForm { StartPosition = FormStartPosition.Manual, Location = new Point(40, 40), Size = new Size(406, 302) };
                form.Show();
                Application.DoEvents();

                // The close button, 29 px wide, ends 12 px inside the right edge of the 46 px
                // caption; a Metro form shows no maximize or minimize button unless it asks for them.
                Assert.Equal(HitTestCode.HTCLOSE, form.HitTest(new Point(380, 20)));
                Assert.Equal(HitTestCode.HTCAPTION, form.HitTest(new Point(350, 20)));
                Assert.Equal(HitTestCode.HTCAPTION, form.HitTest(new Point(100, 20)));
                Assert.Equal(HitTestCode.HTCLIENT, form.HitTest(new Point(100, 100)));
                // A Metro form starts fixed: its edges are border, and the top edge drags it.
                Assert.Equal(HitTestCode.HTBORDER, form.HitTest(new Point(2, 100)));
                Assert.Equal(HitTestCode.HTCAPTION, form.HitTest(new Point(2, 10)));

                form.FormBorderStyle = FormBorderStyle.Sizable;
                Assert.Equal(HitTestCode.HTTOPLEFT, form.HitTest(new Point(2, 10)));
                Assert.Equal(HitTestCode.HTLEFT, form.HitTest(new Point(2, 100)));
                Assert.Equal(HitTestCode.HTBOTTOMRIGHT, form.HitTest(new Point(395, 290)));
            });
        }

        /// <summary>Asks the form's own message handling what lies under a point.</summary>
        private sealed class HitTestingMetroForm : MetroForm
        {
            /// <summary>What the form answers WM_NCHITTEST for a point given in window coordinates.</summary>
            public HitTestCode HitTest(Point windowPoint)
            {
                var screen = new Point(Location.X + windowPoint.X, Location.Y + windowPoint.Y);
                var message = Message.Create(Handle, (int)Messages.WM_NCHITTEST, IntPtr.Zero, (IntPtr)((screen.Y << 16) | (screen.X & 0xFFFF)));
                WndProc(ref message);
                return (HitTestCode)(int)message.Result;
            }
        }

        private static void RunOnStaThread(Action action)
        {
            Exception failure = null;
            ThreadExceptionEventHandler handler = (_, e) => failure ??= e.Exception;
            // On the run's one Windows Forms thread: a second thread of Windows Forms beside it
            // crashes Mono's X11 driver.
            WindowsFormsThread.Context.Send(_ =>
            {
                Application.ThreadException += handler;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    failure ??= e;
                }
                finally
                {
                    Application.ThreadException -= handler;
                }
            }, null);
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }
    }
}
