using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    /// <summary>
    /// The base of the commands that play the selected media on the slide (a sound, a marker's audio)
    /// and stop it again: executing plays, or stops what plays. While it plays, Escape stops it
    /// (a message filter the subclasses remove when the media stops). The button is checked while
    /// the media plays and enabled when there is media to play.
    /// </summary>
    public abstract class PreviewMediaCommand : BaseCommand, IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;

        protected PreviewMediaCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
        }

        protected abstract bool IsPlaying { get; }

        protected abstract bool HasMedia { get; }

        protected abstract void Play();

        protected abstract void Stop();

        protected override void OnExecute(params object[] values)
        {
            if (IsPlaying)
            {
                Stop();
            }
            else
            {
                Application.AddMessageFilter(this);
                Play();
            }
            Update();
        }

        protected override void OnUpdate()
        {
            Enabled = HasProject && HasMedia;
            Checked = IsPlaying;
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN && (Keys)(int)m.WParam == Keys.Escape && IsPlaying)
            {
                Stop();
                return true;
            }
            return false;
        }
    }
}
