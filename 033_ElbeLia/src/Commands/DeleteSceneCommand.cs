/*
 * Deletes the current scene, after an optional warning, inside one undo grouping. It then clears
 * the current scene and slide and drops the thumbnail providers of the deleted scene's slides.
 * OnUpdate enables the command only when a project is open and the current scene exists and
 * reports CanDelete.
 */
namespace ElbeLia.Commands
{
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources;
    using Zaldaren.Resources.Properties;
    using Zaldaren.Windows.Forms;

    public class DeleteSceneCommand : BaseCommand
    {
        #region Constructor

        protected DeleteSceneCommand()
        {
            // Starts disabled, with no shortcut and the quick access key D, until OnUpdate runs.
            Shortcut = System.Windows.Forms.Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.Delete32);
            Events = ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentSceneChanged;
            Enabled = false;
            QuickAccessKey = "D";
        }

        #endregion

        #region Properties

        public override string Text
        {
            get
            {
                return Zaldaren.Resources.Properties.Resources.DeleteNewLineScene;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Resources.Properties.Resources.DeleteSceneToolTip;
            }
        }

        #endregion

        #region Protected Methods

        protected override void OnExecute(params object[] values)
        {
            // An optional bool first value set to false turns the confirmation off. With no values
            // the warning is shown, and a first value that is not a bool throws on the cast.
            bool showMessageBox = true;

            if (!IsNullOrEmpty(values))
            {
                showMessageBox = (bool)values[0];
            }

            if (!showMessageBox || Zaldaren.Windows.Forms.MessageBoxEx.ShowWarning(ElbeLia.Properties.Resources.DeleteSceneConfirmation, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.DeleteSpaceScene))
                {
                    // The scene is read before CurrentScene is set to null and is removed from its
                    // own Scenes collection. CurrentSlide is cleared along with it.
                    var scene = ProjectProvider.CurrentScene;
                    scene.Scenes.Remove(scene);
                    ProjectProvider.CurrentScene = null;
                    ProjectProvider.CurrentSlide = null;

                    foreach (ISlide slide in scene.Slides)
                    {
                        slide.ClearAllThumbnailProviders();
                    }
                }
            }
        }

        protected override void OnUpdate()
        {            
            Enabled = HasProject &&
                      ProjectProvider.CurrentScene != null &&
                      ProjectProvider.CurrentScene.CanDelete;
            Visible = true;
        }

        #endregion
    }
}
