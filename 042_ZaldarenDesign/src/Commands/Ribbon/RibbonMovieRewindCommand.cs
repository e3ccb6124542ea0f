/*
 * Defines the ribbon toggle for rewinding a video after playback. Each execution flips
 * FormatterContext.RewindMovie and then calls Update so the checked state follows. A check change
 * is routed through Execute. OnUpdate enables the toggle only when a project is open and
 * FormatterContext.Video is set.
 */
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using System;

namespace Zaldaren.Design.Commands.Ribbon
{
    ///<summary>
    /// RibbonMovieRewindCommand
    ///</summary>
    public sealed class RibbonMovieRewindCommand : BaseCommand
    {
        #region Class Methods

        /// <summary>
        /// Enabled starts false until an update on a project, slide or selection change evaluates
        /// the current state.
        /// </summary>
        internal RibbonMovieRewindCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
            Enabled = false;
            Visible = true;
            QuickAccessKey = "E";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value></value>
        public override string Text
        {
            get { return Properties.Resources.RewindVideoAfterPlaying; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        /// <value></value>
        public override string ToolTipTitle
        {
            get { return Zaldaren.Resources.Properties.Resources.RewindVideoAtEndToolTip; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when execute.
        /// </summary>
        /// <param name="values"></param>
        protected override void OnExecute(params object[] values)
        {
            // The flag is flipped first and Update(null) then re-runs OnUpdate, so Checked
            // reflects the new value at once.
            FormatterContext.RewindMovie = !FormatterContext.RewindMovie;
            Update(null);
        }

        /// <summary>
        /// Called when check changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCheckChanged(EventArgs e)
        {
            // Each check change toggles the flag exactly once, by going through Execute.
            Execute();
        }

        /// <summary>
        /// Updates the command.
        /// </summary>
        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = HasProject && FormatterContext.Video != null;
            // Checked depends on Enabled: with no project or no video, the toggle shows unchecked
            // even if RewindMovie is true.
            Checked = Enabled && FormatterContext.RewindMovie;
        }

        #endregion
    }
}
