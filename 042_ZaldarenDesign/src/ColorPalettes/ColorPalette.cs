/*
 * Keeps one named list of colors in memory and mirrors it to its own XML file, saving after every
 * change. A palette made by name gets its file path from Rename, which also does the first save.
 * One loaded from disk gets its path from LoadFromFile. Save writes a temporary file beside the
 * target and then swaps it in, and I/O errors in saving and loading are swallowed.
 */
using Zaldaren.IO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Design.ColorPalettes
{
    public sealed class ColorPalette
    {
        /// <summary>
        /// Full path of this palette's XML file. XmlSerializer handles only public members, so this
        /// is not stored in the file and LoadFromFile sets it after reading.
        /// </summary>
        private string path;
        public string Name
        {
            get; set;
        }

        public List<ColorPaletteColor> Colors
        {
            get; set;
        }

        public ColorPalette(string name)
        {
            // The list must exist before Rename runs, because Rename ends in Save, which
            // serializes it.
            this.Colors = new List<ColorPaletteColor>();

            this.Rename(name);
        }

        public ColorPalette()
        {
            //needed for deserialize
        }

        internal bool ContainsColor(Color color)
        {
            // Color equality also compares how a color was made, so a named color and the same
            // ARGB from FromArgb count as different.
            return this.Colors.Any(colorPaletteColor => colorPaletteColor.Color == color);
        }

        internal void AddColor(Color color)
        {
            this.Colors.Add(new ColorPaletteColor(color));

            this.Save();
        }

        internal void AddColors(IEnumerable<Color> colors)
        {
            this.Colors.AddRange(colors.Select(color => new ColorPaletteColor(color)));

            this.Save();
        }

        internal void RemoveColor(Color color)
        {
            this.Colors.RemoveAll(colorPaletteColor => colorPaletteColor.Color == color);

            this.Save();
        }
        
        internal void Clear()
        {
            this.Colors.Clear();

            this.Save();
        }

        internal void Delete()
        {
            FileHelper.TryDelete(this.path);
        }

        internal void Rename(string newName)
        {
            // With the same name, the current file is kept and no save happens.
            if (newName == this.Name)
            {
                return;
            }

            FileHelper.TryDelete(this.path);

            this.Name = newName;

            // The name is made file-safe and given the .xml extension that the loader filters on.
            // The path is then made unique within the palettes folder.
            this.path = FileHelper.GetUniqueFileName(Path.Combine(ColorPalettesProvider.ColorPalettesPath, $"{FileHelper.GetValidFileName(newName)}.xml"));

            this.Save();
        }

        internal static ColorPalette LoadFromFile(string filePath)
        {
            try
            {
                XmlSerializer serializer = GetXmlSerializer();

                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (XmlTextReader reader = new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Prohibit })
                {
                    // A file that is not a serialized ColorPalette returns null instead of
                    // throwing. DTDs are prohibited, so a file containing one throws and also ends
                    // up as null.
                    if (serializer.CanDeserialize(reader))
                    {
                        var colorPalette = (ColorPalette)serializer.Deserialize(reader);

                        colorPalette.path = filePath;

                        return colorPalette;
                    }
                }
            }
            catch (Exception)
            {
                //the file was corrupt.  lets not crash
            }

            return null;
        }

        private void Save()
        {
            string tempPath = null;

            try
            {
                XmlSerializer serializer = GetXmlSerializer();

                var directory = Path.GetDirectoryName(path);
                Directory.CreateDirectory(directory);

                tempPath = Path.Combine(directory, Path.GetRandomFileName());

                //write to a temp file first and then overwrite if all is well since the write can lock up windows explorer or cortana and cause a crash
                using (FileStream stream = File.Create(tempPath))
                using (XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8)
                {
                    Formatting = Formatting.Indented
                })
                    serializer.Serialize(writer, this);

                // File.Replace needs an existing destination, so the first save of a new path uses
                // Move.
                if (File.Exists(path))
                {
                    File.Replace(tempPath, path, null);
                }
                else
                {
                    File.Move(tempPath, path);
                }
            }
            catch (Exception)
            {
                // On failure the in-memory list keeps its changes while the file stays as it was,
                // and only the temp file is removed.
                FileHelper.TryDelete(tempPath);
            }
        }

        private static XmlSerializer GetXmlSerializer()
        {
  
            // Falls back to a directly built serializer if the factory returns null.
            return new XmlSerializerFactory().CreateSerializer(typeof(ColorPalette)) ??
                new XmlSerializer(typeof(ColorPalette));
        }
    }
}
