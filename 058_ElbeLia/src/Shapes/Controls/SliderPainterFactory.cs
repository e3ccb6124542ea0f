/*
 * Translates slider style choices between three forms: SliderStyle enum values, track shapes
 * (round, square, mini) and quick-style identifiers, and turns an enum value into a new painter
 * object. Quick styles are recognised by comparing their Guid against fixed groups of QuickStyles
 * constants, one group per style family or track shape, checked top to bottom with the first match
 * winning. GetSliderStyleFromTrackQuickStyle chains two steps: it asks
 * GetSliderTrackTypeFromQuickStyle for the target track shape, then keeps the family number of the
 * current style and swaps only its variant, so Style5 combined with a mini track quick style
 * becomes Mini5. The class holds no state, so every result depends only on the arguments passed
 * in.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Controls;

/// <summary>
/// Factory for creating slider painters based on SliderStyle.
/// </summary>
public static class SliderPainterFactory
{
    /// <summary>
    /// Creates a slider painter for the specified slider style.
    /// </summary>
    /// <param name="sliderStyle">The slider style.</param>
    /// <returns>A slider painter instance.</returns>
    public static ISliderPainter Create(SliderStyle sliderStyle)
    {
        // Each call builds a new painter instance and nothing is cached, so a caller that wants to
        // reuse a painter must keep its own reference. Round values map to the numbered
        // SliderStyle classes, and square and mini values map to their Square or Mini counterparts
        // with the same number. Any value without an arm, such as an integer cast to SliderStyle
        // that names no member, throws ArgumentOutOfRangeException, which makes this method
        // stricter than the track-type lookup below.
        return sliderStyle switch
        {
            // Round track styles (1-7)
            SliderStyle.Style1 => new SliderStyle1(),
            SliderStyle.Style2 => new SliderStyle1(),
            SliderStyle.Style3 => new SliderStyle3(),
            SliderStyle.Style4 => new SliderStyle4(),
            SliderStyle.Style5 => new SliderStyle5(),
            SliderStyle.Style6 => new SliderStyle6(),
            SliderStyle.Style7 => new SliderStyle7(),

            // Square track styles (8-13)
            SliderStyle.Square1 => new SliderStyleSquare1(),
            SliderStyle.Square3 => new SliderStyleSquare3(),
            SliderStyle.Square4 => new SliderStyleSquare4(),
            SliderStyle.Square5 => new SliderStyleSquare5(),
            SliderStyle.Square6 => new SliderStyleSquare6(),
            SliderStyle.Square7 => new SliderStyleSquare7(),

            // Mini track styles (14-19)
            SliderStyle.Mini1 => new SliderStyleMini1(),
            SliderStyle.Mini3 => new SliderStyleMini3(),
            SliderStyle.Mini4 => new SliderStyleMini4(),
            SliderStyle.Mini5 => new SliderStyleMini5(),
            SliderStyle.Mini6 => new SliderStyleMini6(),
            SliderStyle.Mini7 => new SliderStyleMini7(),

            _ => throw new ArgumentOutOfRangeException(nameof(sliderStyle))
        };
    }

    /// <summary>
    /// Gets the track type from a slider style.
    /// </summary>
    public static SliderTrackType GetSliderTrackTypeFromSliderStyle(SliderStyle sliderStyle)
    {
        // Groups the styles listed in Create by track shape, for example Square4 gives Square and
        // Mini7 gives Mini. The discard arm returns Round instead of throwing, so a value that
        // Create would reject still yields a track type here; a successful lookup here does not
        // guarantee that Create will succeed.
        return sliderStyle switch
        {
            // Round styles
            SliderStyle.Style1 or
            SliderStyle.Style2 or
            SliderStyle.Style3 or
            SliderStyle.Style4 or
            SliderStyle.Style5 or
            SliderStyle.Style6 or
            SliderStyle.Style7
                => SliderTrackType.Round,

            // Square styles
            SliderStyle.Square1 or
            SliderStyle.Square3 or
            SliderStyle.Square4 or
            SliderStyle.Square5 or
            SliderStyle.Square6 or
            SliderStyle.Square7
                => SliderTrackType.Square,

            // Mini styles
            SliderStyle.Mini1 or
            SliderStyle.Mini3 or
            SliderStyle.Mini4 or
            SliderStyle.Mini5 or
            SliderStyle.Mini6 or
            SliderStyle.Mini7
                => SliderTrackType.Mini,

            _ => SliderTrackType.Round
        };
    }

    /// <summary>
    /// Gets the track type from a quick style.
    /// </summary>
    public static SliderTrackType GetSliderTrackTypeFromQuickStyle(IQuickStyle quickStyle)
    {
        // Check if it's a Square track style
        if (quickStyle.Guid == QuickStyles.SliderTrackStyleSquareDark1 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleSquareLight1 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleSquareAccent1 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleSquareAccent2 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleSquareAccent3 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleSquareAccent4 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleSquareAccent5 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleSquareAccent6 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleSquareCustom1)
        {
            // Reached as soon as the Guid equals any of the nine square track constants, and the
            // mini group below is then never consulted, so a Guid listed in both groups would
            // count as Square. The condition above reads quickStyle.Guid first, so a null
            // quickStyle throws NullReferenceException before either group is compared.
            return SliderTrackType.Square;
        }

        // Check if it's a Mini track style
        if (quickStyle.Guid == QuickStyles.SliderTrackStyleMiniDark1 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleMiniLight1 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleMiniAccent1 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleMiniAccent2 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleMiniAccent3 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleMiniAccent4 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleMiniAccent5 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleMiniAccent6 ||
            quickStyle.Guid == QuickStyles.SliderTrackStyleMiniCustom1)
        {
            // Only Guids from the nine mini track constants reach this return. Every other Guid,
            // including quick styles that describe a slider style rather than a track, falls
            // through to Round, so an unrecognised track quick style quietly produces a round
            // track instead of an error.
            return SliderTrackType.Mini;
        }

        // Default to Round for other styles
        return SliderTrackType.Round;
    }

    /// <summary>
    /// Maps a slider style quick style to its corresponding SliderStyle enum value.
    /// Returns the appropriate round/square/mini variant based on the track type.
    /// </summary>
    /// <param name="quickStyle">The quick style to map.</param>
    /// <param name="trackType">The track type to determine the variant.</param>
    /// <returns>The SliderStyle enum value.</returns>
    public static SliderStyle GetSliderStyleFromQuickStyle(IQuickStyle quickStyle, SliderTrackType trackType)
    {
        // Check Slider Style 1 (Neon)
        if (quickStyle.Guid == QuickStyles.SliderStyle1Dark1 ||
            quickStyle.Guid == QuickStyles.SliderStyle1Light1 ||
            quickStyle.Guid == QuickStyles.SliderStyle1Accent1 ||
            quickStyle.Guid == QuickStyles.SliderStyle1Accent2 ||
            quickStyle.Guid == QuickStyles.SliderStyle1Accent3 ||
            quickStyle.Guid == QuickStyles.SliderStyle1Accent4 ||
            quickStyle.Guid == QuickStyles.SliderStyle1Accent5 ||
            quickStyle.Guid == QuickStyles.SliderStyle1Accent6 ||
            quickStyle.Guid == QuickStyles.SliderStyle1Custom1)
        {
            // Family 1 has matched, so trackType alone now picks the variant, for example Square
            // yields Square1. A trackType outside Round, Square and Mini throws
            // ArgumentOutOfRangeException, but only after a family Guid has matched; when no
            // family matches, the method returns Style1 without reading trackType, so an unknown
            // quick style paired with Square still yields the round Style1.
            return trackType switch
            {
                SliderTrackType.Round => SliderStyle.Style1,
                SliderTrackType.Square => SliderStyle.Square1,
                SliderTrackType.Mini => SliderStyle.Mini1,
                _ => throw new ArgumentOutOfRangeException(nameof(trackType))
            };
        }

        // Check Slider Style 3 (Retro)
        if (quickStyle.Guid == QuickStyles.SliderStyle3Dark1 ||
            quickStyle.Guid == QuickStyles.SliderStyle3Light1 ||
            quickStyle.Guid == QuickStyles.SliderStyle3Accent1 ||
            quickStyle.Guid == QuickStyles.SliderStyle3Accent2 ||
            quickStyle.Guid == QuickStyles.SliderStyle3Accent3 ||
            quickStyle.Guid == QuickStyles.SliderStyle3Accent4 ||
            quickStyle.Guid == QuickStyles.SliderStyle3Accent5 ||
            quickStyle.Guid == QuickStyles.SliderStyle3Accent6 ||
            quickStyle.Guid == QuickStyles.SliderStyle3Custom1)
        {
            // Same pattern for family 3: any of its nine Guids (dark, light, six accents, custom)
            // maps to Style3, Square3 or Mini3. The blocks run top to bottom and the first
            // matching family returns, so their order would only matter if a Guid appeared in more
            // than one group.
            return trackType switch
            {
                SliderTrackType.Round => SliderStyle.Style3,
                SliderTrackType.Square => SliderStyle.Square3,
                SliderTrackType.Mini => SliderStyle.Mini3,
                _ => throw new ArgumentOutOfRangeException(nameof(trackType))
            };
        }

        // Check Slider Style 4 (Neat)
        if (quickStyle.Guid == QuickStyles.SliderStyle4Dark1 ||
            quickStyle.Guid == QuickStyles.SliderStyle4Light1 ||
            quickStyle.Guid == QuickStyles.SliderStyle4Accent1 ||
            quickStyle.Guid == QuickStyles.SliderStyle4Accent2 ||
            quickStyle.Guid == QuickStyles.SliderStyle4Accent3 ||
            quickStyle.Guid == QuickStyles.SliderStyle4Accent4 ||
            quickStyle.Guid == QuickStyles.SliderStyle4Accent5 ||
            quickStyle.Guid == QuickStyles.SliderStyle4Accent6 ||
            quickStyle.Guid == QuickStyles.SliderStyle4Custom1)
        {
            // Worked case: SliderStyle4Accent2 with trackType Mini fails the family 1 and family 3
            // conditions, matches here and returns Mini4.
            return trackType switch
            {
                SliderTrackType.Round => SliderStyle.Style4,
                SliderTrackType.Square => SliderStyle.Square4,
                SliderTrackType.Mini => SliderStyle.Mini4,
                _ => throw new ArgumentOutOfRangeException(nameof(trackType))
            };
        }

        // Check Slider Style 5 (Sweet)
        if (quickStyle.Guid == QuickStyles.SliderStyle5Dark1 ||
            quickStyle.Guid == QuickStyles.SliderStyle5Light1 ||
            quickStyle.Guid == QuickStyles.SliderStyle5Accent1 ||
            quickStyle.Guid == QuickStyles.SliderStyle5Accent2 ||
            quickStyle.Guid == QuickStyles.SliderStyle5Accent3 ||
            quickStyle.Guid == QuickStyles.SliderStyle5Accent4 ||
            quickStyle.Guid == QuickStyles.SliderStyle5Accent5 ||
            quickStyle.Guid == QuickStyles.SliderStyle5Accent6 ||
            quickStyle.Guid == QuickStyles.SliderStyle5Custom1)
        {
            // Family 5 repeats the three-way switch; a new member added to SliderTrackType would
            // need its own arm here and in each sibling block, otherwise that track shape throws
            // ArgumentOutOfRangeException whenever a family Guid matches.
            return trackType switch
            {
                SliderTrackType.Round => SliderStyle.Style5,
                SliderTrackType.Square => SliderStyle.Square5,
                SliderTrackType.Mini => SliderStyle.Mini5,
                _ => throw new ArgumentOutOfRangeException(nameof(trackType))
            };
        }

        // Check Slider Style 6 (Wavy)
        if (quickStyle.Guid == QuickStyles.SliderStyle6Dark1 ||
            quickStyle.Guid == QuickStyles.SliderStyle6Light1 ||
            quickStyle.Guid == QuickStyles.SliderStyle6Accent1 ||
            quickStyle.Guid == QuickStyles.SliderStyle6Accent2 ||
            quickStyle.Guid == QuickStyles.SliderStyle6Accent3 ||
            quickStyle.Guid == QuickStyles.SliderStyle6Accent4 ||
            quickStyle.Guid == QuickStyles.SliderStyle6Accent5 ||
            quickStyle.Guid == QuickStyles.SliderStyle6Accent6 ||
            quickStyle.Guid == QuickStyles.SliderStyle6Custom1)
        {
            // The number in the result comes only from which Guid group matched, while trackType
            // decides just the round, square or mini variant, for example SliderStyle6Light1 with
            // Round gives Style6.
            return trackType switch
            {
                SliderTrackType.Round => SliderStyle.Style6,
                SliderTrackType.Square => SliderStyle.Square6,
                SliderTrackType.Mini => SliderStyle.Mini6,
                _ => throw new ArgumentOutOfRangeException(nameof(trackType))
            };
        }

        // Check Slider Style 7 (Ameba)
        if (quickStyle.Guid == QuickStyles.SliderStyle7Dark1 ||
            quickStyle.Guid == QuickStyles.SliderStyle7Light1 ||
            quickStyle.Guid == QuickStyles.SliderStyle7Accent1 ||
            quickStyle.Guid == QuickStyles.SliderStyle7Accent2 ||
            quickStyle.Guid == QuickStyles.SliderStyle7Accent3 ||
            quickStyle.Guid == QuickStyles.SliderStyle7Accent4 ||
            quickStyle.Guid == QuickStyles.SliderStyle7Accent5 ||
            quickStyle.Guid == QuickStyles.SliderStyle7Accent6 ||
            quickStyle.Guid == QuickStyles.SliderStyle7Custom1)
        {
            // Last family checked. Falling past this block to the Style1 return means the Guid
            // matched none of the 54 family constants above, and the caller receives the round
            // Style1 whatever trackType it passed.
            return trackType switch
            {
                SliderTrackType.Round => SliderStyle.Style7,
                SliderTrackType.Square => SliderStyle.Square7,
                SliderTrackType.Mini => SliderStyle.Mini7,
                _ => throw new ArgumentOutOfRangeException(nameof(trackType))
            };
        }

        // Default to Neon (Round) if not recognized
        return SliderStyle.Style1;
    }

    /// <summary>
    /// Maps a track quick style to the corresponding SliderStyle variant based on the current style and the new track type.
    /// For example, if the current style is Style1Neon and selecting a Square track, returns Style1Square.
    /// </summary>
    /// <param name="currentStyle">The current slider style.</param>
    /// <param name="trackQuickStyle">The track quick style selected.</param>
    /// <returns>The updated SliderStyle (Round, Square, or Mini variant).</returns>
    public static SliderStyle GetSliderStyleFromTrackQuickStyle(SliderStyle currentStyle, IQuickStyle trackQuickStyle)
    {
        // Determine the target track type from the quick style
        var targetTrackType = GetSliderTrackTypeFromQuickStyle(trackQuickStyle);

        // Map the current style to the corresponding variant based on target track type
        return targetTrackType switch
        {
            SliderTrackType.Round => currentStyle switch
            {
                // Convert to Round
                SliderStyle.Style1 or SliderStyle.Square1 or SliderStyle.Mini1
                    => SliderStyle.Style1,
                SliderStyle.Style3 or SliderStyle.Square3 or SliderStyle.Mini3
                    => SliderStyle.Style3,
                SliderStyle.Style4 or SliderStyle.Square4 or SliderStyle.Mini4
                    => SliderStyle.Style4,
                SliderStyle.Style5 or SliderStyle.Square5 or SliderStyle.Mini5
                    => SliderStyle.Style5,
                SliderStyle.Style6 or SliderStyle.Square6 or SliderStyle.Mini6
                    => SliderStyle.Style6,
                SliderStyle.Style7 or SliderStyle.Square7 or SliderStyle.Mini7
                    => SliderStyle.Style7,
                _ => currentStyle
            },
            SliderTrackType.Square => currentStyle switch
            {
                // Convert to Square
                SliderStyle.Style1 or SliderStyle.Square1 or SliderStyle.Mini1
                    => SliderStyle.Square1,
                SliderStyle.Style3 or SliderStyle.Square3 or SliderStyle.Mini3
                    => SliderStyle.Square3,
                SliderStyle.Style4 or SliderStyle.Square4 or SliderStyle.Mini4
                    => SliderStyle.Square4,
                SliderStyle.Style5 or SliderStyle.Square5 or SliderStyle.Mini5
                    => SliderStyle.Square5,
                SliderStyle.Style6 or SliderStyle.Square6 or SliderStyle.Mini6
                    => SliderStyle.Square6,
                SliderStyle.Style7 or SliderStyle.Square7 or SliderStyle.Mini7
                    => SliderStyle.Square7,
                _ => currentStyle
            },
            SliderTrackType.Mini => currentStyle switch
            {
                // Convert to Mini
                SliderStyle.Style1 or SliderStyle.Square1 or SliderStyle.Mini1
                    => SliderStyle.Mini1,
                SliderStyle.Style3 or SliderStyle.Square3 or SliderStyle.Mini3
                    => SliderStyle.Mini3,
                SliderStyle.Style4 or SliderStyle.Square4 or SliderStyle.Mini4
                    => SliderStyle.Mini4,
                SliderStyle.Style5 or SliderStyle.Square5 or SliderStyle.Mini5
                    => SliderStyle.Mini5,
                SliderStyle.Style6 or SliderStyle.Square6 or SliderStyle.Mini6
                    => SliderStyle.Mini6,
                SliderStyle.Style7 or SliderStyle.Square7 or SliderStyle.Mini7
                    => SliderStyle.Mini7,
                _ => currentStyle
            },
            _ => currentStyle
        };
    }
}
