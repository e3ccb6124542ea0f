/*
 * Fluent builder that assembles a PlayerColorScheme from chained Group, Color, Fill and value
 * calls. The root copies the original scheme's identifying fields but starts with no groups. Each
 * Group call appends a group and returns a GroupBuilder, and each Color call on that appends a
 * color and returns a ColorBuilder. Nested builders forward Group, Color, Build and the legacy
 * calls upward, so a chain can continue at any level. The Legacy variants attach nothing to the
 * scheme when the CssColorVariables feature is available, so the same chain yields fewer groups
 * and colors when that feature is on.
 */
using System;
using System.Drawing;
using Zaldaren.Configuration;

namespace Zaldaren.Design.Publish.Player;

internal sealed class ColorSchemeBuilder : IColorSchemeBuilder
{
    private readonly PlayerColorScheme colorScheme;

    public ColorSchemeBuilder(PlayerColorScheme originalColorScheme)
    {
        // Only theme, name, master flag, file name and player flag are carried over; the
        // original's groups are not copied, so the result holds only what the chain adds.
        colorScheme = new PlayerColorScheme
        {
            Theme = originalColorScheme.Theme,
            Name = originalColorScheme.Name,
            IsMaster = originalColorScheme.IsMaster,
            Filename = originalColorScheme.Filename,
            IsPlayerScheme = originalColorScheme.IsPlayerScheme,
            Groups = []
        };
    }

    /// <summary>
    /// Returns the same instance each time, so chained calls made after Build still change the
    /// scheme already returned.
    /// </summary>
    public PlayerColorScheme Build()
    {
        return colorScheme;
    }

    public IPlayerColorSchemeGroupBuilder Group(string name)
    {
        var group = new PlayerColorSchemeGroup
        {
            Name = name
        };

        colorScheme.Groups.Add(group);

        return new GroupBuilder(this, group);
    }

    public IPlayerColorSchemeGroupBuilder LegacyGroup(string name)
    {
        // With the feature available, the group is created but never added to colorScheme, so
        // colors added under it are left out of the result; otherwise this behaves exactly like
        // Group.
        return Features.CssColorVariables.IsAvailable()
            ? new GroupBuilder(this, new PlayerColorSchemeGroup { Name = name })
            : Group(name);
    }

    private sealed class GroupBuilder : IPlayerColorSchemeGroupBuilder
    {
        private readonly ColorSchemeBuilder builder;
        private readonly PlayerColorSchemeGroup group;

        public GroupBuilder(ColorSchemeBuilder builder, PlayerColorSchemeGroup group)
        {
            // Guarantees a color list so Color can append without a null check.
            group.Colors ??= [];

            this.builder = builder;
            this.group = group;
        }

        public PlayerColorScheme Build()
        {
            return builder.Build();
        }

        public IPlayerColorSchemeGroupBuilder Group(string name)
        {
            return builder.Group(name);
        }

        public IPlayerColorSchemeGroupColorBuilder Color(string name)
        {
            var schemeColor = new PlayerColorSchemeColor
            {
                Name = name,
            };

            group.Colors.Add(schemeColor);

            return new ColorBuilder(this, schemeColor);
        }

        public IPlayerColorSchemeGroupBuilder LegacyGroup(string name)
        {
            return builder.LegacyGroup(name);
        }

        public IPlayerColorSchemeGroupColorBuilder LegacyColor(string name)
        {
            // Same rule as LegacyGroup: with the feature on, the color is built but not added to
            // group.Colors.
            return Features.CssColorVariables.IsAvailable()
                ? new ColorBuilder(this, new PlayerColorSchemeColor { Name = name })
                : Color(name);
        }
    }

    private sealed class ColorBuilder : IPlayerColorSchemeGroupColorBuilder
    {
        private readonly IPlayerColorSchemeGroupBuilder groupBuilder;
        private readonly PlayerColorSchemeColor schemeColor;

        public ColorBuilder(IPlayerColorSchemeGroupBuilder groupBuilder, PlayerColorSchemeColor schemeColor)
        {
            // A new color starts as a linear fill rotated 90 with no stops; an existing fill is
            // kept.
            schemeColor.Fill ??= new PlayerColorSchemeColorFill
            {
                Rotation = 90,
                Type = "linear",
                Colors = []
            };

            this.groupBuilder = groupBuilder;
            this.schemeColor = schemeColor;
        }

        public PlayerColorScheme Build()
        {
            return groupBuilder.Build();
        }

        public IPlayerColorSchemeGroupBuilder Group(string name)
        {
            return groupBuilder.Group(name);
        }

        public IPlayerColorSchemeGroupColorBuilder Color(string name)
        {
            return groupBuilder.Color(name);
        }

        public IPlayerColorSchemeGroupBuilder LegacyGroup(string name)
        {
            return groupBuilder.LegacyGroup(name);
        }

        public IPlayerColorSchemeGroupColorBuilder LegacyColor(string name)
        {
            return groupBuilder.LegacyColor(name);
        }

        /// <summary>
        /// Replaces both fields; leaving type out sets Type to null rather than keeping "linear".
        /// </summary>
        public IPlayerColorSchemeGroupColorBuilder Fill(int rotation, string type = null)
        {
            schemeColor.Fill.Rotation = rotation;
            schemeColor.Fill.Type = type;

            return this;
        }

        /// <summary>
        /// Stores a clone so later changes to the caller's stop don't reach the scheme; a null
        /// alpha keeps the stop's own alpha.
        /// </summary>
        public IPlayerColorSchemeGroupColorBuilder Value(PlayerColorSchemeColorFillStop colorFillStop, int? alpha = null)
        {
            var item = colorFillStop.Clone();
            item.Alpha = alpha ?? item.Alpha;
            schemeColor.Fill.Colors.Add(item);

            return this;
        }

        /// <summary>
        /// The ToHexString extension produces "0xRRGGBB" and ignores the Color's own alpha; the
        /// stop alpha is the argument or 100, at stop 0.
        /// </summary>
        public IPlayerColorSchemeGroupColorBuilder Value(Color color, int? alpha = null)
        {
            return Value(new PlayerColorSchemeColorFillStop
            {
                RGB = color.ToHexString(),
                Alpha = alpha ?? 100,
                Stop = 0
            });
        }

        public IPlayerColorSchemeGroupColorBuilder Rgb(string rgb, int alpha = 100, int stop = 0)
        {
            return Value(new PlayerColorSchemeColorFillStop
            {
                RGB = rgb,
                Alpha = alpha,
                Stop = stop
            });
        }

        /// <summary>
        /// The intermediate Color's alpha does not matter because only RGB reaches the hex string;
        /// e.g. (255, 128, 0) becomes "0xFF8000".
        /// </summary>
        public IPlayerColorSchemeGroupColorBuilder Rgb(byte r, byte g, byte b, int alpha = 100, int stop = 0)
        {
            var color = System.Drawing.Color.FromArgb(r, g, b);

            return Rgb(color.ToHexString(), alpha, stop);
        }
    }
}
