/*
 * Leaf element whose Text holds a file path to an image. Reading Image loads that file, and
 * setting it saves the image to a new temporary file and stores that file's path.
 */
using System.Drawing;
using System.IO;

namespace Zaldaren.DataModel
{
    public abstract class ModelImageElement : ModelLeafTextElement
    {
        protected ModelImageElement()
        {
        }

        public Image Image
        {
            get
            {
                // Each read returns a new Image object.
                if (this.HasImage == false)
                {
                    return null;
                }
                // The image is loaded from memory so the file is not held open.
                return Image.FromStream(new MemoryStream(File.ReadAllBytes(this.Text)));
            }
            set
            {
                // Text is cleared first, so assigning null leaves no path and HasImage becomes
                // false.
                this.Text = string.Empty;

                if (value != null)
                {
                    this.Text = Path.GetTempFileName();
                    value.Save(this.Text);
                }
            }
        }

        public bool HasImage =>
            string.IsNullOrEmpty(this.Text) == false && File.Exists(this.Text);
    }
}
