/*
 * Turns the published fonts, frame and content into one flat list of CSS rules for the player.
 * BuildCssRules adds rules in a fixed order: @font-face rules for published fonts, colour-scheme
 * rules, per-layout font-family rules, @font-face rules for each frame font file, and finally
 * colour rules for every slide. The player type and a feature flag, read once per call, choose
 * which transformer produces the colour rules.
 */
#nullable enable
using Zaldaren.Bridgewater.Player.Vector;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Serialization.Css.Transformers;
using Zaldaren.Configuration;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Bridgewater.Serialization.Css
{
  /// <summary>
  /// A utility class to build all CSS needed within the player.
  /// </summary>
  public sealed class CssBuilder
  {
    private readonly bwFonts publishedFonts;
    private readonly bwFrame publishedFrame;
    private readonly bwContent publishedContent;
    private readonly DefaultColorSchemeCssTransformer defaultColorSchemeTransformer;
    private readonly SlideColorSchemeCssTransformer slideObjectColorSchemeCssTransformer;
    private readonly ModernColorSchemeCssTransformer modernColorSchemeCssTransformer;
    private readonly CssVariableTransformer cssVariableTransformer;

    /// <summary>
    /// Initializes a new instance of the <see cref="CssBuilder"/> with the provided required represents
    /// that constitute the Bridgewater player.
    /// </summary>
    /// <param name="publishedFonts">The represent of the fonts published with the content.</param>
    /// <param name="publishedFrame">The <see cref="bwFrame"/> representing frame layout & animations.</param>
    /// <param name="publishedContent">The <see cref="bwContent"/> representing the presentation.</param>
    public CssBuilder(bwFonts publishedFonts, bwFrame publishedFrame, bwContent publishedContent)
    {
      this.publishedFonts = publishedFonts;
      this.publishedFrame = publishedFrame;
      this.publishedContent = publishedContent;

      // The transformers are created once per builder and reused for every scheme and slide in
      // each BuildCssRules call.
      defaultColorSchemeTransformer = new DefaultColorSchemeCssTransformer();
      slideObjectColorSchemeCssTransformer = new SlideColorSchemeCssTransformer();
      modernColorSchemeCssTransformer = new ModernColorSchemeCssTransformer();
      this.cssVariableTransformer = new CssVariableTransformer();
    }

    /// <summary>
    /// Builds the up all CSS rules based on the data represents of the <see cref="CssBuilder"/> instance.
    /// </summary>
    /// <returns>An enumerable collection of CSS <see cref="CssRule"/> instances.</returns>
    public IEnumerable<CssRule> BuildCssRules()
    {
      var rules = new List<CssRule>();

      // A null frame counts as non-modern, so only the default and slide transformers can be
      // chosen.
      bool isModernPlayer = publishedFrame?.PlayerType == "unified";
      // CSS variable output needs both the unified player and the feature flag. With the flag on
      // but another player type, the modern or default path is taken instead.
      var isCssColorVariablesEnabled = isModernPlayer && Features.CssColorVariables.IsAvailable();
      #region Fonts

      if (publishedFonts.Fonts?.Any() == true)
      {
        // Bold weight is declared only for a real bold variant, so a bold variant with
        // SimulateBold set gets font-weight normal. Italic is always false on this path.
        rules.AddRange(publishedFonts.Fonts
            .Select(f => new CssFontFaceRule(
              fontName: f.Html5Name,
              woffFileData: f.WoffFileData,
              isBold: f.IsBoldVariant && !f.SimulateBold,
              false)));
      }

      if (publishedFrame?.ColorSchemes?.Any() == true)
      {
        foreach (bwColorScheme colorScheme in publishedFrame.ColorSchemes)
        {
          var wrappedColorScheme = new bwColorSchemeWrapper(colorScheme);
          // The precedence is CSS variables, then modern, then default. For example, the unified
          // player with the flag off uses the modern transformer.
          IEnumerable<CssColorSchemeRule> transformed = isCssColorVariablesEnabled ? cssVariableTransformer.Transform(wrappedColorScheme) :
              isModernPlayer ? modernColorSchemeCssTransformer.Transform(wrappedColorScheme) :
              defaultColorSchemeTransformer.Transform(wrappedColorScheme);
          rules.AddRange(transformed);
        }
      }

      // With variables enabled, each layout rule holds only the --fn-font-family variable and no
      // ligature declarations.
      if (publishedFrame?.Layouts?.Any() == true)
      {
        // e.g. .fn-Proxima Nova{font-family:Tahoma,Geneva,sans-serif;-webkit-font-variant-ligatures:no-common-ligatures;font-variant-ligatures:no-common-ligatures}
        rules.AddRange(publishedFrame.Layouts
            .Select(layout => new CssFontDeclarationRule(layout, isCssColorVariablesEnabled)));
      }

      if (publishedFrame?.Fonts?.Any() == true)
      {
        foreach (var publishedFrameFont in publishedFrame.Fonts)
        {
          // Each file of a frame font becomes its own @font-face under the same family name, told
          // apart by its bold and italic flags.
          foreach (var publishedFontFile in publishedFrameFont.Files)
          {
            rules.Add(new CssFontFaceRule(
              fontName: publishedFrameFont.Html5Name,
              woffFileData: publishedFontFile.FileData,
              isBold: publishedFontFile.Bold,
              isItalic: publishedFontFile.Italic));
          }
        }
      }

      #endregion Fonts

      #region Scenes

      if (publishedContent.Scenes?.Any() == true)
      {
        // Scenes whose Slides is null are skipped before flattening, so the remaining slides are
        // handled scene by scene in order.
        foreach (bwSlide slide in publishedContent.Scenes
                                                  .Where(s => s.Slides != null)
                                                  .SelectMany(s => s.Slides))
        {
          var slideWrapper = new SlideWrapper(slide);
          // Slides have no modern transformer: without CSS variables, both modern and default
          // players use the slide transformer.
          IEnumerable<CssColorSchemeRule> generatedCss = isCssColorVariablesEnabled ?
          cssVariableTransformer.TransformSlideButtonColors(slideWrapper) :
          slideObjectColorSchemeCssTransformer.Transform(slideWrapper);
          rules.AddRange(generatedCss);
        }
      }

      #endregion Scenes

      // The list is filled eagerly, so the result is complete when returned and each call builds
      // new rule objects.
      return rules;
    }
  }
}
