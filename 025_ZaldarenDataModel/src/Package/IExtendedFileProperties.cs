/*
 * Describes editable application-level file properties as strings.
 */
namespace Zaldaren.DataModel.Package
{
    public interface IExtendedFileProperties
    {
        string Company { get; set; }

        string Application { get; set; }

        string AppVersion { get; set; }
    }
}
