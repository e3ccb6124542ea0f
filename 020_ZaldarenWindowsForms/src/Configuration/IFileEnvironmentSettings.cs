namespace Zaldaren.Windows.Forms.Configuration
{
    /// <summary>
    /// Interface for the file environment settings service;
    /// </summary>
    public interface IFileEnvironmentSettings
    {
        /// <summary>
        /// Retrieves the full path to the common shared application data directory, for storage of shared (not user specific)
        /// application data. This directory will exists across versions and channels.
        /// </summary>
        string SharedApplicationData { get; }

        /// <summary>
        /// Retrieves the full path to the common, shared application local data directory, for storage of local (user inspecific)
        /// application data. This directory will exists across versions and channels.
        /// </summary>
        string SharedLocalApplicationData { get; }

        /// <summary>
        /// Retrieves the base of applications versioned data. 
        /// </summary>
        string ChannelVersionedProductApplicationData { get; }

        /// <summary>
        /// Retrieves the current saved workspace file for the specified product and channel.
        /// </summary>
        string WorkspaceFilePath { get; }

        /// <summary>
        /// Gets the built in players location.
        /// </summary>
        /// <value>The built in players path.</value>
        string BuiltInPlayersPath { get; }

        /// <summary>
        /// Retrieves the main directory for user created players.
        /// </summary>
        /// <value>The user players path.</value>
        string UserPlayersPath { get; }

        /// <summary>
        /// Retrieves the product application data directory, which will contain all workspace files for all versions of the
        /// current product.
        /// </summary>
        string VersionIndependentProductApplicationData { get; }

        /// <summary>
        /// Retrieves the product local application data directory, which will contain all workspace files for all versions of the
        /// current product.
        /// </summary>
        string VersionIndependentProductLocalApplicationData { get; }

        /// <summary>
        /// Retrieves the temp directory for the current user.
        /// </summary>
        string TempDirectory { get; }

        /// <summary>
        /// Gets the open XML word template path.
        /// </summary>
        string OpenXmlWordTemplatePath { get; }

        /// <summary>
        /// Gets the installed open XML word template path.
        /// </summary>
        string InstalledOpenXmlWordTemplatePath { get; }

        /// <summary>
        /// Gets the default project directory.
        /// </summary>
        string DefaultProjectDirectory { get; }

        /// <summary>
        /// Directory that holds local content.
        /// </summary>
        string LocalContentDirectory { get; }

        /// <summary>
        /// Returns the path of a new temporary file name.
        /// </summary>
        string GetTempFileName();

        /// <summary>
        /// Same as the parameterless overload but with the given extension, such as "png" or ".png"
        /// depending on the implementation.
        /// </summary>
        string GetTempFileName(string ext);
    }
}
