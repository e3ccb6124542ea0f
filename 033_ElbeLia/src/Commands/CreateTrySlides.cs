/*
 * Builds try-mode slides from a captured recording by passing the import context, its recording
 * and a progress reporter to SlideFactory.CreateSlides with RecordingMode.Try. The label and the
 * tooltip title share one resource string, and the command is always enabled and visible.
 */
namespace ElbeLia.Commands
{
    #region Namespaces

    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Enums;
    using Zaldaren.Resources.Properties;
    using ElbeLia.Capture.Import;
    using ElbeLia.Capture.Interfaces;
    using Zaldaren.Threading;
    using Zaldaren.Windows.Forms;
    using ElbeLia.Commands;

    #endregion

    public sealed class CreateTrySlides : BaseCommand
    {
        #region Constructors

        internal CreateTrySlides() { }

        #endregion

        #region Properties

        public override string Text => ElbeLia.Properties.Resources.CreateTrySlides;

        public override string ToolTipTitle =>  ElbeLia.Properties.Resources.CreateTrySlides;

        #endregion

        #region Protected Methods

        protected override void OnExecute(params object[] values)
        {
            // Expects the RecordingImportContext at index 0 and the IProgress at index 1. A
            // missing value or a wrong type throws here, before any slide is created.
            var importContext = (RecordingImportContext)values[0];
            var progress = (IProgress)values[1];
            var recording = importContext.Recording;
            SlideFactory.CreateSlides(RecordingMode.Try, recording, importContext, progress);
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }

        #endregion
    }
}
