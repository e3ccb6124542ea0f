/*
 * Exposes one read-only IsDefault flag for an object.
 */
namespace Zaldaren.Wpf;

public interface IDefaultable
{
    bool IsDefault { get; }
}
