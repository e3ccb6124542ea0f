/*
 * Wraps one template file on disk. The constructor reads the file's embedded thumbnail, either
 * from a package envelope or from package properties, and redraws it as a 64x64 image with a drop
 * shadow. ToString supplies the display name, which sorting also uses. WorkingPath hands out a
 * copy of the file in the temp folder. Copies are tracked in one static dictionary keyed by the
 * lower-cased path, so every instance for the same file shares one copy until that copy disappears
 * from disk.
 */
using Zaldaren.Windows.Forms.Configuration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.IO.Packaging;
using Zaldaren.Windows.Forms;
using Marshal = System.Runtime.InteropServices.Marshal;
using Zaldaren.Document;
using Zaldaren;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Templates
{
    sealed class TemplateFile : DisposableBase, IComparable
    {
        /// <summary>
        /// Shared by all instances and never pruned. An entry is replaced only when its recorded
        /// copy no longer exists.
        /// </summary>
        static readonly Dictionary<string, string> WorkingPaths = new Dictionary<string, string>();

        public string Path { get; private set; }
        public Image Thumbnail { get; private set; }

        public string WorkingPath
        {
            get
            {
                // Lower-casing makes paths that differ only in letter case share one working copy.
                string key = Path.ToLower();

                string workingPath = null;
                if (WorkingPaths.ContainsKey(key))
                {
                    workingPath = WorkingPaths[key];
                }

                // A fresh copy is made when none was recorded or the recorded temp file was
                // deleted. Callers get this copy, never Path itself.
                if (string.IsNullOrEmpty(workingPath) || !File.Exists(workingPath))
                {
                    workingPath = PathHelper.GetTempFileName(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.TempDirectory, ".storytemplate");
                    File.Copy(Path, workingPath, true);
                    WorkingPaths[key] = workingPath;
                }

                return workingPath;
            }
        }

        void SetThumbnail(Image image)
        {
            if (image == null)
            {
                // A missing embedded thumbnail falls back to the application's generic document
                // image, so every fully constructed instance whose thumbnail was read gets a
                // Thumbnail.
                image = ZaldarenApplication.Doc64;
            }

            // shrink image to fit into box
            Rectangle sourceImageRect = DrawingHelper.ShrinkImageToFit(new Rectangle(0, 0, 64, 64), new Rectangle(0, 0, image.Width, image.Height), image);

            // Create a new 64x64 bitmap that is transparent.
            Bitmap thumbnail = new Bitmap(64, 64, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(thumbnail))
            {
                // make our rectangle slightly smaller
                sourceImageRect.Inflate(-6, -6);

                // draw the new shadow
                Zaldaren.Drawing.Imaging.ImagingHelper.DrawDropShadow(g, sourceImageRect);

                // Shrinking by 6 and then growing by 4 leaves the image 2 pixels wider than the
                // shadow rectangle on each side. For example, a fitted 64x64 rectangle becomes
                // 52x52 at offset 6 for the shadow and 60x60 at offset 2 for the image.
                sourceImageRect.Inflate(4, 4);
                g.DrawImage(image, sourceImageRect);
            }

            this.Thumbnail = thumbnail;
        }

        /// <summary>
        /// Constructs TemplateFile object.
        /// </summary>
        /// <param name="path"></param>
        public TemplateFile(string path)
        {
            Path = path;

            // Two storage formats are handled, and both end in SetThumbnail. An exception from
            // either branch leaves the constructor, and GetTemplates catches it to skip the file.
            if (PackageEnvelope.IsStorageFile(path))
            {
                PackageEnvelope envelope = PackageEnvelope.OpenReadOnly(path);
                // When the envelope cannot be opened, Thumbnail stays null.
                if (envelope != null)
                {
                    try
                    {
                        SetThumbnail(envelope.Properties.Thumbnail);
                    }
                    finally
                    {
                        // Disposed even when SetThumbnail throws.
                        envelope.Dispose();
                    }
                }
            }
            else
            {
                using (XPackageProperties properties = XPackageProperties.Open(path))
                {
                    SetThumbnail(properties.Thumbnail);
                }
            }
        }

        public override string ToString()
        {
            return TemplatesAspectRatioHelper.GetTemplateDisplayName(Path);
        }

        #region IDisposable Members

        protected override void DisposeManagedResources()
        {
            // The null check and reset let disposal run more than once without disposing the image
            // twice.
            if (this.Thumbnail != null)
            {
                this.Thumbnail.Dispose();
                this.Thumbnail = null;
            }
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        #endregion

        #region IComparable Members

        int IComparable.CompareTo(object obj)
        {
            // since we want to sort by name, just do that here
            TemplateFile x = obj as TemplateFile;
            // Sorting compares display names with the culture-sensitive string CompareTo, so the
            // order matches what the user reads.
            return ToString().CompareTo(x.ToString());
        }

        #endregion
    }
}
