/*
 * Master slide contract built on IBaseLayout and theme thumbnails: it holds a layouts collection
 * with lookups by Guid, name and role, tracks theme fonts and colors, exposes flags such as
 * Preserve and Saving, and supports preparing for cloning and duplicating into a master slides
 * collection.
 */
using Zaldaren.Drawing.Theme;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface IMasterSlide : IBaseLayout, IThemeThumbnail
{
    #region properties
    IMasterSlides MasterSlides { get; set; }

    IMasterSlidePrivateData MasterSlidePrivateData { get;  }

    int LayoutCount { get; }

    ILayout BlankLayout { get;  }

    ILayout TitleAndContentLayout { get;  }

    bool Preserve { get; set; }

    IThemeFonts InternalFonts { get; set; }

    IMasterSlide TopLevel { get;  }

    Guid SerializationGuid { get; }

    ILayouts Layouts { get; }

    bool Saving { get; }

    bool UseNewAutofitDefaults { get; }

    /// <summary>
    /// Legacy theme colors and fonts are write-only; the interface offers no getter for them.
    /// </summary>
    IThemeColors LegacyColors { set; }

    IThemeFonts LegacyFonts { set; }
    #endregion

    #region methods
    ILayout CreateLayoutInstance();

    IBaseLayout GetLayout(Guid guid, bool matchOnInternalGuid);

    void LoadLayouts();

    void BeforeClone();

    void PerformBackgroundStyleChanged();

    IReadOnlyList<ILayout> GetAllLayouts();

    ILayout GetLayoutForRole(string role);

    IThemeColors GetColorsCore();

    ILayout FindLayoutByName(string name);

    ILayout GetDefaultBlankLayout();

    /// <summary>
    /// Both rename and insertAtEnd default to true when omitted.
    /// </summary>
    IMasterSlide Duplicate(IMasterSlides masterSlides, bool rename = true, bool insertAtEnd = true);
    #endregion

    #region events
    event EventHandler PreserveChanged;
	#endregion
}
