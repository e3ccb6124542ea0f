namespace ElbeLia.Commands
{
    using System.Windows;
    using System.Windows.Interop;
    using Zaldaren.Configuration;
    using Zaldaren.Design.Commands;
    using ElbeLia.Packaging.Characters;
    using Autofac;

    /// <summary>
    /// Packages a content library character.
    /// </summary>
    internal sealed class PackageContentLibraryCharacter : FeatureCommand
    {
    
        /// <summary>
        /// The command is available only when the content library packaging feature is present.
        /// </summary>
        public override IFeature Feature => Features.ContentLibraryPackaging;

        /// <summary>
        /// Gets the display name of the object.
        /// </summary>
        public override string Text
        {
            get
            {
                return Properties.Resources.PackageContentLibraryCharacter;
            }
        }

        /// <summary>
        /// Gets the task pane title for the command.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                return Properties.Resources.PackageAContentLibraryCharacterTooltip;
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values"></param>
        protected override void OnExecute(params object[] values)
        {
            // A child scope registers the packaging module only for this dialog; disposing the
            // scope after ShowDialog releases its services.
            using (ILifetimeScope lifetimeScope = ContainerFactoryBase.Container.BeginLifetimeScope(builder =>
            {
                builder.RegisterModule(new Packaging.Characters.Module());
            }))
            {
                // build the main window
                Window window = lifetimeScope.Resolve<Packaging.Characters.View.CharacterPackagingDialog>();

                // configure the owner of the dialog
                new WindowInteropHelper(window).Owner = MainForm.Handle;

                // show the window
                window.ShowDialog();
            }
        }
    }
}
