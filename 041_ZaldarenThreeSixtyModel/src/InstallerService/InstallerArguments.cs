/*
 * Pairs the installer command line with the optional embedded-pipe arguments used for quiet runs.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    public sealed class InstallerArguments
    {
        public string Arguments { get; set; }
        public BurnEmbeddedArguments EmbeddedArguments { get; set; }
    }
}
