/*
 * Adds a publisher to the shared ThreeSixty.Model reach factory.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IReachFactory : ThreeSixty.Model.IReachFactory
    {
        IReachPublisher Publisher { get; }
    }
    
}
