/*
 * Three settable strings for a package's company, application and application version.
 */
namespace Zaldaren.Package;

public interface IExtendedFileProperties
{
    string Company { get; set; }

    string Application { get; set; }

    string AppVersion { get; set; }
}
