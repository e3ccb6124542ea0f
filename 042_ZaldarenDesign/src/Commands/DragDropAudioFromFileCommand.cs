/*
 * Adds the sound file whose path is the single string argument, using AddSoundClips from the
 * ribbon sound command. Afterwards it refreshes the editing context of the main form that hosts a
 * visible slide view.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Adds a sound file dropped onto the slide.
	/// </summary>
    public class DragDropAudioFromFileCommand : RibbonSoundFromFileCommand
    {
        protected override void OnExecute(params object[] values)
        {
            // Anything other than exactly one string argument is ignored.
            if (values.Length != 1 || !(values[0] is string))
                return;
            string path = (string)values[0];

            ISound[] sounds = AddSoundClips(new string[] { path });
            // No refresh takes place unless exactly one sound came back.
            if (sounds == null || sounds.Length != 1)
                return;


            SlideView view = SlideView;
            if (view != null && view.Visible)
            {
                MainFormBase mainForm = view.ParentForm as MainFormBase;
                if (mainForm != null)
                {
                    mainForm.UpdateEditingContext();
                }
            }
        }
    }
}
