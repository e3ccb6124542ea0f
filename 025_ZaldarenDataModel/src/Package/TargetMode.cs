/*
 * Says whether a relationship target is inside the package or outside it; Internal is 0.
 */
namespace Zaldaren.DataModel.Package
{
    public enum TargetMode
    {
        Internal,
        External
    }
}
