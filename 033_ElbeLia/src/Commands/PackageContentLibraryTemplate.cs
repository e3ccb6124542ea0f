namespace ElbeLia.Commands
{
    using System.Windows;
    using System.Windows.Interop;
    using Zaldaren.Configuration;
    using Zaldaren.Design.Commands;
    using ElbeLia.Packaging.Templates;
    using Autofac;

    /// <summary>
    /// Packages a content library template.
    /// </summary>
    internal sealed class PackageContentLibraryTemplate : FeatureCommand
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
                return Properties.Resources.PackageContentLibraryTemplate;
            }
        }

        /// <summary>
        /// Gets the task pane title for the command.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                return Properties.Resources.PackageAContentLibraryTemplateTooltip;
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values"></param>
        protected override void OnExecute(params object[] values)
        {
            // A child scope registers the template packaging module only for this dialog and is
            // disposed after the dialog closes.
            using (ILifetimeScope lifetimeScope = ContainerFactoryBase.Container.BeginLifetimeScope(builder =>
            {
                builder.RegisterModule(new Packaging.Templates.Module());
            }))
            {
                // build the main window
                Window window = lifetimeScope.Resolve<Packaging.Templates.View.TemplatePackagingDialog>();

                // configure the owner of the dialog
                new WindowInteropHelper(window).Owner = MainForm.Handle;

                // show the window
                window.ShowDialog();
            }
        }
    }
}
