/*
 * Models a marker on a slide: a small icon that, once published, opens a label holding a title, a
 * scrolling description and an optional picture, video or audio clip. The marker owns child
 * shapes: two text boxes, a panel that parents the description box, a picture and a video.
 * Initialize creates them, some are also created lazily, and InitializeAfterClone reattaches them
 * after copying or deserialization. Every layout rectangle is derived on demand from the marker
 * frame, LabelWidth/LabelHeight, Position and MediaPosition: the padded label is cut into title,
 * panel, description and media areas. Media changes pass through UpdateMediaAsset, which picks the
 * picture or video child, dispatches MediaAssetChanged and re-runs text layout.
 * CreateParentStageObject and CreateMarkerLabel turn the model into player objects wired with
 * audio, hover and click events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Media;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.Commands;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Localization.Analytics;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Shapes
{
	/// <summary>
	/// Beyond the marker itself, the class handles captioning for both its own audio asset and its
	/// child video, localizes its title and description, forwards picture replacement to the child
	/// picture and reserves a range of tab indexes for its inner shapes. It persists two ways, as
	/// XML (CreateXElement/ReadXElement) and through ISerializable (GetObjectData/SetObjectData),
	/// and both paths must cover the same fields.
	/// </summary>
	[Serializable]
	public sealed class MarkerShape : TextBoxBase, ISupportsSearching, IGenericTextBlockClient, IRangeTabOrderAssignment, IMarkerShape, IClosedCaptionedAudio, IClosedCaptionedVideo, ILocalizableSound, IMultiAppearanceShape, IDialConversionMetaData, ITranslationItemsProvider, ITranslatableStringParent, IChangePicture
	{
		/// <summary>
		/// XML element name returned by XName, so every serialized marker is written as a "marker"
		/// element.
		/// </summary>
		public new const string LocalName = "marker";

		/// <summary>
		/// Embed code of an online video. A non-empty value by itself makes HasMedia true.
		/// UpdateMediaAsset clears it, so it is only kept while no media asset is set.
		/// </summary>
		private string url = string.Empty;

		/// <summary>
		/// Natural pixel size of the current media, taken from the image or the movie.
		/// GetMediaBoundsFromPosition shrinks it to fit the label. The setter does no layout or
		/// dirtying.
		/// </summary>
		private Size mediaSize = System.Drawing.Size.Empty;

        /// <summary>
        /// Where the label opens relative to the marker icon; GetBoundsFromPosition turns it into a
        /// rectangle.
        /// </summary>
        private MarkerPosition position = MarkerPosition.TopCenter;

		/// <summary>
		/// Where the media sits inside the label. GetPanelBounds also uses it to decide which side
		/// of the panel gives up space to the media.
		/// </summary>
		private MarkerPosition mediaPosition = MarkerPosition.BottomCenter;

        /// <summary>
        /// Only the Height of this rectangle feeds layout: GetTitleBounds rebuilds X, Y and Width
        /// from the padded label each time.
        /// </summary>
        private RectangleF titleBounds =
            new Rectangle(0, 0, 200, bwMargins.EXPANDING_LABEL_TITLE_HEIGHT);

        /// <summary>
        /// The stored height is used as the description height in single-language projects only;
        /// see GetDescriptionBounds.
        /// </summary>
        private RectangleF descriptionBounds =
            new Rectangle(0, 0, 200, 100);

        /// <summary>
        /// Stored and serialized. The PanelBounds getter ignores it and recomputes from the current
        /// layout.
        /// </summary>
        private RectangleF panelBounds =
            new Rectangle(0, 0, 200, 100);

        /// <summary>
        /// Cached media box whose size seeds media layout. Empty means "not yet sized": the
        /// MediaBounds getter then derives a default size from the label, and UpdateMediaAsset
        /// resets it to Empty when media is removed.
        /// </summary>
        private RectangleF mediaBounds = RectangleF.Empty;

		private string title = string.Empty;

		private string description = string.Empty;

		/// <summary>
		/// The behaviour settings below are read and written through BaseMarker, so on a state
		/// shape they resolve to the owning marker's fields.
		/// </summary>
		private MarkerAnimation markerAnimation = MarkerAnimation.Fade;

        private bool closeOthers = true;

        private bool audioOnly;

        private bool showContentOnHover = false;

        /// <summary>
        /// Resolved cache for closedCaptionsAssetGuid. The guid is what gets persisted. The getter
        /// fills this field lazily from Assets, and ReplaceAsset drops it so it is looked up again.
        /// </summary>
        private IAsset closedCaptionsAsset;
		/// <summary>
		/// Guid.Empty means the marker has no captions of its own; it also gates the ClosedCaptions
		/// manifest feature and the "ccG" XML attribute.
		/// </summary>
		private Guid closedCaptionsAssetGuid;
        
        private bool mute = false;

        /// <summary>
        /// Raw volume. The Volume getter reports 0 while mute is set, but this value is kept so
        /// unmuting restores it.
        /// </summary>
        private int volume = 50;

        /// <summary>
        /// Default label size is 250 x 200. GetBoundsFromPosition reads these through
        /// LabelWidth/LabelHeight.
        /// </summary>
        private int labelWidth = 250;

        private int labelHeight = 200;

        /// <summary>
        /// Default icon size is 28 x 28. MinimumSize halves it to 14 and MaximumSize multiplies it
        /// by 10 to 280, and SnapToGrid always resets the shape to this size.
        /// </summary>
        private const int DefaultWidth = 28;

        private const int DefaultHeight = 28;

        /// <summary>
        /// Created on first use by MediaAssetReference. GetSerializedPrimaryMediaAssetGuid reads
        /// the raw field to tell whether it exists yet.
        /// </summary>
        private IAssetReference mediaAssetReference;

        /// <summary>
        /// Child shape (picture, video and so on) currently selected inside the marker. While the
        /// marker is TopMost, it redirects Delete, CopyTo and AddSelection.
        /// </summary>
        private IShape selectedShape;

		/// <summary>
		/// Appearance keys listed by GetDefaultShapeAppearanceKeys. MarkerKeyName styles the icon
		/// and LabelKeyName styles the label background held in ContentAppearance.
		/// </summary>
		public const string MarkerKeyName = "MarkerIcon";

        public const string LabelKeyName = "MarkerLabel";

		/// <summary>
		/// Re-entrancy flag for InheritedPictogram: while set, a nested read returns
		/// Pictogram.Default instead of looking up the context shape again.
		/// </summary>
		private bool inheritedPictogramCheck = false;

		/// <summary>
		/// Guards pictogramImage between PictogramImage and ClearPictogram. It is exposed as
		/// IMarkerShape.PictogramLock so other code can take the same lock.
		/// </summary>
		internal readonly object pictogramLock = new object();

		/// <summary>
		/// Pictogram.None means "inherit": the Pictogram getter then falls back to the default
		/// context marker's pictogram.
		/// </summary>
		private Pictogram pictogram = Pictogram.None;

		/// <summary>
		/// Cached rendering of the pictogram. ClearPictogram disposes it and the next
		/// PictogramImage read rebuilds it.
		/// </summary>
		private Image pictogramImage;

		private MarkerTextBox titleBox;

        private MarkerTextBox descriptionBox;

        private MarkerPanel panel;

        private IMarkerPicture picture;

		private IMarkerVideo video;

		private const int ExpandingLabelShapeCount = 1;
		/// <summary>
		/// Tab slots added by GetRequiredTabIndexCount when a description exists.
		/// </summary>
		private const int ScrollPanelAndDescriptionTextShapeCount = 2;

		private const int MediaObjectShapeCount = 1;

		protected override XName XName
		{
			get { return LocalName; }
		}
		public override bool DeleteIfEmpty
		{
			get
			{
				return false;
			}
		}
		public override bool ShowUICues
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Each text box adds its own translation units. The marker's own audio captions count as
		/// exactly one translatable course-text unit, whatever their length. Picture and video are
		/// counted only when they exist.
		/// </summary>
		public override void SetLocalizableTranslationUnits(LocalizationAnalytics.LocalizableTranslationUnits units)
		{
			((IShape)TitleBox).SetLocalizableTranslationUnits(units);
		    ((IShape)DescriptionBox).SetLocalizableTranslationUnits(units);
		    
			if (((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset != null)
			{
				units.CourseText.Translatable++;
			}

            ((IShape)Picture)?.SetLocalizableTranslationUnits(units);
			((IShape)Video)?.SetLocalizableTranslationUnits(units);
		}
		protected override bool ShouldExport(IPlayerService service, bwStageObject stageObject, IShapeStateInfo shapeState)
		{
			return true;
		}
		/// <summary>
		/// A transparent fill is applied only when the appearance has no fill at all.
		/// </summary>
		public override bool ShouldApplyTransparentFill(VectorDataArgs e)
		{
			return (e.Appearance.FillType == FillType.None);
		}
		public override void ResetPlaceholderStates(IShapeStateInfo shapeState)
		{
			base.ResetPlaceholderStates(shapeState);
			// For any non-default state, the stored pictogram is reset to None, so that state goes
			// back to the inherited pictogram.
			if (shapeState != null && !shapeState.IsDefault)
			{
				pictogram = Pictogram.None;
			}
		}
		/// <summary>
		/// Builds a parent-relative key for this marker. For example, a relative key "_this" is
		/// replaced by UniqueKey, giving "_parent." + UniqueKey, while a key "abc" gives
		/// "_parent.abc". CreateMarkerLabel later strips the 8-character "_parent." prefix again.
		/// </summary>
		private string GetMarkerRelativeKey(ICollectionItem oTarget, object context)
		{
			string markerKey = GetRelativeKey(oTarget, context);
			if (string.Compare(markerKey, "_this", StringComparison.InvariantCultureIgnoreCase) == 0)
			{
                markerKey = UniqueKey;
			}
			return "_parent." + markerKey;
		}
		public override bool CanInlineEdit
		{
			get
			{
				return true;
			}
		}
		public override bool CanFormatText
		{
			get
			{
				return false;
			}
		}
		protected override bool EmfVectored(IShapeStateInfo shapeState)
		{
			return false;
		}

        public override QuickStyleType QuickStyleType
        {
            get
            {
                return QuickStyleType.Marker;
            }
        }
		protected override bool ShouldExportText()
		{
			return false;
		}
		public override void Paste(ShapePasteEventArgs e)
		{
			// After the base paste, the same arguments are passed on to the title and description
			// boxes.
			base.Paste(e);
			((IShape)TitleBox).Paste(e);
			((IShape)DescriptionBox).Paste(e);
		}
		public override void ResetGuids(IShape shape)
		{
			// Each text box is passed to ResetGuids as its own target.
			base.ResetGuids(shape);
			((IShape)TitleBox).ResetGuids(TitleBox);
			((IShape)DescriptionBox).ResetGuids(DescriptionBox);
		}
		public override bool CanChangeShapeType
		{
			get
			{
				return false;
			}
		}
        /// <summary>
        /// Yields AI inputs in a fixed order: the base inputs, then the video child when it is an
        /// AI input, then one ClosedCaptions input holding the caption strings of the marker's
        /// audio captions.
        /// </summary>
        public override IEnumerable<IAiSubInput> AiSubInputs
        {
            get
            {
                foreach (var input in base.AiSubInputs)
                {
                    yield return input;
                }
                if (Video is IAiSubInput videoInput)
                {
                    yield return videoInput;
                }
                var cc = ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset;
                if (cc != null)
                {
                    var input = new AiSubInput(AiSubInputType.ClosedCaptions);
                    input.AddText(ClosedCaptionsAssetHelper.GetCaptionStrings(cc));
                    yield return input;
                }
            }
        }

		/// <summary>
		/// Yields the title's plain text and then the description's, even when either is empty.
		/// </summary>
		public override IEnumerable<string> AiSubInputText
        {
            get
            {
                yield return TitleBox.PlainText;
                yield return DescriptionBox.PlainText;
            }
        }

        public override IAsset Asset
        {
            get { return base.Asset; }
            set
            {
                // When the asset is cleared, the audio captions are cleared first, so the captions
                // setter runs against the asset state from before the change.
                if (value == null)
                {
                    ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset = null;
                }
                base.Asset = value;
            }
        }

        public string GetSynthesizedTextForLanguage(ILanguage language)
        {
            // Reads synthesized speech data from the primary asset of the shape's own
            // AssetReference, not from the media asset.
            return GenerationDataExtensions.GetSynthesizedTextForLanguage(AssetReference.PrimaryAsset, language);
        }

        public Zaldaren.Design.TextToSpeech.IVoice GetVoiceForLanguage(ILanguage language)
        {
            return GenerationDataExtensions.GetVoiceForLanguage(AssetReference.PrimaryAsset, language);
        }

        /// <summary>
        /// The audio captions resolve in priority order: none without an asset store, then captions
        /// carried by the primary media asset, then the marker's own captions found by guid.
        /// </summary>
        IAsset IClosedCaptionedMedia<IClosedCaptionedAudio>.ClosedCaptionsAsset
        {
            get
            {
                if (Assets == null)
                {
                    return null;
                }

                // Check if the primary asset already has closed captions
                if (AssetReference.PrimaryAsset is IMediaAsset mediaAsset && mediaAsset.HasClosedCaptions)
                {
                    return mediaAsset.ClosedCaptionsAsset;
                }

                // The first successful lookup is cached in closedCaptionsAsset, so later reads
                // skip FindAsset until the cache is cleared.
                return closedCaptionsAsset ?? (closedCaptionsAsset = Assets.FindAsset(closedCaptionsAssetGuid));
            }
            // Setting a different value records undo, writes it to a mutable primary asset as
            // well, and stores it and its guid. The change notification is sent on every call,
            // even when nothing changed.
            set
            {
                if (((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset != value)
                {
                    // With no UndoManager the group is null, and the null-conditional calls skip
                    // undo recording while the change itself still happens.
                    using (var group = UndoManager?.BeginUndoGrouping(Design.Properties.Resources.SetClosedCaptionsAssetTransactionName))
                    {
                        group?.Add(this);

                        if (AssetReference.PrimaryAsset is IMutableMediaAsset mutableMediaAsset)
                        {
                            group?.Add(mutableMediaAsset);
                            mutableMediaAsset.ClosedCaptionsAsset = value;
                        }

                        closedCaptionsAsset = value;
                        // A null value stores Guid.Empty, which GetAssetGuids,
                        // ManifestFeatureNames and CreateXElement all read as "no captions".
                        closedCaptionsAssetGuid = closedCaptionsAsset?.Guid ?? Guid.Empty;
                        MakeDirty();
                    }
                }
                else if (closedCaptionsAssetGuid != Guid.Empty && value == null)
                {
                    closedCaptionsAssetGuid = Guid.Empty;
                    MakeDirty();
                }
                NotifyClosedCaptionsChanged();
            }
        }

        /// <summary>
        /// Broadcasts through the application dispatcher that this marker's captions changed.
        /// </summary>
        private void NotifyClosedCaptionsChanged()
        {
            ApplicationDispatcher.Messages.Dispatch(new Messages.ClosedCaptionsChanged(this));
        }

        /// <summary>
        /// Wraps the primary asset of AssetReference, not the media asset.
        /// </summary>
        CaptionableMediaAsset IClosedCaptionedMedia<IClosedCaptionedAudio>.CaptionableMediaAsset
        {
            get { return new CaptionableMediaAsset(AssetReference.PrimaryAsset); }
        }
        bool IClosedCaptionedMedia<IClosedCaptionedAudio>.SupportsImportedClosedCaptions
        {
            // Imported captions for the marker itself are offered only when it holds an audio
            // asset.
            get { return Asset is IAudioAsset && HasAsset; }
        }

        /// <summary>
        /// Unlike the interface getter, this ignores captions on the primary asset and does not
        /// fill the cache. Without an asset store or a guid, it returns the cached field as it is.
        /// </summary>
        IAsset IClosedCaptionedMedia<IClosedCaptionedAudio>.GetShapeSpecificClosedCaptionsAsset()
        {
            if (Assets == null || closedCaptionsAssetGuid == Guid.Empty)
            {
                return closedCaptionsAsset;
            }
            return closedCaptionsAsset ?? Assets.FindAsset(closedCaptionsAssetGuid);
        }
		/// <summary>
		/// The video-caption members forward to the child video when it implements
		/// IClosedCaptionedVideo and do nothing otherwise.
		/// </summary>
		void IClosedCaptionedMedia<IClosedCaptionedVideo>.ClearShapeSpecificClosedCaptionsStorage()
		{
			(Video as IClosedCaptionedVideo)?.ClearShapeSpecificClosedCaptionsStorage();
		}
		IAsset IClosedCaptionedMedia<IClosedCaptionedVideo>.GetShapeSpecificClosedCaptionsAsset()
		{
			return (Video as IClosedCaptionedVideo)?.GetShapeSpecificClosedCaptionsAsset();
		}
		void IClosedCaptionedMedia<IClosedCaptionedAudio>.ClearShapeSpecificClosedCaptionsStorage()
        {
	        // Returns early when nothing is stored, so MakeDirty runs only when something is
	        // actually cleared.
	        if (closedCaptionsAssetGuid == Guid.Empty && closedCaptionsAsset == null)
	        {
		        return;
	        }
            closedCaptionsAsset = null;
            closedCaptionsAssetGuid = Guid.Empty;
            MakeDirty();
        }
        IAsset IClosedCaptionedMedia<IClosedCaptionedVideo>.ClosedCaptionsAsset
        {
            // Video captions live on the child video. Without a captioned video the getter returns
            // null and the setter does nothing.
            get { return (Video as IClosedCaptionedVideo)?.ClosedCaptionsAsset; }
            set
            {
	            if (Video is IClosedCaptionedVideo videoCc)
	            {
		            videoCc.ClosedCaptionsAsset = value;
	            }
            }
        }
        CaptionableMediaAsset IClosedCaptionedMedia<IClosedCaptionedVideo>.CaptionableMediaAsset
        {
            get
            {
                // Returns null when there is no video or it has no asset, so callers must handle a
                // missing caption source.
                if (Video?.Asset == null)
                {
                    return null;
                }
                return new CaptionableMediaAsset(Video.Asset);
            }
        }
        bool IClosedCaptionedMedia<IClosedCaptionedVideo>.SupportsImportedClosedCaptions
        {
            get
            {
                if (Video.Asset == null)
                {
                    return false;
                }
                return (Video as IClosedCaptionedVideo)?.SupportsImportedClosedCaptions == true;
            }
        }

        /// <summary>
        /// MediaAsset = null goes through UpdateMediaAsset. The Url is then cleared and a
        /// MediaAssetChanged message carrying null is dispatched, even if the asset was already
        /// null.
        /// </summary>
        public void ClearMedia()
        {
            MediaAsset = null;
            Url = string.Empty;
            ApplicationDispatcher.Messages.Dispatch(new MarkerMessages.MediaAssetChanged(MediaAsset));
            Change();
            MakeDirty();
        }

        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }

        public void SetOnlineVideo(IOnlineVideo onlineVideo, string embedCode)
        {
            // The order matters: UpdateMediaAsset empties Url, so the embed code has to be
            // assigned after the asset is cleared.
            MediaAsset = null;

            Url = onlineVideo.EmbedCode;

            // Replaces the video child. The Video setter detaches the old video's asset, points
            // the new one back at this marker and copies its MovieSize into MediaSize.
            Video = ShapeFactory.Create<MarkerVideo>(shape
	            =>
            {
	            shape.Initialize(this, onlineVideo, embedCode);
            });

            ApplicationDispatcher.Messages.Dispatch(new MarkerMessages.MediaAssetChanged(MediaAsset));
            Change();
            MakeDirty();
        }

        public bool HasMedia
        {
            // Media exists when either an asset guid is set or an online-video Url is stored.
            get { return (MediaAssetGuid != Guid.Empty || !string.IsNullOrEmpty(Url)); }
        }

        public bool HasDescription
        {
            // Needs both a non-empty localized Description and non-empty plain text in
            // DescriptionBox; either one alone is not enough.
            get { return !string.IsNullOrEmpty(Description) && !string.IsNullOrEmpty(DescriptionBox.PlainText); }
        }

        private IAssetReference CreateMediaAssetReference()
        {
            // The media asset is held in a culture-specific reference owned by this marker; the
            // delegate passed to it always returns false.
            return new CultureSpecificAssetReference(this, () => false);
        }

        private IAssetReference MediaAssetReference => mediaAssetReference ?? (mediaAssetReference = CreateMediaAssetReference());

        /// <summary>
        /// If the reference already exists and is culture-specific, it returns its
        /// PrimaryAssetGuid. Otherwise it creates the reference through MediaAssetReference and
        /// returns its AssetGuid.
        /// </summary>
        private Guid GetSerializedPrimaryMediaAssetGuid()
        {
            return mediaAssetReference is CultureSpecificAssetReference culture
                ? culture.PrimaryAssetGuid
                : MediaAssetReference.AssetGuid;
        }

        /// <summary>
        /// Appends only new, non-empty guids. For example, with guids {A} and toAdd {Empty, A, B},
        /// the result is {A, B}. A null toAdd adds nothing.
        /// </summary>
        private static void AddDistinctAssetGuids(List<Guid> guids, IEnumerable<Guid> toAdd)
        {
			if (toAdd == null)
			{
				return;
			}
			foreach (var assetGuid in toAdd)
			{
				if (assetGuid != Guid.Empty && !guids.Contains(assetGuid))
				{
					guids.Add(assetGuid);
				}
			}
        }

        public IAsset MediaAsset
        {
            get
            {
                // Returns null while HasMedia is false, even if the reference still holds
                // something.
                return HasMedia ? MediaAssetReference?.Asset : null;
            }
            set
            {
                UpdateMediaAsset(value);
            }
        }

        private Guid MediaAssetGuid
        {
            get
            {
                return MediaAssetReference.AssetGuid;
            }
            set
            {
                MediaAssetReference.AssetGuid = value;
            }
        }

        /// <summary>
        /// Switches the media between image and video children, then refreshes messages, layout and
        /// dirty state. Assigning the current asset again does nothing.
        /// </summary>
        public void UpdateMediaAsset(IAsset asset)
        {
            if (MediaAsset != asset)
            {
                // The undo history entry is recorded before any field changes, so the whole switch
                // can be undone.
                AddHistory(Design.Properties.Resources.AssetTransactionName);

                MediaAssetReference.Asset = asset;
                // An asset and an online-video Url never coexist: setting an asset wipes the Url.
                Url = String.Empty;

                if (MediaAsset != null)
                {

                    // Image assets go to the Picture child. Every other asset type goes to the
                    // Video child, cast to IVideoAsset, which yields null for non-video assets.
                    if (AssetTypeCalculator.IsImage(MediaAsset.AssetType))
                    {
						if (Picture == null)
						{
							Picture = ShapeFactory.Create<MarkerPicture>(shape =>
							{
								shape.Initialize(this);
							});
						}

						Picture.Asset = MediaAsset;

						// Opens the image once only to read its size; the container is disposed by
						// the using block. If no image comes back, MediaSize keeps its previous
						// value.
						using (var imageContainer = MediaAsset.GetImage(0, false))
						{
							var image = imageContainer?.Image;
							if (image != null)
							{
								MediaSize = image.Size;
							}
						}

                        // A new image asset is announced as needing alternative text.
                        DispatchAiAltTextSuggestions();

						// The video's asset is cleared so that only the picture child carries
						// media.
						var videoShape = Video;
						if (videoShape != null)
						{
							videoShape.Asset = null;
						}
					}
					else
					{
						// The video child is reused when it exists and re-initialized with the new
						// asset; otherwise a new one is created.
						if (Video == null)
						{
							Video = ShapeFactory.Create<MarkerVideo>(shape =>
							{
								shape.Initialize(this, MediaAsset as IVideoAsset);
							});
						}
						else
						{
							Video.Initialize(this, MediaAsset as IVideoAsset);
						}

						// MediaSize follows the movie, so media layout re-sizes for the new clip.
						MediaSize = Video.MovieSize;

                        var pictureShape = Picture;
						if (pictureShape != null)
						{
							pictureShape.Asset = null;	
						}
                    }
                }
                else
                {
		            // Clearing media resets the cached media box, so the next media added gets a
		            // freshly derived default size.
		            mediaBounds = RectangleF.Empty;
                }

                // Listeners always receive the resulting asset, which is null when media was
                // cleared.
                ApplicationDispatcher.Messages.Dispatch(new MarkerMessages.MediaAssetChanged(MediaAsset));
                Change();
                PerformTextLayout();
                MakeDirty();
            }
        }

        /// <summary>
        /// Dispatches a one-item AssetsRequiringAltTextAdded message for the picture's asset, and
        /// nothing when that asset is null.
        /// </summary>
        private void DispatchAiAltTextSuggestions()
        {
            var asset = Picture.Asset;
            if (asset == null) return;

            var assets = new List<IAsset> { asset };
            ApplicationDispatcher.Messages.Dispatch(new AssetMessages.AssetsRequiringAltTextAdded(assets, nameof(MarkerShape), true));
        }

        /// <summary>
        /// Picture and video are written by CreateXElement and GetObjectData only when they exist.
        /// </summary>
        private bool ShouldSerializePicture()
        {
	        return Picture != null;
        }
        private bool ShouldSerializeVideo()
        {
	        return Video != null;
        }

        public override bool CanReference
        {
            get
            {
                return true;
            }
        }

        public Size MediaSize
        {
            get
            {
                return mediaSize;
            }
            set
            {
                mediaSize = value;
            }
        }

        public override List<Guid> GetAssetGuids()
        {
            // Adds to the base guids: the child guids of whichever media child matches the asset
            // type, the media reference guids, the marker's caption guid and the video's caption
            // guid.
            var guids = base.GetAssetGuids();
            if (HasMedia)
            {
	            // Image media contributes the picture's guids. Anything else, including a Url-only
	            // online video, contributes the video's guids.
	            if (MediaAsset is { } mediaAsset && AssetTypeCalculator.IsImage(mediaAsset.AssetType))
	            {
		            AddDistinctAssetGuids(guids, Picture?.GetAssetGuids());
	            }
	            else
	            {
		            AddDistinctAssetGuids(guids, Video?.GetAssetGuids());
	            }
                
                // Media reference guids are deduplicated against what is already listed. The two
                // caption guids below are appended without a duplicate check.
                AddDistinctAssetGuids(guids, MediaAssetReference.GetAssetGuids());                
            }
            if (closedCaptionsAssetGuid != Guid.Empty)
            {
                guids.Add(closedCaptionsAssetGuid);
            }

            // Collect the video's captions asset guid as well.
            if ((Video as IClosedCaptionedVideo)?.ClosedCaptionsAsset?.Guid is { } vidCcGuid && vidCcGuid != Guid.Empty)
            {
                guids.Add(vidCcGuid);
            }
            return guids;
        }

        public override void Resize(Size oldSize, Size newSize)
        {
            // Location is assigned to itself so its setter runs again after the base resize.
            base.Resize(oldSize, newSize);

            Location = Location;
        }

        public override bool TopMost
        {
            // The marker is raised above other shapes while it is selected and its layer has
            // focus.
            get { return (Selected && Layer.IsFocused) || base.TopMost; }
        }

		public override void Invalidate(DirtyReason reason)
		{
			// A display-language change is also passed to the media children, since their content
			// can depend on the language.
			if (reason == DirtyReason.DisplayLanguageChange)
			{
				(Video as Shape)?.Invalidate(reason);
				(Picture as Shape)?.Invalidate(reason);
			}
			base.Invalidate(reason);
		}

		public override void Delete(DeleteReason reason)
        {
            // When the marker is TopMost with a child selected, a user delete or cut removes only
            // the media and leaves the marker. Any other reason deletes the marker itself.
            if ((reason == DeleteReason.UserRequested || reason == DeleteReason.Cut) && TopMost && SelectedShape != null)
            {
                ClearMedia();
            }
	        else
            {
                base.Delete(reason);
            }
        }

        public override void CopyTo(List<IShape> list)
        {
            // Under the same condition only the selected child is copied; otherwise the whole
            // marker is.
            if (TopMost && SelectedShape != null)
            {
                list.Add(SelectedShape);
            }
	        else
            {
                base.CopyTo(list);
            }
        }

        public IShape SelectedShape
        {
            get { return selectedShape; }
            // No-op for the same value. Otherwise the marker layer is told about the new selection
            // and the shape is dirtied.
            set
            {
                if (selectedShape == value) return;
                selectedShape = value;
                (Layer as MarkerShapeLayer)?.NotifySelectionChanged(selectedShape);
                
                MakeDirty(false);
            }
        }

        /// <summary>
        /// Puts the selected child in place of the marker in the selection list. With no child
        /// selected, the list is left unchanged.
        /// </summary>
        public override void AddSelection(IList<IShape> shapes)
        {
            var shape = SelectedShape;
            if (shape == null) return;
            shapes.Remove(this);
            shapes.Add(shape);
        }

        public override void OnAppearanceChanged(AppearanceChangeEventArgs e)
        {
            base.OnAppearanceChanged(e);
            
		    // Appearance changes are also passed to text boxes that already exist; the null checks
		    // avoid creating them here.
		    titleBox?.OnAppearanceChanged(e);
			descriptionBox?.OnAppearanceChanged(e);
        }

		public MarkerPosition Position
        {
            get
            {
                return position;
            }
            // Changing the label position only dirties the shape. Text layout is not re-run here.
            set
            {
                if (position == value) return;
                position = value;
                MakeDirty(false);
            }
        }

        public MarkerPosition MediaPosition
        {
            get
            {
                return mediaPosition;
            }
            // Unlike Position, this setter re-runs text layout, because media placement changes
            // the room left for the description.
            set
            {
                if (mediaPosition == value) return;
                mediaPosition = value;
                PerformTextLayout();
                MakeDirty(false);
            }
        }

        /// <summary>
        /// Scale as a percentage of the default width. For example, a 56-wide marker gives 56 / 28
        /// * 100 = 200. CreateXElement records a scaling feature whenever this is not 100.
        /// </summary>
        public float MarkerScale => Location.Width / DefaultSize.Width * 100;

        /// <summary>
        /// Moves the picture and the video to the current media rectangle and dirties them. Both
        /// get the same bounds, whichever of them holds media.
        /// </summary>
        private void PerformMediaLayout()
        {
            var bounds = MediaBounds;
            if (Picture != null)
            {
                Picture.Location = bounds;
                Picture.MakeDirty(true, DirtyReason.NonVisual);
            }

            var video = Video;
            if (video == null)
            {
                return;
            }

            {
	            video.Location = bounds;
	            video.MakeDirty(true, DirtyReason.NonVisual);
            }
        }

        public override Size MinimumSize
        {
            // Both dimensions come from DefaultSize.Width, giving a 14 x 14 minimum.
            get { return new Size(DefaultSize.Width / 2, DefaultSize.Width / 2); }
        }

        public Size MinimumLabelSize
        {
            get { return new Size(40, 40); }
        }

        /// <summary>
        /// Places a LabelWidth x LabelHeight rectangle on one side of the marker frame, measured
        /// from its center. For example, with a 250 x 200 label and frame (100, 100, 28, 28), the
        /// center is (114, 114), and TopCenter gives (-11, -100, 250, 200): the label sits directly
        /// above, centered horizontally.
        /// </summary>
        public RectangleF GetBoundsFromPosition(MarkerPosition markerPosition)
        {
            float width = LabelWidth;
            float height = LabelHeight;
            // Without a layer, the shape's own Location is used; with one, the layer's FrameBounds
            // is used.
            var bounds = (!HasLayer) ? Location : ((MarkerShapeLayer)Layer).FrameBounds;
            var center = new PointF(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            switch (markerPosition)
            {
                case MarkerPosition.TopLeft:
                    // In the Left variants the label's right edge sits at the center X, and in the
                    // Right variants its left edge does. In the Center rows, plain
                    // CenterLeft/CenterRight end at the center Y and the Lower variants start
                    // there.
                    return new RectangleF(center.X - width, bounds.Top - height, width, height);
                case MarkerPosition.TopCenter:
                    return new RectangleF(center.X - width / 2, bounds.Top - height, width, height);
                case MarkerPosition.TopRight:
                    return new RectangleF(center.X, bounds.Top - height, width, height);
                case MarkerPosition.BottomLeft:
                    return new RectangleF(center.X - width, bounds.Bottom, width, height);
                case MarkerPosition.BottomCenter:
                    return new RectangleF(center.X - width / 2, bounds.Bottom, width, height);
                case MarkerPosition.BottomRight:
                    return new RectangleF(center.X, bounds.Bottom, width, height);
                case MarkerPosition.CenterLeft:
                    return new RectangleF(bounds.Left - width, center.Y - height, width, height);
                case MarkerPosition.CenterLeftCenter:
                    return new RectangleF(bounds.Left - width, center.Y - height / 2, width, height);
                case MarkerPosition.CenterLeftLower:
                    return new RectangleF(bounds.Left - width, center.Y, width, height);
                case MarkerPosition.CenterRight:
                    return new RectangleF(bounds.Right, center.Y - height, width, height);
                case MarkerPosition.CenterRightCenter:
                    return new RectangleF(bounds.Right, center.Y - height / 2, width, height);
                case MarkerPosition.CenterRightLower:
                    return new RectangleF(bounds.Right, center.Y, width, height);
                // Unknown values fall back to the TopCenter placement.
                default:
                    return new RectangleF(center.X - width / 2, bounds.Top - height, width, height);
            }
        }
        /// <summary>
        /// Scores one candidate position as the area where its label rectangle overlaps the dragged
        /// bounds, and only when the mouse lies inside that rectangle; otherwise the score is 0.
        /// </summary>
        private float GetAmountContained(PointF mousePos, MarkerPosition p, RectangleF bounds)
        {
            var rect = GetBoundsFromPosition(p);
            if (p == Position)
            {
                // The current position's rectangle is grown by 5 on every side, so it wins
                // near-ties and the label does not flicker between neighbouring positions.
                rect.Inflate(5, 5);
            }
            if (rect.IntersectsWith(bounds) && rect.Contains(mousePos))
            {
                rect.Intersect(bounds);
                return rect.Width * rect.Height;
            }
            return 0;
        }

        /// <summary>
        /// Scores a media position the same way, but without the bonus for the current position.
        /// </summary>
        private float GetMediaAmountContained(PointF mousePos, MarkerPosition p, RectangleF bounds)
        {
            var rect = GetMediaBoundsFromPosition(p);
            if (rect.IntersectsWith(bounds) && rect.Contains(mousePos))
            {
                rect.Intersect(bounds);
                return rect.Width * rect.Height;
            }
            return 0;
        }
        /// <summary>
        /// Picks the label position for a drag. The dragged bounds and the mouse are clamped into
        /// the area reachable by any position, and the highest-scoring position wins. If nothing
        /// scores above 0, the current Position is returned.
        /// </summary>
        public MarkerPosition GetPositionFromBounds(PointF mousePos, ref RectangleF bounds)
        {
            var position = Position;
            var amountContained = 0f;

            // The union of the four extreme placements (top, right, left and bottom center) spans
            // every position's rectangle.
            var containedBounds = GetBoundsFromPosition(MarkerPosition.TopCenter);
            containedBounds = RectangleF.Union(containedBounds, GetBoundsFromPosition(MarkerPosition.CenterRightCenter));
            containedBounds = RectangleF.Union(containedBounds, GetBoundsFromPosition(MarkerPosition.CenterLeftCenter));
            containedBounds = RectangleF.Union(containedBounds, GetBoundsFromPosition(MarkerPosition.BottomCenter));
            // The bounds are moved, not resized, to stay inside. Because they are passed by ref,
            // the caller sees the clamped rectangle.
            if (bounds.Left < containedBounds.Left)
            {
                bounds.X = containedBounds.X;
            }
            if (bounds.Top < containedBounds.Top)
            {
                bounds.Y = containedBounds.Y;
            }
            if (bounds.Right > containedBounds.Right)
            {
                bounds.X = containedBounds.Right - bounds.Width;
            }
            if (bounds.Bottom > containedBounds.Bottom)
            {
                bounds.Y = containedBounds.Bottom - bounds.Height;
            }
            // The mouse is clamped to the same area so that it always lies inside some candidate
            // rectangle.
            if (mousePos.X < containedBounds.Left)
            {
                mousePos.X = containedBounds.Left;
            }
            if (mousePos.Y < containedBounds.Top)
            {
                mousePos.Y = containedBounds.Top;
            }
            if (mousePos.X > containedBounds.Right)
            {
                mousePos.X = containedBounds.Right;
            }
            if (mousePos.Y > containedBounds.Bottom)
            {
                mousePos.Y = containedBounds.Bottom;
            }

            // Iterates every enum value except None. The strict > means that on equal scores the
            // earlier value in enum order is kept.
            foreach (MarkerPosition p in Enum.GetValues(typeof(MarkerPosition)))
            {
                if (p != MarkerPosition.None)
                {
                    var amount = GetAmountContained(mousePos, p, bounds);
                    if (amount > amountContained)
                    {
                        amountContained = amount;
                        position = p;
                    }
                }
            }
            return position;
        }

        /// <summary>
        /// Computes the media rectangle for a placement inside the padded label, below the title.
        /// The media size is shrunk to fit, then aligned to the requested corner, edge or center.
        /// </summary>
        public RectangleF GetMediaBoundsFromPosition(MarkerPosition markerPosition)
        {
            float width = MediaSize.Width;
            float height = MediaSize.Height;
            var bounds = mediaBounds;
            var labelBounds = LabelBoundsWithPadding;
            var titleBounds = TotalTitleBounds;
            titleBounds.Height += (float)bwMargins.EXPANDING_LABEL_MARGIN_TOP_CONTENT;
            
            // Relies on the enum order: values from TopLeft through BottomRight are the top/bottom
            // placements, which take the full label width. All others take the full label height.
            if (markerPosition >= MarkerPosition.TopLeft && markerPosition <= MarkerPosition.BottomRight)
            {
                bounds.Width = labelBounds.Width;
            }
            else
            {
                bounds.Height = labelBounds.Height;
            }
            // Fits the natural media size into the stretched box. The resulting width and height
            // are used for every placement below.
            var shrunkenBounds = DrawingHelper.ShrinkRectangleToFit(bounds,
                new RectangleF(0, 0, width, height));
            width = shrunkenBounds.Width;
            height = shrunkenBounds.Height;

            // The usable area starts at the bottom of the title plus the top content margin.
            labelBounds = RectangleF.FromLTRB(labelBounds.Left, 
	            titleBounds.Bottom,
	            labelBounds.Right,
	            labelBounds.Bottom);
            float leftOffSet = 0, topOffSet = 0;
            if (HasMedia)
            {
                // The media shape's appearance can report a larger display rectangle (for example,
                // one that includes its outline). The gaps at left and top are kept as offsets.
                var displayBounds = MediaShape.Appearance.DisplayRectangle(labelBounds);
                leftOffSet = (labelBounds.Left - displayBounds.Left);
                topOffSet = (labelBounds.Top - displayBounds.Top);


                // Only the left and top edges move inward. The right expression simplifies to
                // labelBounds.Right and the bottom one to labelBounds.Bottom. For example, a
                // display rectangle 2 larger on each side shifts left and top by 2 and leaves
                // right and bottom unchanged.
                labelBounds = RectangleF.FromLTRB(labelBounds.Left + (labelBounds.Left - displayBounds.Left),
                    labelBounds.Top + (labelBounds.Top - displayBounds.Top),
                    displayBounds.Right - (displayBounds.Right - labelBounds.Right), 
                    displayBounds.Bottom - (displayBounds.Bottom - labelBounds.Bottom));
            }
            // Room is reserved below the media for the player bar, or a fixed 11 for the play
            // button.
            if (HasPlayerControls)
            {
                labelBounds.Height -= bwObjVideo.PLAYBAR_HEIGHT + 1;
            }
            else if (HasPlayButton)
            {
                labelBounds.Height -= 11;
            }
            var centerOnMarker = new PointF(labelBounds.Left + labelBounds.Width / 2, labelBounds.Top + labelBounds.Height / 2);
            switch (markerPosition)
            {
	            // Right-aligned placements subtract leftOffSet and bottom-aligned placements
	            // subtract topOffSet, so the media's display rectangle stays inside the label.
	            case MarkerPosition.TopLeft:
                    return new RectangleF(labelBounds.Left, labelBounds.Top, width, height);
                case MarkerPosition.TopCenter:
                    return new RectangleF(centerOnMarker.X - width / 2, labelBounds.Top, width, height);
                case MarkerPosition.TopRight:
                    return new RectangleF(labelBounds.Right - width - leftOffSet, labelBounds.Top, width, height);
                case MarkerPosition.BottomLeft:
                    return new RectangleF(labelBounds.Left, labelBounds.Bottom - height - topOffSet, width, height);
                case MarkerPosition.BottomCenter:
                    return new RectangleF(centerOnMarker.X - width / 2, labelBounds.Bottom - height - topOffSet, width, height);
                case MarkerPosition.BottomRight:
                    return new RectangleF(labelBounds.Right - width - leftOffSet, labelBounds.Bottom - height - topOffSet, width, height);
                case MarkerPosition.CenterLeft:
                    return new RectangleF(labelBounds.Left, labelBounds.Top, width, height);
                case MarkerPosition.CenterLeftCenter:
                    return new RectangleF(labelBounds.Left, centerOnMarker.Y - height / 2, width, height);
                case MarkerPosition.CenterLeftLower:
                    return new RectangleF(labelBounds.Left, labelBounds.Bottom - height - topOffSet, width, height);
                case MarkerPosition.CenterRight:
                    return new RectangleF(labelBounds.Right - width - leftOffSet, labelBounds.Top, width, height);
                case MarkerPosition.CenterRightCenter:
                    return new RectangleF(labelBounds.Right - width - leftOffSet, centerOnMarker.Y - height / 2, width, height);
                case MarkerPosition.CenterRightLower:
                    return new RectangleF(labelBounds.Right - width - leftOffSet, labelBounds.Bottom - height - topOffSet, width, height);
                default:
                    return new RectangleF(centerOnMarker.X - width / 2, labelBounds.Top, width, height);
            }
        }
        /// <summary>
        /// The media counterpart of GetPositionFromBounds: it clamps the bounds and mouse into the
        /// union of the extreme media placements and picks the best-overlapping MediaPosition, or
        /// keeps the current one if nothing scores.
        /// </summary>
        public MarkerPosition GetMediaPositionFromBounds(PointF mousePos, ref RectangleF bounds)
        {
            var position = MediaPosition;
            var amountContained = 0f;

            var containedBounds = GetMediaBoundsFromPosition(MarkerPosition.TopCenter);
            containedBounds = RectangleF.Union(containedBounds, GetMediaBoundsFromPosition(MarkerPosition.CenterRightCenter));
            containedBounds = RectangleF.Union(containedBounds, GetMediaBoundsFromPosition(MarkerPosition.CenterLeftCenter));
            containedBounds = RectangleF.Union(containedBounds, GetMediaBoundsFromPosition(MarkerPosition.BottomCenter));
            if (bounds.Left < containedBounds.Left)
            {
                bounds.X = containedBounds.X;
            }
            if (bounds.Top < containedBounds.Top)
            {
                bounds.Y = containedBounds.Y;
            }
            if (bounds.Right > containedBounds.Right)
            {
                bounds.X = containedBounds.Right - bounds.Width;
            }
            if (bounds.Bottom > containedBounds.Bottom)
            {
                bounds.Y = containedBounds.Bottom - bounds.Height;
            }
            if (mousePos.X < containedBounds.Left)
            {
                mousePos.X = containedBounds.Left;
            }
            if (mousePos.Y < containedBounds.Top)
            {
                mousePos.Y = containedBounds.Top;
            }
            if (mousePos.X > containedBounds.Right)
            {
                mousePos.X = containedBounds.Right;
            }
            if (mousePos.Y > containedBounds.Bottom)
            {
                mousePos.Y = containedBounds.Bottom;
            }

            foreach (MarkerPosition p in Enum.GetValues(typeof(MarkerPosition)))
            {
                if (p != MarkerPosition.None)
                {
                    var amount = GetMediaAmountContained(mousePos, p, bounds);
                    if (amount > amountContained)
                    {
                        amountContained = amount;
                        position = p;
                    }
                }
            }
            return position;
        }

        public RectangleF GetLabelBounds(MarkerPosition p)
        {
            return GetBoundsFromPosition(p);
        }

        public RectangleF LabelBounds
        {
            get
            {
                return GetLabelBounds(Position);
            }
        }

        public RectangleF LabelBoundsWithPadding
        {
            get
            {
                return GetLabelBoundsWithPadding(Position);
            }
        }

        /// <summary>
        /// Insets the label by the four label margins from bwMargins, the area into which title,
        /// panel and media are laid out.
        /// </summary>
        public RectangleF GetLabelBoundsWithPadding(MarkerPosition p)
        {
            var bounds = GetLabelBounds(p);
            return RectangleF.FromLTRB(bounds.Left + bwMargins.EXPANDING_LABEL_MARGIN_LEFT, bounds.Top + bwMargins.EXPANDING_LABEL_MARGIN_TOP, bounds.Right - bwMargins.EXPANDING_LABEL_MARGIN_RIGHT, bounds.Bottom - bwMargins.EXPANDING_LABEL_MARGIN_BOTTOM);
        }
        /// <summary>
        /// Takes the left, top and width of the padded label, and the height from the stored
        /// titleBounds.
        /// </summary>
        private RectangleF GetTitleBounds(MarkerPosition p)
        {
            var bounds = GetLabelBoundsWithPadding(p);
            return new RectangleF(bounds.Left, bounds.Top, bounds.Width, titleBounds.Height);
        }

        public RectangleF TitleBounds
        {
            get
            {
                return GetTitleBounds(Position);
            }
            // Only a change in height is stored or dirties the shape; a new X, Y or Width with the
            // same height is ignored.
            set
            {
                if (titleBounds.Height == value.Height) return;
                titleBounds = value;
                MakeDirty(false);
            }
        }

        /// <summary>
        /// The title height never falls below EXPANDING_LABEL_TITLE_HEIGHT, even when the measured
        /// title is shorter.
        /// </summary>
        public RectangleF TotalTitleBounds
        {
            get
            {
                var rect = TitleBounds;
                rect.Height = Math.Max(bwMargins.EXPANDING_LABEL_TITLE_HEIGHT, rect.Height);

                return rect;
            }
        }

        /// <summary>
        /// The description area is the panel area shifted by the panel's scroll position.
        /// </summary>
        private RectangleF GetDescriptionBounds(MarkerPosition p)
        {
	        var bounds = GetPanelBounds(p);
	        // Offsetting by AutoScrollPosition.Y moves the text with the panel's vertical scroll.
	        bounds.Offset(0, Panel.AutoScrollPosition.Y);

			// The vScroll flag stops a nested call from reading Panel.VScroll again while it is
			// already being read. While set, the width is not reduced.
			if (!vScroll)
            {
                vScroll = true;
                try
                {
                    if (Panel.VScroll)
                    {
                        // When Panel.VScroll is true, the text is narrowed by 19 units.
                        bounds.Width -= 19;
                    }
                }
                finally
                {
                    vScroll = false;
                }
            }

			// In single-language projects the measured description height (descriptionBounds) is
			// used. Multi-language projects use the full panel height, reduced by the media margin
			// when media exists.
			if (!(Project?.IsMultiLanguageProject ?? false))
			{
				return new RectangleF(bounds.Left, bounds.Top, bounds.Width, descriptionBounds.Height);
			}
	        bounds.Height -= HasMedia ? bwMargins.EXPANDING_LABEL_MARGIN_MEDIA : 0;
	        return bounds;
        }

		/// <summary>
		/// Re-entrancy guard used only by GetDescriptionBounds.
		/// </summary>
		private bool vScroll;
        public RectangleF DescriptionBounds
        {
            get
            {
	            return GetDescriptionBounds(Position);
            }
            // As with TitleBounds, only a change in height is stored. A change also makes the
            // panel recalculate its scrolling.
            set
            {
	            if (descriptionBounds.Height == value.Height) return;
	            descriptionBounds = value;
		        panel?.RecalculateAutoScroll();
	            MakeDirty(false);
            }
        }

        private bool HasPlayerControls
        {
            // Player controls count only for video or asset-less markers whose video plays in the
            // slide with controls shown. HasPlayButton covers the open-in-new-window mode.
            get { return ((Asset == null || Asset is IVideoAsset) && Video.ShowControls && Video.VideoDisplayMode == VideoDisplayMode.InSlide);   }
        }
        private bool HasPlayButton
        {
            get { return (Asset == null || Asset is IVideoAsset) && Video.VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow; }
        }
        /// <summary>
        /// The panel fills the padded label below the title, using the title's minimum height plus
        /// the top content margin. With media, the side the media occupies is cut away, plus the
        /// media margin.
        /// </summary>
        private RectangleF GetPanelBounds(MarkerPosition p)
        {
            var bounds = GetLabelBoundsWithPadding(p);
            var titleBounds = GetTitleBounds(p);
            titleBounds.Height = Math.Max(bwMargins.EXPANDING_LABEL_TITLE_HEIGHT, titleBounds.Height);
            titleBounds.Height += bwMargins.EXPANDING_LABEL_MARGIN_TOP_CONTENT;
            var result = RectangleF.FromLTRB(titleBounds.Left, titleBounds.Bottom, bounds.Right, bounds.Bottom);
            if (!HasMedia)
            {
                return result;
            }
            var mediaBounds = MediaBoundsWithPadding;
            var margin = bwMargins.EXPANDING_LABEL_MARGIN_MEDIA;
            var position = MediaPosition;
            // Top placements push the panel below the media, bottom placements end it above the
            // media, left placements start it right of the media and right placements end it left
            // of the media.
            switch (position)
            {
                case MarkerPosition.TopLeft:
                case MarkerPosition.TopCenter:
                case MarkerPosition.TopRight:
                    return RectangleF.FromLTRB(titleBounds.Left, mediaBounds.Bottom + margin, bounds.Right, bounds.Bottom);
                case MarkerPosition.BottomLeft:
                case MarkerPosition.BottomCenter:
                case MarkerPosition.BottomRight:
                    return RectangleF.FromLTRB(titleBounds.Left, titleBounds.Bottom, bounds.Right, mediaBounds.Top - margin);
                case MarkerPosition.CenterLeft:
                case MarkerPosition.CenterLeftCenter:
                case MarkerPosition.CenterLeftLower:
                    return RectangleF.FromLTRB(mediaBounds.Right + margin, titleBounds.Bottom, bounds.Right, bounds.Bottom);
                case MarkerPosition.CenterRight:
                case MarkerPosition.CenterRightCenter:
                case MarkerPosition.CenterRightLower:
                    return RectangleF.FromLTRB(titleBounds.Left, titleBounds.Bottom, mediaBounds.Left - margin, bounds.Bottom);
                default:
                    return result;
            }
        }

        /// <summary>
        /// The stored panelBounds only changes when the height differs; the getter always
        /// recomputes from layout.
        /// </summary>
        public RectangleF PanelBounds
        {
            get
            {
                return GetPanelBounds(Position);
            }
            set
            {
                if (panelBounds.Height == value.Height) return;
                panelBounds = value;
                MakeDirty(false);
            }
        }

        private RectangleF GetMediaBounds(MarkerPosition p)
        {
            return GetMediaBoundsFromPosition(p);
        }
        /// <summary>
        /// Grows MediaBounds to the media shape's display rectangle and adds the player bar height,
        /// or 12 for a play button. GetPanelBounds uses the result to keep text clear of media.
        /// </summary>
        public RectangleF MediaBoundsWithPadding
        {
            get
            {
                var result = MediaBounds;
                if (HasMedia)
                {
                    result = MediaShape.Appearance.DisplayRectangle(result);
                }
                if (HasPlayerControls)
                {
                    result.Height += bwObjVideo.PLAYBAR_HEIGHT;
                }
                else if (HasPlayButton)
                {
                    result.Height += 12;
                }
                return result;
            }
        }
        public RectangleF MediaBounds
        {
            get
            {
                // The first read after media was cleared or loaded empty sizes the media relative
                // to the label, then caches that size in mediaBounds.
                if (mediaBounds.IsEmpty)
                {
                    var bounds = LabelBounds;
                    float divisor = 0;
                    if (HasMedia && MediaShape is IMarkerVideo video)
                    {
                        var size = video.MovieSize;

                        if (!size.IsEmpty)
                        {
                            // Small movies get smaller boxes. For example, a 320 x 240 movie fails
                            // the 240 x 180 test and passes 320 x 240, so the divisor is 2 and a
                            // 250 x 200 label gives a 125 x 100 box. A 640 x 480 movie gets 1.5.
                            divisor = size.Width <= 240 && size.Height <= 180 ? 3f : size.Width <= 320 && size.Height <= 240 ? 2f : 1.5f;
                        }
                    }
                    else
                    {
                        // Images, and markers without media, default to half the label size.
                        divisor = 2;
                    }
                    // A video with an empty movie size leaves the divisor at 0, so mediaBounds
                    // stays empty and is sized again on a later read.
                    if (divisor != 0)
                    {
                        mediaBounds = new RectangleF(0, 0, bounds.Width / divisor, bounds.Height / divisor);
                    }
                }
                // The cached box only supplies the size; the returned rectangle is positioned by
                // MediaPosition.
                return GetMediaBounds(MediaPosition);
            }
            set
            {
                // A new media box re-lays out the media children first and then the text, because
                // the panel's room depends on the media rectangle.
                if (mediaBounds == value) return;
                mediaBounds = value;
                PerformMediaLayout();
                PerformTextLayout();
                MakeDirty(false);
            }
        }
        /// <summary>
        /// Measures the title and description text and stores the heights. The description box is
        /// dirtied only when its rectangle's size actually changed.
        /// </summary>
        private void PerformTextLayout()
        {
            if (!string.IsNullOrEmpty(TitleRtf))
                TitleBounds = (RectangleF)GetLayoutBounds(TitleBox);
            // The rectangle is captured before measuring so the comparison below can detect a
            // change.
            var descriptionBounds = DescriptionBounds;
            if (!string.IsNullOrEmpty(DescriptionRtf))
                DescriptionBounds = (RectangleF)GetLayoutBounds(DescriptionBox);
            if (descriptionBounds.Size != DescriptionBounds.Size)
                DescriptionBox?.MakeDirty();
        }
        /// <summary>
        /// Lays out a text box's content in a temporary editor and returns the bounds the layout
        /// produced.
        /// </summary>
        private Rectangle GetLayoutBounds(ITextBoxBase tb)
        {
            using (var editor = new TextEditor(tb as ITextBaseFormat))
            {

                var tc = editor.Control;
                // The autofit modes map as follows: Normal shrinks the text, TextOverflow grows
                // the box and anything else locks it.
                tc.Autofit = tb.DrawAutofit == Autofit.Normal
                    ? Zaldaren.Model.Text.TextAutofit.Shrink
                    : tb.DrawAutofit == Autofit.TextOverflow
	                    ? Zaldaren.Model.Text.TextAutofit.Grow
	                    : Zaldaren.Model.Text.TextAutofit.Lock;
                tc.LayoutBounds = tb.LayoutBounds;
                // Multi-language projects measure the text in the current display language rather
                // than the stored default text.
                editor.LoadRtfOrState(Project.IsMultiLanguageProject ? tb.GetTextForLanguage(Project.Languages.DisplayLanguage) : tb.Text);
                tc.Document.Scale = DocumentScaleFactor;
                tc.UpdateLayout();
                return tc.LayoutBounds;
            }
        }

        /// <summary>
        /// TitleRtf and DescriptionRtf read and write the text boxes, while Title and Description
        /// keep separate localized strings; setting one does not update the other.
        /// </summary>
        public string TitleRtf
        {
            get
            {
                return TitleBox.Text;
            }
            set
            {
                TitleBox.Text = value;
            }
        }

        public string DescriptionRtf
        {
            get
            {
                return DescriptionBox.Text;
            }
            set
            {
                DescriptionBox.Text = value;
            }
        }

		public override void AddBlocksToSpellCheck(BlockCollection blocks)
		{
			base.AddBlocksToSpellCheck(blocks);
			// Spell-checking works on the two RTF properties by name, so renaming them affects
			// these blocks.
			blocks.Add(new GenericTextBlock(this, nameof(TitleRtf)));
			blocks.Add(new GenericTextBlock(this, nameof(DescriptionRtf)));
        }

        public string Title
        {
            get
            {
                return LocalizedTitle;
            }
            // An unchanged value is ignored. Otherwise undo history is recorded before the
            // localized value is written.
            set
            {
                if (LocalizedTitle == value) return;
                AddHistory(Design.Properties.Resources.TitleTransactionName);
                LocalizedTitle = value;

                MakeDirty(false);
            }
        }

        /// <summary>
        /// Created on first access. CreateXElement and GetObjectData read the raw field, so a
        /// marker that never touched localization writes nothing for it.
        /// </summary>
        private LocalizedString localizedTitleString;
        private LocalizedString LocalizedTitleString
        {
            get
            {
                return localizedTitleString ?? (localizedTitleString = new LocalizedString());
            }
        }
        private string LocalizedTitle
        {
            get
            {
                // The LocalizedString indexer receives the project's languages (null when there is
                // no project) and the primary-language title as its default.
                return LocalizedTitleString[Project?.Languages, title];
            }
            set
            {
                LocalizedTitleString.Set(Project?.Languages, value, ref title);
            }
        }

        /// <summary>
        /// A title needs translation only when the primary-language text is non-empty; the
        /// localized string then decides per language and checksum.
        /// </summary>
        public bool ShouldTitleBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
        {
            return !string.IsNullOrEmpty(title) && LocalizedTitleString.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
        }

        public bool ShouldDescriptionBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
        {
            return !string.IsNullOrEmpty(description) && LocalizedDescriptionString.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
        }

        /// <summary>
        /// Checksums are always computed from the primary-language text, not from the localized
        /// variants.
        /// </summary>
        public string GetTitleSourceCheckSum()
        {
            return LocalizedString.CalculateCheckSumForSourceText(title);
        }
        public string GetDescriptionSourceCheckSum()
        {
            return LocalizedString.CalculateCheckSumForSourceText(description);
        }

        public void SetTitleSourceCheckSumForAllLanguages()
        {
            LocalizedTitleString.SetSourceCheckSumForAllLanguages(GetTitleSourceCheckSum());
        }

        public void SetDescriptionSourceCheckSumForAllLanguages()
        {
            LocalizedDescriptionString.SetSourceCheckSumForAllLanguages(GetDescriptionSourceCheckSum());
        }

        public string GetTitleForLanguage(ILanguage language)
        {
	        // When localization is unavailable, the primary-language title is returned for every
	        // language.
	        if (!Features.Localization.IsAvailable(false))
	        {
		        return title;
	        }
            return LocalizedTitleString.Get(Project.Languages, language, title);
        }

        /// <summary>
        /// The primary language writes the title field directly; other languages go to the
        /// localized string with an optional checksum. Neither path records undo or dirties the
        /// shape.
        /// </summary>
        public void SetTitleForLanguage(ILanguage language, string value, string sourceCheckSum = null)
        {
            if (Equals(language, Project.Languages.PrimaryLanguage))
            {
                title = value;
            }
            else
            {
                LocalizedTitleString.Set(language, value, sourceCheckSum);
            }
        }

        public string Description
        {
            get
            {
                return LocalizedDescription;
            }
            set
            {
                // Mirrors Title: it records undo history, then writes through the localized
                // string.
                if (LocalizedDescription == value) return;
                AddHistory(Design.Properties.Resources.DescriptionTransactionName);
                LocalizedDescription = value;
                MakeDirty(false);
            }
        }

        private LocalizedString localizedDescriptionString;
        private LocalizedString LocalizedDescriptionString
        {
            get
            {
                return localizedDescriptionString ?? (localizedDescriptionString = new LocalizedString());
            }
        }

        private string LocalizedDescription
        {
            get
            {
                return LocalizedDescriptionString[Project?.Languages, description];
            }
            set
            {
                LocalizedDescriptionString.Set(Project?.Languages, value, ref description);
            }
        }

        public string GetDescriptionForLanguage(ILanguage language)
        {
	        if (!Features.Localization.IsAvailable(false))
	        {
		        return description;
	        }

            return LocalizedDescriptionString.Get(Project.Languages, language, description);
        }
        public bool HasTitleForLanguage(ILanguage language)
        {
            // Non-primary languages count only if a localized entry exists; the primary language
            // counts if its field is non-empty.
            if (!Equals(language, Project.Languages.PrimaryLanguage))
            {
                return localizedTitleString?.Contains(language) == true;
            }
            return !string.IsNullOrEmpty(title);
        }
        public bool HasDescriptionForLanguage(ILanguage language)
        {
            if (!Equals(language, Project.Languages.PrimaryLanguage))
            {
                return localizedDescriptionString?.Contains(language) == true;
            }
            return !string.IsNullOrEmpty(description);
        }

        public void SetDescriptionForLanguage(ILanguage language, string value, string sourceCheckSum = null)
        {
            if (Equals(language, Project.Languages.PrimaryLanguage))
            {
                description = value;
            }
            else
            {
                LocalizedDescriptionString.Set(language, value, sourceCheckSum);
            }
        }

		protected override void OnRestored(ShapeRestoredEventArgs e)
		{
			base.OnRestored(e);
			// After a restore, the cached plain text of both boxes is rebuilt and accessibility
			// issues are reported again.
			TitleBox.ResetPlainText();
			DescriptionBox.ResetPlainText();
			NotifyAccessibilityIssueChange();
		}

		public ThemeColor IconColor
        {
            // The icon color is the appearance's fore color.
            get
            {
                return Appearance.ForeColor;
            }
            set
            {
                Appearance.ForeColor = value;
            }
        }

        /// <summary>
        /// For a state shape whose slide is an IShapeState holding a marker, this returns that
        /// owning marker. Otherwise it returns this marker. Behaviour properties use it so all
        /// states share one set of settings.
        /// </summary>
        private MarkerShape BaseMarker
        {
            get
            {
                if (IsStateShape && Slide is IShapeState { Shape: MarkerShape markerShape })
                {
                    return markerShape;
                }
                return this;
            }
        }
        public MarkerAnimation MarkerAnimation
        {
            get
            {
                return BaseMarker.markerAnimation;
            }
            set
            {
                var marker = BaseMarker;
                if (marker.markerAnimation == value) return;
                marker.markerAnimation = value;
                // Unlike the other behaviour setters, animation changes call MakeDirty(true) and
                // re-report accessibility issues.
                MakeDirty(true);
                NotifyAccessibilityIssueChange();
            }
        }
        public bool CloseOthers
        {
            get
            {

                return BaseMarker.closeOthers;
            }
            set
            {
                var marker = BaseMarker;
                if (marker.closeOthers == value) return;
                marker.closeOthers = value;
                MakeDirty(false);
            }
        }

        public bool ShowContentOnHover
        {
            get
            {
                return BaseMarker.showContentOnHover;
            }
            set
            {
                var marker = BaseMarker;
                if (marker.showContentOnHover == value)
                {
                    return;
                }
                marker.showContentOnHover = value;
                MakeDirty(false);
            }
        }
        public bool AudioOnly
        {
            get
            {
                return BaseMarker.audioOnly;
            }
            set
            {
                var marker = BaseMarker;
                if (marker.audioOnly == value) return;
                marker.audioOnly = value;
                MakeDirty(false);
            }
        }

        public int Volume
        {
            get
            {
                var marker = BaseMarker;
                // A muted marker reports volume 0. The stored volume is untouched and is still
                // serialized as is.
                if (marker.mute)
                    return 0;
                return marker.volume;
            }
            set
            {
                var marker = BaseMarker;
                if (marker.volume == value) return;
                marker.volume = value;
                MakeDirty(false);
            }
        }

        public bool Mute
        {
            get
            {
                return BaseMarker.mute;
            }
            set
            {
                var marker = BaseMarker;
                if (marker.mute == value) return;
                marker.mute = value;
                MakeDirty(false);
            }
        }

        public int LabelWidth
        {
            get { return labelWidth; }
            set
            {
                if (labelWidth == value) return;
                labelWidth = value;
                MakeDirty(false);
            }
        }

        public int LabelHeight
        {
            get { return labelHeight; }
            set
            {
                if (labelHeight == value) return;
                labelHeight = value;
                MakeDirty(false);
            }
        }

        /// <summary>
        /// Writes both fields at once, bypassing the per-dimension setters, then re-runs text
        /// layout and dirties the panel, which LabelWidth/LabelHeight alone do not do.
        /// </summary>
        public Size LabelSize
        {
            get
            {
                return new Size(LabelWidth, LabelHeight);
            }
            set
            {
                if (LabelSize == value) return;
                labelWidth = value.Width;
                labelHeight = value.Height;
                PerformTextLayout();
                panel?.MakeDirty(true, DirtyReason.NonVisual);
                MakeDirty(false);
            }
        }
        protected override Type LayerType
        {
            get 
            { 
                return typeof(MarkerShapeLayer); 
            }
        }

        /// <summary>
        /// Reset only reapplies the default shape appearance.
        /// </summary>
        public override void Reset()
        {
            SetDefaultShapeAppearance();
        }
        public override Size DefaultSize
        {
            get
            {
                return new Size(DefaultWidth, DefaultHeight);
            }
        }
        /// <summary>
        /// The grid cannot size a marker: any snap request returns the default 28 x 28.
        /// </summary>
        public override void SnapToGrid(ref float width, ref float height)
        {
            width = DefaultWidth;
            height = DefaultHeight;
        }
        public override Size MaximumSize
        {
            get { return new Size(DefaultSize.Width * 10, DefaultSize.Height * 10); }
        }
        public override bool LockAspectRatio
        {
            get { return true; }
        }

        public override Autofit DrawAutofit
        {
            get { return Autofit.None; }
        }

        public override string Name
        {
            // The getter always returns the localized "Marker" resource; a name set here goes only
            // to the base.
            get
            {
                return Design.Properties.Resources.Marker;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// The icon key gets the marker fill quick style and the label key the dark outline style.
        /// Any other key gets a plain new appearance.
        /// </summary>
        protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
        {
            var appearance = AppearanceCreator.Create();
            var keyStr = key.ToString();
            switch (keyStr)
            {
                case MarkerKeyName:
                    var stylesMarkerFillKey = QuickStyles.Load();
                    appearance.QuickStyle = stylesMarkerFillKey[QuickStyles.MarkerColoredFillCustom1];
                    break;
                case LabelKeyName:
                    var styles = QuickStyles.Load();
                    appearance.QuickStyle = styles[QuickStyles.ColoredOutlineDark1];
                    break;
            }
            return appearance;
        }
        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            return new List<object> { MarkerKeyName, LabelKeyName };
        }
        protected override IAppearance GetAppearanceFromKey(object key)
        {
            // The label key resolves to ContentAppearance instead of the base lookup.
            var keyStr = key.ToString();
            if (keyStr == LabelKeyName)
            {
                return ContentAppearance;
            }
            return base.GetAppearanceFromKey(key);
        }
        public override IAppearance GetDefaultShapeAppearance(object key)
        {
            if (key.ToString() == LabelKeyName)
            {
                return ContentAppearance;
            }
            return base.GetDefaultShapeAppearance(key);
        }
        /// <summary>
        /// Always transparent; assignments are ignored.
        /// </summary>
        public override bool Transparent
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public override void OnBeginLivePreview()
        {
            // Live preview wraps the label appearance inside the base preview: begin runs base
            // then content, and end runs content then base.
            base.OnBeginLivePreview();
            ContentAppearance.BeginLivePreview();
        }

        public override void OnEndLivePreview()
        {
            ContentAppearance.EndLivePreview();
            base.OnEndLivePreview();
        }

        public override void ResizeToFitText()
        {
            base.ResizeToFitText();
            // After the base fits the shape to its text, the title and description are measured
            // again.
            PerformTextLayout();
        }

        public override void SetPainterState(PainterState pstate)
        {
            base.SetPainterState(pstate);
            // Copying format from another marker also copies its pictogram, with an undo entry.
            if (pstate.Shape is IMarkerShape markerShape)
            {
                AddHistory(Design.Properties.Resources.Marker);
                Pictogram = markerShape.Pictogram;
            }
        }

        /// <summary>
        /// Looks up the default context marker and returns its pictogram. It yields
        /// Pictogram.Default when there is none, when that marker is this one, or when called
        /// re-entrantly.
        /// </summary>
        private Pictogram InheritedPictogram
        {
            get
            {
                if (inheritedPictogramCheck)
                {
                    return Pictogram.Default;
                }
                inheritedPictogramCheck = true;
                try
                {
                    // The try/finally clears the flag even when the lookup throws, so later reads
                    // are not stuck returning Default.
                    var markerShape = this.DefaultContextShape<IMarkerShape>();
                    if (markerShape != null && markerShape != this)
                    {
                        return markerShape.Pictogram;
                    }
                }
                finally
                {
                    inheritedPictogramCheck = false;
                }
                return Pictogram.Default;
            }
        }


		public Pictogram Pictogram
		{
			get
			{
				// A stored None means the getter returns the inherited pictogram.
				return pictogram == Pictogram.None ? InheritedPictogram : pictogram;
			}
			set
			{
				// The comparison uses the effective pictogram, so setting the inherited value on
				// an inheriting marker does nothing.
				if (Pictogram == value)
				{
					return;
				}
				// When another marker is being edited as the context shape, the value is forwarded
				// to it, and this marker goes back to inheriting.
				var markerShape = this.EditingContextShape<IMarkerShape>();
				if (markerShape == this)
				{
					// A value equal to the inherited one is stored as None, so this marker keeps
					// following later changes to the inherited pictogram.
					pictogram = value == InheritedPictogram ? Pictogram.None : value;

				}
				else
				{
					pictogram = Pictogram.None;
					markerShape.Pictogram = value;
				}
				// Any change drops the cached image, refreshes the states and dirties the shape.
				ClearPictogram();
				InvalidateStates();
				MakeDirty(true);
			}
		}

		object IMarkerShape.PictogramLock => pictogramLock;
		
		public Image PictogramImage
		{
            get
            {
                lock (pictogramLock)
                {
                    // With the effective pictogram at Default, nothing is loaded here and the
                    // cached field, possibly null, is returned.
                    if (pictogramImage != null || Pictogram == Pictogram.Default)
                    {
                        return pictogramImage;
                    }
                    // Other pictograms are loaded once under the lock and then served from the
                    // cache until ClearPictogram.
                    return pictogramImage ?? (pictogramImage = Pictograms.GetPictogram(Pictogram, false));
                }
            }
        }

        public void ClearPictogram()
        {
			// The unlocked check skips taking the lock when nothing is cached; it is repeated
			// inside the lock before disposing.
			if (pictogramImage == null)
			{
				return;
			}
			lock (pictogramLock)
            {
                if (pictogramImage == null)
                {
                    return;
                }
                pictogramImage.Dispose();
                pictogramImage = null;
            }
        }

		public void InvalidateStates()
		{
            // A state shape first passes the refresh to its owning marker.
            if (Slide is IShapeState shapeState && shapeState.Shape is IMarkerShape markerShape)
			{
                markerShape.InvalidateStates();
			}

			if (!HasStates)
			{
				return;
			}
			// Each state whose default shape is a marker drops its cached pictogram and is
			// dirtied.
			foreach (var states in States.Where(s => s.DefaultShape is IMarkerShape).Select(dState => dState.DefaultShape as IMarkerShape))
			{
                states.ClearPictogram();
                states.MakeDirty();
			}
		}
        public IMarkerTextBox TitleBox
        {
	        get
	        {
		        // Created on first access with the Title type.
		        return titleBox ?? (titleBox = ShapeFactory.Create<MarkerTextBox>(shape =>
		        {
			        shape.Initialize(this, MarkerTextBoxType.Title);
		        }));
            }
        }

        public IMarkerTextBox DescriptionBox
        {
	        get
	        {
		        // Created on first access and parented to Panel, which creates the panel too if
		        // needed.
		        if (descriptionBox != null) return descriptionBox;
				descriptionBox = ShapeFactory.Create<MarkerTextBox>(shape =>
				{
					shape.Initialize(this, MarkerTextBoxType.Description);
				});
                descriptionBox.Parent = Panel;
				return descriptionBox;
            }
        }

        public IMarkerPanel Panel
        {
	        get
	        {
		        return panel ?? (panel = ShapeFactory.Create<MarkerPanel>(shape =>
		        {
			        shape.Initialize(this);
		        }));
            }
        }

        /// <summary>
        /// Chooses which text box receives formatting. Marker edit arguments name the box directly.
        /// Otherwise the current cursor position is compared with the title area.
        /// </summary>
        public override ITextFormatter GetTextFormatter(EditEventArgs e)
        {
            if (e is MarkerEditEventArgs mee)
            {
                return (ITextFormatter)(mee.MarkerTextBoxType == MarkerTextBoxType.Title ? TitleBox : DescriptionBox);
            }
            var context = e.Layer.StageContext;
            // The screen cursor is converted to the stage control's client coordinates when the
            // stage context is a control.
            PointF mouse = System.Windows.Forms.Cursor.Position;
            if (context is System.Windows.Forms.Control ctrl)
            {
                mouse = ctrl.PointToClient(Point.Round(mouse));
            }

            var titleBounds = TotalTitleBounds;
            var transformed = new[] { titleBounds };
            // The title rectangle and the mouse are mapped into the same space by the layer. Any
            // point outside the title selects the description.
            Layer.Transform(transformed, ref mouse);

            titleBounds = transformed[0];
            return titleBounds.Contains(mouse.X, mouse.Y) ? TitleBox as ITextFormatter : DescriptionBox as ITextFormatter;
        }

        public IShape MediaShape
        {
            get
            {
                // Image media selects the picture. Video assets, non-image assets and no asset at
                // all select the video.
                return MediaAsset != null && AssetTypeCalculator.IsImage(MediaAsset.AssetType) ? Picture : (IShape)Video;
            }
        }

        public IMarkerPicture Picture
        {
            get { return picture; }
            // Assigning a different picture clears the old picture's asset and points the new one
            // back at this marker. Nulls and repeated values are tolerated.
            set
            {
                if (picture == value)
                {
                    return;
                }

	            ((IShape)picture)?.Asset = null;

	            picture = value;

                if (picture is IMarkerMediaAsset imageShape)
                {
	                imageShape.Marker = this;
                }
            }
        }
        public IMarkerVideo Video
        {
	        get
	        {
		        return video;
	        }
	        set
	        {
		        // Like Picture, except that a non-null video also copies its MovieSize into
		        // MediaSize.
		        if (video == value)
		        {
			        return;
		        }

		        ((IShape)video)?.Asset = null;
		        video = value;

		        if (video == null)
		        {
			        return;
		        }

		        ((IMarkerMediaAsset)video).Marker = this;
		        MediaSize = Video.MovieSize;
	        }
        }
        public override bool ImmediateEdit
        {
			get
			{
				return false;
			}
        }
        public override bool CanRotate
        {
            get
            {
                return false;
            }
        }
        public override bool CanSize
        {
            get
            {
                return true;
            }
        }
		public override bool CanFlip
		{
			get { return false; }
		}
		protected override StockImages TimeLayerIconType
		{
			get
			{
				return StockImages.Marker;
			}
		}

		public bool IsLabelSelected
		{
			get
			{
				// Reads the marker layer's flag; the cast requires the layer to be a
				// MarkerShapeLayer.
				return ((MarkerShapeLayer)Layer).IsLabelSelected;
			}
			set
			{
                ((MarkerShapeLayer)Layer).IsLabelSelected = value;
			}
		}

		public override IAppearance GetAppearance(AppearanceReason reason)
		{
			// While the label is selected, formatting goes to the label background instead of the
			// icon.
			if (reason == AppearanceReason.Formatting && IsLabelSelected)
			{
				return ContentAppearance;
			}

			return base.GetAppearance(reason);
		}

		/// <summary>
		/// Appearance of the label background. Initialize, the copy constructor and deserialization
		/// set it, and InitializeAfterClone and OnDeserialization require it to be non-null.
		/// </summary>
		public IAppearance ContentAppearance { get; private set; }

		#region Name
		public override void Initialize(ISlideBase slide)
		{
			base.Initialize(slide);
			// A new marker starts with the default "Marker" type name.
			name = DefaultTypeName;
		}
		public override string PluralTriggerDescription
		{
			get
			{
				return Design.Properties.Resources.TheMarkers;
			}
		}

		protected override string DefaultTypeName
		{
			get
			{
				return Design.Properties.Resources.Marker;
			}
		}
		#endregion

		public override ISet<string> ManifestFeatureNames
		{
			get
			{
				// Adds features for captions stored on the marker and for chevron pictograms, and
				// the quiz review or social icon features based on the stored pictogram.
				var result = base.ManifestFeatureNames;
				if (closedCaptionsAssetGuid != Guid.Empty)
				{
					result.Add(ManifestFeatures.ClosedCaptions.FeatureName);
				}

                if (this.Pictogram.IsChevron())
                {
                    result.Add(ManifestFeatures.ChevronIcons.FeatureName);
                }

                // This switch reads the stored field, so a marker that inherits Icon1, Icon2 or
                // XSocial does not add those features itself.
                switch (pictogram)
                {
                    case Pictogram.Icon1:
                    case Pictogram.Icon2:
                        result.Add(ManifestFeatures.QuizReviewIcons.FeatureName);
                        break;
                    case Pictogram.XSocial:
                        result.Add(ManifestFeatures.XSocialIcon.FeatureName);
                        break;
                }

                return result;
            }
        }

        public void Initialize(ISlideBase slide, Pictogram initPictogram)
		{
			// Set-up order: base init, pictogram, label appearance (needed before the default
			// appearance is applied), placement, selection, media children and then text boxes.
			Initialize(slide);
			this.Pictogram = initPictogram;
			ContentAppearance = AppearanceCreator.Create(new ContentAppearanceCallback(this));

			Center();
			SelectOnly(ShapeSelectionReason.Added);

            Picture = ShapeFactory.Create<MarkerPicture>(shape =>
            {
	            shape.Initialize(this);
            });
            Video = ShapeFactory.Create<MarkerVideo>(shape=>
            {
	            shape.Initialize(this);
            });

			SetDefaultShapeAppearance();
			// The text boxes are created with undo registration off, so their creation is not an
			// undoable step.
			using (UndoManager.DisableUndoRegistration())
			{

				titleBox = ShapeFactory.Create<MarkerTextBox>(shape =>
				{
					shape.Initialize(this, MarkerTextBoxType.Title);
				}
					);
				descriptionBox = ShapeFactory.Create<MarkerTextBox>(shape =>
				{
					shape.Initialize(this, MarkerTextBoxType.Description);
				});
				descriptionBox.Parent = Panel;
            }
		}

        private void NotifyAccessibilityIssueChange()
		{
			// Accessibility changes are reported through ReportIssues.
			ReportIssues();
		}

		#region Constructor

		/// <summary>
		/// Copies plain settings, clones the child shapes, appearance and localized strings with
		/// the same copy options, then reattaches the clones to this marker.
		/// </summary>
		public MarkerShape(MarkerShape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            position = other.position;
            
			markerAnimation = other.markerAnimation;

            closeOthers = other.closeOthers;
            audioOnly = other.audioOnly;
            showContentOnHover = other.showContentOnHover;
            ContentAppearance = ObjectCloner.CloneMember(other.ContentAppearance, copyOptions);
            mute = other.mute;
            volume = other.volume;
            labelWidth = other.labelWidth;
            labelHeight = other.labelHeight;
            titleBounds = other.titleBounds;
            descriptionBounds = other.descriptionBounds;
            panelBounds = other.panelBounds;
            mediaPosition = other.mediaPosition;
            mediaBounds = other.mediaBounds;
            mediaSize = other.mediaSize;
            url = other.url;
            closedCaptionsAssetGuid = other.closedCaptionsAssetGuid;
            // Assigning through the property creates this marker's own media reference and points
            // it at the source's guid.
            MediaAssetGuid = other.MediaAssetGuid;
            title = other.title;
			description = other.description;

            
            // Clones keep their old back-references until InitializeAfterClone resets them.
            descriptionBox = ObjectCloner.CloneMember(other.descriptionBox, copyOptions);
            titleBox = ObjectCloner.CloneMember(other.titleBox, copyOptions);
            video = ObjectCloner.CloneMember(other.video, copyOptions);
            picture = ObjectCloner.CloneMember(other.picture, copyOptions);
            pictogram = other.pictogram;
            localizedTitleString = ObjectCloner.CloneMember(other.localizedTitleString, copyOptions);
            localizedDescriptionString = ObjectCloner.CloneMember(other.localizedDescriptionString, copyOptions);

            // Also creates any missing children and sets the label appearance callback, which
            // requires the cloned ContentAppearance to be non-null.
            InitializeAfterClone();
        }
        public MarkerShape(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }
        #endregion

        protected override bwStageObject CreateParentStageObject(IPlayerService service, bwStageObject childStageObject, bwSlideBase slide)
        {
            // Puts the marker in a state group together with its expanding label, adding a group
            // when the base did not return one.
            var gStage = base.CreateParentStageObject(service, childStageObject, slide);

            var markerShape = childStageObject;
            var markerLabel = CreateMarkerLabel(service, slide, markerShape);
            // When the base already made a state group, the marker's events move onto the group
            // and are removed from the marker.
            if (!(gStage is bwStateGroup stateGroup))
            {
				stateGroup = CreateStateGroup(gStage);
            }
            else
            {
				// Move the marker's events onto the state group.
				if (markerShape.Events != null)
				{
					foreach (var e in markerShape.Events)
					{
						stateGroup.Events.Add(e);
					}

                    markerShape.Events = null;
				}
            }
            // The label joins the same group so that it is shown and hidden with the marker.
            stateGroup.AddObject(markerLabel);
            MarkerShapeScopeUpdater.UpdateScope(markerLabel);
            stateGroup.Tag = markerShape.Tag;
            stateGroup.Rotation = markerShape.Rotation;
            // The group itself is left out of tab order; the marker and its label carry the tab
            // indexes.
            stateGroup.TabEnabled = false;
		    stateGroup.TabIndex = -1;

            // Showing the group first shows the label, because the action is inserted at index 0
            // of the "_show" group.
            stateGroup.FindActionGroup(@"_show")?.InsertAction(0, new bwActShow(markerLabel.Id, eValueType.str));
            return stateGroup;
        }

        /// <summary>
        /// Returns the base actions for the given path plus actions aimed at the marker inside its
        /// group.
        /// </summary>
        public override IList<bwAction> CreateShowActions(IPlayerService service, bwStageObject stageObject, string relativeId)
		{
			var actions = new List<bwAction>(base.CreateShowActions(service, stageObject, relativeId));

            //Include marker
            actions.AddRange(base.CreateShowActions(service, stageObject, PlayerUtils.BuildPath(relativeId, UniqueKey)));

            return actions;
		}

		public override IList<bwAction> CreateHideActions(IPlayerService service, bwStageObject stageObject, string relativeId)
		{
			// Hides both the group path and the marker inside it, matching CreateShowActions.
			var actions = new List<bwAction>(base.CreateHideActions(service, stageObject, relativeId));

            //Include marker
            actions.AddRange(base.CreateHideActions(service, stageObject, PlayerUtils.BuildPath(relativeId, UniqueKey)));

			return actions;
		}
		public override eAccType DefaultAccType
		{
			get
			{
				return eAccType.button;
			}
		}

		public override void AssignAccessibility(bwIAccessibility accObj)
		{
			base.AssignAccessibility(accObj);

			// Audio-only markers act on press; others act on release.
			accObj.AssignDefaultAction(AudioOnly ? "onpress" : "onrelease");
		}
		#region IExportData Members

		/// <summary>
		/// Keeps only the triggers fired by this marker's custom events, ContentOpen and
		/// ContentClosing.
		/// </summary>
		private List<ITriggerBase> GetCustomEventTriggers()
		{
			var events = GetCustomEvents();
			return Triggers.Where(t => events.Any(evt => t.Data.OnStringEvent == evt.Id)).ToList();
		}
	
		protected override void InitializeStageObject(InitializeStageObjectArgs args)
		{
			base.InitializeStageObject(args);
			bwStageObject stageObj = args.StageObject;
			// The published marker uses a hand cursor and a hot sprite keyed by UniqueKey.
			stageObj.UseHandCursor = true;
			stageObj.AddHotSpriteIndex(UniqueKey, "{empty}");

			// The cast relies on MarkerAnimation and eMarkerType sharing numeric values.
			stageObj.MarkerAnimationType = (eMarkerType)MarkerAnimation;
		}

        /// <summary>
        /// Builds the published expanding label: its position relative to the marker, optional
        /// audio actions, the arrow point, text data and events from the title box, and the events
        /// that open and close it.
        /// </summary>
        private bwStageObject CreateMarkerLabel(IPlayerService service, bwSlideBase slide, bwStageObject markerShape)
        {
            var label = LabelBounds;
            // Label coordinates are relative to the marker's top-left corner.
            label.Offset(-Left, -Top);
            var markerShapeKey = GetMarkerRelativeKey(Slide, slide);
            var markerConfig = MarkerConfig.FromMarker(slide, this, service, markerShape, slide.Tag);
            var labelPublisher = new bwObjExpandingLabel();
            labelPublisher.Tag = markerShape.Tag;
            var expandingLabel = labelPublisher;
            //Add 'X' triggers to the expanding label
            var triggers = GetCustomEventTriggers();

            var customEvents = new List<bwEvent>();
            // Triggers on ContentOpen or ContentClosing are published into a separate event list
            // that is merged into the label's events later.
            if (triggers != null && triggers.Count > 0)
            {
                Triggers.Publish(service, customEvents, expandingLabel, expandingLabel, triggers);
            }

            //Set attributes of Expanding Label
            var labelId = UniqueKey + "_expandinglabel";
            var timeline = slide.Timeline;

            // Audio plays only for an audio asset on a marker that is not muted.
            var hasAudio = Asset is IAudioAsset && !Mute;
            bwActMediaPlay playActionContent = null;

            bwActMediaSeek seekActionContent = null;

            bwActMediaPause pauseActionContent = null;

            bwActSetVolume setVolumeActionContent = null;

            bwActMediaSeek seekToStartActionMedia = null;

            bwActMediaPause pauseActionMedia = null;

            bwActSetVolume setVolumeActionMedia = null;

            bwActMediaToggle toggleAction = null;

            if (hasAudio)
            {
	            bwAudio markerAudio;
	            // When all languages are published into one folder, the audio is built per
	            // language, and a language without an audio asset gets no entry.
	            if (SupportsCultureSpecificMedia && service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder && HasCultureSpecificMedia)
	            {
		            markerAudio = AudioPublisher.CreateBwAudio(service, slide, Asset.UniqueKey, lang =>
					{
						if (GetAssetForLanguage(lang) is IAudioAsset languageAudioAsset)
						{
							var cc = ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset;
							// A non-primary language with its own captions uses them. Otherwise
							// the marker's captions apply, unless the primary asset has a
							// localized variant for that language, in which case no captions are
							// used.
							if (!service.PublishSettings.PrimaryLanguage.Equals(lang) && 
							     languageAudioAsset.HasClosedCaptions)
							{
								cc = languageAudioAsset.ClosedCaptionsAsset;
							}else
							{
								//Shape specific captions.
								var primaryMediaAsset = AssetReference.PrimaryAsset as IMediaAsset;
								if (primaryMediaAsset != null)
								{
									if (primaryMediaAsset
										.HasLocalizedVariantForLanguage(lang, service.PublishSettings.PrimaryLanguage))
									{
										cc = null;
									}
								}
							}
							return new AudioPublisher.Args
							{
								Asset = languageAudioAsset, 
								ClosedCaptionedAsset = cc,
							UniqueKey = Asset.UniqueKey, CompressOnPublish = true};
						}
						return null;
					});
                }
                else
                {
	                var asset = Asset;
                    var cc = ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset;

	                // Single-language output swaps in the asset for the published language, and
	                // uses its captions when that language is not the primary one.
	                if (SupportsCultureSpecificMedia &&
	                    service.LanguageOutputType ==
	                    LanguageOutputType.SingleLanguageFolder)
	                {
                        asset = GetAssetForLanguage(service.PublishSettings.Language);

                        if (asset is IAudioAsset assetForLanguage && assetForLanguage.HasClosedCaptions &&
                            !service.PublishSettings.PrimaryLanguage.Equals(service.PublishSettings.Language))
                        {
                            cc = assetForLanguage.ClosedCaptionsAsset;
                        }
	                }

                    // No audio object is created when the chosen asset is not audio.
                    markerAudio = asset is IAudioAsset audioAsset ? PlayerUtils.AddAudio(service, slide, Asset.UniqueKey, audioAsset, null, true, cc) : null;
                }


				if (markerAudio != null)
				{
					// Stripping the "_parent." prefix (8 characters) leaves the marker's key, so
					// the actions target the audio inside the marker.
					var targetStringSeekToStart = PlayerUtils.BuildPath(markerShapeKey.Substring("_parent".Length + 1), markerAudio.Id);
					var targetString = PlayerUtils.BuildPath(markerShapeKey.Substring("_parent".Length + 1), markerAudio.Id);
					playActionContent =
						new bwActMediaPlay(targetString, eValueType.str);
					seekActionContent =
						new bwActMediaSeek(targetString, 0,
										eValueType.str);
					pauseActionContent =
						new bwActMediaPause(targetString,
											eValueType.str);
					setVolumeActionContent =
						new bwActSetVolume(targetString, Volume, eValueType.str);
					//Audio playing action on marker label
					seekToStartActionMedia =
						new bwActMediaSeek(targetStringSeekToStart, 0,
										eValueType.str);
					pauseActionMedia =
						new bwActMediaPause(targetStringSeekToStart,
											eValueType.str);
					//Used in the configuration of the media event triggers
					toggleAction = new bwActMediaToggle(targetStringSeekToStart, eValueType.str);
					setVolumeActionMedia = new bwActSetVolume(targetStringSeekToStart, Volume, eValueType.str);

				}
            }

            // The arrow starts at the marker's center and is then pulled toward the side facing
            // the label.
            var point = Zaldaren.Drawing.RectangleExtensions.Center(new Rectangle(0, 0, markerShape.Width, markerShape.Height));
			int arrowX;
			switch (Position)
			{
				case MarkerPosition.CenterLeft:
				case MarkerPosition.CenterLeftCenter:
				case MarkerPosition.CenterLeftLower:
					// The arrow is kept within half the default width of the near edge. For
					// example, with a 56-wide marker the center X is 28, left placements give
					// min(14, 28) = 14 and right placements give 56 - min(14, 28) = 42.
					arrowX = Math.Min(DefaultSize.Width / 2, point.X);
					break;
				case MarkerPosition.CenterRight:
				case MarkerPosition.CenterRightCenter:
				case MarkerPosition.CenterRightLower:
					arrowX = markerShape.Width - Math.Min(DefaultSize.Width / 2, markerShape.Width - point.X);
					break;
				default:
					arrowX = point.X;
					break;
			}
			int arrowY;
			switch (Position)
			{
				case MarkerPosition.TopLeft:
				case MarkerPosition.TopCenter:
				case MarkerPosition.TopRight:
					// The same clamping is applied vertically for top and bottom placements; other
					// placements keep the center Y.
					arrowY = Math.Min(DefaultSize.Height / 2, point.Y);
					break;
				case MarkerPosition.BottomLeft:
				case MarkerPosition.BottomCenter:
				case MarkerPosition.BottomRight:
					arrowY = markerShape.Height - Math.Min(DefaultSize.Height / 2, markerShape.Height - point.Y);
					break;
				default:
					arrowY = point.Y;
					break;
			}
			point = new Point(arrowX, arrowY);

			// The arrow position is stored relative to the label's top-left corner.
			expandingLabel.ArrowXPos = (int)(point.X - label.Left);
            expandingLabel.ArrowYPos = (int)(point.Y - label.Top);
            expandingLabel.Id = labelId;
            expandingLabel.XPos = (int)label.Left;
            expandingLabel.YPos = (int)label.Top;
            expandingLabel.Width = (int)label.Width;
            expandingLabel.Height = (int)label.Height;
            // The depth is the negative of the marker's depth, and the label is never rotated.
            expandingLabel.Depth = -markerShape.Depth;
            expandingLabel.Rotation = 0;
            expandingLabel.RotateXPos = 0;
            expandingLabel.RotateYPos = 0;
            expandingLabel.Scrolling = markerShape.Scrolling;
            expandingLabel.BorderWidth = markerConfig.BorderWidth;
            expandingLabel.TabEnabled = markerShape.TabEnabled;
            expandingLabel.TabIndex = StartingTabIndex;
            // The label resumes its state when the slide, the marker or ShouldResume asks for it.
            expandingLabel.Resume = slide.Resume || markerShape.Resume || ShouldResume();
            //Attach data - overriding titlebox data 

            var titleBox = TitleBox.GetStageObject(service, slide);

            // The label takes over the title box's published data and events instead of publishing
            // the title box separately.
            expandingLabel.Data = titleBox.Data;
            //Add events - overriding titlebox events
            expandingLabel.Events = ((bwObject)titleBox).Events;
            // Custom-event triggers are appended to the title box events, or become the whole list
            // when there are none.
            if (customEvents != null && customEvents.Count > 0)
            {
                if (expandingLabel.Events != null)
                {
                    expandingLabel.Events.AddRange(customEvents);
                }
                else
                {
                    expandingLabel.Events = customEvents;
                }
            }
			if (titleBox is bwVectorShape vectorTitleBox)
			{
				expandingLabel.TextLib = vectorTitleBox.TextLib;
			}

			var titleTextBox = TitleBox;
	        // Right-to-left title text turns on right-to-left support for the whole publish.
	        if (titleTextBox != null && TitleBox.RightToLeft)
	        {
		        service.SupportRightToLeft = true;
	        }
	        // Opening the label rewinds, plays and sets the volume of the audio, and closing it
	        // pauses. For audio-only markers, a press on the marker toggles playback and reapplies
	        // the volume.
	        if (hasAudio && seekActionContent != null)
            {
                var onin = new bwEvtCustomObject("contentin");
                onin.AddAction(seekActionContent);
                onin.AddAction(playActionContent);
                onin.AddAction(setVolumeActionContent);
                expandingLabel.AddEvent(onin);

                var onout = new bwEvtCustomObject("contentout");
                onout.AddAction(pauseActionContent);
                expandingLabel.AddEvent(onout);

                if (AudioOnly)
                {
                    var evt = new bwEvtPress();
                    evt.AddAction(toggleAction);
                    evt.AddAction(setVolumeActionMedia);
                    markerShape.AddEvent(evt);
                }
            }
            // The label's inner shapes are published one depth below the marker, and their tab
            // indexes start right after the label's.
            markerConfig.WriteShapes(service, slide, this, expandingLabel, timeline, markerShape.Depth - 1, PlayerUtils.BuildPath(Slide.GetRelativeKey(this, markerShape), expandingLabel.Id), StartingTabIndex + 1);

            // Normal markers open on rollover (or only on release, depending on ShowContentOnHover
            // inside the helpers) and close on rollout or on a click outside.
            if (!AudioOnly)
            {
                var anchorVerbose = labelId;
                markerShape.AddEvent(ExpandingLabel.CreateRolloverEvent(anchorVerbose, ShowContentOnHover));
                markerShape.AddEvent(ExpandingLabel.CreateRolloutEvent(anchorVerbose, ShowContentOnHover));
                markerShape.AddEvent(ExpandingLabel.CreateReleaseEvent(anchorVerbose));
            }
            // Audio-only markers have no label events. A click outside instead pauses the audio
            // and rewinds it to the start.
            if (!AudioOnly)
            {
                expandingLabel.AddEvent(ExpandingLabel.CreateClickOutsideEvent());
            }else if (hasAudio && pauseActionMedia != null)
            {
                var evt = new bwEvtClickOutside();
                evt.AddAction(pauseActionMedia);
                evt.AddAction(seekToStartActionMedia);
                markerShape.AddEvent(evt);
            }
            return expandingLabel;
        }
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the cache also drops the rendered pictogram.
			ClearPictogram();
		}
		#endregion

		public override bool IsVectored
		{
			get
			{
				return true;
			}
		}

		#region IDisposable Members

		protected override void DisposeManagedResources()
		{
			base.DisposeManagedResources();

            // The label appearance is disposed along with the shape and the property is set to
            // null.
            if (ContentAppearance != null)
            {
                ((IDisposable)ContentAppearance).Dispose();
                ContentAppearance = null;
            }
		}
		#endregion

		#region IAssetConsumer Members
		public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
		{
			base.ReplaceAsset(replacementAssetInfo);

			((IAssetUser)ContentAppearance)?.ReplaceAsset(replacementAssetInfo);

            // The media reference is updated only when it holds the replaced asset's guid.
            if (HasMedia && MediaAssetReference.ContainsAssetGuid(replacementAssetInfo.OldAsset.Guid))
            {
                MediaAssetReference.UpdateAsset(replacementAssetInfo.OldAsset.Guid, replacementAssetInfo.NewAsset);
            }

			((IAssetUser)Picture)?.ReplaceAsset(replacementAssetInfo);
			
			((IAssetUser)Video)?.ReplaceAsset(replacementAssetInfo);
			
			// A replaced caption asset switches the guid and drops the cache, so the next read
			// looks up the new asset.
			if (closedCaptionsAssetGuid == replacementAssetInfo.OldAsset.Guid)
			{
				closedCaptionsAssetGuid = replacementAssetInfo.NewAsset.Guid;
				closedCaptionsAsset = null;
			}
		}

		public override void AddAssetReference(IAssetUsageCalculator calculator)
		{
			base.AddAssetReference(calculator);
			((IAssetUser)ContentAppearance)?.AddAssetReference(calculator);
			if (HasMedia)
			{
				// The media reference and the matching child report their references. Non-image,
				// non-movie media, such as audio or an online video, goes through the video child.
				if (MediaAsset != null && AssetTypeCalculator.IsMovie(MediaAsset.AssetType))
				{
					((IAssetUser)video)?.AddAssetReference(calculator);
					MediaAssetReference.AddAssetReference(calculator, AddAssetReference);
				}
				else if (MediaAsset != null && AssetTypeCalculator.IsImage(MediaAsset.AssetType))
				{
					MediaAssetReference.AddAssetReference(calculator, AddAssetReference);
					((IAssetUser)picture)?.AddAssetReference(calculator);
				}
				else
				{
					((IAssetUser)video)?.AddAssetReference(calculator);
					MediaAssetReference.AddAssetReference(calculator, AddAssetReference);
				}
			}
			// The caption guid is reported as a weak reference on every call, even when it is
			// Guid.Empty.
			calculator.AddWeakReference(this, closedCaptionsAssetGuid);
		}
		#endregion
		#region Presentation
        public override Guid AssetLibraryAssetGuid
        {
            // The asset library locates this marker by its media asset guid.
            get { return MediaAssetGuid; }
        }

		public MarkerShape() : base() { }

        public override List<TriggerEvent> GetCustomEvents()
        {
            // These two custom event ids are what GetCustomEventTriggers matches triggers against.
            return new List<TriggerEvent>
            {
                new TriggerEvent("ContentOpen", Design.Properties.Resources.ContentOpen),
                new TriggerEvent("ContentClosing", Design.Properties.Resources.ContentClosing)
            };
        }

        #endregion
        #region IXSerializable Members
        public override XElement CreateXElement(IXWriter writer)
		{
			var xelement = base.CreateXElement(writer);

			// Media layout, the URL, the asset guid and the existing children go into a nested
			// "media" element.
			var mediaElement = new XElement("media",
				mediaBounds.CreateXElement("loc"),
				EnumValue.ToXAttribute("pos", mediaPosition),
				mediaSize.CreateXElement("sz"),
				new XAttribute("url", url));
			MediaAssetReference.WriteToXElement(writer, mediaElement, "assetG");

			if (ShouldSerializeVideo())
			{
				mediaElement.Add(((IXElementCreator)video).CreateXElement(writer, "video"));
			}

			if (ShouldSerializePicture())
			{
				mediaElement.Add(((IXElementCreator)picture).CreateXElement(writer, "pic"));
			}

			// With a writer language, only that language's title and description are written,
			// falling back to the primary text. Otherwise the primary text is written.
			var markerElement = new XElement("markerProps",
				EnumValue.ToXAttribute("pos", position),
				EnumValue.ToXAttribute("ani", markerAnimation),
				new XAttribute("clsOthrs", closeOthers),
                new XAttribute("audioOnly", audioOnly),
                new XAttribute("shwHvr", showContentOnHover),
				((IXElementCreator)ContentAppearance)?.CreateXElement(writer, "contentBg"),
				new XAttribute("mute", mute),
                new XAttribute("vol", volume),
				new XAttribute("lblW", labelWidth),
				new XAttribute("lblH", labelHeight),
				titleBounds.CreateXElement("ttlBnds"),
                descriptionBounds.CreateXElement("descBnds"),
                panelBounds.CreateXElement("pnlBnds"),
				mediaElement,
				new XElement("title", writer.Language == null ? title : GetTitleForLanguage(writer.Language) ?? title),
				new XElement("desc", writer.Language == null ? description : GetDescriptionForLanguage(writer.Language) ?? description),
				titleBox?.CreateXElement(writer, "ttlShp"),
				descriptionBox?.CreateXElement(writer, "descShp"),
				EnumValue.ToXAttribute("picto", pictogram)
				);

			// A marker not at 100% scale declares the scaling feature to the writer.
			if (MarkerScale != 100)
            {
                ((IModelWriter)writer).AddFeatureReference(ManifestFeatures.MarkerScaling.FeatureName);
            }

			// Localized strings are written only in language-neutral output.
			if (writer.Language == null)
			{
				if (localizedTitleString != null)
				{
					markerElement.Add(localizedTitleString.CreateXElement(writer, "localizedTitle"));
				}
				if (localizedDescriptionString != null)
				{
					markerElement.Add(localizedDescriptionString.CreateXElement(writer, "localizedDescription"));
				}
			}
			// The caption guid is written and registered as a media reference only when it is set.
			if (closedCaptionsAssetGuid != Guid.Empty)
			{
				markerElement.Add(new XAttribute("ccG", closedCaptionsAssetGuid));
                ((IModelWriter)writer).AddMediaReference(closedCaptionsAssetGuid);
			}

            xelement.Add(markerElement);
            return xelement;
		}
		public override void ReadXElement(XElement xelement, IXContext context)
		{
            base.ReadXElement(xelement, context);
            // All marker data is read from the "markerProps" child element.
            xelement = xelement.Element("markerProps");

            position = xelement.Attribute<MarkerPosition>("pos");
            markerAnimation = xelement.Attribute<MarkerAnimation>("ani");
            // These explicit casts throw when an attribute is missing, so the attributes written
            // by CreateXElement must all be present.
            closeOthers = (bool)xelement.Attribute("clsOthrs");
            audioOnly = (bool)xelement.Attribute("audioOnly");
            showContentOnHover = (bool)xelement.Attribute("shwHvr");
            // The label appearance, text boxes and localized strings are optional. A missing
            // "contentBg" or text-box element leaves the field null.
            ContentAppearance = xelement.HasElement("contentBg")
                ? AppearanceCreator.Create(xelement.Element("contentBg"), context)
                : null;
            mute = (bool)xelement.Attribute("mute");
            volume = (int)xelement.Attribute("vol");
            labelWidth = (int)xelement.Attribute("lblW");
            labelHeight = (int)xelement.Attribute("lblH");
            titleBounds = xelement.Element("ttlBnds").ToRectangleF();
            descriptionBounds = xelement.Element("descBnds").ToRectangleF();
            panelBounds = xelement.Element("pnlBnds").ToRectangleF();
            title = (string)xelement.Element("title");
            description = (string)xelement.Element("desc");
            titleBox = xelement.HasElement("ttlShp")
                ? new MarkerTextBox(xelement.Element("ttlShp"), context)
                : null;
            descriptionBox = xelement.HasElement("descShp")
                ? new MarkerTextBox(xelement.Element("descShp"), context)
                : null;
			// The cached pictogram image is dropped only when the stored pictogram actually
			// changes.
			var oldPictogram = pictogram;
            pictogram = xelement.Attribute<Pictogram>("picto");
            if (pictogram != oldPictogram)
            {
                ClearPictogram();
            }

			// Without a "ccG" attribute, the current caption guid is kept.
			if (xelement.HasAttribute("ccG"))
			{
				closedCaptionsAssetGuid = (Guid)xelement.Attribute("ccG");
			}
			var localizedTitle = xelement.Element("localizedTitle");
			if (localizedTitle != null)
			{
				localizedTitleString = new LocalizedString(localizedTitle, context);
			}
			var localizedDescription = xelement.Element("localizedDescription");
			if (localizedDescription != null)
			{
				localizedDescriptionString = new LocalizedString(localizedDescription, context);
			}
			// Media layout and the asset reference come from the nested "media" element. The
			// children are read only when their elements exist.
			var mediaElement = xelement.Element("media");
			mediaBounds = mediaElement.Element("loc").ToRectangleF();
			mediaPosition = mediaElement.Attribute<MarkerPosition>("pos");
			mediaSize = mediaElement.Element("sz").ToSize();
			url = (string)mediaElement.Attribute("url");
            MediaAssetReference.ReadFromXElement(mediaElement, "assetG");            
            
			if (mediaElement.HasElement("video"))
            {
                video = new MarkerVideo(mediaElement.Element("video"), context);
            }

            if (mediaElement.HasElement("pic"))
            {
                picture = new MarkerPicture(mediaElement.Element("pic"), context);
            }
        }
		#endregion
		#region ISerializable Members

		private MarkerShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("position", position);
			info.AddValue("markeranimation", markerAnimation);
			info.AddValue("closeothers", closeOthers);
            info.AddValue("audioonly", audioOnly);
            info.AddValue("showcontentonhover", showContentOnHover);
			info.AddValue("contentappearance", ContentAppearance);
			info.AddValue("mute", mute);
            info.AddValue("volume", volume);
            info.AddValue("labelwidth", labelWidth);
            info.AddValue("labelheight", labelHeight);
            info.AddValue("titlebounds", titleBounds);
            info.AddValue("descriptionbounds", descriptionBounds);
            info.AddValue("panelbounds", panelBounds);
			info.AddValue("mediabounds", mediaBounds);
			info.AddValue("mediaposition", mediaPosition);
		    info.AddValue("mediasize", mediaSize);
		    info.AddValue("url", url);
            info.AddValue("closedCaptionsAssetGuid", closedCaptionsAssetGuid);
            // For a culture-specific reference, the primary asset guid is written rather than the
            // reference's current AssetGuid.
            info.AddValue("mediaassetguid", GetSerializedPrimaryMediaAssetGuid());
            info.AddValue("title", title);
            info.AddValue("description", description);
            info.AddValue("descriptionbox", descriptionBox);
            info.AddValue("titlebox", titleBox);
			// Video and picture are added only when they exist.
			if (ShouldSerializeVideo())
			{
				info.AddValue("video", video);
			}
			if (ShouldSerializePicture())
			{
				info.AddValue("picture", picture);
			}
			info.AddValue("pictogram", pictogram);
			info.AddValue("localizedTitle", localizedTitleString);
			info.AddValue("localizedDescription", localizedDescriptionString);
		}
		protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Each recognized entry is consumed and returns true. Entries the base already handled
            // never reach these checks.
            if (base.SetObjectData(entry, c, context)) return true;

	        object o;
            // An entry named "markertype" sets the pictogram to Icon5, whatever its value.
            if ((o = Serialization.GetValue(entry, "markertype")) != null)
			{
				pictogram = Pictogram.Icon5;
				return true;
			};
            if ((o = Serialization.GetValue(entry, "markeranimation")) != null)
            {
                markerAnimation = (MarkerAnimation)o;
                return true;
            };
            if ((o = Serialization.GetValue(entry, "position")) != null)
            {
                position = (MarkerPosition)o;
                return true;
            };
            if ((o = Serialization.GetValue(entry, "contentappearance")) != null)
            {
                ContentAppearance = (IAppearance)o;
                return true;
            };
            if ((o = Serialization.GetValue(entry, "mediaposition")) != null)
            {
                mediaPosition = (MarkerPosition)o;
                return true;
            };
            if ((o = Serialization.GetValue(entry, "video")) != null)
            {
                video = (MarkerVideo)o;
                return true;
            };
            if ((o = Serialization.GetValue(entry, "picture")) != null)
            {
                picture = (MarkerPicture)o;
                return true;
            };
            if ((o = Serialization.GetValue(entry, "pictogram")) != null)
            {
                // The pictogram image cache is cleared only on a real change.
                if (pictogram != (Pictogram)o)
                {
                    pictogram = (Pictogram)o;
                    ClearPictogram();
                }
                return true;
            }
            if ((o = Serialization.GetValue(entry, "titlebox")) != null)
            {
                titleBox = (MarkerTextBox)o;
                return true;
            };
            if ((o = Serialization.GetValue(entry, "descriptionbox")) != null)
            {
                descriptionBox = (MarkerTextBox)o;
                return true;
            };
			{
				var val = Guid.Empty;
				// The caption guid triggers a change notification only when it differs from the
				// current value.
				if (Serialization.GetGuid(entry, c, "closedCaptionsAssetGuid", ref val))
				{
					if (closedCaptionsAssetGuid == val)
					{
						return true;
					}
					closedCaptionsAssetGuid = val;
					NotifyClosedCaptionsChanged();
					return true;
				}
			}

            {
                var guid = Guid.Empty;
                // The media guid goes into this marker's own lazily created reference.
                if (Serialization.GetGuid(entry, c, "mediaassetguid", ref guid))
                {
                    MediaAssetReference.AssetGuid = guid;
                    return true;
                }
            }

            // Scalar settings are read through typed helpers that write straight into the fields
            // by ref.
            if (Serialization.GetBoolean(entry, c, "audioonly", ref audioOnly)) return true;
            if (Serialization.GetBoolean(entry, c, "closeothers", ref closeOthers)) return true;
            if (Serialization.GetBoolean(entry, c, "showcontentonhover", ref showContentOnHover)) return true;
            if (Serialization.GetBoolean(entry, c, "mute", ref mute)) return true;
            if (Serialization.GetInt32(entry, c, "volume", ref volume)) return true;
            if (Serialization.GetString(entry, c, "title", ref title)) return true;
            if (Serialization.GetString(entry, c, "description", ref description)) return true;
            if (Serialization.GetInt32(entry, c, "labelwidth", ref labelWidth)) return true;
            if (Serialization.GetInt32(entry, c, "labelheight", ref labelHeight)) return true;
            if (Serialization.GetRectangleF(entry, c, "titlebounds", ref titleBounds)) return true;
            if (Serialization.GetRectangleF(entry, c, "descriptionbounds", ref descriptionBounds)) return true;
            if (Serialization.GetRectangleF(entry, c, "panelbounds", ref panelBounds)) return true;
            if (Serialization.GetRectangleF(entry, c, "mediabounds", ref mediaBounds)) return true;
            if (Serialization.GetSize(entry, c, "mediasize", ref mediaSize)) return true;
            if (Serialization.GetString(entry, c, "url", ref url)) return true;


            // The localized strings are assigned when present; reaching the end of the method
            // still returns false.
            if ((o = Serialization.GetValue(entry, "localizedTitle")) != null)
            {
                localizedTitleString = (LocalizedString)o;
            }

            if ((o = Serialization.GetValue(entry, "localizedDescription")) != null)
            {
                localizedDescriptionString = (LocalizedString)o;
            }

            return false;
        }

		public override void OnDeserializationComplete(object sender)
		{
			base.OnDeserializationComplete(sender);
            // The children finish deserialization first, then the text is upgraded.
            titleBox.OnDeserializationComplete(sender);
            descriptionBox.OnDeserializationComplete(sender);
            picture.OnDeserializationComplete(sender);
            video.OnDeserializationComplete(sender);

			UpgradeText();
		}
		protected override bool ShouldUpgradeText()
		{
			return true;
		}
		protected override void UpgradeText()
		{
			base.UpgradeText();
            // Title and description text is converted in place when the import converter
            // recognizes its format.
            if (TextImportConverter.CanConvert(title))
			{
				title = new TextImportConverter(title, Slide, this).Convert();
			}
            if (TextImportConverter.CanConvert(description))
            {
                description = new TextImportConverter(description, Slide, this).Convert();
            }
        }
		public override bool UpgradeAutofit()
		{
			bool result = base.UpgradeAutofit();
            // The non-short-circuit | runs every upgrade, and the result is true if any of them
            // reported a change.
            result |= titleBox.UpgradeAutofit() | descriptionBox.UpgradeAutofit() | Video?.UpgradeAutofit() == true;
			return result;
		}
		public override void DowngradeAutofit()
		{
			base.DowngradeAutofit();
			titleBox.DowngradeAutofit();
            descriptionBox.DowngradeAutofit();
            Video?.DowngradeAutofit();
        }
		public override void ScaleText(float scale)
		{
			base.ScaleText(scale);
			titleBox.ScaleText(scale);
			descriptionBox.ScaleText(scale);
            Video?.ScaleText(scale);

            var blockStyle = new BlockStyle
            {
				LineSpacingRule = DefaultLineSpacingRule,
	            TextStyleFactory = new TextStyleFactory(Slide)
            };
            // Title and description are scaled through their properties, which records undo, and
            // localized variants are also scaled when localization is available.
            if (!string.IsNullOrEmpty(Title))
            {
	            Title = TextDocument.ScaleText(Title, scale, blockStyle);
				if (Features.Localization.IsAvailable(false))
				{
					localizedTitleString?.ScaleText(scale, blockStyle);
				}
            }

            if (!string.IsNullOrEmpty(Description))
            {
	            Description = TextDocument.ScaleText(Description, scale, blockStyle);
				if (Features.Localization.IsAvailable(false))
				{
					localizedDescriptionString?.ScaleText(scale, blockStyle);
				}
            }
        }
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
			// Children and back-references are restored before the text boxes receive
			// OnDeserialization.
			InitializeAfterClone();
            titleBox.OnDeserialization(sender);
            descriptionBox.OnDeserialization(sender);
		}


		/// <summary>
		/// Re-links a copied or deserialized marker: it rebinds the label appearance callback,
		/// creates missing children, points existing children back at this marker and re-parents
		/// the description box.
		/// </summary>
		private void InitializeAfterClone()
		{
			ContentAppearance.Callback = new ContentAppearanceCallback(this);
			if (Picture == null)
            {
                Picture = ShapeFactory.Create<MarkerPicture>(shape =>
                {
	                shape.Initialize(this);
                });
            }
            else
            {
                ((IMarkerMediaAsset)Picture).Marker = this;
            }
			if (Video == null)
			{
				Video = ShapeFactory.Create<MarkerVideo>(shape =>
				{
					shape.Initialize(this);
				}) ;
			}
			else
			{
				((IMarkerMediaAsset)Video).Marker = this;
			}
			if (titleBox == null)
			{
				titleBox = ShapeFactory.Create<MarkerTextBox>(shape =>
				{
					shape.Initialize(this, MarkerTextBoxType.Title);
				});
			}
			else
			{
				titleBox.Marker = this;
				// A restored text box gets its type set again, so each box keeps its title or
				// description role.
				titleBox.TextBoxType = MarkerTextBoxType.Title;
			}
            if (descriptionBox == null)
			{
				descriptionBox = ShapeFactory.Create<MarkerTextBox>(shape =>
				{
					shape.Initialize(this, MarkerTextBoxType.Description);
				});
			}
			else
			{
				descriptionBox.Marker = this;
				descriptionBox.TextBoxType = MarkerTextBoxType.Description;
			}
			// The description box is parented to the panel every time, which also creates the
			// panel if needed.
			descriptionBox.Parent = Panel;
		}

        #endregion
		#region ISupportsSearching Members

		string ISupportsSearching.SearchString
		{
			get
			{
			    // Concatenates the title and description search text, each followed by a space.
			    // Empty parts are skipped, so a marker with no text yields "".
			    var results = new System.Text.StringBuilder();
                var title = (TitleBox as ISupportsSearching)?.SearchString;
                if (!string.IsNullOrEmpty(title))
                {
                    results.Append(title + " ");
                }
                var description = (DescriptionBox as ISupportsSearching)?.SearchString;
			    if (!string.IsNullOrEmpty(description))
			    {
			        results.Append(description + " ");
			    }
				return results.ToString();
			}
		}

		#endregion
		#region IBlockClient Members

        /// <summary>
        /// Same as SearchString, but in the given language.
        /// </summary>
        string ISupportsSearching.SearchStringForLanguage(ILanguage language)
        {
            var results = new System.Text.StringBuilder();
            var title = (TitleBox as ISupportsSearching)?.SearchStringForLanguage(language);
            if (!string.IsNullOrEmpty(title))
            {
                results.Append(title + " ");
            }
            var description = ((DescriptionBox as ISupportsSearching))?.SearchStringForLanguage(language);
            if (!string.IsNullOrEmpty(description))
            {
                results.Append(description + " ");
            }
            return results.ToString();
        }

		#endregion
		#region IGenericTextBlockClient Members
		public Guid BlockGuid
		{
			get { return Guid; }
		}
		#endregion
	
        #region IMediaObject Members

        bool IChangePicture.CanChange
        {
            get
            {
                // Picture changes are delegated to the child picture; without one every capability
                // reports false.
                return ((Picture as IChangePicture)?.CanChange == true);
            }
        }
        bool IChangePicture.CanReset
        {
            get
            {
                return ((Picture as IChangePicture)?.CanReset == true);
            }
        }
        bool IChangePicture.CanLocalize
        {
            get
            {
                return ((Picture as IChangePicture)?.CanLocalize == true);
            }
        }
        void IChangePicture.LoadFromReplacementImageInfo(IReplacementImageInfo replacementImageInfo)
        {
            (Picture as IChangePicture)?.LoadFromReplacementImageInfo(replacementImageInfo);
        }
        void IChangePicture.Reset()
        {
            (Picture as IChangePicture)?.Reset();
        }

        IAsset IChangePicture.Asset
        {
            get
            {
                return (Picture as IChangePicture)?.Asset;
            }
        }
        #endregion

        public override IEnumerable<IProjectNode> GetNodes()
        {
            // The project tree lists both text boxes, plus the media child that matches the
            // current media.
            yield return TitleBox;
            yield return DescriptionBox;
            if (HasMedia && MediaShape is IProjectNode projectNode)
            {
                yield return projectNode;
            }
        }

        /// <summary>
        /// Prefers captions on the primary asset's variant for the language, and falls back to the
        /// marker's audio captions.
        /// </summary>
        private IAsset GetClosedCaptionsAssetForLanguage(ILanguage language)
        {
            if (AssetReference.PrimaryAsset is IMediaAsset primaryAsset)
            {
                if (primaryAsset.Variants.GetAssetForLanguage(language) is IMediaAsset variantAsset && 
                    variantAsset.HasClosedCaptions)
                {
                    return variantAsset.GetClosedCaptionsForAsset();
                }
            }
            return ((IClosedCaptionedMedia<IClosedCaptionedAudio>) this).ClosedCaptionsAsset;
        }
		IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
        {
            // Translation order is title, description, trigger texts, audio captions (except for
            // mobile app targets) and then the video's items.
            yield return TitleBox;
            yield return DescriptionBox;
            foreach (var item in GetTranslatableTriggerUnits(target, language))
			{
				yield return item;
			}

            if (target != Zaldaren.Globalization.TranslationTarget.MobileApp)
            {
                var cc = ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset;
                var captionItems = ClosedCaptionsAssetHelper.GetTranslationTextItems(AssetReference.PrimaryAsset, this, UniqueKey, DisplayName, cc, cc != ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset, ClosedCaptionsAssetHelper.AudioCaptionsPropertyName);
                foreach (var item in captionItems)
                {
                    yield return item;
                }
            }
            // The video child is cast to ITranslationItemsProvider without a null check, so a
            // video child has to exist here.
            var videoItems = ((ITranslationItemsProvider)Video).GetTranslationTextItemsForTarget(target, language);
            foreach (var item in videoItems)
            {
                yield return item;
            }
        }

        bool ITranslatableStringParent.ShouldBeTranslatedForLanguage(string id,ILanguage language, string sourceCheckSum)
        {
            // Every child string is reported as needing translation; checksums are not compared at
            // this level.
            return true;
        }

        void ITranslatableStringParent.SetSourceCheckSumForAllLanguages(string id, string propertyName, string sourceCheckSum)
        {
            // Only the audio captions property stores checksums; other property names are ignored.
            if (propertyName == ClosedCaptionsAssetHelper.AudioCaptionsPropertyName)
            {
	            ClosedCaptionsAssetHelper.SetSourceCheckSumForAllCultures(((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset, sourceCheckSum);
            }
        }

        public bool ApplyTranslation(string id, string propertyName, string value, ILanguage language, string sourceCheckSum = null)
        {
            // Only caption translations are applied here. Other properties return false so the
            // caller can handle them.
            if (propertyName != ClosedCaptionsAssetHelper.AudioCaptionsPropertyName)
            {
                return false;
            }
            var oldCaptionAsset = ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset;
            // The helper builds the translated caption asset, and the captions setter then records
            // undo and updates the primary asset.
            var asset = ClosedCaptionsAssetHelper.ApplyTranslation(value, Project, oldCaptionAsset, Asset, language, sourceCheckSum);
            ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset = asset;
            return true;
        }

        public override bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
		{
			// The marker needs translation when either its title or its description does.
			return
				ShouldTitleBeTranslatedForLanguage(language, sourceCheckSum) ||
				ShouldDescriptionBeTranslatedForLanguage(language, sourceCheckSum);
		}
		protected override IEnumerable<IFindReplaceTextTarget> GetFindReplaceTextTargets()
		{
			// Each target remembers which box it serves, so its edit arguments route formatting to
			// that box.
			var results = new List<IFindReplaceTextTarget>
			{
				new MarkerFindReplaceTextTarget(TitleBox, MarkerTextBoxType.Title),
				new MarkerFindReplaceTextTarget(DescriptionBox, MarkerTextBoxType.Description)
			};
			return results;
		}
		#region IRangeTabOrderAssignment
		/// <summary>
		/// Defaults to -1 until a tab range is assigned. CreateMarkerLabel uses it for the label
		/// and the next index for the label's contents.
		/// </summary>
		public int StartingTabIndex { get => startingTabIndex; set => startingTabIndex = value; }
		private int startingTabIndex = -1;

		public int GetRequiredTabIndexCount()
		{
			// One slot for the label, two for a description and one for media. For example, a
			// marker with both needs 1 + 2 + 1 = 4.
			var tabIndexCount = 1;
			if (HasDescription)
			{
				tabIndexCount += ScrollPanelAndDescriptionTextShapeCount;
			}
			if (HasMedia)
			{
				tabIndexCount++;
			}
			return tabIndexCount;
		}
		#endregion

		#region EditEventArgs to make Spell-check etc for Panel work

		/// <summary>
		/// Edit arguments that name the target text box directly, so GetTextFormatter skips the
		/// cursor hit test.
		/// </summary>
		private sealed class MarkerEditEventArgs : EditEventArgs
		{
			public MarkerEditEventArgs(Layer layer, MarkerTextBoxType markerTextBoxType) : base(layer)
			{
				MarkerTextBoxType = markerTextBoxType;
			}
			public MarkerTextBoxType MarkerTextBoxType { get; }
		}

		#endregion
		#region Find Replace

		private sealed class MarkerFindReplaceTextTarget : FindReplaceTextTarget
		{
			private MarkerTextBoxType MarkerTextBoxType { get; }

			public MarkerFindReplaceTextTarget(ITextBoxBase textBox, MarkerTextBoxType markerTextBoxType) : base(textBox)
			{
				MarkerTextBoxType = markerTextBoxType;
			}

			protected override EditEventArgs CreateEditEventArgs(IShape shape)
			{
				// Builds edit arguments on the owning marker's layer, so the shape passed in must
				// be a MarkerTextBox.
				return new MarkerEditEventArgs(((MarkerTextBox)shape).Marker.Layer, MarkerTextBoxType);
			}
		}


        #endregion
        #region Content Appearance

        /// <summary>
        /// Appearance callback for the label background. It forwards to the marker except where the
        /// label needs different rules.
        /// </summary>
        private sealed class ContentAppearanceCallback : IAppearanceCallback
        {
            private readonly IAppearanceCallback marker;

            public ContentAppearanceCallback(IAppearanceCallback marker)
            {
                this.marker = marker;
            }

            IUndoManager IAppearanceCallback.UndoManager => marker.UndoManager;

            IAssets IAppearanceCallback.Assets => marker.Assets;

            IAppearance IAppearanceCallback.GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
            {
                return marker.GetDefaultAppearance(sender, prop);
            }

            IAppearance IAppearanceCallback.SlideAppearance => marker.SlideAppearance;

            Size IAppearanceCallback.SlideSize => marker.SlideSize;

            IThemeColors IAppearanceCallback.ThemeColors => marker.ThemeColors;

            ThemeColorScheme IAppearanceCallback.ColorScheme => marker.ColorScheme;

            /// <summary>
            /// The label outline is always drawn outset, and cap types pass through unchanged.
            /// </summary>
            PenAlignment IAppearanceCallback.PenAlignment => PenAlignment.Outset;

            bool IAppearanceCallback.IsShapeStateAppearance => marker.IsShapeStateAppearance;

            public ISlideBase Slide => marker.Slide;

            CapType IAppearanceCallback.GetCapType(CapType capType)
            {
                return capType;
            }

            bool IAppearanceCallback.SupportsEffect(VisualEffect effect)
            {
                // Fill effects are limited to solid, gradient, linear gradient or plain fill.
                // Outline effects are allowed when they include line width or are the plain
                // outline, and everything else is refused.
                if ((effect & VisualEffect.Fill) != 0)
                {
                    return effect == VisualEffect.SolidFill ||
                           effect == VisualEffect.GradientFill ||
                           effect == VisualEffect.LinearGradient ||
                           effect == VisualEffect.Fill;
                }
                if ((effect & VisualEffect.Outline) != 0)
                {
                    return (effect & VisualEffect.LineWidth) == VisualEffect.LineWidth ||
                           effect == VisualEffect.Outline;
                }
                return false;
            }

            void IAppearanceCallback.OnAppearanceChanging(AppearanceChangeEventArgs e)
            {
                marker.OnAppearanceChanging(e);
            }

            void IAppearanceCallback.OnAppearanceChanged(AppearanceChangeEventArgs e)
            {
                marker.OnAppearanceChanged(e);
            }
        }

        #endregion

        #region Messages

        /// <summary>
        /// Messages sent through the application dispatcher when a marker's media changes.
        /// </summary>
        public static class MarkerMessages
        {
            public interface IMarkerMessage
            {
                IAsset MediaAsset { get; }
            }
            public sealed class MediaAssetChanged : IMarkerMessage
            {
                public IAsset MediaAsset { get; }

                public MediaAssetChanged(IAsset mediaAsset)
                {
                    MediaAsset = mediaAsset;
                }
            }
        }

        #endregion

        IEnumerable<IAppearance> IMultiAppearanceShape.AdditionalAppearances
        {
            get
            {
                // The label background is the only extra appearance shown to multi-appearance
                // tools.
                yield return ContentAppearance;
            }
        }

        void IMultiAppearanceShape.SetDefaultAppearanceContext()
        {
            // Resetting the appearance context deselects the label, so formatting goes back to the
            // icon.
            IsLabelSelected = false;
        }

        bool IDialConversionMetaData.CanConvertToDial => false;

        /// <summary>
        /// Culture-specific media is supported whenever the localization feature is available.
        /// </summary>
        public override bool SupportsCultureSpecificMedia => Features.Localization.IsAvailable(false);

        bool ILocalizableSound.HasVariants
        {
            get
            {
                // True when the culture-specific reference's primary asset has any language
                // variants.
                return AssetReference is CultureSpecificAssetReference 
                    { 
                        PrimaryAsset: { Variants: { HasVariants: true } } 
                    };
            }
        }
        bool ILocalizableSound.HasVariantForLanguage(ILanguage language)
        {
            // Checks the primary asset's variants for that language; a non-culture-specific
            // reference always gives false.
            return AssetReference is CultureSpecificAssetReference { PrimaryAsset.Variants: var variants } && 
                variants.HasVariantForLanguage(language);
        }
        void ILocalizableSound.RemoveVariantForLanguage(ILanguage language)
        {
            if (!(AssetReference is CultureSpecificAssetReference { PrimaryAsset: var primaryAsset }))
            {
                return;
            }

            // Removal runs in one undo group: the language's variant is set to null, a name change
            // is signalled and the shape is dirtied.
            using (var group = UndoManager.BeginUndoGrouping(Design.Properties.Resources.ChangeAudioTransactionName))
            {
                group.Add(this);
                primaryAsset.Variants.SetAssetForLanguage(language, null);
                NotifyNameChanged(string.Empty, string.Empty);
                MakeDirty(false);
            }
        }
    }
}
