/*
 * Holds whether the installer service belongs to the 360 app; when it does not, the service is
 * started with the IsBundledWithStorylineArg flag defined here.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    public class InstallerServiceConfiguration : IInstallerServiceConfiguration
    {
        public const string IsBundledWithStorylineArg = "--IsBundledWithStoryline";
        public bool IsBundledWithThreeSixtyApp { get; }

        public InstallerServiceConfiguration(bool isBundledWithThreeSixtyApp)
        {
            IsBundledWithThreeSixtyApp = isBundledWithThreeSixtyApp;
        }
    }
}
