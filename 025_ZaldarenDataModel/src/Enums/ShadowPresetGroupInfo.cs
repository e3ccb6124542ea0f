/*
 * Maps each ShadowPresetGroup to localized display text; None gets its own no-shadow resource
 * rather than an empty string, and any value the switch doesn't list throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;

    public static class ShadowPresetGroupInfo
    {
        public static String GetDescription(this ShadowPresetGroup shadowPreset)
        {
            switch (shadowPreset)
            {
                case ShadowPresetGroup.None:
                    return Resources.ShadowPresetNoShadow;

                case ShadowPresetGroup.Outer:
                    return Resources.ShadowPresetOuter;

                case ShadowPresetGroup.Inner:
                    return Resources.ShadowPresetInner;

                case ShadowPresetGroup.Perspective:
                    return Resources.ShadowPresetPerspective;
            }
            throw new ArgumentOutOfRangeException("shadowPreset");
        }
    }
}
