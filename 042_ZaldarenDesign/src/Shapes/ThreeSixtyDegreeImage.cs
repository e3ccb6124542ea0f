/*
 * A slide shape that shows a 360-degree panorama. It keeps two images: the panorama asset, held
 * through a lazily created asset reference, and a flat placeholder picture held in the base
 * picture's Asset. Markers and other nested content live on a backing slide that most project-wide
 * queries (assets, guids, variables, translation, nodes) reach by calling the base first and then
 * the backing slide. The same fields are saved by three paths that must stay in step:
 * CreateXElement/ReadXElement, GetObjectData/SetObjectData, and the copy constructor. Publishing
 * fills a bwThreeSixtyImage with image, marker and variable data; for interaction preview the
 * shape also serves as its own player content and single scene, and BeginWrite must run before
 * GetSlides or GetStartSlide. A hash of size and initial view, guarded by one lock and a
 * quiet-period timer, decides when the placeholder picture needs rebuilding.
 */
using static Zaldaren.ThreeSixty.Model.HumanReadableStringExtensions;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Meta;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Bridgewater.Frame;
using bwAsset = Zaldaren.Bridgewater.Player.bwAsset;
using Zaldaren.Caching;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization.Analytics;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Web;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using Timer = System.Timers.Timer;

namespace Zaldaren.Design.Shapes
{
    [Serializable]
    public sealed partial class ThreeSixtyDegreeImage : Picture,
        IThreeSixtyDegreeImageShape,
        IIssueProviders,
        IAiSubInputProvider,
        IVariableUser,
        IShapeInitializesFromAsset,
        IPlayerContentProvider,
        IChangePicture,
        IDialConversionMetaData,
        IPlayerContent,
        IPlayerContentMeta,
        IPlayerSearchProvider,
        IPlayerScene
    {
        /// <summary>
        /// XName returns this value, so it is the element name this shape writes; the new modifier
        /// hides the base constant of the same name.
        /// </summary>
        internal new const string LocalName = "threesixtyimage";
        /// <summary>
        /// Serves two purposes: the interval of the placeholder timer, and how long the size must
        /// stay unchanged before ShouldQueuePlaceholderAssetUpdate returns true.
        /// </summary>
        private const int PlaceholderAssetQuietPeriodMs = 1500;
        /// <summary>
        /// AddDefaultVariable turns this into the invariant-culture string "0", which becomes the
        /// starting value of the total and visited variables.
        /// </summary>
        private const int InitialVariableValue = 0;
        /// <summary>
        /// PublishPanoramaAsset starts from these caps on the longest side of the full and half
        /// images, and raises both when the larger-asset feature is on and the image is wide
        /// enough.
        /// </summary>
        private const int FullResMaxImageDimension = 4096;
        private const int HalfResMaxImageDimension = 2048;

        public ThreeSixtyDegreeImage()
        {
        }

        public ThreeSixtyDegreeImage(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private ThreeSixtyDegreeImage(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Captionable audio comes only from markers on the backing slide that report HasAudio; the
        /// shape itself adds none.
        /// </summary>
        public override IEnumerable<IClosedCaptionedAudio> GetCaptionableAudio()
        {
            return BackingSlide.FindThreeSixtyDegreeMediaMarkers().Where(marker => marker.HasAudio);
        }

        /// <summary>
        /// The base builds the stage object; image and marker data are added only for HTML5 output,
        /// otherwise the object is returned as the base left it.
        /// </summary>
        public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slide)
        {
            // CreateStageObjectInstance below returns a bwThreeSixtyImage, which is the type this
            // cast needs.
            bwThreeSixtyImage threeSixtyImage = (bwThreeSixtyImage)base.GetStageObject(service, slide);
            if (service.Html5)
            {
                // AddImageData fills Data.ThreeSixtyImageData, and AddMarkerData then sets the
                // marker array, events and marker assets on the same stage object.
                AddImageData(service, threeSixtyImage);
                AddMarkerData(service, threeSixtyImage, slide);
            }

            return threeSixtyImage;
        }

        /// <summary>
        /// The setter shares placeholderAssetDataLock with the timer thread, so the size check, the
        /// timestamp and the base assignment happen as one step.
        /// </summary>
        public override RectangleF Location
        {
            get => base.Location;
            set
            {
                lock (placeholderAssetDataLock)
                {
                    // The old Location is read before base.Location is assigned. Moving from 0,0
                    // 400x300 to 50,50 400x300 leaves the timestamp alone, while resizing to
                    // 500x300 stamps it and starts a new quiet period.
                    if (Zaldaren.Utility.FloatingPointHelper.NotEqual(Location.Width, value.Width) || Zaldaren.Utility.FloatingPointHelper.NotEqual(Location.Height, value.Height))
                    {
                        lastSizeUpdateTime = DateTime.UtcNow;
                    }

                    base.Location = value;
                }
            }
        }

        public override Guid Guid
        {
            get => base.Guid;
            set
            {
                // The backing slide receives a new random guid rather than the value given here,
                // so it does not reuse the shape's own guid.
                base.Guid = value;

                //The backing slide has a guid as well, so we need to update it since this shape is like two slides in one
                backingSlide.Guid = Guid.NewGuid();
            }
        }

        /// <summary>
        /// The list holds the base's guids, then the panorama guid, then every guid the backing
        /// slide reports; duplicates are not removed.
        /// </summary>
        public override List<Guid> GetAssetGuids()
        {
            var list = base.GetAssetGuids();
            list.Add(PanoramaAssetGuid);
            list.AddRange(backingSlide.GetAssetGuids());
            return list;
        }

        /// <summary>
        /// The same event args go to the backing slide, so guid remapping also reaches the nested
        /// marker shapes.
        /// </summary>
        public override void UpdateGuids(GuidChangedEventArgs e)
        {
            base.UpdateGuids(e);
            backingSlide.UpdateGuids(e);
        }

        /// <summary>
        /// The base handles the placeholder; when the replaced asset is the panorama, the helper
        /// imports the new one at the shape's rounded size (400.6x300.4 becomes 401x300). The
        /// callback then sets the panorama from Item1 and the placeholder from Item2.
        /// </summary>
        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            base.ReplaceAsset(replacementAssetInfo);
            if (replacementAssetInfo.OldAsset.Guid == PanoramaAsset.Guid)
            {
                ThreeSixtyDegreeMediaAssetsHelper.ImportFromExistingAsset(
                    replacementAssetInfo.NewAsset,
                    Properties.Resources.ReplaceThreeSixtyDegreeImage,
                    System.Drawing.Size.Round(Size),
                    this,
                    result =>
                    {
                        PanoramaAsset = result.Item1;
                        Asset = result.Item2;
                    });
            }

            // The backing slide gets the same replacement info so markers that use the old asset
            // are updated too.
            backingSlide?.ReplaceAsset(replacementAssetInfo);
        }

        /// <summary>
        /// The asset guid is ignored: one alt text covers the whole shape, whether the panorama or
        /// the placeholder is asked about.
        /// </summary>
        public override string GetAltText(Guid assetGuid)
        {
            return AltText;
        }

        /// <summary>
        /// As with GetAltText, the language lookup does not depend on which asset guid is passed.
        /// </summary>
        public override string GetAltTextForLanguage(ILanguage language, Guid assetGuid)
        {
            return GetAltTextForLanguage(language);
        }

        public override void SetAltText(string altText, Guid assetGuid)
        {
            AltText = altText;
        }

        /// <summary>
        /// Base nodes come first and backing slide nodes follow, so project visitors also walk the
        /// nested marker content.
        /// </summary>
        public override IEnumerable<ProjectVisitor.IProjectNode> GetNodes()
        {
            return base.GetNodes().Concat(BackingSlide.GetNodes());
        }

        /// <summary>
        /// Both the shape and its backing slide write into the same units object.
        /// </summary>
        public override void SetLocalizableTranslationUnits(LocalizationAnalytics.LocalizableTranslationUnits units)
        {
            base.SetLocalizableTranslationUnits(units);
            BackingSlide.SetLocalizableTranslationUnits(units);
        }

        /// <summary>
        /// Units are gathered in a fixed order: the base's own text, then trigger text, then the
        /// backing slide's text.
        /// </summary>
        protected override IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(
            TranslationTarget target,
            ILanguage language)
        {
            return base.GetTranslationTextItemsForTarget(target, language)
                .Concat(GetTranslatableTriggerUnits(target, language))
                .Concat(BackingSlide.GetTranslationTextItemsForTarget(target, language));
        }

        /// <summary>
        /// Per-guid references that pass through this overload are recorded as weak; only the
        /// panorama gets a strong reference, in the public overload below.
        /// </summary>
        protected override void AddAssetReference(IAssetUsageCalculator calculator, Guid assetGuid)
        {
            calculator.AddWeakReference(this, assetGuid);
        }

        /// <summary>
        /// The placeholder is counted through the base and this weak path, the panorama strongly,
        /// and the backing slide adds its own references when it exists.
        /// </summary>
        public override void AddAssetReference(IAssetUsageCalculator calculator)
        {
            base.AddAssetReference(calculator);
            calculator.AddReference(this, PanoramaAssetGuid);
            backingSlide?.AddAssetReference(calculator);
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            XElement packagePart = base.CreateXElement(writer);
            // These literal names equal the PanoramaAssetGuid, PlaceholderAssetHash,
            // InitialLatitude and InitialLongitude constants that ReadXElement looks up; renaming
            // only one side would lose the value on load.
            packagePart.Add(new XAttribute("panoG", PanoramaAssetGuid));
            packagePart.Add(new XAttribute("placeholderAssetHash", placeholderAssetHash));
            packagePart.Add(new XAttribute("initialLat", InitialLatitude));
            packagePart.Add(new XAttribute("initialLon", InitialLongitude));
            packagePart.Add(new XAttribute(SerializationConstants.HotspotReveal, HotspotReveal));
            packagePart.Add(new XAttribute(SerializationConstants.MarkerBorderRadius, MarkerBorderRadius));
            packagePart.Add(new XAttribute(SerializationConstants.MarkerConnectorShown, MarkerConnectorShown));
            packagePart.Add(new XAttribute(SerializationConstants.ShowProgressIndicator, ShowProgressIndicator));
            packagePart.Add(new XAttribute(SerializationConstants.TotalVarGuid, totalVariableGuid));
            packagePart.Add(new XAttribute(SerializationConstants.VisitedVarGuid, visitedVariableGuid));
            packagePart.Add(EnumValue.ToXAttribute(SerializationConstants.NavigationType, NavigationType));
            packagePart.Add(EnumValue.ToXAttribute(SerializationConstants.PulseMarkers, PulseMarkers));
            packagePart.Add(EnumValue.ToXAttribute(SerializationConstants.PulseHotspots, PulseHotspots));
            packagePart.Add(EnumValue.ToXAttribute(SerializationConstants.MarkerTheme, MarkerTheme));
            // The backing slide is written as a child element named backingSlide, which
            // ReadXElement turns back into a ThreeSixtyDegreeMediaBackingSlide.
            packagePart.Add(backingSlide.CreateXElement(writer, SerializationConstants.BackingSlide));
            // An empty color is not written, so a file saved that way loads with hotspotColor at
            // its field initializer value.
            if (!HotspotColor.IsEmpty)
            {
                packagePart.Add(HotspotColor.CreateXElement(writer, SerializationConstants.HotspotColor));
            }

            //add the Guid of the panorama
            writer.AddMediaReference(PanoramaAssetGuid);
            // The manifest gets the 360-degree image feature along with the panorama media
            // reference registered above.
            writer.AddFeatureReference(ManifestFeatures.ThreeSixtyDegreeImage.FeatureName);
            return packagePart;
        }

        /// <summary>
        /// Call this once when the shape is first added; it is the only shown place apart from
        /// loading and copying that creates the backing slide.
        /// </summary>
        public void Initialize(ISlideBase slide, IAsset placeholderAsset, IAsset panoramaAsset)
        {
            // The slide is attached first, since the later steps (selection and variable lookup
            // through Project) need the shape to belong to a slide.
            Initialize(slide);
            backingSlide = new ThreeSixtyDegreeMediaBackingSlide(this);
            // Setting the placeholder stores a hash of the current size and view. Center runs
            // afterwards, but the hash does not include position, so moving the shape leaves the
            // hash valid.
            PlaceholderAsset = placeholderAsset;
            PanoramaAsset = panoramaAsset;
            Center();
            SelectOnly(ShapeSelectionReason.Added);
            // Creates or finds the total and visited variables now, so player output can read
            // their names later.
            EnsureVariablesExist();
        }

        /// <summary>
        /// Variables are resolved from the loaded guids or created, and then every nested shape on
        /// the backing slide that wants the notice gets it as well.
        /// </summary>
        public override void OnDeserializationComplete(object sender)
        {
            base.OnDeserializationComplete(sender);
            EnsureVariablesExist();
            if (backingSlide?.Shapes != null)
            {
                foreach (IDeserializationComplete shape in backingSlide.Shapes.OfType<IDeserializationComplete>())
                {
                    shape.OnDeserializationComplete(sender);
                }
            }
        }

        public override void OnShapeButtonClicked(ShapeButtonClickEventArgs e)
        {
            // Only a left click on the Edit button is handled here; other buttons and other mouse
            // buttons go to the base.
            if (e.Button == ShapeButton.Edit && e.MouseButtons == System.Windows.Forms.MouseButtons.Left)
            {
                // When the formatter is not already on this image, the selection is cleared and
                // this shape selected, so the edit command runs with this image selected.
                if (!ReferenceEquals(FormatterContext.ThreeSixtyDegreeImage, this))
                {
                    Layer.Layers.ClearSelection(SelectionReason.Unknown);
                    Select(SelectionReason.MouseDown);
                }

                Command.GetCommand("ThreeSixtyDegreeImageEdit").Execute();
                return;
            }

            base.OnShapeButtonClicked(e);
        }

        /// <summary>
        /// Each attribute is optional, and a missing one keeps the field initializer value. Fields
        /// are set directly, not through the properties, so loading does not mark the shape dirty.
        /// </summary>
        public override void ReadXElement(XElement element, IXContext context)
        {
            base.ReadXElement(element, context);
            if (element.HasAttribute(SerializationConstants.PanoramaAssetGuid))
            {
                // The explicit XAttribute conversions throw FormatException when the text cannot
                // be parsed as the target type.
                PanoramaAssetGuid = (Guid)element.Attribute(SerializationConstants.PanoramaAssetGuid);
            }

            if (element.HasAttribute(SerializationConstants.PlaceholderAssetHash))
            {
                placeholderAssetHash = (string)element.Attribute(SerializationConstants.PlaceholderAssetHash);
            }

            if (element.HasAttribute(SerializationConstants.InitialLatitude))
            {
                initialLatitude = (double)element.Attribute(SerializationConstants.InitialLatitude);
            }

            if (element.HasAttribute(SerializationConstants.InitialLongitude))
            {
                initialLongitude = (double)element.Attribute(SerializationConstants.InitialLongitude);
            }

            if (element.HasAttribute(SerializationConstants.PulseMarkers))
            {
                pulseMarkers = element.Attribute<ThreeSixtyDegreeImagePulse>(SerializationConstants.PulseMarkers);
            }

            if (element.HasAttribute(SerializationConstants.PulseHotspots))
            {
                pulseHotspots = element.Attribute<ThreeSixtyDegreeImagePulse>(SerializationConstants.PulseHotspots);
            }

            if (element.HasElement(SerializationConstants.HotspotColor))
            {
                hotspotColor = new ThemeColor(element.Element(SerializationConstants.HotspotColor), context);
            }

            if (element.HasAttribute(SerializationConstants.HotspotReveal))
            {
                hotspotReveal = (bool)element.Attribute(SerializationConstants.HotspotReveal);
            }

            if (element.HasAttribute(SerializationConstants.TotalVarGuid))
            {
                totalVariableGuid = (Guid)element.Attribute(SerializationConstants.TotalVarGuid);
            }

            if (element.HasAttribute(SerializationConstants.VisitedVarGuid))
            {
                visitedVariableGuid = (Guid)element.Attribute(SerializationConstants.VisitedVarGuid);
            }

            if (element.HasAttribute(SerializationConstants.NavigationType))
            {
                navigationType = element.Attribute<ThreeSixtyDegreeImageNavigationType>(SerializationConstants.NavigationType);
            }

            if (element.HasAttribute(SerializationConstants.ShowProgressIndicator))
            {
                showProgressIndicator = (bool)element.Attribute(SerializationConstants.ShowProgressIndicator);
            }

            if (element.HasAttribute(SerializationConstants.MarkerBorderRadius))
            {
                markerBorderRadius = (int)element.Attribute(SerializationConstants.MarkerBorderRadius);
            }

            if (element.HasAttribute(SerializationConstants.MarkerConnectorShown))
            {
                markerConnectorShown = (bool)element.Attribute(SerializationConstants.MarkerConnectorShown);
            }

            if (element.HasAttribute(SerializationConstants.MarkerTheme))
            {
                markerTheme = element.Attribute<ThreeSixtyDegreeMediaMarkerTheme>(SerializationConstants.MarkerTheme);
            }

            // After loading there is always a backing slide: the saved one when the child element
            // exists, otherwise a new empty one.
            backingSlide = element.HasElement(SerializationConstants.BackingSlide)
                ? new ThreeSixtyDegreeMediaBackingSlide(element.Element(SerializationConstants.BackingSlide), context, this)
                : new ThreeSixtyDegreeMediaBackingSlide(this);
        }

        /// <summary>
        /// The copy takes the same fields the serializers write. The resolved variable objects,
        /// live preview backup and placeholder timer are not copied, so those start fresh.
        /// </summary>
        public ThreeSixtyDegreeImage(ThreeSixtyDegreeImage other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            PanoramaAssetGuid = other.PanoramaAssetGuid;
            placeholderAssetHash = other.placeholderAssetHash;
            initialLatitude = other.InitialLatitude;
            initialLongitude = other.InitialLongitude;
            pulseMarkers = other.PulseMarkers;
            pulseHotspots = other.PulseHotspots;
            // The hotspot color goes through ObjectCloner with the same copy options as the shape,
            // with default(ThemeColor) as the fallback.
            hotspotColor = ObjectCloner.CloneMember(other.HotspotColor, copyOptions, default(ThemeColor));
            hotspotReveal = other.HotspotReveal;
            // The cloned backing slide is pointed back at this copy through ImageShape below, so
            // nested markers belong to the new shape.
            backingSlide = ObjectCloner.CloneMember(other.backingSlide, copyOptions, null);
            // The variable guids are copied unchanged, so the copy refers to the same project
            // variables until something assigns new ones.
            totalVariableGuid = other.totalVariableGuid;
            visitedVariableGuid = other.visitedVariableGuid;
            navigationType = other.NavigationType;
            showProgressIndicator = other.ShowProgressIndicator;
            markerBorderRadius = other.MarkerBorderRadius;
            markerConnectorShown = other.MarkerConnectorShown;
            markerTheme = other.MarkerTheme;
            if (backingSlide != null)
            {
                backingSlide.ImageShape = this;
            }
        }

        /// <summary>
        /// Keys come from SerializationConstants; SetObjectData reads them back one entry at a
        /// time. The backing slide is stored as an object here, not as XML.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SerializationConstants.PanoramaAssetGuid, PanoramaAssetGuid);
            info.AddValue(SerializationConstants.PlaceholderAssetHash, placeholderAssetHash);
            info.AddValue(SerializationConstants.InitialLatitude, InitialLatitude);
            info.AddValue(SerializationConstants.InitialLongitude, InitialLongitude);
            info.AddValue(SerializationConstants.PulseMarkers, PulseMarkers);
            info.AddValue(SerializationConstants.PulseHotspots, PulseHotspots);
            info.AddValue(SerializationConstants.HotspotColor, HotspotColor);
            info.AddValue(SerializationConstants.HotspotReveal, HotspotReveal);
            info.AddValue(SerializationConstants.BackingSlide, backingSlide);
            info.AddValue(SerializationConstants.TotalVarGuid, totalVariableGuid);
            info.AddValue(SerializationConstants.VisitedVarGuid, visitedVariableGuid);
            info.AddValue(SerializationConstants.NavigationType, NavigationType);
            info.AddValue(SerializationConstants.ShowProgressIndicator, ShowProgressIndicator);
            info.AddValue(SerializationConstants.MarkerBorderRadius, MarkerBorderRadius);
            info.AddValue(SerializationConstants.MarkerConnectorShown, MarkerConnectorShown);
            info.AddValue(SerializationConstants.MarkerTheme, MarkerTheme);
        }

        /// <summary>
        /// No visual effect is offered for this shape, whatever effect is asked about.
        /// </summary>
        public override bool SupportsEffect(VisualEffect effect)
        {
            return false;
        }

        /// <summary>
        /// A copy of the marker being formatted is kept with its guids, and it is made only when
        /// the formatter has a marker.
        /// </summary>
        public override void OnBeginLivePreview()
        {
            if (FormatterContext.ThreeSixtyDegreeMediaMarker == null)
            {
                return;
            }

            livePreviewBackup = ObjectCloner.Clone(FormatterContext.ThreeSixtyDegreeMediaMarker, null, CopyOptions.KeepGuids);
        }

        /// <summary>
        /// Restores the backed-up marker's accent color and theme inversion after a live preview,
        /// then disposes the backup. ConfigureAwait(true) resumes on the captured context, so the
        /// dispose and reset happen there.
        /// </summary>
        public override async void OnEndLivePreview()
        {
            if (livePreviewBackup == null)
            {
                return;
            }

            await FormatterContext.ThreeSixtyDegreeMediaEditor
                .ChangeAccentColorAsync(livePreviewBackup.MarkerId, livePreviewBackup.AccentColor, livePreviewBackup.ThemeInverted)
                .ConfigureAwait(true);
            livePreviewBackup.Dispose();
            livePreviewBackup = null;
        }

        /// <summary>
        /// Base guids, then the shape's own two variables, then the backing slide's. If no project
        /// was available when the variables were set up, the two guids can still be Guid.Empty and
        /// are added as they are.
        /// </summary>
        public override List<Guid> GetVariableGuids()
        {
            List<Guid> list = base.GetVariableGuids();
            list.Add(totalVariableGuid);
            list.Add(visitedVariableGuid);
            return list.Concat(BackingSlide.GetVariableGuids()).ToList();
        }

        /// <summary>
        /// Each reference names this shape's guid and display name as the user of the variable.
        /// </summary>
        public override IList<VariableReferenceItem> GetVariablesUsed()
        {
            IList<VariableReferenceItem> list = base.GetVariablesUsed();
            list.Add(new VariableReferenceItem(totalVariableGuid, Guid, DisplayName, this));
            list.Add(new VariableReferenceItem(visitedVariableGuid, Guid, DisplayName, this));
            return list.Concat(BackingSlide.GetVariablesUsed()).ToList();
        }

        public override bool SupportsEvent(string eventId)
        {
            return false;
        }

        /// <summary>
        /// Every dirty call, visual or not, gives the shape a new random version guid after the
        /// base has run.
        /// </summary>
        public override void MakeDirty(bool visualChange, DirtyReason reason)
        {
            base.MakeDirty(visualChange, reason);
            SetVersion(Guid.NewGuid());
        }

        /// <summary>
        /// Left empty, so this shape does nothing when its picture image changes through this hook.
        /// </summary>
        protected internal override void UpdateImageLocation(Image newImage, Image oldImage)
        {
        }

        /// <summary>
        /// Reads the first image of the panorama. If there is no container or no image, the result
        /// is an empty string; otherwise it is a data URI built with the image's encoder and the
        /// asset type name. The container is disposed when the method returns.
        /// </summary>
        public string ToDataUri()
        {
            using IImageContainer? imageContainer = PanoramaAsset.GetImage(0, false);
            Image? image = imageContainer?.Image;
            return image == null
                ? string.Empty
                : HttpUtility.GetImageDataUri(image, image.FindEncoder(), PanoramaAsset.AssetType.ToHumanReadableString());
        }

        /// <summary>
        /// Position is left out, so only resizing or changing the initial view changes the hash.
        /// For example 800x450 at latitude 10, longitude -20 gives "800,450|10,-20"; numbers use
        /// the current culture.
        /// </summary>
        public string GetHashForPlaceholderImage()
        {
            return $"{Size.Width},{Size.Height}|{InitialLatitude},{InitialLongitude}";
        }

        /// <summary>
        /// Called once per serialized entry. The base gets first chance; then each known key is
        /// tried in turn, the first match is stored and true returned, and an unknown key returns
        /// false.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter converter, StreamingContext context)
        {
            if (base.SetObjectData(entry, converter, context))
            {
                return true;
            }

            Guid panoramaGuid = Guid.Empty;
            if (Serialization.GetGuid(entry, converter, SerializationConstants.PanoramaAssetGuid, ref panoramaGuid))
            {
                PanoramaAssetGuid = panoramaGuid;
                return true;
            }

            if (Serialization.GetValue(entry, SerializationConstants.PlaceholderAssetHash, out string hash))
            {
                placeholderAssetHash = hash;
                return true;
            }

            double latitude = 0d;
            if (Serialization.GetDouble(entry, converter, SerializationConstants.InitialLatitude, ref latitude))
            {
                initialLatitude = latitude;
                return true;
            }

            double longitude = 0d;
            if (Serialization.GetDouble(entry, converter, SerializationConstants.InitialLongitude, ref longitude))
            {
                initialLongitude = longitude;
                return true;
            }

            if (Serialization.GetValue(entry, SerializationConstants.PulseMarkers, out ThreeSixtyDegreeImagePulse markersPulse))
            {
                pulseMarkers = markersPulse;
                return true;
            }

            if (Serialization.GetValue(entry, SerializationConstants.PulseHotspots, out ThreeSixtyDegreeImagePulse hotspotsPulse))
            {
                pulseHotspots = hotspotsPulse;
                return true;
            }

            if (Serialization.GetValue(entry, SerializationConstants.HotspotColor, out ThemeColor color))
            {
                hotspotColor = color;
                return true;
            }

            // The initial value is only the ref target; it is overwritten when the key matches and
            // ignored when it does not.
            bool reveal = true;
            if (Serialization.GetBoolean(entry, converter, SerializationConstants.HotspotReveal, ref reveal))
            {
                hotspotReveal = reveal;
                return true;
            }

            Guid totalGuid = Guid.Empty;
            if (Serialization.GetGuid(entry, converter, SerializationConstants.TotalVarGuid, ref totalGuid))
            {
                totalVariableGuid = totalGuid;
                return true;
            }

            Guid visitedGuid = Guid.Empty;
            if (Serialization.GetGuid(entry, converter, SerializationConstants.VisitedVarGuid, ref visitedGuid))
            {
                visitedVariableGuid = visitedGuid;
                return true;
            }

            if (Serialization.GetValue(entry, SerializationConstants.NavigationType, out ThreeSixtyDegreeImageNavigationType navType))
            {
                navigationType = navType;
                return true;
            }

            if (Serialization.GetValue(entry, SerializationConstants.ShowProgressIndicator, out bool showProgress))
            {
                showProgressIndicator = showProgress;
                return true;
            }

            int borderRadius = 0;
            if (Serialization.GetInt32(entry, converter, SerializationConstants.MarkerBorderRadius, ref borderRadius))
            {
                markerBorderRadius = borderRadius;
                return true;
            }

            bool connectorShown = true;
            if (Serialization.GetBoolean(entry, converter, SerializationConstants.MarkerConnectorShown, ref connectorShown))
            {
                markerConnectorShown = connectorShown;
                return true;
            }

            if (Serialization.GetValue(entry, SerializationConstants.MarkerTheme, out ThreeSixtyDegreeMediaMarkerTheme theme))
            {
                markerTheme = theme;
                return true;
            }

            if (Serialization.GetValue(entry, SerializationConstants.BackingSlide, out ThreeSixtyDegreeMediaBackingSlide slide))
            {
                // A deserialized backing slide is re-linked to this shape before it is kept.
                backingSlide = slide;
                backingSlide.ImageShape = this;
                return true;
            }

            return false;
        }

        #region Variables

        /// <summary>
        /// These match the field initializers below, which use literals rather than these
        /// constants, so a default must be changed in both places. The hotspot color default lives
        /// in ThreeSixtyDegreeMediaMarkerColorService instead.
        /// </summary>
        public static class Defaults
        {
            public const bool DefaultHotspotReveal = true;
            public const int DefaultMarkerBorderRadius = 5;
            public const bool DefaultMarkerConnectorShown = true;
            public const ThreeSixtyDegreeMediaMarkerTheme DefaultMarkerTheme = ThreeSixtyDegreeMediaMarkerTheme.Dark;
            public const ThreeSixtyDegreeImageNavigationType DefaultNavigationType = ThreeSixtyDegreeImageNavigationType.Tooltips;
            public const ThreeSixtyDegreeImagePulse DefaultPulseMarkers = ThreeSixtyDegreeImagePulse.Once;
            public const bool DefaultShowProgressIndicator = true;
        }

        /// <summary>
        /// The same names serve as XML attribute or element names and as binary serialization keys.
        /// </summary>
        private static class SerializationConstants
        {
            public const string InitialLatitude = "initialLat";
            public const string InitialLongitude = "initialLon";
            public const string PanoramaAssetGuid = "panoG";
            public const string PlaceholderAssetHash = "placeholderAssetHash";
            public const string BackingSlide = "backingSlide";
            public const string PulseMarkers = "pulseMarkers";
            public const string PulseHotspots = "pulseHotspots";
            public const string HotspotColor = "hotspotColor";
            public const string HotspotReveal = "hotspotReveal";
            public const string TotalVarGuid = "totalVarG";
            public const string VisitedVarGuid = "visitedVarG";
            public const string NavigationType = "navType";
            public const string ShowProgressIndicator = "showProgressIndicator";
            public const string MarkerBorderRadius = "markerBorderRadius";
            public const string MarkerConnectorShown = "markerConnectorShown";
            public const string MarkerTheme = "markerTheme";
        }

        /// <summary>
        /// Guards placeholderAssetHash, lastSizeUpdateTime and the timer's Enabled flag, which are
        /// touched from both the UI and the timer thread.
        /// </summary>
        private readonly object placeholderAssetDataLock = new object();

        //used to keep the placeholder image hash to know when to update the placeholder
        private string placeholderAssetHash = string.Empty;
        /// <summary>
        /// The initial view direction; the placeholder hash includes both values, so changing
        /// either makes the placeholder stale.
        /// </summary>
        private double initialLatitude;
        private double initialLongitude;

        //we need to keep the asset on the 360 object because we need to be able to asynchronously re-create the image for
        //cases where the asset changes, and if this shape doesn't have a ref to the asset anymore it can't do that
        private AssetReference? panoramaAssetReference;

        private ThreeSixtyDegreeImagePulse pulseMarkers = ThreeSixtyDegreeImagePulse.Once;
        private ThreeSixtyDegreeImagePulse pulseHotspots = ThreeSixtyDegreeImagePulse.Once;
        private ThemeColor hotspotColor = ThreeSixtyDegreeMediaMarkerColorService.DefaultHotspotColor;
        private bool hotspotReveal = true;
        private bool markerConnectorShown = true;
        private int markerBorderRadius = 5;
        private bool showProgressIndicator = true;
        private ThreeSixtyDegreeImageNavigationType navigationType = ThreeSixtyDegreeImageNavigationType.Tooltips;
        private ThreeSixtyDegreeMediaMarkerTheme markerTheme = ThreeSixtyDegreeMediaMarkerTheme.Dark;
        /// <summary>
        /// Both guids start empty and are filled by AddDefaultVariable from the variable it
        /// creates, or by loading.
        /// </summary>
        private Guid totalVariableGuid = Guid.Empty;
        private Guid visitedVariableGuid = Guid.Empty;
        private ThreeSixtyDegreeMediaBackingSlide? backingSlide;
        /// <summary>
        /// Resolved variable objects, null until EnsureVariablesExist finds or creates them;
        /// AddImageData and GetVariables read their names and values.
        /// </summary>
        private IVariable? totalVariable;
        private IVariable? visitedVariable;
        /// <summary>
        /// Set only while a live preview runs, from OnBeginLivePreview until OnEndLivePreview.
        /// </summary>
        private IThreeSixtyDegreeMediaMarker? livePreviewBackup;

        /// <summary>
        /// Created on first use, so PanoramaAssetGuid and PanoramaAsset both read and write through
        /// one reference object.
        /// </summary>
        private AssetReference PanoramaAssetReference => panoramaAssetReference ??= new AssetReference(this);

        /// <summary>
        /// The shape turns off shape-type change, grouping, rotation, formatting, flipping, states
        /// and rounded corners, and always resumes.
        /// </summary>
        public override bool CanChangeShapeType => false;

        public override bool CanGroup => false;

        public override bool CanUngroup => false;

        public override bool CanRotate => false;

        public override bool CanFormat => false;

        public override bool CanFlip => false;

        public override bool SupportsStates => false;

        public override bool AlwaysResume => true;

        public override bool SupportsRoundedCorners => false;

        protected override XName XName => LocalName;

        public override string PluralTriggerDescription => Properties.Resources.TheImages;

        protected override string DefaultTypeName => Properties.Resources.ThreeSixtyDegreeImage;

        protected override Type LayerType => typeof(ThreeSixtyDegreeImageLayer);

        protected override StockImages TimeLayerIconType => StockImages.TimelineThreeSixtyDegreeImage;

        /// <summary>
        /// Explicit implementations: the picture cannot be swapped through the change-picture
        /// command, and the shape cannot become a dial.
        /// </summary>
        bool IChangePicture.CanChange => false;

        bool IDialConversionMetaData.CanConvertToDial => false;

        /// <summary>
        /// A lazy iterator: nothing is read until enumeration, and then the sub-inputs of each
        /// backing slide shape are yielded in shape order; with no backing slide it yields nothing.
        /// </summary>
        public override IEnumerable<IAiSubInput> AiSubInputs
        {
            get
            {
                if (BackingSlide == null)
                {
                    yield break;
                }

                foreach (IShape shape in BackingSlide.Shapes)
                {
                    foreach (IAiSubInput aiSubInput in shape.AiSubInputs)
                    {
                        yield return aiSubInput;
                    }
                }
            }
        }

        /// <summary>
        /// The base asset (the placeholder picture) is held through a weak reference, matching the
        /// weak references added for it in AddAssetReference.
        /// </summary>
        protected override IAssetReference CreateAssetReference()
        {
            return Design.AssetReference.AsWeakReference(this);
        }

        /// <summary>
        /// After the base updates the placeholder, the panorama is swapped too when its guid is the
        /// one being replaced.
        /// </summary>
        public override void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
        {
            base.UpdateAsset(oldAssetGuid, newAsset);
            if (PanoramaAssetGuid == oldAssetGuid)
            {
                PanoramaAsset = newAsset;
            }
        }

        #endregion

        /// <summary>
        /// Get or set the guid of the asset that we display
        /// </summary>
        public Guid PanoramaAssetGuid
        {
            // The private setter changes only the guid inside the panorama reference and does not
            // mark the shape dirty.
            get => PanoramaAssetReference.AssetGuid;
            private set => PanoramaAssetReference.AssetGuid = value;
        }

        /// <summary>
        /// The setter compares with FloatingPointHelper so tiny differences do not count, and marks
        /// a non-visual change. Because the hash includes this value, a real change makes
        /// IsPlaceholderAssetStale true.
        /// </summary>
        public double InitialLatitude
        {
            get => initialLatitude;
            set
            {
                if (!FloatingPointHelper.Equal(initialLatitude, value))
                {
                    initialLatitude = value;
                    MakeDirty(false);
                }
            }
        }

        public double InitialLongitude
        {
            get => initialLongitude;
            set
            {
                if (!FloatingPointHelper.Equal(initialLongitude, value))
                {
                    initialLongitude = value;
                    MakeDirty(false);
                }
            }
        }

        /// <summary>
        /// This and the following setters share one pattern: an unchanged value does nothing, and a
        /// change marks the shape dirty without a visual change.
        /// </summary>
        public ThreeSixtyDegreeImagePulse PulseMarkers
        {
            get => pulseMarkers;
            set
            {
                if (value != pulseMarkers)
                {
                    pulseMarkers = value;
                    MakeDirty(false);
                }
            }
        }

        public ThreeSixtyDegreeImagePulse PulseHotspots
        {
            get => pulseHotspots;
            set
            {
                if (value != pulseHotspots)
                {
                    pulseHotspots = value;
                    MakeDirty(false);
                }
            }
        }

        /// <summary>
        /// ThemeColor.Equals decides whether the color changed, so an equal color does not mark the
        /// shape dirty.
        /// </summary>
        public ThemeColor HotspotColor
        {
            get => hotspotColor;
            set
            {
                if (!hotspotColor.Equals(value))
                {
                    hotspotColor = value;
                    MakeDirty(false);
                }
            }
        }

        public bool HotspotReveal
        {
            get => hotspotReveal;
            set
            {
                if (value != hotspotReveal)
                {
                    hotspotReveal = value;
                    MakeDirty(false);
                }
            }
        }

        public int MarkerBorderRadius
        {
            get => markerBorderRadius;
            set
            {
                if (value != markerBorderRadius)
                {
                    markerBorderRadius = value;
                    MakeDirty(false);
                }
            }
        }

        public bool MarkerConnectorShown
        {
            get => markerConnectorShown;
            set
            {
                if (value != markerConnectorShown)
                {
                    markerConnectorShown = value;
                    MakeDirty(false);
                }
            }
        }

        public ThreeSixtyDegreeMediaMarkerTheme MarkerTheme
        {
            get => markerTheme;
            set
            {
                if (value != markerTheme)
                {
                    markerTheme = value;
                    MakeDirty(false);
                }
            }
        }

        public ThreeSixtyDegreeImageNavigationType NavigationType
        {
            get => navigationType;
            set
            {
                if (value != navigationType)
                {
                    navigationType = value;
                    MakeDirty(false);
                }
            }
        }

        /// <summary>
        /// True only in Hotspots mode with reveal turned off: Hotspots with reveal true gives
        /// false, and Tooltips mode gives false either way.
        /// </summary>
        public bool HotspotHintsEnabled => NavigationType == ThreeSixtyDegreeImageNavigationType.Hotspots && !HotspotReveal;

        public bool TooltipsEnabled => NavigationType == ThreeSixtyDegreeImageNavigationType.Tooltips;

        public bool ShowProgressIndicator
        {
            get => showProgressIndicator;
            set
            {
                if (value != showProgressIndicator)
                {
                    showProgressIndicator = value;
                    MakeDirty(false);
                }
            }
        }

        /// <summary>
        /// Assigning the same asset returns early, so the shape is not marked dirty.
        /// </summary>
        public IAsset PanoramaAsset
        {
            get => PanoramaAssetReference.Asset;
            set
            {
                if (PanoramaAsset == value)
                {
                    return;
                }

                PanoramaAssetReference.Asset = value;
                MakeDirty(false);
            }
        }

        public Guid TotalVariableGuid => totalVariableGuid;

        public Guid VisitedVariableGuid => visitedVariableGuid;

        /// <summary>
        /// Another name for the base Asset. The setter also stores the hash of the current size and
        /// view under the lock, so right after it IsPlaceholderAssetStale is false.
        /// </summary>
        public IAsset PlaceholderAsset
        {
            get => Asset;
            set
            {
                lock (placeholderAssetDataLock)
                {
                    Asset = value;
                    placeholderAssetHash = GetHashForPlaceholderImage();
                }
            }
        }

        /// <summary>
        /// There are a number of things that we check asynchronously, and set a timer to check those things after a delay period,
        /// but we're already on a timer, so this check lets us know we should start one and when we should make the external calls to fix the placeholder
        /// </summary>
        public bool ShouldQueuePlaceholderAssetUpdate
        {
            get
            {
                // The timer is created once and reused; later calls only enable it again.
                void StartPlaceholderAssetUpdateTimer()
                {
                    if (placeholderAssetUpdateTimer == null)
                    {
                        placeholderAssetUpdateTimer = new Timer(PlaceholderAssetQuietPeriodMs)
                        {
                            AutoReset = true
                        };
                        placeholderAssetUpdateTimer.Elapsed += PlaceholderAssetUpdateTimerElapsed;
                    }

                    placeholderAssetUpdateTimer.Enabled = true;
                }

                lock (placeholderAssetDataLock)
                {
                    // Nothing is queued when the hash still matches or while the layer is
                    // mid-resize.
                    if (!IsPlaceholderAssetStale || Layer.IsResizing)
                    {
                        return false;
                    }

                    // With a resize at 0 ms and a check at 900 ms, 900 is under 1500, so the timer
                    // starts and false is returned; a check at 1600 ms returns true.
                    if (lastSizeUpdateTime.HasValue && (DateTime.UtcNow - lastSizeUpdateTime.Value).TotalMilliseconds < PlaceholderAssetQuietPeriodMs)
                    {
                        StartPlaceholderAssetUpdateTimer();
                        return false;
                    }

                    return true;
                }
            }
        }

        /// <summary>
        /// Stale whenever the current size or initial view gives a hash different from the one
        /// stored when the placeholder was last set.
        /// </summary>
        public bool IsPlaceholderAssetStale => GetHashForPlaceholderImage() != placeholderAssetHash;

        /// <summary>
        /// Runs on a timer thread; the timer stops first, then invalidating the layer makes the check
        /// run again, which starts the timer again if still needed.
        /// </summary>
        private void PlaceholderAssetUpdateTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (placeholderAssetDataLock)
            {
                // The timer is disabled under the same lock that ShouldQueuePlaceholderAssetUpdate
                // uses to enable it, so the two never interleave.
                placeholderAssetUpdateTimer!.Enabled = false;
            }

            // Invalidate runs outside the lock.
            Layer.Invalidate();
        }

        /// <summary>
        /// Time of the last width or height change, in UTC; null until the first resize.
        /// </summary>
        private DateTime? lastSizeUpdateTime;
        private Timer? placeholderAssetUpdateTimer;

        /// <summary>
        /// Set only between IPlayerContent.BeginWrite and EndWrite.
        /// </summary>
        private ThreeSixtyDegreeMediaPreviewInteractionSlide? previewInteractionSlide;

        /// <summary>
        /// Exposes the field as an interface; it is null until Initialize, ReadXElement, the copy
        /// constructor or deserialization assigns it.
        /// </summary>
        public IThreeSixtyDegreeMediaBackingSlide BackingSlide => backingSlide;

        /// <summary>
        /// Disposes the live preview backup and the placeholder timer on top of what the base
        /// disposes.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            livePreviewBackup?.Dispose();
            placeholderAssetUpdateTimer?.Dispose();
        }
        /// <summary>
        /// Tells the service that the output contains 360-degree media, and builds the stage object
        /// with this shape's override of the slide's drawing theme.
        /// </summary>
        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
        {
            service.HasThreeSixtyDegreeMedia = true;
            return new bwThreeSixtyImage(OverrideDrawingTheme(slide.DrawingTheme));
        }

        /// <summary>
        /// In interaction preview the shape gets only a show action at time 0; any other output
        /// uses the base's events.
        /// </summary>
        protected override void AddPlayerEventsCore(
            IPlayerService service,
            IPlayerTimeline timeLine,
            bwStageObject stageObj)
        {
            if (service.InteractionPreview)
            {
                timeLine.AddAction(0, PlayerUtils.GetShowAction(Slide.GetRelativeKey(this, timeLine)));
            }
            else
            {
                base.AddPlayerEventsCore(service, timeLine, stageObj);
            }
        }

        /// <summary>
        /// In interaction preview the stage object is moved to the origin and stretched to the full
        /// slide size.
        /// </summary>
        protected override void InitializeStageObject(InitializeStageObjectArgs args)
        {
            base.InitializeStageObject(args);
            if (args.Service.InteractionPreview)
            {
                bwStageObject stageObject = args.StageObject;
                stageObject.XPos = 0;
                stageObject.YPos = 0;
                stageObject.Width = Slide.Size.Width;
                stageObject.Height = Slide.Size.Height;
            }
        }

        /// <summary>
        /// Left empty, so this hook exports nothing for this shape.
        /// </summary>
        protected internal override void Export(ExportShapeArgs args)
        {
        }

        /// <summary>
        /// Each variable is removed only when it exists and fewer than two users remain: UseCount 1
        /// is removed, UseCount 2 is kept.
        /// </summary>
        protected override void OnRemoved(EventArgs e)
        {
            base.OnRemoved(e);
            RemoveVariable(totalVariableGuid);
            RemoveVariable(visitedVariableGuid);
        }

        /// <summary>
        /// After a guid change, new total and visited variables are created with fresh names, the
        /// old values are copied onto them, and triggers on this shape are redirected from the old
        /// guids to the new ones. The old variables are not removed here.
        /// </summary>
        protected override void OnGuidChanged(GuidChangedEventArgs e)
        {
            base.OnGuidChanged(e);
            EnsureVariablesExist();

            // The old objects are kept first, because AddDefaultVariable overwrites the fields
            // through its ref parameters.
            IVariable oldTotalVariable = totalVariable!;
            IVariable oldVisitedVariable = visitedVariable!;
            AddDefaultVariable(ref totalVariable, ref totalVariableGuid, Properties.Resources.ThreeSixtyDegreeMediaVariableSuffixTotal);
            AddDefaultVariable(ref visitedVariable, ref visitedVariableGuid, Properties.Resources.ThreeSixtyDegreeMediaVariableSuffixVisited);
            totalVariable!.Value = oldTotalVariable.Value;
            visitedVariable.Value = oldVisitedVariable.Value;

            // Project is assumed non-null here.
            var triggerUpdater = new ControlTriggerUpdater(Project!.Variables);
            triggerUpdater.UpdateTriggers(this, oldTotalVariable.Guid, totalVariableGuid);
            triggerUpdater.UpdateTriggers(this, oldVisitedVariable.Guid, visitedVariableGuid);
        }

        /// <summary>
        /// Returns early once both variables are resolved; otherwise both are looked up by guid and
        /// any that is missing is created. With no project, both stay null.
        /// </summary>
        private void EnsureVariablesExist()
        {
            if (totalVariable != null && visitedVariable != null)
            {
                return;
            }

            totalVariable = Project?.Variables.Find(totalVariableGuid);
            if (totalVariable == null)
            {
                AddDefaultVariable(ref totalVariable, ref totalVariableGuid, Properties.Resources.ThreeSixtyDegreeMediaVariableSuffixTotal);
            }

            visitedVariable = Project?.Variables.Find(visitedVariableGuid);
            if (visitedVariable == null)
            {
                AddDefaultVariable(ref visitedVariable, ref visitedVariableGuid, Properties.Resources.ThreeSixtyDegreeMediaVariableSuffixVisited);
            }
        }

        /// <summary>
        /// Does nothing with no project or when the creator returns null. On success the new
        /// variable and its guid are written back through the ref parameters, so the caller's
        /// fields change.
        /// </summary>
        private void AddDefaultVariable(ref IVariable? variable, ref Guid variableGuid, string suffix)
        {
            IVariables? variables = Project?.Variables;
            if (variables == null)
            {
                return;
            }

            var variableCreator = new ControlDefaultVariableCreator(variables);
            IVariable? newVariable = variableCreator.CreateDefaultVariableForControl(variableGuid, TypeName, InitialVariableValue.ToString(CultureInfo.InvariantCulture));
            if (newVariable == null)
            {
                return;
            }

            variable = newVariable;
            variable.Name = CreateNewVariableName(suffix);
            variableGuid = variable.Guid;
        }

        /// <summary>
        /// Tries TypeName_suffix first, with invalid characters stripped. If that name is taken it
        /// tries TypeNameWithoutId1_suffix, then 2, and so on, until FindByName reports no match.
        /// </summary>
        private string CreateNewVariableName(string suffix)
        {
            var validator = new VariableValidator();
            string variableName = validator.StripInvalidVariableNameChars($"{TypeName}_{suffix}");
            IVariables? variables = Project?.Variables;
            if (variables == null)
            {
                return variableName;
            }

            int i = 1;
            while (variables.FindByName(variableName))
            {
                variableName = validator.StripInvalidVariableNameChars($"{TypeNameWithoutId}{i++}_{suffix}");
            }

            return variableName;
        }

        /// <summary>
        /// Nothing happens when there is no project or the guid matches no variable.
        /// </summary>
        private void RemoveVariable(Guid variableGuid)
        {
            IVariables? variables = Project?.Variables;
            IVariable? variable = variables?.Find(variableGuid);
            if (variable is { UseCount: < 2 })
            {
                variables!.Remove(variable);
            }
        }

        private Size CalculateThumbnailSize(Size imageSize, ISlideBase slide)
        {
            if (imageSize.Width <= slide.Size.Width)
            {
                return imageSize;
            }

            Rectangle shrunkenSize = DrawingHelper.ShrinkImageToFit(
                new Rectangle(0, 0, slide.Size.Width, slide.Size.Height),
                new Rectangle(0, 0, imageSize.Width, imageSize.Height));
            return new Size(shrunkenSize.Width, shrunkenSize.Height);
        }

        /// <summary>
        /// Runs under SyncRoot. It loads the panorama's first image, publishes it, and fills the
        /// stage object's image data, variable binding and navigation settings.
        /// </summary>
        private void AddImageData(IPlayerService service, bwThreeSixtyImage stageObject)
        {
            lock (SyncRoot)
            {
                using IImageContainer? imageContainer = PanoramaAsset.GetImage(0, false);
                Image? image = imageContainer?.Image;

                // The published asset is treated as non-null from here on.
                bwAsset publishAsset = PublishPanoramaAsset(service, image)!;
                // A pulse setting other than None turns pulsing on. The hotspot color is resolved
                // against the current theme colors and scheme.
                stageObject.Data.ThreeSixtyImageData = new bwThreeSixtyImageData(
                    publishAsset,
                    InitialLatitude,
                    InitialLongitude,
                    PulseMarkers != ThreeSixtyDegreeImagePulse.None,
                    PulseHotspots != ThreeSixtyDegreeImagePulse.None,
                    ThreeSixtyDegreeMediaMarkerColorService.GetPlayerAccentColor(((IPlayerContentProvider)ProjectProvider.Current).PlayerFrameData).ToHtml(),
                    HotspotColor.ToColor(ProjectProvider.CurrentThemeColors, ProjectProvider.CurrentThemeColorScheme).ToHtml(),
                    HotspotReveal);
                // The bindings use the variables' names under "_player", so both variables must
                // already be resolved.
                stageObject.Data.ThreeSixtyImageData.VariableBinding = new bwThreeSixtyImageVariableBinding
                {
                    TotalVariableReference = PlayerUtils.BuildPath("_player", totalVariable!.Name),
                    VisitedVariableReference = PlayerUtils.BuildPath("_player", visitedVariable!.Name)
                };
                (string textColor, string backgroundColor) = ThreeSixtyDegreeMediaMarkerColorService.GetLabelColors(MarkerTheme);
                var navigationData = new bwThreeSixtyImageNavigation
                {
                    Type = NavigationType.GetXmlEnum().Name,
                    TextColor = textColor,
                    BackgroundColor = backgroundColor,
                    Visible = ShowProgressIndicator && backingSlide!.MarkerCount > 0
                };
                // The navigation text and a second copy of the accent color are set only for
                // interaction preview.
                if (service.InteractionPreview)
                {
                    navigationData.TotalItemsText = Properties.Resources.ThreeSixtyDegreeImageNavTotalItemsText;
                    navigationData.TotalItemText = Properties.Resources.ThreeSixtyDegreeImageNavTotalItemText;
                    navigationData.CountOfTotalText = Properties.Resources.ThreeSixtyDegreeImageNavCountOfTotalText;
                    navigationData.CountOfTotalVisitedText = Properties.Resources.ThreeSixtyDegreeImageNavCountOfTotalVisitedText;
                    stageObject.Data.ThreeSixtyImageData.PlayerAccentColor = ThreeSixtyDegreeMediaMarkerColorService.GetPlayerAccentColor(((IPlayerContentProvider)ProjectProvider.Current).PlayerFrameData).ToHtml();

                }
                stageObject.Data.ThreeSixtyImageData.Navigation = navigationData;
            }
        }

        /// <summary>
        /// Writes up to three files named from the asset's UniqueKey: key_full plus extension,
        /// key_half plus extension when the image is wider than the half cap, and key.js. Each is
        /// reused from the service cache when its cached item can still be saved.
        /// </summary>
        private bwAsset? PublishPanoramaAsset(IPlayerService service, Image? fullImage)
        {
            // {0} takes the local URL and {1} the data URI; the doubled braces become literal
            // braces, giving window.globalLoadJsAsset('<localUrl>', '{"dataUri": "<uri>"}');.
            const string panoramaAssetJsFileFormat = "window.globalLoadJsAsset('{0}', '{{\"dataUri\": \"{1}\"}}');";

            bwAssetLib assetLib = bwContent.AssetLib;
            int maxImageDimension = FullResMaxImageDimension;
            int halfResImageDimension = HalfResMaxImageDimension;
            // For example, if the helper's maximum were 8192 and the image 8192 wide, the caps
            // would become 8192 and 4096 instead of 4096 and 2048.
            if (Features.IncreaseMax360ImageAssetSize.IsAvailable() &&
                fullImage!.Width >= ThreeSixtyDegreeMediaAssetsHelper.PanoramaAssetMaxImageSize)
            {
                maxImageDimension = ThreeSixtyDegreeMediaAssetsHelper.PanoramaAssetMaxImageSize;
                halfResImageDimension = maxImageDimension / 2;
            }

            (string imageFileName, string imageOutputPath, string imagePublishedPath) = GetPublishPaths(asset => asset.UniqueKey + "_full" + asset.AssetFileExtension);
            (string? halfImageFileName, string? halfImageOutputPath, string? halfImagePublishedPath) = fullImage?.Width > halfResImageDimension
                ? GetPublishPaths(asset => asset.UniqueKey + "_half" + asset.AssetFileExtension)
                : (null, null, null);
            (string localCacheKey, string localOutputPath, string localPublishedPath) = GetPublishPaths(asset => asset.UniqueKey + ".js");

            // LowResUrl is null when no half image is made; the LocalUrl of the asset returned
            // here is written into the .js file.
            var localResult = assetLib.AddAsset(
                new bwAsset(bwAssetType.Image)
                {
                    Html5Url = imagePublishedPath,
                    LocalUrl = localPublishedPath,
                    LowResUrl = halfImagePublishedPath,
                    ImageType = eImageDataType.panorama
                });

            // The full image is always written, scaled down only when a side exceeds the cap.
            var fullImageFileItem = PublishImage(fullImage!, maxImageDimension, imageFileName, imageOutputPath);

            // only create a half size image if the full image is larger than the resample size
            if (halfImageOutputPath != null)
            {
                PublishImage(fullImage!, halfResImageDimension, halfImageFileName!, halfImageOutputPath);
            }

            // create the local js file
            PublishBackingStoreItem? localResultFileItem = service.Cache.Get<PublishBackingStoreItem>(localCacheKey);
            // The .js file is rebuilt when it is not cached or cannot be saved from the cache. Its
            // data URI uses the published full image's bytes, or reads the file back from disk
            // when the item holds no bytes.
            if (localResultFileItem is null || !localResultFileItem.SaveToFile(localOutputPath))
            {
                string externalUri = HttpUtility.GetImageDataUri(
                    fullImageFileItem.Bytes ?? File.ReadAllBytes(imageOutputPath),
                    PanoramaAsset.AssetType.ToHumanReadableString());

                File.WriteAllText(localOutputPath, string.Format(panoramaAssetJsFileFormat, localResult.LocalUrl, externalUri));
                service.Cache.Add(localCacheKey, new PublishBackingStoreItem(localOutputPath));
            }

            // The .js file is added to the output whether it was rebuilt or restored from the
            // cache.
            service.AddFile(localOutputPath);

            return localResult;

            (string FileName, string OutputPath, string PublishPath) GetPublishPaths(Func<IAsset, string> getFileName)
            {
                // With UniqueKey "k", extension ".jpg" and content folder name "c", this gives
                // "k_full.jpg", the OS path under ContentFolder, and the published path
                // "c/k_full.jpg", which always uses a forward slash.
                string fileName = getFileName(PanoramaAsset);
                string outputPath = Path.Combine(service.ContentFolder, fileName);
                string publishPath = service.ContentFolderName + @"/" + fileName;
                return (fileName, outputPath, publishPath);
            }

            // The file name doubles as the cache key. The image is resized only when either side
            // exceeds the cap and is saved in the source's format; only a resized copy is disposed
            // here, never the source.
            PublishBackingStoreItem PublishImage(Image sourceImage, int maxImageDimension, string cacheKey, string outputPath)
            {
                PublishBackingStoreItem? image = service.Cache.Get<PublishBackingStoreItem>(cacheKey);
                if (image == null || !image.SaveToFile(outputPath))
                {
                    Image? resizedImage = null;
                    bool shouldDisposeResizedImage = false;
                    try
                    {
                        if (sourceImage.Width > maxImageDimension || sourceImage.Height > maxImageDimension)
                        {
                            resizedImage = sourceImage.Resize(maxImageDimension, InterpolationMode.HighQualityBicubic);
                            shouldDisposeResizedImage = true;
                        }
                        else
                        {
                            resizedImage = sourceImage;
                        }

                        AssetImageResizer.SaveToFile(resizedImage, outputPath, sourceImage.RawFormat);
                        image = new PublishBackingStoreItem(outputPath);
                        service.Cache.Add(cacheKey, image);
                    }
                    finally
                    {
                        if (shouldDisposeResizedImage)
                        {
                            resizedImage?.Dispose();
                        }
                    }
                }

                service.AddFile(outputPath);
                return image;
            }
        }

        /// <summary>
        /// The backing slide supplies all three collections; the stage object's Events list is
        /// replaced rather than added to.
        /// </summary>
        private void AddMarkerData(IPlayerService service, bwThreeSixtyImage stageObject, bwSlideBase slide)
        {
            (IEnumerable<bwThreeSixtyMediaMarker> markerData, IEnumerable<bwEvent> events, IEnumerable<bwAssetBase> markerAssets) = backingSlide.GetMarkerPublishData(service, stageObject, slide);
            stageObject.Data.ThreeSixtyMediaMarkers = markerData.ToArray();
            stageObject.Events = events.ToList();
            stageObject.MarkerAssets = markerAssets.ToList();
        }

        /// <summary>
        /// The message is always filled in, but deletion is refused only for this shape's own total
        /// and visited variables.
        /// </summary>
        bool IVariableUser.CanDelete(IVariable var, out string deleteMessage)
        {
            deleteMessage = string.Format(Properties.Resources.CantDeleteVarXWhileInUsebyX, var.Name, TypeName, Slide.Name);
            return var.Guid != visitedVariableGuid && var.Guid != totalVariableGuid;
        }

        // IPlayerContent

        IPlayerContent IPlayerContentProvider.PlayerContent => this;

        /// <summary>
        /// The writer type is fixed to Publish; the cache, publish settings, frame data and
        /// rendering engine below all come from the current project.
        /// </summary>
        PlayerWriterType IPlayerContentProvider.PublishType => PlayerWriterType.Publish;

        IPlayerCache IPlayerContentProvider.Cache => ProjectProvider.Current.PlayerCache;

        IPlayerPublishSettings IPlayerContentProvider.PlayerPublishSettings =>
            ((IPlayerContentProvider)ProjectProvider.Current).PlayerPublishSettings;

        IPlayerFrameData IPlayerContentProvider.PlayerFrameData => ProjectProvider.Current.PlayerData;

        IPlayerContentProgressCountProvider IPlayerContentProvider.CreateContentProgressCountProvider(IPlayerService playerService)
        {
            return new DefaultPlayerContentProgressCountProvider(playerService, this);
        }

        RenderingEngineType IPlayerContentProvider.RenderingEngineType => ProjectProvider.Current.RenderingEngineType;

        /// <summary>
        /// The single-shape preview has no outline, transcripts or search data.
        /// </summary>
        IPlayerOutline? IPlayerContent.Outline => null;

        IList<IPlayerTranscript>? IPlayerContent.Transcripts => null;

        IList<IPlayerSearch>? IPlayerSearchProvider.SearchData => null;

        /// <summary>
        /// No publish flags are set, whatever parts are asked for.
        /// </summary>
        int IPlayerContent.GetPublishFlags(PlayerParts parts)
        {
            return 0;
        }

        /// <summary>
        /// Both sizes truncate the shape's width and height, so 400.9 becomes 400; no frame is
        /// added.
        /// </summary>
        Size IPlayerContent.SizeWithFrame => new Size((int)Width, (int)Height);

        Size IPlayerContent.Size => new Size((int)Width, (int)Height);

        /// <summary>
        /// The content object comes from the shape's project, which must be set.
        /// </summary>
        bwContent IPlayerContent.GetContentObject(IPlayerService service)
        {
            return Project!.GetContentObject(service);
        }

        IPlayerSlideBank? IPlayerContent.GetSlideBank(IPlayerService service)
        {
            return null;
        }

        IPlayerScoring? IPlayerContent.GetScoring(IPlayerService service)
        {
            return null;
        }

        IList<IPlayerQuiz>? IPlayerContent.GetQuizzes(IPlayerService service)
        {
            return null;
        }

        IList<IPlayerTimer>? IPlayerContent.GetTimers(IPlayerService service)
        {
            return null;
        }

        bwFrame? IPlayerContent.GetFrameObject(IPlayerService service, bwContent content)
        {
            return null;
        }

        bwLanguageFrame? IPlayerContent.GetLanguageFrameObject(IPlayerService service, bwContent content, bwFrame frame, ILanguage language)
        {
            return null;
        }

        /// <summary>
        /// The shape is the only scene, which matches GetStartScene below.
        /// </summary>
        IList<IPlayerScene> IPlayerContent.GetScenes(IPlayerService service)
        {
            return new[] { this };
        }

        IList<bwWindow> IPlayerContent.GetWindows(IPlayerService service)
        {
            return new List<bwWindow>();
        }

        IList<ILanguage> IPlayerContent.GetLanguages(IPlayerService service)
        {
            return new List<ILanguage>();
        }

        /// <summary>
        /// Only resolved variables are written, as numbers holding their current values.
        /// </summary>
        IList<bwVariable> IPlayerContent.GetVariables(IPlayerService service)
        {
            var variables = new List<bwVariable>();

            // we add the Included=true because it can survive SetDefaultVariables
            if (totalVariable != null)
            {
                variables.Add(new bwVariable(totalVariable.Name, eVarType.num, totalVariable.Value, true));
            }
            if (visitedVariable != null)
            {
                variables.Add(new bwVariable(visitedVariable.Name, eVarType.num, visitedVariable.Value, true));
            }

            return variables;
        }

        IList<bwPlayerVariable> IPlayerContent.GetPlayerVariables(IPlayerService service)
        {
            // we don't want the variables in ThreeSixtyDegreeMediaPreviewInteractionSlide registered by the player,
            // since they need to be added to the document root scene not the dummy scene, so we return an empty list here
            return new List<bwPlayerVariable>();
        }

        /// <summary>
        /// BeginWrite and EndWrite bracket player writing: the preview slide exists only in
        /// between, and undo registration is off so changes made while writing are not recorded.
        /// EndWrite does the same cleanup whether or not writing was cancelled.
        /// </summary>
        void IPlayerContent.BeginWrite()
        {
            previewInteractionSlide = new ThreeSixtyDegreeMediaPreviewInteractionSlide(this);
            UndoManager?.DisableUndoRegistration();
        }

        void IPlayerContent.EndWrite(bool cancelled)
        {
            previewInteractionSlide = null;
            UndoManager?.EnableUndoRegistration();
        }

        /// <summary>
        /// Only this shape's own guid counts as a used slide.
        /// </summary>
        bool IPlayerContent.UsesSlide(Guid slideGuid)
        {
            return slideGuid == Guid;
        }

        IList<bwActionLink>? IPlayerContent.GetActionLinks(IPlayerService playerService)
        {
            return null;
        }

        /// <summary>
        /// No background audio is published for the preview.
        /// </summary>
        public IList<bwBackgroundPlaylist> GetBackgroundAudio(IPlayerService playerService)
        {
            return new List<bwBackgroundPlaylist>();
        }

        IPlayerScene IPlayerContent.GetStartScene => this;

        // IPlayerContentMeta

        bwMeta? IPlayerContentMeta.GetMetaObject(IPlayerService service, ILanguage language)
        {
            return null;
        }

        Image? IPlayerContentMeta.GetThumbnail()
        {
            return null;
        }

        // IPlayerScene

        const string InteractionPreviewSceneId = "SCENE";
        /// <summary>
        /// The scene id is the fixed value "SCENE", also used for the scene object below.
        /// </summary>
        string IPlayerScene.Id => InteractionPreviewSceneId;

        bwScene IPlayerScene.GetSceneObject(IPlayerService service)
        {
            return new bwScene { Id = InteractionPreviewSceneId };
        }

        /// <summary>
        /// Needs BeginWrite to have run first; otherwise the list holds a null entry.
        /// </summary>
        IList<IPlayerSlide> IPlayerScene.GetSlides(IPlayerService service)
        {
            return new List<IPlayerSlide> { previewInteractionSlide! };
        }

        IList<IPlayerSlideDraw> IPlayerScene.GetSlideDraws(IPlayerService service)
        {
            return new List<IPlayerSlideDraw>();
        }

        /// <summary>
        /// Returns the same preview slide as GetSlides, so it has the same BeginWrite requirement.
        /// </summary>
        IPlayerSlide IPlayerScene.GetStartSlide(IPlayerService service)
        {
            return previewInteractionSlide!;
        }
    }
}
