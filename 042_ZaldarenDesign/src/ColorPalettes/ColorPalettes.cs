/*
 * Holds the in-memory set of color palettes and creates or deletes them together with their files.
 * Load reads each .xml file in the palettes folder and skips those that fail to parse. Two
 * one-time setups add palettes: custom colors migrated from the color picker, guarded by a flag in
 * product-channel settings, and a ten-color standard palette, guarded by a flag in common
 * settings. Each flag is only ever written as true. New palettes get names made unique by
 * GetPaletteName.
 */
using Zaldaren.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zaldaren.Design.ColorPalettes
{
    internal sealed class ColorPalettes
    {
        public const string ColorPaletteFileExtension = ".xml";

        private readonly Lazy<IProductChannelSettings> settings;

        private readonly Lazy<ICommonSettings> commonSettings;

        private readonly List<ColorPalette> palettes;

        /// <summary>
        /// A read-only view over the live list, so it reflects later adds and removals.
        /// </summary>
        public IReadOnlyList<ColorPalette> Palettes => this.palettes.AsReadOnly();

        public ColorPalette NewPalette(string newPaletteName)
        {
            // The constructor already writes the palette's file.
            var colorPalette = new ColorPalette(newPaletteName);

            this.palettes.Add(colorPalette);

            return colorPalette;
        }

        public void DeletePalette(ColorPalette colorPalette)
        {
            this.palettes.Remove(colorPalette);

            colorPalette.Delete();
        }

        private void Load()
        {
            if (!Directory.Exists(ColorPalettesProvider.ColorPalettesPath))
            {
                return;
            }

            foreach (string filePath in Directory.GetFiles(
                ColorPalettesProvider.ColorPalettesPath,
                $"*{ColorPaletteFileExtension}"
            ))
            {
                var colorPalette = ColorPalette.LoadFromFile(filePath);

                // Unreadable or non-palette files come back null and are left out.
                if (colorPalette != null)
                {
                    this.palettes.Add(colorPalette);
                }
            }
        }

        private void MigrateCustomColorsIfNeeded()
        {
            if (this.ReadSetting("CustomColorsMigrated"))
            {
                return;
            }

            var customColors = Windows.Forms.ColorPickerDialog.GetCustomColors(
                Workspace.CustomColors
            )
                .Where(color => !color.IsEmpty)
                .ToList();

            // No palette is made when there are no non-empty custom colors. The flag below is
            // still written, so the migration does not run again.
            if (customColors.Any())
            {
                var colorPalette = new ColorPalette(this.GetPaletteName(Properties.Resources.CustomColorsPaletteName));
                colorPalette.AddColors(customColors);
                this.palettes.Add(colorPalette);
            }

            this.WriteSetting("CustomColorsMigrated");
        }

        private void CreateStandardColorsIfNeeded()
        {
            IEnumerable<System.Drawing.Color> GetStandardColors()
            {
                return new[]
                {
                    System.Drawing.Color.FromArgb(192, 0, 0),
                    System.Drawing.Color.FromArgb(255, 0, 0),
                    System.Drawing.Color.FromArgb(255, 192, 0),
                    System.Drawing.Color.FromArgb(255, 255, 0),
                    System.Drawing.Color.FromArgb(146, 208, 80),
                    System.Drawing.Color.FromArgb(0, 176, 80),
                    System.Drawing.Color.FromArgb(0, 176, 240),
                    System.Drawing.Color.FromArgb(0, 112, 192),
                    System.Drawing.Color.FromArgb(0, 32, 96),
                    System.Drawing.Color.FromArgb(112, 48, 160)
                };
            }

            if (this.ReadSetting("StorylineStandardColorsCreated", true))
            {
                return;
            }

            var colorPalette = new ColorPalette(this.GetPaletteName(Properties.Resources.StandardColorsPaletteName));
            colorPalette.AddColors(GetStandardColors());
            this.palettes.Add(colorPalette);
            this.WriteSetting("StorylineStandardColorsCreated", true);
        }

        private bool ReadSetting(string setting, bool common = false)
        {
            // Reads with a default of false and parses its text form. Any value that is not "True"
            // or "False" (case-insensitive) counts as false.
            return
                bool.TryParse($"{this.GetSettings(common).Read(setting, false)}", out bool value) && value;
        }

        private void WriteSetting(string setting, bool common = false)
        {
            this.GetSettings(common)
                .Write(setting, true);
        }

        private Zaldaren.Configuration.ISettings GetSettings(bool common)
        {
            if (!common)
            {
                return this.settings.Value;
            }

            return this.commonSettings.Value;
        }

        private string GetPaletteName(string baseName)
        {
            int c = 1;
            string name = baseName;

            // Tries the base name, then "base 1", "base 2" and so on. With "P" and "P 1" taken, it
            // returns "P 2".
            while (this.Palettes.Any(palette => palette.Name == name))
            {
                name = $"{baseName} {c}";
                c++;

                // After "base 100" is assigned, c becomes 101 and the loop stops, returning that
                // name without checking whether it is taken.
                if (c > 100)
                {
                    //anti-freeze
                    break;
                }
            }

            return name;
        }
    }
}
