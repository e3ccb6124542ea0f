/*
 * Holds service objects for the UI layer as static properties that are set from inside this
 * assembly. Other code reads them once setup has assigned them; for example, the container's
 * activation callbacks fill EnvironmentSettings and FileEnvironmentSettings.
 */
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Configuration;


namespace Zaldaren.Windows.Forms
{
    public static class Instances
    {
        public static IMessageBox MessageBox { get; internal set; }
        
        public static IEnvironmentSettings EnvironmentSettings { get; internal set; }

        public static IFileEnvironmentSettings FileEnvironmentSettings { get; internal set; }

        public static IUserInterfaceCommands UserInterfaceCommands { get; internal set; }

        public static IAboutView AboutView { get; internal set; }

        public static IEulaView EulaView { get; internal set; }

        public static IProjectFileMessageBox ProjectFileMessageBox { get; internal set; }

        public static IUpgradeMessageBox UpgradeMessageBox { get; internal set; }

        public static IUICommands UICommands { get; internal set; }
    }
}
