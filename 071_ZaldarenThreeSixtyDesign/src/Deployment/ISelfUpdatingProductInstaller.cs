/*
 * Extends the product installer with a flag reporting that installation has begun.
 */
namespace Zaldaren.ThreeSixty.Design.Deployment
{
    public interface ISelfUpdatingProductInstaller : IProductInstaller
    {
        bool InstallationStarted { get; }    
    }
}
