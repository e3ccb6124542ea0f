/*
 * Defines a Save FBR File command that starts disabled and hidden; its empty execute and update
 * handlers never change those flags, and its text comes from the project resources.
 */
using ZaldarenLIB = Zaldaren;

namespace ElbeLia.Commands
{
    using Zaldaren.Design.Commands;
    using Properties;

    [ZaldarenDisplayName("Save FBR &File")]
    public sealed class SaveFBRFileCommand : BaseCommand
    {
        internal SaveFBRFileCommand()
        {
            this.Enabled = false; this.Visible = false;
        }

        public override string Text => Resources.SaveNewLineFBRFile;

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {

        }

        protected override void OnUpdate()
        {

        }
    }
}
