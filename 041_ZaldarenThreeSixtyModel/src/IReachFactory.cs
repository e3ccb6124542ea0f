/*
 * Exposes the Reach publisher through one read-only property.
 */
namespace Zaldaren.ThreeSixty.Model;

public interface IReachFactory
{
  IReachPublisher Publisher { get; }
}
