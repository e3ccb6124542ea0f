/*
 * Builds the file-system locations the application reads and writes. These are per-user roaming
 * and local folders under a shared "Zaldaren" folder, product and channel subfolders beneath them,
 * and folders beside the running executable for built-in players, content and the installed Word
 * template. Each path is recomputed from the environment and the injected product information on
 * every property read; nothing is cached. Temp paths and temp file names are handed to PathHelper.
 */
using System;
using System.IO;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Model;

namespace Zaldaren.Windows.Forms.Configuration;

public sealed class FileEnvironmentSettings : IFileEnvironmentSettings
{
    /// <summary>
    /// Supplies the product name and the channel path segment; every product-dependent path reads
    /// it afresh, so it must be set before any of those properties are used.
    /// </summary>
    readonly IProductInformation productInformation;
    const string ZaldarenFolder = "Zaldaren";
    const string PlayersFolderName = "Players";
    private const string OpenXmlWordTemplateName = "template.dotx";

    /// <summary>
    /// Roaming AppData\Zaldaren, shared by all products.
    /// </summary>
    public string SharedApplicationData =>
        Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            ZaldarenFolder);

    public string SharedLocalApplicationData =>
        Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            ZaldarenFolder);

    /// <summary>
    /// Example: AppData\Zaldaren\&lt;Product&gt;\&lt;channel segment&gt;, below the
    /// version-independent product folder.
    /// </summary>
    public string ChannelVersionedProductApplicationData =>
        Path.Combine(
            VersionIndependentProductApplicationData,
            productInformation.ChannelVersionedPathSegment);
    
    /// <summary>
    /// Kept per channel, for example AppData\Zaldaren\&lt;Product&gt;\&lt;channel
    /// segment&gt;\workspace.xml.
    /// </summary>
    public string WorkspaceFilePath =>
        Path.Combine(
            this.ChannelVersionedProductApplicationData,
            "workspace.xml");

    /// <summary>
    /// Resolved from the entry assembly's folder, so it follows wherever the program is installed.
    /// </summary>
    public string BuiltInPlayersPath =>
        Path.Combine(
            Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()),
            PlayersFolderName);

    /// <summary>
    /// Uses the same folder name as BuiltInPlayersPath but sits under the per-channel roaming
    /// folder.
    /// </summary>
    public string UserPlayersPath =>
        Path.Combine(
            this.ChannelVersionedProductApplicationData,
            PlayersFolderName);

    public string VersionIndependentProductApplicationData => 
        Path.Combine(SharedApplicationData, productInformation.Product.ToString());

    public string VersionIndependentProductLocalApplicationData =>
        Path.Combine(SharedLocalApplicationData, productInformation.Product.ToString());

    public string TempDirectory =>
        PathHelper.GetTempPath();
    
    /// <summary>
    /// User copy of the Word template in the shared roaming folder. The installed copy is in the
    /// Zaldaren folder beside the program.
    /// </summary>
    public string OpenXmlWordTemplatePath =>
        Path.Combine(this.SharedApplicationData, OpenXmlWordTemplateName);

    /// <summary>
    /// Resolves to &lt;program folder&gt;\Zaldaren\template.dotx, the installed counterpart of
    /// OpenXmlWordTemplatePath.
    /// </summary>
    public string InstalledOpenXmlWordTemplatePath =>
        Path.Combine(Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()), ZaldarenFolder, OpenXmlWordTemplateName);

    /// <summary>
    /// Read from ProjectFolder.Location each time, not from the product information.
    /// </summary>
    public string DefaultProjectDirectory => ProjectFolder.Location;

    public string LocalContentDirectory =>
        Path.Combine(
            Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()),
            "content");

    public FileEnvironmentSettings(IProductInformation productInformation)
    {
        this.productInformation = productInformation;
    }

    public string GetTempFileName()
    {
        return PathHelper.GetTempFileName();
    }

    public string GetTempFileName(string ext)
    {
        return PathHelper.GetTempFileName(ext);
    }
}
