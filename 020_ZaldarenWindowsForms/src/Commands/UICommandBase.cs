/*
 * Base class for UI commands. Before the base execution steps run, it cancels any live preview in
 * progress. The tooltip provider is always read from the application-wide ZaldarenApplication
 * provider. On dispose, UpdateEvents is reset to zero once base disposal has finished.
 */
using Zaldaren.ComponentModel;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Windows.Forms.Commands
{
    public abstract class UICommandBase : CommandBase
    {
        internal protected uint UpdateEvents { get; set; }

        public static MainFormBase MainFormBase => MainFormBase.Current;

        public override IToolTipProvider ToolTipProvider
        {
            get => ZaldarenApplication.ToolTipProvider;
            // The setter still stores into the base property, but the getter above never reads
            // that stored value, so a set has no visible effect through this property.
            set => base.ToolTipProvider = value;
        }

        protected override void OnExecuting(params object[] values)
        {
            if (LivePreviewContext.LivePreviewService != null)
            {
                LivePreviewContext.LivePreviewService.CancelLivePreview();
            }

            base.OnExecuting(values);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            UpdateEvents = 0;
        }
    }
}
