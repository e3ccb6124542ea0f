/*
 * Extension that turns a ThemeColorType into a display label from Resources.
 */
namespace Zaldaren.DataModel.Enums
{
    using Zaldaren.DataModel.Properties;
    using System;

    public static class ThemeColorTypeInfo
    {
        public static string GetDescription(this ThemeColorType themeColorType)
        {
            // Numbered kinds share one format template per family and fill in their number, so
            // Accent3 formats Resources.AccentX with 3 and Light2 formats Resources.LightX with 2.
            // Named kinds such as Hyperlink, FollowedHyperlink, Correct and Incorrect use a fixed
            // resource, and None returns Resources.None rather than an empty string. A value that
            // matches no case, for example an integer cast to the enum, reaches the
            // ArgumentOutOfRangeException at the end.
            switch (themeColorType)
            {
                case ThemeColorType.None:
                    return Resources.None;
                case ThemeColorType.Dark1:
                    return string.Format(Resources.DarkX, 1);
                case ThemeColorType.Light1:
                    return string.Format(Resources.LightX, 1);
                case ThemeColorType.Dark2:
                    return string.Format(Resources.DarkX, 2);
                case ThemeColorType.Light2:
                    return string.Format(Resources.LightX, 2);
                case ThemeColorType.Accent1:
                    return string.Format(Resources.AccentX, 1);
                case ThemeColorType.Accent2:
                    return string.Format(Resources.AccentX, 2);
                case ThemeColorType.Accent3:
                    return string.Format(Resources.AccentX, 3);
                case ThemeColorType.Accent4:
                    return string.Format(Resources.AccentX, 4);
                case ThemeColorType.Accent5:
                    return string.Format(Resources.AccentX, 5);
                case ThemeColorType.Accent6:
                    return string.Format(Resources.AccentX, 6);
                case ThemeColorType.Hyperlink:
                    return Resources.Hyperlink;
                case ThemeColorType.FollowedHyperlink:
                    return Resources.FollowedHyperlink;
                case ThemeColorType.Control1:
                    return string.Format(Resources.ControlX, 1);
                case ThemeColorType.Custom1:
                    return string.Format(Resources.CustomX, 1);
                case ThemeColorType.Custom2:
                    return string.Format(Resources.CustomX, 2);
                case ThemeColorType.Correct:
                    return Resources.Correct;
                case ThemeColorType.Incorrect:
                    return Resources.Incorrect;
            }

            throw new System.ArgumentOutOfRangeException("themeColorType");
        }
    }
}
