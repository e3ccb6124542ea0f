/*
 * Describes a font by name, size, unit, style and internal leading, keeping every value in the
 * backing Model supplied by the ModelItem base so the properties are thin pass-throughs. Instances
 * are built directly, wrapped around an existing model, or restored from serialized data through
 * LegacySetObjectData. GetFont turns the stored values into a System.Drawing Font. The static
 * helpers work from a caret height: they use font family metrics to split it into a font size and
 * an internal leading.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Recording;
using Zaldaren.Drawing;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Capture.DataModel.InputEvents
{
	[Serializable]
    public sealed class FontDescriptor : ModelItem<FontDescriptorModel>, IFontDescriptor, IXElementCreator
    {
        #region Constructors

        /// <summary>
        /// Sets only the four given values, so InternalLeading keeps whatever value the fresh model
        /// starts with.
        /// </summary>
        public FontDescriptor(string name, float size, GraphicsUnit unit, FontStyle style)
        {
            Model.Name = name;
            Model.Size = size;
            Model.Unit = unit;
            Model.Style = style;
        }

        public FontDescriptor(FontDescriptorModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Deserialization constructor; it only forwards info and context to the base.
        /// </summary>
        private FontDescriptor(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region IFontProperties

        /// <summary>
        /// Runs the base read first, then overlays the font fields. Unit and style come from the
        /// plain GetValue, which throws SerializationException if the key is absent, unlike the
        /// other three reads, which also pass the current model value.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);
            Model.Name = info.GetString(SerializationConstants.Name, Model.Name);
            Model.Size = info.GetSingle(SerializationConstants.Size, Model.Size);
            Model.Unit = (GraphicsUnit)info.GetValue(SerializationConstants.Unit, typeof(GraphicsUnit));
            Model.Style = (FontStyle)info.GetValue(SerializationConstants.Style, typeof(FontStyle));
            Model.InternalLeading = info.GetSingle(SerializationConstants.InternalLeading, Model.InternalLeading);
        }
        public float InternalLeading
        {
            get { return Model.InternalLeading; }
            set { Model.InternalLeading = value; }
        }

        public string Name
        {
            get { return Model.Name; }
            set { Model.Name = value; }
        }

        public float Size
        {
            get { return Model.Size; }
            set { Model.Size = value; }
        }

        public GraphicsUnit Unit
        {
            get { return Model.Unit; }
            set { Model.Unit = value; }
        }

        public FontStyle Style
        {
            get { return Model.Style; }
            set { Model.Style = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new Font on each call from the current values; the caller owns it and should
        /// dispose it.
        /// </summary>
        public Font GetFont()
        {
            return new Font(Name, Size, Style, Unit);
        }

        public override string ToString()
        {
            // The output keeps a space before the final comma, so text that parses this string
            // must expect it.
            return string.Format("{0}, {1} {2} , {3}", Name, Size, Unit.ToHumanReadableString(), Style.ToHumanReadableString());
        }

        #endregion

        #region Static

        /// <summary>
        /// Treats the caret height as the full cell height (ascent plus descent) and removes the
        /// share that lies outside the em square. For example, em 2048, ascent 1854 and descent 434
        /// give a cell of 2288 and a ratio of 240/2288 ≈ 0.105, so a 20 px caret yields about 17.9
        /// px. new FontFamily throws ArgumentException for a font that is not installed.
        /// </summary>
        public static Zaldaren.Drawing.DisplayUnit GetFontSizeFromCaretHeight(string fontName, Zaldaren.Drawing.DisplayUnit caretHeight, FontStyle fontStyle)
        {
            using (var fontFamily = new FontFamily(fontName))
            {
                float emHeight = fontFamily.GetEmHeight(fontStyle);
                float cellAscent = fontFamily.GetCellAscent(fontStyle);
                float cellDescent = fontFamily.GetCellDescent(fontStyle);


                float cellHeight = cellAscent + cellDescent;
                // A zero cell height makes this float division produce NaN or infinity rather than
                // throw.
                float emHeightToFontHeightRatio = (cellHeight - emHeight) / cellHeight;
                var adjustAmount = (caretHeight.Pixels * emHeightToFontHeightRatio);
                return Zaldaren.Drawing.DisplayUnit.FromPixels(caretHeight.Pixels - adjustAmount);
            }
        }

        /// <summary>
        /// Returns the part that GetFontSizeFromCaretHeight removes, in pixels: ≈2.1 for the 20 px
        /// example, so size plus leading equals the caret height.
        /// </summary>
        public static float GetFontInternalLeadingFromCaretHeight(string fontName, Zaldaren.Drawing.DisplayUnit caretHeight, FontStyle fontStyle)
        {
            using (var fontFamily = new FontFamily(fontName))
            {
                float emHeight = fontFamily.GetEmHeight(fontStyle);
                float cellAscent = fontFamily.GetCellAscent(fontStyle);
                float cellDescent = fontFamily.GetCellDescent(fontStyle);

                float cellHeight = cellAscent + cellDescent;
                float emHeightToFontHeightRatio = (cellHeight - emHeight) / cellHeight;
                return (float)(caretHeight.Pixels * emHeightToFontHeightRatio);
            }
        }
        #endregion

        /// <summary>
        /// Keys read by LegacySetObjectData; renaming any of them stops existing serialized data
        /// from loading.
        /// </summary>
        private static class SerializationConstants
        {
            /// <summary>
            /// The name
            /// </summary>
            public const string Name = "name";

            /// <summary>
            /// The size
            /// </summary>
            public const string Size = "size";

            /// <summary>
            /// The unit
            /// </summary>
            public const string Unit = "unit";

            /// <summary>
            /// The style
            /// </summary>
            public const string Style = "style";

            /// <summary>
            /// The internal leading
            /// </summary>
            public const string InternalLeading = "internalLeading";
        }

    }
}
