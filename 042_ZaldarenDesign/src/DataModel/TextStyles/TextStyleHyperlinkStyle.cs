/*
 * Wraps one hyperlink style model and resolves its colors and decoration, with the style type
 * choosing how empty or Inherit values fall back to theme-based defaults. Setters touch the model
 * only when the value actually changes, and then flag the style as modified. The color getters
 * cache a ThemeColor built from the model, and the setters drop that cache. The resolving methods
 * receive the related style's values from the caller, so one style can inherit from another
 * without holding a reference to it. GetPublishDecoration maps the resolved decoration to
 * eHyperlinkDecoration, and legacy deserialization reads short keys and restores the modified flag
 * last.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.TextStyles;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.TextStyles;
using Zaldaren.Drawing.Theme;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.TextStyles
{
    [Serializable]
    internal sealed class TextStyleHyperlinkStyle<TModel> : ModelItem<TModel>, ITextStyleHyperlinkStyle, ITextStyleHyperlinkState,  IHistoryData where TModel : TextStyleHyperlinkStyleModel, new()
    {
        /// <summary>
        /// Caches of the colors built from the model; null means they are rebuilt on the next read.
        /// </summary>
        private ThemeColor? foreColor;
        private ThemeColor? decorationColor;

        public TextColor ForeColor
        {
            // The assignment inside the null-coalescing fills the cache on first read. Later reads
            // return the cached value until the setter clears it.
            get => (TextColor)(foreColor ?? (foreColor = new ThemeColor(Model.ForeColor)).Value);
            set
            {
                if (!value.Equals(ForeColor))
                {
                    // Stores the incoming color's model through Clone, typed as this property's
                    // model class. The cache is then cleared so the next read rebuilds from what
                    // was stored.
                    Model.ForeColor = ((ThemeColor)value).Model.Clone<TextStyleHyperlinkStyleForeColorModel>(true);
                    foreColor = null;
                    IsModified = true;
                }
            }
        }

        public TextColor DecorationColor
        {
            get => (TextColor)(decorationColor ?? (decorationColor = new ThemeColor(Model.DecorationColor)).Value);
            set
            {
                if (!value.Equals(DecorationColor))
                {
                    Model.DecorationColor = ((ThemeColor)value).Model.Clone<TextStyleHyperlinkStyleDecorationColorModel>(true);
                    decorationColor = null;
                    IsModified = true;
                }
            }
        }

        public TextStyleHyperlinkDecoration Decoration
        {
            get => Model.Decoration;
            set
            {
                if (Decoration != value)
                {
                    Model.Decoration = value;
                    IsModified = true;
                }
            }

        }

        public TextStyleHyperlinkStyleType StyleType
        {
            get => Model.StyleType;
            private set => Model.StyleType = value;
        }

        /// <summary>
        /// The setters in this class only ever raise this flag; apart from legacy deserialization,
        /// nothing here lowers it.
        /// </summary>
        public bool IsModified
        {
            get => Model.IsModified;
            private set => Model.IsModified = value;
        }

        public TextStyleHyperlinkStyle() : base(new TModel()) { }

        public TextStyleHyperlinkStyle(TModel model, TextStyleHyperlinkStyleType styleType) : base(model)
        {
            StyleType = styleType;
            // A Normal style defaults to Underline when the project uses the modern hyperlink
            // style, and to Double otherwise; other types start at Inherit. Because this goes
            // through the property, a model holding a different decoration is overwritten and
            // flagged as modified.
            Decoration = styleType == TextStyleHyperlinkStyleType.Normal ? ProjectProvider.Current.UseModernHyperlinkStyle ? TextStyleHyperlinkDecoration.Underline : TextStyleHyperlinkDecoration.Double : TextStyleHyperlinkDecoration.Inherit;
        }

        public TextStyleHyperlinkStyle(TModel model) : base(model)
        {
        }

        public TextStyleHyperlinkStyle(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public ThemeColor GetDecorationColorOrDefault(ThemeColor hoverDecorationColor, DrawingTheme drawingTheme)
        {
            var color = (ThemeColor)DecorationColor;
            // The fallback order starts with the style's own decoration color. Next, a Hover style
            // uses the supplied hover color if it is not empty. Otherwise the accent-derived color
            // from GetHyperlinkHoverColor is used, with ProjectProvider's theme standing in when
            // drawingTheme is null.
            return color.IsEmpty ? StyleType == TextStyleHyperlinkStyleType.Hover && !hoverDecorationColor.IsEmpty ? hoverDecorationColor : (ThemeColor)GetHyperlinkHoverColor(drawingTheme ?? ProjectProvider.DrawingTheme) : color;
        }

        public ThemeColor GetForeColorOrDefault(ThemeColor normalForeColor, DrawingTheme drawingTheme)
        {
            var color = (ThemeColor)ForeColor;
            if (!color.IsEmpty)
            {
                return color;
            }

            // Without its own color, a Visited style uses AccentColor2 and the classic hyperlink
            // style uses AccentColor. The modern style derives a hot color from the normal style's
            // fore color instead.
            return StyleType == TextStyleHyperlinkStyleType.Visited ? ThemeColor.FromTheme(ThemeColorType.AccentColor2) : !ProjectProvider.Current.UseModernHyperlinkStyle ? ThemeColor.FromTheme(ThemeColorType.AccentColor) : (ThemeColor)GetHotColor(normalForeColor, drawingTheme);
        }

        public TextStyleHyperlinkDecoration GetDecorationOrDefault(TextStyleHyperlinkDecoration hoverDecoration, bool normalUnderlined)
        {
            if (Decoration != TextStyleHyperlinkDecoration.Inherit)
            {
                return Decoration;
            }

            // Inherit is resolved by type: Hover takes the caller's hover decoration, and Visited
            // underlines only when the normal style is underlined. Any other type returns Inherit
            // unchanged.
            return StyleType switch
            {
                TextStyleHyperlinkStyleType.Hover => hoverDecoration,
                TextStyleHyperlinkStyleType.Visited => normalUnderlined ? TextStyleHyperlinkDecoration.Underline : TextStyleHyperlinkDecoration.None,
                _ => Decoration
            };
        }

        public static System.Drawing.Color GetHyperlinkHoverColor(DrawingTheme drawingTheme)
        {
            var color = ThemeColor.FromTheme(ThemeColorType.AccentColor);

            // GetBrightness gives HSL lightness from 0 to 1. Accents lighter than 0.6 get
            // AddGraduation(10) twice, and darker ones get AddGraduation(1) once.
            if (color.ToColor(drawingTheme).GetBrightness() > 0.6f)
            {
                color.AddGraduation(10);
                color.AddGraduation(10);
            }
            else
            {
                color.AddGraduation(1);  
            }

            return color.ToColor(drawingTheme);
        }

        private static System.Drawing.Color GetHotColor(ThemeColor themeColor, DrawingTheme drawingTheme)
        {
            // The parameter is replaced with the color FromColor produces. That color is then
            // graduated by 3 and resolved against the theme.
            themeColor = ThemeColor.FromColor(themeColor);
            themeColor.AddGraduation(3);
            return themeColor.ToColor(drawingTheme);
        }

        public eHyperlinkDecoration GetPublishDecoration(TextStyleHyperlinkDecoration hoverDecoration, bool normalUnderlined)
        {
            // Inherit can still arrive here, for example from a Normal style left at Inherit or
            // from an Inherit hover decoration passed in, and it then throws ArgumentException.
            return GetDecorationOrDefault(hoverDecoration, normalUnderlined) switch
            {
                TextStyleHyperlinkDecoration.None => eHyperlinkDecoration.none,
                TextStyleHyperlinkDecoration.Underline => eHyperlinkDecoration.Single,
                TextStyleHyperlinkDecoration.Double => eHyperlinkDecoration.Double,
                _ => throw new ArgumentException()
            };
        }

        #region Implementation of IHistoryData

        /// <summary>
        /// History state is captured from this object's serialization data and reapplied through
        /// SetObjectData with an Other context.
        /// </summary>
        public IHistoryState Save() => HistoryState.FromISerializable(this);

        public void Restore(IHistoryState state) => SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));

        #endregion

        #region Overrides of XElementCreator

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            // Missing color keys fall back to Empty, while missing decoration, type and flag keys
            // keep the current values. The color and decoration setters can raise IsModified, so
            // the flag is read last; when its key is present, the stored value replaces whatever
            // they raised.
            ForeColor = Serialization.TryGetValue(info, SerializationConstants.ForeColor, ThemeColor.Empty);
            DecorationColor = Serialization.TryGetValue(info, SerializationConstants.DecorationColor, ThemeColor.Empty);
            Decoration = Serialization.TryGetValue(info, SerializationConstants.Decoration, Decoration);
            StyleType = Serialization.TryGetValue(info, SerializationConstants.StyleType, StyleType);
            IsModified = Serialization.TryGetBoolean(info, SerializationConstants.IsModified, IsModified);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Keys for the legacy serialization data. Renaming one makes data written under the old
        /// key fall back to the defaults used in LegacySetObjectData.
        /// </summary>
        private static class SerializationConstants
        {
            public const string ForeColor = "fC";
            public const string DecorationColor = "dC";
            public const string Decoration = "dec";
            public const string StyleType = "typ";
            public const string IsModified = "mod";
        }
        #endregion
    }
}
