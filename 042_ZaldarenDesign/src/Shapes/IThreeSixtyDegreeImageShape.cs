/*
 * Picture shape that shows a 360-degree panorama and supplies player content. It keeps a panorama
 * asset and a separate placeholder asset, with staleness and update-queue flags and a hash for the
 * placeholder image, plus a backing slide. Hotspot and marker appearance, initial latitude and
 * longitude, navigation type, pulse settings and progress display are settable. The tooltip and
 * hotspot-hint flags and the total and visited variable Guids are read-only.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using System;

namespace Zaldaren.Design.Shapes;

public interface IThreeSixtyDegreeImageShape : IPictureShape, IPlayerContentProvider
{
    IThreeSixtyDegreeMediaBackingSlide BackingSlide { get; }

    bool IsPlaceholderAssetStale { get; }

    ThemeColor HotspotColor { get; set; }
    bool HotspotHintsEnabled { get; }
    bool HotspotReveal { get; set; }
    double InitialLatitude { get; set; }
    double InitialLongitude { get; set; }
    int MarkerBorderRadius { get; set; }
    bool MarkerConnectorShown { get; set; }
    ThreeSixtyDegreeMediaMarkerTheme MarkerTheme { get; set; }
    ThreeSixtyDegreeImageNavigationType NavigationType { get; set; }
    IAsset PanoramaAsset { get; set; }
    Guid PanoramaAssetGuid { get; }
    IAsset PlaceholderAsset { get; set; }
    ThreeSixtyDegreeImagePulse PulseHotspots { get; set; }
    ThreeSixtyDegreeImagePulse PulseMarkers { get; set; }
    bool ShouldQueuePlaceholderAssetUpdate { get; }
    bool ShowProgressIndicator { get; set; }
    bool TooltipsEnabled { get; }
    Guid TotalVariableGuid { get; }
    Guid VisitedVariableGuid { get; }

    string GetHashForPlaceholderImage();

    void Initialize(ISlideBase slide,
                    IAsset placeholderAsset,
                    IAsset panoramaAsset);

    string ToDataUri();
}
