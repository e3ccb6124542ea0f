/*
 * Creates a new project through the New command. If a fresh project actually replaced the current
 * file, it then marks that project to save to the cloud once the cloud projects have been waited
 * for.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Drawing;
using static Zaldaren.Instances;
using Zaldaren.Resources;
using ElbeLia.CloudManager;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;

using Autofac;

namespace ElbeLia.Commands
{
    public sealed class NewCloudProjectCommand : BaseCommand
    {
        private CloudProjectOpener cloudProjectOpener;

        /// <summary>
        /// Resolved from the container on first use and then cached in the field.
        /// </summary>
        private CloudProjectOpener CloudProjectOpener => this.cloudProjectOpener ?? (this.cloudProjectOpener = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<CloudProjectOpener>());

        public override string Text
        {
            get { return "New Cloud Project"; }
        }

        public override string ToolTipTitle
        {
            get { return "Start a new project that saves to the cloud"; }
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = !ProjectFileBase<IProject>.Loading;
        }

        protected override void OnExecute( params object[] values )
        {
            // The file is captured before New runs; if New is cancelled the same file remains, and
            // the comparison below skips cloud setup.
            StoryFile cf = StoryFile.CurrentFile;

            Command.GetCommand<NewCommand>().Execute();

            StoryFile nf = StoryFile.CurrentFile;

            if( nf != null && nf.IsNew && nf != cf)
            {
                // A null or false result leaves the new project with its default save target.
                if (!CloudProjectOpener.WaitForCloudProjects().GetValueOrDefault())
                    return;

                nf.DefaultsToCloudSave = true;
            }
        }
    }
}
