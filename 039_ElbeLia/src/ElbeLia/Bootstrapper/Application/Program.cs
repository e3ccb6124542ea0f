/*
 * Entry point that runs the WiX managed bootstrapper application host with a new
 * StorylineBootstrapperApplication and returns 0 once Run returns.
 */
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application
{
    public class Program
    {
        public static int Main()
        {
            ManagedBootstrapperApplication.Run(new StorylineBootstrapperApplication());
            return 0;
        }
    }
}
