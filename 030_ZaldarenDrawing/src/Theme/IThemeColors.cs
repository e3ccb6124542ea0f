/*
 * Describes a theme color scheme that can be disposed and cloned. It has a name, fixed named color
 * slots, color lookup by ThemeColorType and ThemeColorScheme, comparison, XML and file output,
 * copying from another scheme, and change and analytics notifications.
 */
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;
using System.Xml.Linq;

namespace Zaldaren.Drawing.Theme
{
    public interface IThemeColors : IDisposable, ICloneable
    {
        /// <summary>
        /// PrivateData exposes only a read-only Name.
        /// </summary>
        IThemeColorsPrivateData PrivateData { get; }

        string Name { get; set; }

        #region properties
        System.Drawing.Color Dark1 { get; set; }
        System.Drawing.Color Dark2 { get; set; }
        System.Drawing.Color Light1 { get; set; }
        System.Drawing.Color Light2 { get; set; }

        System.Drawing.Color Accent1 { get; set; }
        System.Drawing.Color Accent2 { get; set; }
        System.Drawing.Color Accent3 { get; set; }
        System.Drawing.Color Accent4 { get; set; }
        System.Drawing.Color Accent5 { get; set; }
        System.Drawing.Color Accent6 { get; set; }

        System.Drawing.Color Hyperlink { get; set; }
        System.Drawing.Color FollowedHyperlink { get; set; }
        
        System.Drawing.Color Control1 { get; set; }
        System.Drawing.Color Custom1 { get; set; }
        System.Drawing.Color Custom2 { get; set; }
        System.Drawing.Color Correct { get; set; }
        System.Drawing.Color Incorrect { get; set; }
        #endregion

        string Filename { get; set; }

        string LocalizedDescription { get; }
        /// <summary>
        /// Actions is nested in the interface, so callers write IThemeColors.Actions when they pass
        /// a value to SendAnalyticsEvent.
        /// </summary>
        enum Actions { Created, Edited, AppliedToMatching, AppliedToAll, AppliedToSelected }

        Color GetColor(ThemeColorType type, ThemeColorScheme colorScheme);

        /// <summary>
        /// Takes object rather than IThemeColors, so any value can be passed in.
        /// </summary>
        bool EqualColors(object obj);

        XElement CreateXElement(IXWriter writer, XName name);

        bool SaveToFile(string fileName);

        /// <summary>
        /// includeName is optional and stays true unless the caller passes false.
        /// </summary>
        void Apply(IThemeColors other, bool includeName = true);

        void NotifyChanged();
        void SendAnalyticsEvent(Actions action);
    }
}
