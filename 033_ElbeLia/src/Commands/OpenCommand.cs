namespace ElbeLia.Commands
{
    using System.Windows.Forms;
    using Zaldaren.Configuration;
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using ElbeLia.Commands.FileMenu;
    using Zaldaren.ThreeSixty.Remoting.Model;
    using Zaldaren.Windows.Forms;
    using Autofac;

    /// <summary>
    /// Displays the "open" dialog.
    /// </summary>
    public sealed class OpenCommand : Zaldaren.Design.Commands.OpenCommand
    {
        #region Constants

        /// <summary>
        /// Index into the open filter list; the dialog numbers filters from 1, so this selects the
        /// second entry.
        /// </summary>
        private const int ProjectFilterIndex = 2;

        #endregion

        #region Fields

        private IDesktopServiceConfiguration serviceConfiguration;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the service configuration.
        /// </summary>
        private IDesktopServiceConfiguration ServiceConfiguration
        {
            get
            {
                // The configuration is resolved from the container on first use and then cached.
                return serviceConfiguration ?? (serviceConfiguration = ContainerFactoryBase.Container.Resolve<IDesktopServiceConfiguration>());
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values"></param>
        /// <remarks>
        /// This method is guarenteed to have exception handling - do not add any.
        /// </remarks>
        protected override void OnExecute(params object[] values)
        {
            // A non-blank path passed as the first value opens that file directly and skips every
            // dialog.
            if (values != null && values.Length > 0 && !string.IsNullOrWhiteSpace(values[0] as string))
            {
                base.OnExecute(values);
            }
            
            // show the libabry opener
            else if (!ProjectFileBase<IProject>.Loading && this.ServiceConfiguration.IsCloudManagerAvailable)
            {
                IEnvironmentSettings settings = Zaldaren.Windows.Forms.Instances.EnvironmentSettings;

                OpenFileDialogWithButton dialog = new OpenFileDialogWithButton
                {
                    Filter = settings.ProjectOpenFilter,
                    FilterIndex = ProjectFilterIndex,
                    DefaultExtension = settings.DefaultExt,
                    InitialDirectory = settings.ProjectBrowseDirectory,
                    ButtonText = Properties.Resources.OpenDialogLibraryButton,
                    IsButtonProminent = true
                };

                // show the open dialog
                switch (dialog.ShowDialog(MainForm))
                {
                    case FileDialogWithButtonResult.FileChosen:
                        // The chosen file name is passed to the base command, which opens it.
                        base.OnExecute(dialog.FileName);
                        break;

                    case FileDialogWithButtonResult.ButtonClicked:
                        // The library button opens the cloud library picker in place of a file.
                        Command.GetCommand<OpenLibraryProjectCommand>().Execute();
                        break;
                }
            }
            else
            {
                // show the normal open dialog, we are loading or we have a service issue
                base.OnExecute(values);
            }
        }

        #endregion
    }
}
