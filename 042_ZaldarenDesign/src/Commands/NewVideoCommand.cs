/*
 * Adds a command that lets the user pick a movie file and inserts it on the current slide inside
 * an undo group titled by the InsertVideo resource. Its Browse repeats the movie dialog of
 * NewFlashCommand, differing only in its title string, and updates the same remembered movie
 * directory.
 */
using System.IO;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Instances;
using Zaldaren.Windows.Forms.VisualStyles;

namespace Zaldaren.Design.Commands
{
    public sealed class NewVideoCommand : BaseCommand
    {
        private NewVideoCommand()
        {
            Shortcut = Shortcut.None;
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        }

        public override string Text => Resources.Properties.Resources.AndVideoDotDotDot;

        public override string ToolTipTitle => Resources.Properties.Resources.NewVideoToolTip;

        /// <summary>
        /// When Overridden in a derived class, derived classes should implement all logic associated with execution of the command.
        /// </summary>
        /// <param name="values">Values associated with the operation of the command.</param>
        protected override void OnExecute(params object[] values)
        {
            string filename = string.Empty;
            // Browse runs before the slide check, so the dialog still opens when no slide is
            // current; nothing is inserted then.
            if (Browse(ref filename) && ProjectProvider.CurrentSlide != null)
            {
                using (UndoManager.BeginUndoGrouping(Resources.Properties.Resources.InsertVideo))
                {
                    // The model-backed video shape (SwfShape) belongs to the DataModel generation,
                    // which this version leaves out: the shape is a SWF.
                    ShapeFactory.Create<SWF>(shape => shape.Initialize(ProjectProvider.CurrentSlide, filename));
                }
            }
        }

        protected override void OnUpdate()
        {
            // Always visible; enabled only while a slide is being edited.
            Enabled = EditingSlide;
            Visible = true;
        }

        public static bool Browse(ref string fileName)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = Properties.Resources.NewVideoCommandBrowseTitle;
                openFileDialog.Filter = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieOpenFilter;
                // One-based index: the second filter in MovieOpenFilter is preselected, with .swf
                // as the default extension.
                openFileDialog.FilterIndex = 2;
                openFileDialog.DefaultExt = ".swf";
                openFileDialog.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieDirectory;

                if (Dialog.ShowDialog(openFileDialog) == DialogResult.OK)
                {
                    // Rejects a file not recognised as a movie, warns the user and returns false
                    // with fileName untouched.
                    if (!AssetTypeCalculator.IsMovie(openFileDialog.FileName))
                    {
                        Assets.WarnUnsupportedMovie(openFileDialog.FileName);
                        return false;
                    }

                    fileName = openFileDialog.FileName;

                    // The folder is saved so the next movie dialog, here or in NewFlashCommand,
                    // starts in it.
                    Zaldaren.Windows.Forms.Instances.EnvironmentSettings.MovieDirectory = Path.GetDirectoryName(fileName);
                    return true;
                }
            }
            // Cancel or any non-OK dialog result returns false.
            return false;
        }
    }
}
