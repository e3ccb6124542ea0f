using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms.Internal
{
    /// <summary>
    /// Where the splash shows and what it shows: the screen the main form was last on (from its
    /// saved bounds; the primary screen when none are saved) and the background image read from
    /// the program's stream.
    /// </summary>
    internal sealed class SplashConfiguration : ISplashConfiguration
    {
        private readonly Type mainFormType;
        private readonly Func<Stream> backgroundImageStream;

        public SplashConfiguration(Type mainFormType, Func<Stream> backgroundImageStream)
        {
            this.mainFormType = mainFormType;
            this.backgroundImageStream = backgroundImageStream;
        }

        public Screen TargetScreen
        {
            get
            {
                Rectangle bounds = Instances.EnvironmentSettings?.GetFormBounds(mainFormType) ?? Rectangle.Empty;
                return bounds.IsEmpty ? Screen.PrimaryScreen : Screen.FromRectangle(bounds);
            }
        }

        public IImageContainer GetBackgroundImage()
        {
            using (Stream stream = backgroundImageStream())
                return new ImageContainer(stream);
        }
    }
}
