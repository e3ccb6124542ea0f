/*
 * Holds the selected culture name, readable and writable by the installer UI.
 */
namespace ElbeLia.Bootstrapper.Application;

internal interface IInstallOptions
{
    string Culture { get; set; }
}
