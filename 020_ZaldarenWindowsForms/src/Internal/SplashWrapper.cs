namespace Zaldaren.Windows.Forms.Internal
{
    /// <summary>
    /// The splash the container hands out: shows <see cref="Splash"/> on the configured screen
    /// with the configured background.
    /// </summary>
    internal sealed class SplashWrapper : ISplash
    {
        private readonly ISplashConfiguration configuration;

        public SplashWrapper(ISplashConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public void Show(string initialStatusText = null) =>
            Splash.Show(configuration.TargetScreen, configuration.GetBackgroundImage(), initialStatusText);

        public void UpdateStatus(string status) => Splash.UpdateStatus(status);

        public void Hide() => Splash.Hide();
    }
}
