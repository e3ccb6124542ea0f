using Zaldaren.ProjectVisitor;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface ITheme : IThemeThumbnail, IDisposable, IAssetUser, Zaldaren.Model.IAssetConsumer, IClipboardProjectDataProvider, Zaldaren.Globalization.IDisplayedTranslationNode
{
    event EventHandler? Disposing;

    Guid Guid { get; set; }

    /// <summary>
    /// Read-only; compared during theme upgrades.
    /// </summary>
    int Version { get; }

    string Filename { get; set; }

    IProject? Project { get; set; }

    string AppFullName { get; set; }

    /// <summary>
    /// Gets the total number of layouts. This is useful for themes to check if older layouts are still being used when
    /// upgrading the theme. For example if all the layouts are upgraded and no layouts have ids with 'lyt', we can reset the old slide master.
    /// </summary>
    int LayoutCount { get; }

    /// <summary>
    /// Gets or sets a value indicating whether when saving the file, check to see if layouts, masters, or shapes are using the Id of the minor version. Sometimes
    /// you download themes and haven't upgraded the shapes, layouts etc... If you do, this will properly keep relationships.
    /// </summary>
    bool Fixup { get; set; }

    string Name { get; set; }

    IAssets Assets { get; }

    /// <summary>
    /// Normal is templates that are saved in the Templates folder.
    /// </summary>
    Zaldaren.Enums.ThemeType Type { get; set; }

    IMasterSlides MasterSlides { get; }

    IMasterSlide DefaultContentMaster { get; }

    IMasterSlide DefaultSlideLayerMaster { get; }

    /// <summary>
    /// Gets or sets a value indicating whether this theme uses the new layout defaults.
    /// </summary>
    bool UseNewAutofitDefaults { get; }

    void MakeDirty();

    bool IsMasterInUse(IMasterSlide master);

    IBaseLayout GetLayout(Guid guid);

    IList<IMasterSlide> GetMastersForRole(string role);

    void RemoveMaster(IMasterSlide master);

    IMasterSlide GetMasterForRole(string role);

    /// <summary>
    /// Returns object, so callers must cast to ITheme.
    /// </summary>
    object Clone();

    /// <summary>
    /// ResetUseCounts zeroes the counts and UpdateUseCounts recounts them; call them in that order.
    /// </summary>
    void ResetUseCounts();

    void UpdateUseCounts();

    /// <summary>
    /// Returns a package the caller opens and must dispose.
    /// </summary>
    Zaldaren.Package.IPackage OpenThemePackage();

    void WriteXDocument(global::Zaldaren.Runtime.Serialization.IXWriter writer);

    /// <summary>
    /// Returns false when the save fails.
    /// </summary>
    bool SaveToFile(string fileName);
}
