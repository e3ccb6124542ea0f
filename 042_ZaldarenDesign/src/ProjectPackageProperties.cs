using System.Drawing;

namespace Zaldaren.Design
{
    /// <summary>
    /// The package properties of a project file that the model reads: the file version it was
    /// written with and its stored thumbnail.
    /// </summary>
    public sealed class ProjectPackageProperties
    {
        public string Version { get; set; }

        public Image Thumbnail { get; set; }
    }
}
