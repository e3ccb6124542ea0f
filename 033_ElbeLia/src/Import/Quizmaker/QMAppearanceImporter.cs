/*
 * Copies an imported appearance model onto a target IAppearance, turning the model's integer codes
 * for fill, overlay, line, shadow, reflection, glow and soft-edge settings into the target's enum
 * values. ApplyAppearance is the entry point and runs in a fixed order: quick style, fill,
 * overlay, line type, line style, colors, background fields, default font, shadow, reflection,
 * glow and soft edge. It hands sub-objects to ApplyGradient, ApplySolid, ApplyPattern and
 * ApplyLineStyle and uses small int-to-enum helpers. Colors pass through
 * QMThemeImporter.GetThemeColor, and picture assets go through QMAssetImporter.GetAsset with the
 * story. Most switches leave the target property unchanged for a code they don't list, while the
 * value-returning helpers fall back to a default.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.QuizmakerImport.Model;
using BackgroundStyle = Zaldaren.QuizmakerImport.Model.BackgroundStyle;
using Appearance = Zaldaren.QuizmakerImport.Model.Appearance;
using Gradient = Zaldaren.QuizmakerImport.Model.Gradient;
using Solid = Zaldaren.QuizmakerImport.Model.Solid;
using PatternFill = Zaldaren.QuizmakerImport.Model.PatternFill;
using LineStyle = Zaldaren.QuizmakerImport.Model.LineStyle;

namespace ElbeLia.Import.Quizmaker
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state beyond the objects passed
    /// in.
    /// </summary>
    internal class QMAppearanceImporter
    {
        /// <summary>
        /// Writes into slAppearance in place and returns nothing. isSlide and shape only matter
        /// when FillType is 0. Through ApplyGradient, the gradient stop lists on qmAppearance are
        /// also reordered in place.
        /// </summary>
        public static void ApplyAppearance(Appearance qmAppearance, IAppearance slAppearance, Story story, bool isSlide, IShape shape = null)
        {
            // The quick-style table is loaded again on every call and indexed by the model's GUID.
            // A null result leaves the target's current quick style in place. Because this runs
            // first, every property set below is written after the quick style.
            var quickStyle = QuickStyles.Load()[qmAppearance.QuickStyleGuid];
            if (quickStyle != null)
            {
                slAppearance.QuickStyle = quickStyle;
            }

            // Fill codes 0 to 6 are handled. Any other code leaves the target's fill type as it
            // was. The type is written through PrivateData rather than a public setter, and only
            // codes 2, 3, 4 and 5 copy fill details as well.
            switch (qmAppearance.FillType)
            {
                // Code 0 depends on the context. A slide gets its gradient values copied but its
                // fill type set to NoFill. A non-slide with a shape whose PlaceholderType is None
                // becomes TransparentFill. Any other non-slide, including one where shape is null,
                // becomes NoFill.
                case 0:
                    if (isSlide)
                    {
                        // The gradient is copied before the type is set to NoFill, so the target
                        // keeps the gradient data even though its fill type is NoFill.
                        ApplyGradient(qmAppearance.GradientFill, slAppearance.GradientFill);
                        slAppearance.PrivateData.FillType = Zaldaren.Enums.FillType.NoFill;
                    }
                    else
                    {
                        // The shape null check comes first, so the default null argument safely
                        // takes the NoFill branch.
                        if (shape != null && shape.PlaceholderType == PlaceholderType.None)
                        {
                            slAppearance.PrivateData.FillType = Zaldaren.Enums.FillType.TransparentFill;
                        }
                        else
                        {
                            slAppearance.PrivateData.FillType = Zaldaren.Enums.FillType.NoFill;
                        }
                    }
                    break;
                case 1:
                    slAppearance.PrivateData.FillType = Zaldaren.Enums.FillType.TransparentFill;
                    break;
                case 2:
                    slAppearance.PrivateData.FillType = Zaldaren.Enums.FillType.SolidFill;
                    ApplySolid(qmAppearance.SolidFill, slAppearance.SolidFill);
                    break;
                case 3:
                    slAppearance.PrivateData.FillType = Zaldaren.Enums.FillType.GradientFill;
                    ApplyGradient(qmAppearance.GradientFill, slAppearance.GradientFill);
                    break;
                // Every picture property is copied from the model one by one. Alignment goes
                // through IntToContentAlignment and colors go through the theme importer. The
                // brightness, contrast, recolor and blend codes go through
                // QMPictureFormatImporter.
                case 4:
                    slAppearance.PrivateData.FillType = Zaldaren.Enums.FillType.PictureFill;
                    slAppearance.PictureFill.Alignment = IntToContentAlignment(qmAppearance.PictureFill.Alignment);
                    slAppearance.PictureFill.Tile = qmAppearance.PictureFill.Tile;
                    slAppearance.PictureFill.OffsetLeft = qmAppearance.PictureFill.OffsetLeft;
                    slAppearance.PictureFill.OffsetRight = qmAppearance.PictureFill.OffsetRight;
                    slAppearance.PictureFill.OffsetBottom = qmAppearance.PictureFill.OffsetBottom;
                    slAppearance.PictureFill.OffsetTop = qmAppearance.PictureFill.OffsetTop;
                    slAppearance.PictureFill.Transparency = qmAppearance.PictureFill.Transparency;
                    slAppearance.PictureFill.OffsetX = qmAppearance.PictureFill.OffsetX;
                    slAppearance.PictureFill.OffsetY = qmAppearance.PictureFill.OffsetY;
                    slAppearance.PictureFill.ScaleX = qmAppearance.PictureFill.ScaleX;
                    slAppearance.PictureFill.ScaleY = qmAppearance.PictureFill.ScaleY;
                    // The integer is cast straight to WrapMode without checking it, so the
                    // source's mirror codes must already equal WrapMode's numeric values.
                    slAppearance.PictureFill.MirrorType = (System.Drawing.Drawing2D.WrapMode)qmAppearance.PictureFill.MirrorType;
                    slAppearance.PictureFill.RotateWithShape = qmAppearance.PictureFill.RotateWithShape;
                    // The asset reference is resolved against the story that is passed in, which
                    // is the only use of story in this method.
                    slAppearance.PictureFill.Asset = QMAssetImporter.GetAsset(qmAppearance.PictureFill.Asset, story);
                    slAppearance.PictureFill.SourceRectangle = qmAppearance.PictureFill.SourceRectangle;
                    ((IPictureFormat)slAppearance.PictureFill).RecolorVariation =
                        QMThemeImporter.GetThemeColor(qmAppearance.PictureFill.RecolorVariation);
                    ((IPictureFormat)slAppearance.PictureFill).Brightness = QMPictureFormatImporter.PictureBrightnessFromInt(qmAppearance.PictureFill.Brightness);
                    ((IPictureFormat)slAppearance.PictureFill).BrightnessLevel = qmAppearance.PictureFill.BrightnessLevel;
                    ((IPictureFormat)slAppearance.PictureFill).Contrast = QMPictureFormatImporter.PictureContrastFromInt(qmAppearance.PictureFill.Contrast);
                    ((IPictureFormat)slAppearance.PictureFill).ContrastLevel = qmAppearance.PictureFill.ContrastLevel;
                    ((IPictureFormat)slAppearance.PictureFill).Recolor = QMPictureFormatImporter.PictureRecolorFromInt(qmAppearance.PictureFill.Recolor);
                    ((IPictureFormat)slAppearance.PictureFill).BlendMode = QMPictureFormatImporter.PictureBlendModeFromInt(qmAppearance.PictureFill.BlendMode);
                    ((IPictureFormat)slAppearance.PictureFill).BlendColor = QMThemeImporter.GetThemeColor(qmAppearance.PictureFill.BlendColor);
                    break;
                case 5:
                    slAppearance.PrivateData.FillType = Zaldaren.Enums.FillType.PatternFill;
                    ApplyPattern(qmAppearance.PatternFill, slAppearance.PatternFill);
                    break;
                case 6:
                    // Code 6 keeps an explicit Unknown fill type rather than leaving the previous
                    // value.
                    slAppearance.PrivateData.FillType = Zaldaren.Enums.FillType.Unknown;
                    break;
            }

            // The overlay codes use the same 0 to 6 numbering as the main fill. Only code 3 copies
            // detail data, a gradient from GradientOverlayFill. Every other code sets just the
            // overlay type, so code 2 records SolidFill without copying any color.
            switch (qmAppearance.OverlayFillType)
            {
                case 0:
                    slAppearance.PrivateData.OverlayFillType = Zaldaren.Enums.FillType.NoFill;
                    break;
                case 1:
                    slAppearance.PrivateData.OverlayFillType = Zaldaren.Enums.FillType.TransparentFill;
                    break;
                case 2:
                    slAppearance.PrivateData.OverlayFillType = Zaldaren.Enums.FillType.SolidFill;
                    break;
                case 3:
                    slAppearance.PrivateData.OverlayFillType = Zaldaren.Enums.FillType.GradientFill;
                    ApplyGradient(qmAppearance.GradientOverlayFill, slAppearance.GradientOverlayFill);
                    break;
                case 4:
                    slAppearance.PrivateData.OverlayFillType = Zaldaren.Enums.FillType.PictureFill;
                    break;
                case 5:
                    slAppearance.PrivateData.OverlayFillType = Zaldaren.Enums.FillType.PatternFill;
                    break;
                case 6:
                    slAppearance.PrivateData.OverlayFillType = Zaldaren.Enums.FillType.Unknown;
                    break;
            }

            // Line codes 0 to 3 map to None, Invisible, SolidLine and GradientLine. Only the solid
            // and gradient codes copy their line details. A code outside this range leaves the
            // target's line type unchanged.
            switch (qmAppearance.LineType)
            {
                case 0:
                    slAppearance.PrivateData.LineType = Zaldaren.Enums.LineType.None;
                    break;
                case 1:
                    slAppearance.PrivateData.LineType = Zaldaren.Enums.LineType.Invisible;
                    break;
                case 2:
                    slAppearance.PrivateData.LineType = Zaldaren.Enums.LineType.SolidLine;
                    ApplySolid(qmAppearance.SolidLine, slAppearance.SolidLine);
                    break;
                case 3:
                    slAppearance.PrivateData.LineType = Zaldaren.Enums.LineType.GradientLine;
                    ApplyGradient(qmAppearance.GradientLine, slAppearance.GradientLine);
                    break;
            }

            // This reads the target's public LineType, not the PrivateData value set just above.
            // Line width, caps, dashes, joins and arrows are skipped only when that reads
            // Invisible. For example, code 0 (None) still copies the full line style.
            if (slAppearance.LineType != Zaldaren.Enums.LineType.Invisible)
            {
                ApplyLineStyle(qmAppearance.LineStyle, slAppearance.LineStyle);
            }

            // ForeColor goes through PrivateData, unlike DefaultForeColor below, which uses the
            // public setter.
            slAppearance.PrivateData.ForeColor = QMThemeImporter.GetThemeColor(qmAppearance.ForeColor);

            // The background fields are copied only when both sides are background styles. An
            // ordinary shape appearance skips this block.
            if (slAppearance is IBackgroundStyle bg && qmAppearance is BackgroundStyle qmbg)
            {
                bg.Name = qmbg.Name;
                // Color scheme codes 0 to 2 map to Infer, Accent1 and Accent2. Any other code
                // keeps the target's existing scheme.
                switch (qmbg.ColorScheme)
                {
                    case 0:
                        bg.ColorScheme = Zaldaren.Enums.ThemeColorScheme.Infer;
                        break;
                    case 1:
                        bg.ColorScheme = Zaldaren.Enums.ThemeColorScheme.Accent1;
                        break;
                    case 2:
                        bg.ColorScheme = Zaldaren.Enums.ThemeColorScheme.Accent2;
                        break;
                }
            }

            // The font name is set through PrivateData and the size through SetDefaultFontSize,
            // not a property. The style is assigned directly.
            slAppearance.PrivateData.DefaultFontName = qmAppearance.DefaultFontName;
            slAppearance.SetDefaultFontSize(qmAppearance.DefaultFontSize);
            slAppearance.DefaultFontStyle = qmAppearance.DefaultFontStyle;
            slAppearance.DefaultForeColor = QMThemeImporter.GetThemeColor(qmAppearance.DefaultForeColor);
            // DefaultLinkColor is assigned as it is, without passing through GetThemeColor like
            // the other colors.
            slAppearance.DefaultLinkColor = qmAppearance.DefaultLinkColor;

            // A null shadow skips the whole block, so the target's shadow keeps its earlier
            // values.
            if (qmAppearance.Shadow != null)
            {
                slAppearance.Shadow.Angle = qmAppearance.Shadow.Angle;
                slAppearance.Shadow.Blur = qmAppearance.Shadow.Blur;
                slAppearance.Shadow.Color = QMThemeImporter.GetThemeColor(qmAppearance.Shadow.Color);
                slAppearance.Shadow.Distance = qmAppearance.Shadow.Distance;
                slAppearance.Shadow.Size = qmAppearance.Shadow.Size;
                // Shadow presets 0 to 25 run through None, then nine outer, nine inner and five
                // perspective directions, then Custom and Unknown. For example, 14 maps to
                // InnerCenter. Codes above 25 leave the preset unchanged, though angle, blur,
                // color, distance and size have already been copied.
                switch (qmAppearance.Shadow.Preset)
                {
                    case 0:
                        slAppearance.Shadow.Preset = ShadowPreset.None;
                        break;
                    case 1:
                        slAppearance.Shadow.Preset = ShadowPreset.OuterUpperLeft;
                        break;
                    case 2:
                        slAppearance.Shadow.Preset = ShadowPreset.OuterUp;
                        break;
                    case 3:
                        slAppearance.Shadow.Preset = ShadowPreset.OuterUpperRight;
                        break;
                    case 4:
                        slAppearance.Shadow.Preset = ShadowPreset.OuterLeft;
                        break;
                    case 5:
                        slAppearance.Shadow.Preset = ShadowPreset.OuterCenter;
                        break;
                    case 6:
                        slAppearance.Shadow.Preset = ShadowPreset.OuterRight;
                        break;
                    case 7:
                        slAppearance.Shadow.Preset = ShadowPreset.OuterLowerLeft;
                        break;
                    case 8:
                        slAppearance.Shadow.Preset = ShadowPreset.OuterDown;
                        break;
                    case 9:
                        slAppearance.Shadow.Preset = ShadowPreset.OuterLowerRight;
                        break;
                    case 10:
                        slAppearance.Shadow.Preset = ShadowPreset.InnerUpperLeft;
                        break;
                    case 11:
                        slAppearance.Shadow.Preset = ShadowPreset.InnerUp;
                        break;
                    case 12:
                        slAppearance.Shadow.Preset = ShadowPreset.InnerUpperRight;
                        break;
                    case 13:
                        slAppearance.Shadow.Preset = ShadowPreset.InnerLeft;
                        break;
                    case 14:
                        slAppearance.Shadow.Preset = ShadowPreset.InnerCenter;
                        break;
                    case 15:
                        slAppearance.Shadow.Preset = ShadowPreset.InnerRight;
                        break;
                    case 16:
                        slAppearance.Shadow.Preset = ShadowPreset.InnerLowerLeft;
                        break;
                    case 17:
                        slAppearance.Shadow.Preset = ShadowPreset.InnerDown;
                        break;
                    case 18:
                        slAppearance.Shadow.Preset = ShadowPreset.InnerLowerRight;
                        break;
                    case 19:
                        slAppearance.Shadow.Preset = ShadowPreset.PerspectiveUpperLeft;
                        break;
                    case 20:
                        slAppearance.Shadow.Preset = ShadowPreset.PerspectiveUpperRight;
                        break;
                    case 21:
                        slAppearance.Shadow.Preset = ShadowPreset.PerspectiveBelow;
                        break;
                    case 22:
                        slAppearance.Shadow.Preset = ShadowPreset.PerspectiveLowerLeft;
                        break;
                    case 23:
                        slAppearance.Shadow.Preset = ShadowPreset.PerspectiveLowerRight;
                        break;
                    case 24:
                        slAppearance.Shadow.Preset = ShadowPreset.Custom;
                        break;
                    case 25:
                        slAppearance.Shadow.Preset = ShadowPreset.Unknown;
                        break;
                }
            }

            // The reflection codes don't follow name groups. Code 1 is TightReflectionTouching
            // while 8 and 9 are the half and full touching forms, so every code has to be read
            // from this table. Codes outside 0 to 11 leave the target's reflection unchanged.
            switch(qmAppearance.ReflectionType)
            {
                case 0:
                    slAppearance.ReflectionType = ReflectionType.None;
                    break;
                case 1:
                    slAppearance.ReflectionType = ReflectionType.TightReflectionTouching;
                    break;
                case 2:
                    slAppearance.ReflectionType = ReflectionType.HalfReflection4PtOffset;
                    break;
                case 3:
                    slAppearance.ReflectionType = ReflectionType.FullReflection4PtOffset;
                    break;
                case 4:
                    slAppearance.ReflectionType = ReflectionType.TightReflection4PtOffset;
                    break;
                case 5:
                    slAppearance.ReflectionType = ReflectionType.HalfReflection8PtOffset;
                    break;
                case 6:
                    slAppearance.ReflectionType = ReflectionType.FullReflection8PtOffset;
                    break;
                case 7:
                    slAppearance.ReflectionType = ReflectionType.TightReflection8PtOffset;
                    break;
                case 8:
                    slAppearance.ReflectionType = ReflectionType.HalfReflectionTouching;
                    break;
                case 9:
                    slAppearance.ReflectionType = ReflectionType.FullReflectionTouching;
                    break;
                case 10:
                    slAppearance.ReflectionType = ReflectionType.HalfReflection;
                    break;
                case 11:
                    slAppearance.ReflectionType = ReflectionType.FullReflection;
                    break;
            }

            // Unlike most switches here, the glow mapping is a helper that falls back to GlowNone
            // for unknown codes. GlowColor and GlowSpread are copied whatever the glow code is.
            slAppearance.PrivateData.GlowType = IntToGlowType(qmAppearance.GlowType);
            slAppearance.GlowColor = QMThemeImporter.GetThemeColor(qmAppearance.GlowColor);
            slAppearance.GlowSpread = qmAppearance.GlowSpread;

            // Soft-edge codes 0 to 8 set the type. Only code 1 also copies SoftEdgeSpread, so the
            // other codes leave the target's spread untouched.
            switch(qmAppearance.SoftEdgeType)
            {
                case 0:
                    slAppearance.SoftEdgeType = SoftEdgeType.Disabled;
                    break;
                case 1:
                    slAppearance.SoftEdgeType = SoftEdgeType.Glow;
                    slAppearance.SoftEdgeSpread = qmAppearance.SoftEdgeSpread;
                    break;
                case 2:
                    slAppearance.SoftEdgeType = SoftEdgeType.GlowOutside;
                    break;
                case 3:
                    slAppearance.SoftEdgeType = SoftEdgeType.GlowIn;
                    break;
                case 4:
                    slAppearance.SoftEdgeType = SoftEdgeType.GlowOut;
                    break;
                case 5:
                    slAppearance.SoftEdgeType = SoftEdgeType.SoftEdgeAndGlowOut;
                    break;
                case 6:
                    slAppearance.SoftEdgeType = SoftEdgeType.GlowInAndOut;
                    break;
                case 7:
                    slAppearance.SoftEdgeType = SoftEdgeType.SoftEdgeNoGlow;
                    break;
                case 8:
                    slAppearance.SoftEdgeType = SoftEdgeType.SoftEdgeFatNoGlow;
                    break;

            }

        }

        /// <summary>
        /// Turns a glow code into a GlowType and returns it. Code 0 is a custom color, 1 mixed and
        /// 2 none. Codes 3 to 26 are groups of six accents for the 18, 11, 8 and 5 point sizes. For
        /// example, 17 gives 17 - 15 = 2, the third accent of the 8 point group, Glow8PointAccent3.
        /// </summary>
        public static GlowType IntToGlowType(int glowType)
        {
            // This is the result for any code outside 0 to 26, such as a negative value.
            var slGlowType = GlowType.GlowNone;

            switch (glowType)
            {

                case 0:
                    slGlowType = GlowType.GlowCustomColor;
                    break;
                case 1:
                    slGlowType = GlowType.GlowMixed;
                    break;
                case 2:
                    slGlowType = GlowType.GlowNone;
                    break;
                case 3:
                    slGlowType = GlowType.Glow18PointAccent1;
                    break;
                case 4:
                    slGlowType = GlowType.Glow18PointAccent2;
                    break;
                case 5:
                    slGlowType = GlowType.Glow18PointAccent3;
                    break;
                case 6:
                    slGlowType = GlowType.Glow18PointAccent4;
                    break;
                case 7:
                    slGlowType = GlowType.Glow18PointAccent5;
                    break;
                case 8:
                    slGlowType = GlowType.Glow18PointAccent6;
                    break;
                case 9:
                    slGlowType = GlowType.Glow11PointAccent1;
                    break;
                case 10:
                    slGlowType = GlowType.Glow11PointAccent2;
                    break;
                case 11:
                    slGlowType = GlowType.Glow11PointAccent3;
                    break;
                case 12:
                    slGlowType = GlowType.Glow11PointAccent4;
                    break;
                case 13:
                    slGlowType = GlowType.Glow11PointAccent5;
                    break;
                case 14:
                    slGlowType = GlowType.Glow11PointAccent6;
                    break;
                case 15:
                    slGlowType = GlowType.Glow8PointAccent1;
                    break;
                case 16:
                    slGlowType = GlowType.Glow8PointAccent2;
                    break;
                case 17:
                    slGlowType = GlowType.Glow8PointAccent3;
                    break;
                case 18:
                    slGlowType = GlowType.Glow8PointAccent4;
                    break;
                case 19:
                    slGlowType = GlowType.Glow8PointAccent5;
                    break;
                case 20:
                    slGlowType = GlowType.Glow8PointAccent6;
                    break;
                case 21:
                    slGlowType = GlowType.Glow5PointAccent1;
                    break;
                case 22:
                    slGlowType = GlowType.Glow5PointAccent2;
                    break;
                case 23:
                    slGlowType = GlowType.Glow5PointAccent3;
                    break;
                case 24:
                    slGlowType = GlowType.Glow5PointAccent4;
                    break;
                case 25:
                    slGlowType = GlowType.Glow5PointAccent5;
                    break;
                case 26:
                    slGlowType = GlowType.Glow5PointAccent6;
                    break;
            }

            return slGlowType;
        }

        /// <summary>
        /// Copies angle, center point and rotation directly and maps the effect and gradient-type
        /// codes. It then sorts the stops and writes them to the target in a single SetStops call.
        /// </summary>
        private static void ApplyGradient(Gradient qmGradient, IGradient gradient)
        {
            gradient.Angle = qmGradient.Angle;
            gradient.CenterPoint = qmGradient.CenterPoint;
            gradient.RotateWithShape = qmGradient.RotateWithShape;
            // Only 0 gives LinearGradient. Every other value, including negatives, gives Gradient.
            gradient.EffectType = qmGradient.EffectType == 0 ? Design.EffectType.LinearGradient : Design.EffectType.Gradient;
            // Gradient-type codes 0 to 4 are handled. Any other code keeps the target's existing
            // type.
            switch (qmGradient.GradientType)
            {
                case 0:
                    gradient.Type = Zaldaren.Enums.GradientType.Linear;
                    break;
                case 1:
                    gradient.Type = Zaldaren.Enums.GradientType.TwoColor;
                    break;
                case 2:
                    gradient.Type = Zaldaren.Enums.GradientType.TwoColorHorizontalMirror;
                    break;
                case 3:
                    gradient.Type = Zaldaren.Enums.GradientType.TwoColorDiagonalMirror;
                    break;
                case 4:
                    gradient.Type = Zaldaren.Enums.GradientType.Custom;
                    break;
            }

            // The sort runs in place on the source model using the stops' default ordering. The
            // stops therefore reach SetStops sorted, and the model stays reordered after the call.
            qmGradient.Stops.Sort();
            // Each stop becomes a tuple of its position and theme-converted color, collected into
            // an array for SetStops.
            gradient.SetStops(qmGradient.Stops.Select(stop => (stop.Position, QMThemeImporter.GetThemeColor(stop.Color))).ToArray());
        }

        /// <summary>
        /// Only the theme color is copied, and it goes through PrivateData.
        /// </summary>
        private static void ApplySolid(Solid qmSolid, ISolid solid)
        {
            solid.PrivateData.Color = QMThemeImporter.GetThemeColor(qmSolid.ThemeColor);
        }

        /// <summary>
        /// Foreground and background colors are always converted. The pattern code then picks one
        /// of 49 styles, 0 to 48.
        /// </summary>
        private static void ApplyPattern(PatternFill qmPatternFill, IPatternFill pattern)
        {
            pattern.ForeColor = QMThemeImporter.GetThemeColor(qmPatternFill.ForeColor);
            pattern.BackColor = QMThemeImporter.GetThemeColor(qmPatternFill.BackColor);
            // Codes 0 to 11 are the percentage fills from 5 to 90. Codes 12 onward are named hatch
            // styles. For example, 6 maps to Percent50. Codes outside 0 to 48 leave the target's
            // pattern type unchanged.
            switch (qmPatternFill.PatternType)
            {
                case 0:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent5;
                    break;
                case 1:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent10;
                    break;
                case 2:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent20;
                    break;
                case 3:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent25;
                    break;
                case 4:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent30;
                    break;
                case 5:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent40;
                    break;
                case 6:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent50;
                    break;
                case 7:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent60;
                    break;
                case 8:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent70;
                    break;
                case 9:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent75;
                    break;
                case 10:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent80;
                    break;
                case 11:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Percent90;
                    break;
                case 12:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DarkHorizontal;
                    break;
                case 13:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DarkVertical;
                    break;
                case 14:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DarkDownwardDiagonal;
                    break;
                case 15:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DarkUpwardDiagonal;
                    break;
                case 16:
                    pattern.PatternType = Zaldaren.Enums.PatternType.SmallCheckerBoard;
                    break;
                case 17:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Trellis;
                    break;
                case 18:
                    pattern.PatternType = Zaldaren.Enums.PatternType.LightHorizontal;
                    break;
                case 19:
                    pattern.PatternType = Zaldaren.Enums.PatternType.LightVertical;
                    break;
                case 20:
                    pattern.PatternType = Zaldaren.Enums.PatternType.LightDownwardDiagonal;
                    break;
                case 21:
                    pattern.PatternType = Zaldaren.Enums.PatternType.LightUpwardDiagonal;
                    break;
                case 22:
                    pattern.PatternType = Zaldaren.Enums.PatternType.SmallGrid;
                    break;
                case 23:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DottedDiamond;
                    break;
                case 24:
                    pattern.PatternType = Zaldaren.Enums.PatternType.WideDownwardDiagonal;
                    break;
                case 25:
                    pattern.PatternType = Zaldaren.Enums.PatternType.WideUpwardDiagonal;
                    break;
                case 26:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DashedUpwardDiagonal;
                    break;
                case 27:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DashedDownwardDiagonal;
                    break;
                case 28:
                    pattern.PatternType = Zaldaren.Enums.PatternType.NarrowVertical;
                    break;
                case 29:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Dashed;
                    break;
                case 30:
                    pattern.PatternType = Zaldaren.Enums.PatternType.LargeConfetti;
                    break;
                case 31:
                    pattern.PatternType = Zaldaren.Enums.PatternType.LargeGrid;
                    break;
                case 32:
                    pattern.PatternType = Zaldaren.Enums.PatternType.ZigZag;
                    break;
                case 33:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Wave;
                    break;
                case 34:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DiagonalBrick;
                    break;
                case 35:
                    pattern.PatternType = Zaldaren.Enums.PatternType.HorizontalBrick;
                    break;
                case 36:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Weave;
                    break;
                case 37:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Plaid;
                    break;
                case 38:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Divot;
                    break;
                case 39:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DottedGrid;
                    break;
                case 40:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Sphere;
                    break;
                case 41:
                    pattern.PatternType = Zaldaren.Enums.PatternType.NarrowHorizontal;
                    break;
                case 42:
                    pattern.PatternType = Zaldaren.Enums.PatternType.LargeCheckerBoard;
                    break;
                case 43:
                    pattern.PatternType = Zaldaren.Enums.PatternType.ZigZagH;
                    break;
                case 44:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DashedHorizontal;
                    break;
                case 45:
                    pattern.PatternType = Zaldaren.Enums.PatternType.DashedVertical;
                    break;
                case 46:
                    pattern.PatternType = Zaldaren.Enums.PatternType.SmallConfetti;
                    break;
                case 47:
                    pattern.PatternType = Zaldaren.Enums.PatternType.Shingle;
                    break;
                case 48:
                    pattern.PatternType = Zaldaren.Enums.PatternType.SolidDiamond;
                    break;
            }
        }

        /// <summary>
        /// The codes are the bit values 1, 2, 4, 16, 32, 64, 256, 512 and 1024, the same numbers
        /// System.Drawing.ContentAlignment uses for its nine positions. For example, 32 maps to
        /// MiddleCenter. Values that aren't listed, such as 0, 8 or combined flags, fall back to
        /// TopCenter.
        /// </summary>
        private static System.Drawing.ContentAlignment IntToContentAlignment(int alignment)
        {
            // This default for unlisted codes matches the result of code 2.
            var contentAlignment = System.Drawing.ContentAlignment.TopCenter;
            switch (alignment)
            {

                case 1:
                    contentAlignment = System.Drawing.ContentAlignment.TopLeft;
                    break;
                case 2:
                    contentAlignment = System.Drawing.ContentAlignment.TopCenter;
                    break;
                case 4:
                    contentAlignment = System.Drawing.ContentAlignment.TopRight;
                    break;
                case 16:
                    contentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                    break;
                case 32:
                    contentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                    break;
                case 64:
                    contentAlignment = System.Drawing.ContentAlignment.MiddleRight;
                    break;
                case 256:
                    contentAlignment = System.Drawing.ContentAlignment.BottomLeft;
                    break;
                case 512:
                    contentAlignment = System.Drawing.ContentAlignment.BottomCenter;
                    break;
                case 1024:
                    contentAlignment = System.Drawing.ContentAlignment.BottomRight;
                    break;
            }
            return contentAlignment;
        }

        /// <summary>
        /// The width is always copied. The cap (0 to 3), compound (0 to 5), dash (0 to 8) and join
        /// (0 to 3) codes each leave the target's value unchanged when out of range. The arrow
        /// helpers instead return a default.
        /// </summary>
        private static void ApplyLineStyle(LineStyle qmLineStyle, ILineStyle lineStyle)
        {
            lineStyle.LineWidth = qmLineStyle.LineWidth;
            switch (qmLineStyle.LineCapType)
            {
                case 0:
                    lineStyle.LineCapType = Zaldaren.Enums.CapType.Flat;
                    break;
                case 1:
                    lineStyle.LineCapType = Zaldaren.Enums.CapType.Round;
                    break;
                case 2:
                    lineStyle.LineCapType = Zaldaren.Enums.CapType.Square;
                    break;
                case 3:
                    lineStyle.LineCapType = Zaldaren.Enums.CapType.Custom;
                    break;
            }
            // In the compound codes, 2 is ThickThin and 3 is ThinThick, so the two must not be
            // swapped.
            switch (qmLineStyle.LineCompoundType)
            {
                case 0:
                    lineStyle.LineCompoundType = Zaldaren.Enums.CompoundType.Single;
                    break;
                case 1:
                    lineStyle.LineCompoundType = Zaldaren.Enums.CompoundType.Double;
                    break;
                case 2:
                    lineStyle.LineCompoundType = Zaldaren.Enums.CompoundType.ThickThin;
                    break;
                case 3:
                    lineStyle.LineCompoundType = Zaldaren.Enums.CompoundType.ThinThick;
                    break;
                case 4:
                    lineStyle.LineCompoundType = Zaldaren.Enums.CompoundType.Triple;
                    break;
                case 5:
                    lineStyle.LineCompoundType = Zaldaren.Enums.CompoundType.Custom;
                    break;
            }
            switch (qmLineStyle.LineDashType)
            {
                case 0:
                    lineStyle.LineDashType = Zaldaren.Enums.DashType.Solid;
                    break;
                case 1:
                    lineStyle.LineDashType = Zaldaren.Enums.DashType.RoundDot;
                    break;
                case 2:
                    lineStyle.LineDashType = Zaldaren.Enums.DashType.SquareDot;
                    break;
                case 3:
                    lineStyle.LineDashType = Zaldaren.Enums.DashType.Dash;
                    break;
                case 4:
                    lineStyle.LineDashType = Zaldaren.Enums.DashType.LongDash;
                    break;
                case 5:
                    lineStyle.LineDashType = Zaldaren.Enums.DashType.DashDot;
                    break;
                case 6:
                    lineStyle.LineDashType = Zaldaren.Enums.DashType.LongDashDot;
                    break;
                case 7:
                    lineStyle.LineDashType = Zaldaren.Enums.DashType.LongDashDotDot;
                    break;
                case 8:
                    lineStyle.LineDashType = Zaldaren.Enums.DashType.Custom;
                    break;
            }
            // In the join codes, 0 is Round, not the first name a reader might expect.
            switch (qmLineStyle.LineJoinType)
            {
                case 0:
                    lineStyle.LineJoinType = Zaldaren.Enums.JoinType.Round;
                    break;
                case 1:
                    lineStyle.LineJoinType = Zaldaren.Enums.JoinType.Bevel;
                    break;
                case 2:
                    lineStyle.LineJoinType = Zaldaren.Enums.JoinType.Miter;
                    break;
                case 3:
                    lineStyle.LineJoinType = Zaldaren.Enums.JoinType.Custom;
                    break;
            }

            // Both ends use the same helpers, so the begin and end codes share one numbering.
            lineStyle.ArrowBeginType = IntToArrowType(qmLineStyle.ArrowBeginType);
            lineStyle.ArrowEndType = IntToArrowType(qmLineStyle.ArrowEndType);
            lineStyle.ArrowBeginSize = IntToArrowSize(qmLineStyle.ArrowBeginSize);
            lineStyle.ArrowEndSize = IntToArrowSize(qmLineStyle.ArrowEndSize);
        }

        /// <summary>
        /// Codes 0 to 6 pick an arrowhead. Any other value returns NoArrow, the same as code 0.
        /// </summary>
        private static ArrowType IntToArrowType(int arrowType)
        {
            var arrow = ArrowType.NoArrow;
            switch (arrowType)
            {
                case 0:
                    arrow = ArrowType.NoArrow;
                    break;
                case 1:
                    arrow = ArrowType.OpenStealthArrow;
                    break;
                case 2:
                    arrow = ArrowType.SolidArrow;
                    break;
                case 3:
                    arrow = ArrowType.OpenArrow;
                    break;
                case 4:
                    arrow = ArrowType.Bullet;
                    break;
                case 5:
                    arrow = ArrowType.RoundArrow;
                    break;
                case 6:
                    arrow = ArrowType.Diamond;
                    break;
            }

            return arrow;
        }

        /// <summary>
        /// Codes 0 to 8 form a three-by-three grid, code = 3 × first size + second size, with
        /// small, medium and large numbered 0, 1 and 2. For example, 5 = 3 × 1 + 2 gives
        /// Mediumlarge. Code 9 is Custom, and any other value returns Smallsmall, the same as code
        /// 0.
        /// </summary>
        private static ArrowSize IntToArrowSize(int arrowSize)
        {
            var arrowType = ArrowSize.Smallsmall;
            switch (arrowSize)
            {
                case 0:
                    arrowType = ArrowSize.Smallsmall;
                    break;
                case 1:
                    arrowType = ArrowSize.Smallmedium;
                    break;
                case 2:
                    arrowType = ArrowSize.Smalllarge;
                    break;
                case 3:
                    arrowType = ArrowSize.Mediumsmall;
                    break;
                case 4:
                    arrowType = ArrowSize.Mediummedium;
                    break;
                case 5:
                    arrowType = ArrowSize.Mediumlarge;
                    break;
                case 6:
                    arrowType = ArrowSize.Largesmall;
                    break;
                case 7:
                    arrowType = ArrowSize.Largemedium;
                    break;
                case 8:
                    arrowType = ArrowSize.Largelarge;
                    break;
                case 9:
                    arrowType = ArrowSize.Custom;
                    break;
            }

            return arrowType;
        }
    }
}
