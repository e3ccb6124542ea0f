using System.Drawing;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Capture.Forms.ScreenRegion;
using Zaldaren.Capture.Settings;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Capture
{
    /// <summary>
    /// The recording region picker (its recording controls ask the capture adapter program, run as
    /// its own process, for the sound sources). The program's settings classes (058's) are not
    /// built: the tests hand the picker settings of their own.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public class RegionPickerTests
    {
        private sealed class Settings : ICaptureSettings, IKeyboardShortcutSettings
        {
            public bool RecordSpeakers { get; set; }
            public bool RecordMicrophone { get; set; }
            public bool MoveWindowsToRecordingArea { get; set; }
            public bool ShowSystemTrayDuringRecording { get; set; }
            public string WorkingFolder { get; set; }
            public string SoundDeviceNameXP { get; set; }
            public int SoundDevice { get; set; }
            public int SoundSource { get; set; }
            public string VistaSoundDevice { get; set; }
            public int VistaMicrophoneID { get; set; }
            public string VistaPCSoundSourceName { get; set; }
            public string VistaMicSoundSourceName { get; set; }
            public SoundFormat SoundFormat { get; set; }
            public void FromCache(CaptureSettingsCache cache) { }
            public CaptureSettingsCache ToCache() => new CaptureSettingsCache();
            public Keys StopHotkey { get; set; } = Keys.F10;
            public Keys StopModifiers { get; set; } = Keys.Control;
            public Keys PauseHotkey { get; set; } = Keys.F9;
            public Keys PauseModifiers { get; set; } = Keys.Control;
            public Keys ScreenshotHotkey { get; set; } = Keys.F8;
            public Keys ScreenshotModifiers { get; set; } = Keys.Control;
        }

        public RegionPickerTests(ProductContainerFixture fixture)
        {
        }

        /// <summary>The picker made, shown and closed on the Windows Forms thread; returns its capture area.</summary>
        private static Rectangle PickedArea(Rectangle chosen)
        {
            var area = Rectangle.Empty;
            WindowsFormsThread.Context.Send(_ =>
            {
                var settings = new Settings();
                using (var picker = new RecordingRegionPicker(null, new Size(720, 540), new LogicalRect(chosen), null, settings, settings))
                {
                    picker.Show();
                    area = picker.CaptureArea.UnwrapLogical();
                    picker.Close();
                }
            }, null);
            return area;
        }

        [Fact]
        public void TheChosenRectangleIsTheCaptureArea()
        {
            Assert.Equal(new Rectangle(40, 30, 320, 240), PickedArea(new Rectangle(40, 30, 320, 240)));
        }

        [Fact]
        public void AnEmptyRectangleGivesTheStorySizeCentredOnTheScreen()
        {
            // The empty area is not taken: the size combo's choice for the story size (720 x 540)
            // is, in the middle of the screen.
            var area = PickedArea(Rectangle.Empty);
            Assert.Equal(new Size(720, 540), area.Size);
            var screen = Screen.PrimaryScreen.Bounds;
            Assert.InRange(area.Left + area.Width / 2 - (screen.Left + screen.Width / 2), -2, 2);
            Assert.InRange(area.Top + area.Height / 2 - (screen.Top + screen.Height / 2), -2, 2);
        }
    }
}
