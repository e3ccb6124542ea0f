/*
 * Pairs the finished command-line text with the pipe data it contains; EmbeddedArguments stays
 * null unless the mode is silent.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal
{
    internal sealed class InstallerArguments
    {
        public string Arguments
        {
            get;
            set;
        }

        public BurnEmbeddedArguments EmbeddedArguments
        {
            get;
            set;
        }
    }
}
