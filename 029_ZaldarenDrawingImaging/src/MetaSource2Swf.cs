/*
 * Writes the given metafile sources into one SWF file named after the link id inside the given
 * folder and returns that path. The AS3 variant writes the same file first and then, if it exists,
 * rewrites it in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging
{
    public static class MetaSource2Swf
    {
        public static string ConvertToAs2(IList<MetaSource> metaFiles, string linkId, string folderPath, int jpegQuality = 80, IList<ExternalSwf> externalSwfs = null)
        {
            if (metaFiles == null)
            {
                throw new ArgumentNullException("metaFiles");
            }

            if (string.IsNullOrEmpty(linkId))
            {
                throw new ArgumentNullException("linkId");
            }
            
            // With linkId "logo" this yields "logo.swf" under folderPath.
            var filePath = Path.Combine(folderPath, linkId + ".swf");
            
            // The using block disposes the writer before the path is returned, so ConvertToAs3
            // only touches the file after writing ends.
            using (var s = new Emf2Swf(filePath))
            {
                s.Add(metaFiles, linkId, jpegQuality, externalSwfs);
            }
            return filePath;
        }

        public static string ConvertToAs3(IList<MetaSource> metaFiles, string linkId, string folderPath, int jpegQuality = 80, IList<ExternalSwf> externalSwfs = null)
        {
            var filePath = ConvertToAs2(metaFiles, linkId, folderPath, jpegQuality, externalSwfs);
            // Source and target are the same path, so the AS3 output replaces the AS2 file.
            if (File.Exists(filePath))
                Emf2Swf.Convert2AS3(filePath, filePath, linkId);
            return filePath;
        }
    }
}
