/*
 * Immutable pair of an image and a url string, both fixed at construction.
 */
namespace Zaldaren.Design;

using System.Drawing;

public sealed class DrawOverlayArgs
{
        private readonly Image image;
        private readonly string url;

        public Image Image => this.image;
        public string Url => this.url;

        public DrawOverlayArgs(Image image, string url)
        {
            this.image = image;
            this.url = url;
        }
    }
