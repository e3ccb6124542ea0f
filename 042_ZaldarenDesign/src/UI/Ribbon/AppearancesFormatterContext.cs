/*
 * Adapts a fixed list of appearances to the ribbon's formatter-context interface, so one ribbon
 * control can drive several shapes at once. Each effect property reads or writes its value across
 * the whole list through FormatterContextHelper. The list is given once to the constructor and
 * read on every call. GetAppearance ignores the list and asks the shape itself.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal class AppearancesFormatterContext : IFormatterContext, ILivePreviewAppearanceProvider
    {

        private readonly IReadOnlyList<IAppearance> appearances;

        public IAppearance GetAppearance(IShape shape)
        {
            // Requests the shape's appearance for the Formatting reason rather than its plain
            // Appearance property.
            return shape.GetAppearance(AppearanceReason.Formatting);
        }

        public BoolState SupportsEffect(VisualEffect effect)
        {
            // An effect counts as supported only when every appearance supports it; any mix yields
            // Indeterminate, never False. An empty list makes All return true, so the result is
            // True.
            return appearances.All(a => a.SupportsEffect(effect)) ? BoolState.True : BoolState.Indeterminate;
        }

        public ShadowPreset ShadowPreset
        {
            // The getter has the helper fold all shadow presets into one value; the setter hands
            // it the list, the new value, a resource string and a per-appearance assignment.
            // Reflection, glow and soft edge repeat this pattern.
            get => FormatterContextHelper.GetContextValue(appearances, appearance => appearance.Shadow.Preset, ShadowPreset.None, ShadowPreset.None);
            set => FormatterContextHelper.SetContextValue(appearances, value, Resources.Shadow, (appearance, preset) => appearance.Shadow.Preset = preset);
        }

        public ReflectionType ReflectionType
        {
            get => FormatterContextHelper.GetContextValue(appearances, appearance => appearance.ReflectionType, ReflectionType.Default, ReflectionType.None);
            set => FormatterContextHelper.SetContextValue(appearances, value, Resources.Reflection, (appearance, preset) => appearance.ReflectionType = preset);
        }

        public GlowType GlowType
        {
            get => FormatterContextHelper.GetContextValue(appearances, appearance => appearance.GlowType, GlowType.Default, GlowType.None);
            set => FormatterContextHelper.SetContextValue(appearances, value, Resources.Glow, (appearance, preset) => appearance.GlowType = preset);
        }

        public SoftEdgeType SoftEdgeType
        {
            get => FormatterContextHelper.GetContextValue(appearances, appearance => appearance.SoftEdgeType, SoftEdgeType.Default, SoftEdgeType.None);

            set => FormatterContextHelper.SetContextValue(appearances, value, Resources.SoftEdge, (appearance, preset) => appearance.SoftEdgeType = preset);
        }

        internal AppearancesFormatterContext(IReadOnlyList<IAppearance> appearances)
        {
            this.appearances = appearances;
        }

    }
}
