namespace ElbeLia.Commands
{
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Windows.Forms;
    using ElbeLia;

    /// <summary>
    /// This member supports Zaldaren unit tests and is not intended to be used directly from your code.
    /// </summary>
    public class NewSimulationSceneCommand : BaseCommand
    {
        #region Constructor

        /// <summary>
        /// Constructs the command.
        /// </summary>
        internal NewSimulationSceneCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;           
            Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.NewFolder);
            Events = ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentProjectChanged;
            Enabled = false;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the display name of the object. This property can be bound to Word<p/>
        /// templates that control the way menus are configured when an object is added to them.
        /// </summary>
        public override string Text
        {
            get
            {
                return Properties.Resources.Scene;
            }
        }

        /// <summary>
        /// Gets the task pane title for the command.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                return Properties.Resources.NewSceneToolTip;
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values"></param>
        /// <remarks>
        /// This method is guarenteed to have exception handling - do not add any.
        /// </remarks>
        protected override void OnExecute(params object[] values)
        {
            // The update scope wraps the undo group, so the view refreshes once after both the
            // scene and any first slide exist.
            using (ProjectView.BeginUpdate(Properties.Resources.NewSimulationScene))
            {
                using(UndoManager.BeginUndoGrouping(Properties.Resources.NewSimulationScene))
                {
                    // The new scene becomes current before the slide count is read, so the check
                    // and the NewSlide command act on that scene.
                    ProjectProvider.CurrentScene = DoAddScene();

                    // create a slide only if a slide doesn't already exist
                    if (ProjectProvider.CurrentScene.Slides.Count == 0)
                    {
                        // NewSlide runs inside the same undo group, so a single undo removes the
                        // scene and its first slide together.
                        // Worked out in this view: New Slide is off in the slide view.
                        var newSlide = Command.GetCommand("NewSlide");
                        newSlide.Update();
                        newSlide.Execute();
                    }
                }
            }

            // The view is switched once the update and undo scopes have closed, so the switch is
            // not recorded as part of the new-scene undo step.
            View = Zaldaren.Design.UI.ViewType.Slide;
        }

        /// <summary>
        /// Overridable method to perform the add scene operation.
        /// </summary>
        /// <returns></returns>
        protected virtual IScene DoAddScene()
        {
            // The cast assumes the open story is a Project; any other story type throws here.
            return ((Project)ProgramState.Story).Scenes.New();
        }


        /// <summary>
        /// Updates the command.
        /// </summary>
        protected override void OnUpdate()
        {
            // The command is enabled only while a story is open.
            Enabled = ProgramState.Story != null;
            Visible = true;
        }

        #endregion
    }
}
