/*
 * Caches DPI-specific Font instances derived from one starting font. FontDescription captures the
 * constructor arguments of a Font as a comparable value and can rescale its size between DPIs.
 * FormFonts keeps the starting font and a per-DPI dictionary. GetFont creates and stores a font
 * for each new DPI on first request, and Includes tells whether a given Font instance came from
 * this set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Drawing
{
    internal readonly struct FontDescription : IEquatable<FontDescription>
    {
        /// <summary>
        /// Equality and hashing come from this tuple, so two descriptions with identical fields are
        /// interchangeable as dictionary keys.
        /// </summary>
        private readonly (string name, float size, FontStyle style, GraphicsUnit unit, byte gdiCharSet, bool gdiVerticalFont) values;

        private FontDescription((string, float, FontStyle, GraphicsUnit, byte, bool) fontValues)
        {
            values = fontValues;
        }

        public static FontDescription Of(Font font)
        {
            return new FontDescription((
                name: font.Name,
                size: font.Size,
                style: font.Style,
                unit: font.Unit,
                gdiCharSet: font.GdiCharSet,
                gdiVerticalFont: font.GdiVerticalFont));
        }

        public FontDescription Scale(int sourceDpi, int targetDpi)
        {
            if (sourceDpi == targetDpi)
            {
                return this;
            }

            // Proportional size change with unit unchanged. For example, size 9 going from 96 to
            // 144 DPI gives 9·144/96 = 13.5.
            float newSize = values.size * targetDpi / sourceDpi;

            return new FontDescription((values.name, newSize, values.style, values.unit, values.gdiCharSet, values.gdiVerticalFont));
        }

        public Font CreateFont()
        {
            return new Font(values.name, values.size, values.style, values.unit, values.gdiCharSet, values.gdiVerticalFont);
        }

        public bool Equals(FontDescription other)
        {
            return values.Equals(other.values);
        }

        public override bool Equals(object obj)
        {
            if (obj is FontDescription description)
            {
                return Equals(description);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return values.GetHashCode();
        }
    }

    internal sealed class FormFonts
    {
        private readonly Font startingFont;
        private readonly FontDescription description;
        private readonly int descriptionDpi;
        private readonly Dictionary<int, Font> fontsByDpi = new Dictionary<int, Font>();

        public FormFonts(Font font, FontDescription descriptionAtDpi, int dpi)
        {
            startingFont = font;
            description = descriptionAtDpi;
            descriptionDpi = dpi;
        }

        /// <summary>
        /// Compares by reference, so an equal but separately created Font returns false.
        /// </summary>
        public bool Includes(Font font)
        {
            if (ReferenceEquals(font, startingFont))
            {
                return true;
            }

            foreach (var dpiFont in fontsByDpi.Values)
            {
                if (ReferenceEquals(font, dpiFont))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Even at descriptionDpi a new Font is created from the description rather than returning
        /// startingFont. Each DPI's font is then reused on later calls.
        /// </summary>
        public Font GetFont(int dpi)
        {
            if (!fontsByDpi.TryGetValue(dpi, out var font))
            {
                font = DpiScaling.CreateFont(description.Scale(descriptionDpi, dpi), dpi);
                fontsByDpi.Add(dpi, font);
            }

            return font;
        }
    }
}
