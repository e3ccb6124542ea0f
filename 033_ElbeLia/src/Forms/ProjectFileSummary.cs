/*
 * Reads a project file's title and thumbnail and returns null for whatever could not be read. Any
 * failure is caught and discarded, so it never throws. Storage files are read through
 * PackageEnvelope first; the compound-file summary is read only when that attempt produced no
 * thumbnail. Other files are read through XPackageProperties.
 */
using System.Drawing;
using Zaldaren.Document;
using Zaldaren.IO.Packaging;
using Zaldaren.IO.Storage;

namespace ElbeLia.Forms
{
    internal static class ProjectFileSummary
    {
        public static (string title, Image thumbnail) Read(string filePath)
        {
            string title = null;
            Image thumbnail = null;

            // Chooses between the storage-file path and the package-properties path; each has its
            // own catch-all.
            if (PackageEnvelope.IsStorageFile(filePath))
            {
                try
                {
                    using (var envelope = PackageEnvelope.OpenReadOnly(filePath))
                    {
                        try
                        {
                            var thumbnailImage = envelope.Properties.Thumbnail;
                            if (thumbnailImage != null)
                            {
                                // A new Bitmap is built from the envelope's image rather than
                                // keeping the envelope's object, which the using block then
                                // disposes.
                                thumbnail = new Bitmap(thumbnailImage);
                            }

                            if (envelope.Properties.Title != null)
                            {
                                title = envelope.Properties.Title;
                            }
                        }
                        catch
                        {
                           
                        }
                    }
                    // Fallback reached when the envelope had no thumbnail or threw; a non-null
                    // summary title here overwrites any title taken from the envelope.
                    if (thumbnail == null)
                    {
                        try
                        {
                            using (var compoundFile = new CompoundFile())
                            {
                                compoundFile.Open(filePath, true);
                                var thumbnailImage = compoundFile.Summary.Thumbnail;
                                if (thumbnailImage != null)
                                {
                                    // Unlike the other two paths, the compound file's image is
                                    // returned as is, without wrapping it in a new Bitmap.
                                    thumbnail = thumbnailImage;
                                }

                                if (compoundFile.Summary.Title != null)
                                {
                                    title = compoundFile.Summary.Title;
                                }
                            }
                        }
                        catch
                        {
                            
                        }
                    }
                }
                catch
                {
                    
                }
            }
            else
            {
                try
                {
                    using (var document = XPackageProperties.Open(filePath))
                    {
                       

                        if (document.Thumbnail != null)
                        {
                            thumbnail = new Bitmap(document.Thumbnail);
                        }

                        // Assigned even when null, unlike the storage path, which only assigns
                        // non-null titles.
                        title = document.Properties.Title;
                    }
                }
                catch
                {
                    
                }
            }
            // Either element, or both, can be null.
            return (title, thumbnail);
        }
    }
}
