/*
 * Shows a character as a picture shape whose image comes from a character configuration held in
 * the configuration field. The Initialize overloads and ChangeConfiguration build that
 * configuration through the shape configuration factory. UpdateImage then reuses a matching
 * project asset, or renders the configuration to a stream and creates a new asset. UpdateImage
 * does nothing while a BeginUpdate/EndUpdate pair has updateOperation reporting Updating. XML and
 * binary serialization hand the configuration to a serializer from SerializationFactory and then
 * rebind it to this shape. When the image changes, UpdateImageLocation rescales the crop and
 * location through the bounds calculator, and after loading a missing asset triggers RecoverImage.
 */
#region
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Zaldaren.Configuration;
using static Zaldaren.Instances;
using Zaldaren.ContentLibrary.View;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using System.Xml.Linq;
using static Zaldaren.ThreeSixty.Facade.Factory;
#endregion
namespace Zaldaren.Design.Characters
{
    /// <summary>
    /// Keeps its own configuration, but when states exist the public Configuration property reports
    /// the initial state's character configuration instead.
    /// </summary>
    [Serializable]
    [IncludeDuringShallowCopy(new[] { "configuration" })]
    public sealed class CharacterShape : Picture, ICharacterShape, IShapeStateInfo, IChangePicture, ICharacterAssetConsumer
    {    
        internal const string LocalName = "char";
        const string ShapeAppearanceKey = "Character";

        // Backing configuration, exposed unchanged through ICharacterAssetConsumer.Configuration;
        // UpdateImage and Publish3X dereference it directly, so it must be set before they run.
        ICharacterShapeConfiguration configuration;
        // These three dependencies are either passed to the private constructor or filled lazily
        // by the properties of the same name on first use.
        ICharacterLibrary characterLibrary;
        ICharacterShapeFactory characterShapeFactory;
        IPhotographicCharacterFactory photographicCharacterFactory;

        // Created in every constructor and bound to UpdateImage; its Updating flag is what makes
        // UpdateImage return early.
        readonly UpdateOperation updateOperation;

        public string SlideName => Slide.Name;

        protected override XName XName => LocalName;

        public override string PluralTriggerDescription => Properties.Resources.TheCharacters;

        protected override string DefaultTypeName => Properties.Resources.Character;
        protected override Type LayerType => typeof (CharacterLayer);
        protected override StockImages TimeLayerIconType => StockImages.PersonFigure;

        public override bool CanChangeShapeType => false;

        public override bool SupportsRoundedCorners => false;
        // The display name is looked up in the project's character name map by the configuration's
        // name, falling back to DefaultName when there is no configuration or project yet;
        // assignments are ignored.
        public override string Name
        {
            get
            {
                if (Configuration is null || Project is null)
                {
                    return DefaultName;
                }
                return ((IProjectBase)Project).CharacterNameMap[Configuration.Name];
            }
            set { }
        }

        bool ICharacterShape.IsFlipped => FlippedYAxis;
        string IShapeStateInfo.Name => "Normal";

        bool IChangePicture.CanChange => false;
        
        public override bool CanUngroup => false;

        ICharacterShapeConfiguration ICharacterAssetConsumer.Configuration => configuration;

        // With states, the initial state's shape wins when it is a character shape, so the result
        // can differ from the configuration field used by rendering.
        public ICharacterShapeConfiguration Configuration
        {
            get 
            {
                if (HasStates && GetInitialState().ShapeOnState is ICharacterShape)
                {
                    return ((ICharacterShape)GetInitialState().ShapeOnState).Configuration;
                }
                
                return configuration;
            }
        }

        // A new calculator is created on every access; it holds no state between calls.
        ICharacterShapeBoundsCalculator BoundsCalculator => CharacterShapeFactory.CreateBoundsCalculator();

        public IEnumerable<ICharacterShapeState> States => base.States.Where(state => state.ShapeOnState is ICharacterShape).Cast<ICharacterShapeState>();
        public bool IsLegacyFlipped { get; set; }

        // A new factory is built on each access, and its sub-factory is given this shape together
        // with the configuration factory and CharacterFactory.
        ISerializationFactory<ICharacterShapeConfiguration> SerializationFactory => new SerializationFactory<ICharacterShapeConfiguration>(
            new CharacterShapeSerializationSubFactory(this, CharacterShapeFactory.CharacterShapeConfigurationFactory, CharacterFactory));

        ICharacterLibrary CharacterLibrary => characterLibrary ?? (characterLibrary = CharacterFactory.Library);
        ICharacterShapeFactory CharacterShapeFactory => characterShapeFactory ?? (characterShapeFactory = new CharacterShapeFactory());
        IPhotographicCharacterFactory PhotographicCharacterFactory => photographicCharacterFactory ?? (photographicCharacterFactory = CharacterFactory.PhotographicCharacterFactory);

        public CharacterShape()
        {
            updateOperation = new UpdateOperation(UpdateImage);
        }

        // Takes the dependencies and a starting configuration directly, so the lazy properties
        // never resolve their own instances.
        CharacterShape(ICharacterLibrary characterLibrary, ICharacterShapeFactory characterShapeFactory, IPhotographicCharacterFactory photographicCharacterFactory, ICharacterShapeConfiguration initialConfiguration)
        {
            this.characterLibrary = characterLibrary;
            this.characterShapeFactory = characterShapeFactory;
            this.photographicCharacterFactory = photographicCharacterFactory;
            configuration = initialConfiguration;
            updateOperation = new UpdateOperation(UpdateImage);
        }

        internal CharacterShape(XElement xElement, IXContext xContext)
            : base(xElement, xContext)
        {   
            updateOperation = new UpdateOperation(UpdateImage);
        }

        // The cloned configuration is rebound to the copy so that its Name setter calls UpdateName
        // on the new shape rather than on other.
        public CharacterShape(CharacterShape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            configuration = ObjectCloner.CloneMember(other.configuration, copyOptions, null);
            configuration.SetCharacterShape(this);

            updateOperation = new UpdateOperation(UpdateImage);
        }
        
        CharacterShape(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {   
            updateOperation = new UpdateOperation(UpdateImage);
        }

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            SetDefaultShapeAppearance();
        }
        
        // Base initialization applies the default appearance first; the configuration is then
        // built, the shape centred and selected as newly added.
        internal void Initialize(ISlideBase slide, ICharacterConfiguration characterConfiguration)
        {
            Initialize(slide);
            InitializeFromConfiguration(characterConfiguration);
            Center();
            SelectOnly(ShapeSelectionReason.Added);
        }

        // Builds the configuration from the type-specific fields with an explicit character name:
        // expression, pose and perspective for illustrated, pose id for photographic. It then
        // renders at once, because this path does not open an update scope.
        internal void Initialize(ISlideBase slide, ICharacterConfiguration characterConfiguration, string characterName)
        {
            Initialize(slide);
            switch (characterConfiguration.CharacterType)
            {
                case CharacterType.Illustrated:
                    IIllustratedCharacterConfiguration illustratedCharacterConfiguration = (IIllustratedCharacterConfiguration)characterConfiguration;
                    configuration = CharacterShapeFactory.CharacterShapeConfigurationFactory.Create(this, 
                        characterConfiguration.CharacterId, characterName, illustratedCharacterConfiguration.Expression, illustratedCharacterConfiguration.Pose, 
                        illustratedCharacterConfiguration.Perspective);
                    break;
                case CharacterType.Photographic:
                    IPhotographicCharacterConfiguration photographicCharacterConfiguration = (IPhotographicCharacterConfiguration)characterConfiguration;
                    configuration = CharacterShapeFactory.CharacterShapeConfigurationFactory.Create(this, 
                        characterConfiguration.CharacterId, characterName, photographicCharacterConfiguration.PoseId);
                    break;
                default:
                    // Any other CharacterType value is rejected rather than leaving the
                    // configuration unchanged.
                    throw new ArgumentOutOfRangeException();
            }
            UpdateImage();
        }

        // Same sequence as the slide overload, except that the shape is positioned at the
        // placeholder's location instead of being centred.
        internal void Initialize(IPlaceholder placeholder, ICharacterConfiguration characterConfiguration)
        {
            Initialize(placeholder);
            InitializeFromConfiguration(characterConfiguration);
            SetPlaceholderLocation(placeholder);
            SelectOnly(ShapeSelectionReason.Added);
        }

        public void ChangeConfiguration(ICharacterConfiguration newConfiguration)
        {
            InitializeFromConfiguration(newConfiguration);
        }

        // The factory call runs inside BeginUpdate/EndUpdate, so any UpdateImage triggered while
        // the configuration is created returns early. The previous photographic LegacyCropType is
        // carried over; it is null when the old configuration is absent or not photographic.
        void InitializeFromConfiguration(ICharacterConfiguration newConfiguration)
        {
            BeginUpdate();
            try
            {
                configuration = CharacterShapeFactory.CharacterShapeConfigurationFactory.Create(this, newConfiguration, (configuration as IPhotographicCharacterShapeConfiguration)?.LegacyCropType);
            }
            finally
            {
                EndUpdate();
            }
        }

        public void BeginUpdate()
        {
            updateOperation.BeginUpdate();
        }

        public void EndUpdate()
        {
            updateOperation.EndUpdate();
        }

        protected override void SetPlaceholderLocation(IPlaceholder placeholder)
        {
            Center(placeholder.Location, true);
        }

        public override bool Publish3X(Image image)
        {
            // The result depends only on the configuration; the image argument is not consulted.
            return configuration.Publish3X;
        }

        // The base element is written first and the configuration serializer adds its data to that
        // same element.
        public override XElement CreateXElement(IXWriter xWriter)
        {
            XElement xElement = base.CreateXElement(xWriter);
            SerializationFactory.CreateSerializer().Serialize(configuration, 
                new XSerializationContext(xElement, xWriter));
            return xElement;
        }

        public override void ReadXElement(XElement xElement, IXContext xContext)
        {
            base.ReadXElement(xElement, xContext);
            // Reading replaces the configuration object entirely, so it is rebound to this shape
            // before anything can change its name.
            configuration = SerializationFactory.CreateDeserializer(xContext).Deserialize(
                new XDeserializationContext(xElement, xContext));
            configuration.SetCharacterShape(this);
        }

        public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            base.GetObjectData(serializationInfo, streamingContext);
            SerializationFactory.CreateSerializer().Serialize(configuration, new SerializationContext(serializationInfo));
        }
        
        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
            // Binary deserialization mirrors ReadXElement: a new configuration is read from info
            // and rebound to this shape.
            configuration = SerializationFactory.CreateDeserializer(DeserializableFactory.Create(context)).Deserialize(
                new DeserializationContext(info));
            configuration.SetCharacterShape(this);
        }
        
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // Uses the Configuration property, so with states it is the initial state's character
            // that is reported as in use.
            CharacterFactory.Library.NotifyInUse(Configuration.CharacterId);
        }

        public override void OnDeserializationComplete(object sender)
        {
            base.OnDeserializationComplete(sender);

            // Recovery runs when the asset is null or missing, or when the FakeProjectCorruption
            // feature is on; with that feature and an existing asset, a missing-asset error is
            // recorded first.
            if (Asset == null || Asset.IsMissing || Features.FakeProjectCorruption.IsAvailable(false))
            {
                if (Asset != null && Features.FakeProjectCorruption.IsAvailable(false))
                {
                    ((IProjectBase) Project)?.ProjectFile?.Package?.Errors?.AddMissingAsset(Asset);
                }
                RecoverImage();
            }
        }

        public override IShapeState CreateShapeStateInstance(string stateName)
        {
            return new CharacterShapeState(this, stateName);
        }

        public override IShapeState CreateShapeStateInstance(XElement xElement, IXContext xContext)
        {
            return new CharacterShapeState(xElement, xContext);
        }

        // Appearance defaults are looked up under the single key "Character".
        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            return new List<object> {ShapeAppearanceKey};
        }

        public override void Restore(IHistoryState historyState)
        {
            // The size lock stays held while history is restored and is released even if the
            // restore throws.
            BeginSizeLock();
            try
            {
                base.Restore(historyState);
            }
            finally
            {
                EndSizeLock();
            }
        }

        public void UpdateName()
        {
            // base.Name is passed as the previous name and the map-derived Name as the new one.
            NotifyNameChanged(base.Name, Name);
        }

        // Tracks the missing character, then rebuilds the asset when there is none, or refills the
        // existing asset's buffer in place when the character is downloaded and the asset is
        // mutable. Exceptions are caught and tracked, so a failed recovery does not interrupt
        // loading.
        void RecoverImage()
        {
            try
            {
                Zaldaren.Instances.Analytics.Track("character-missing", new Dictionary<string, object>()
                {
                    {"character-name", Configuration?.Name ?? Name}
                });

                // Scenario: may occur if the asset is missing and the load failed
                if (Asset == null)
                {
                    UpdateImage();
                }
                else if (configuration is not null && CharacterLibrary.IsDownloaded(configuration.CharacterId))
                {
                    using (Stream bufferStream = configuration.Render())
                    {
                        (Asset as IMutableAsset)?.SetBuffer(bufferStream);
                    }
                }
            }
            catch (Exception ex)
            {
                IDictionary<string, object> eventData = ex.ExtractEventData();
                eventData.Add("character-name", Configuration?.Name ?? Name);
                Zaldaren.Instances.Analytics.Track("character-recovery-failed", eventData);
            }
        }

        // Returns early during an update scope or when the character is not downloaded. Otherwise
        // it prefers an existing project asset for this configuration and renders a new one only
        // when none is found; the name notification runs after either branch.
        public void UpdateImage()
        {
            if (updateOperation.Updating)
            {
                return;
            }

            if (!CharacterLibrary.IsDownloaded(configuration.CharacterId))
            {
                return;
            }
            
            IAsset usedAsset = ((IProjectBase)Slide.Project).Assets.FindCharacterAsset(configuration, this, RootShape);
            if (usedAsset != null)
            {
                Asset = usedAsset;
            }
            else
            {
                using (Stream bufferStream = configuration.Render())
                using (Image image = Image.FromStream(bufferStream))
                {
                    Asset = ((IProjectBase)Slide.Project).Assets.CreateAsset(image, mutableAsset =>
                    {
                        // Asset is assigned only after CreateAsset returns, so if the callback
                        // runs inside that call this still reads the previous asset.
                        var oldAsset = this.Asset;
                        if (oldAsset != null)
                        {
                            // Alt text equal to the character's name is not carried over. For
                            // example, old alt text "Ana" with configuration name "Ana" becomes
                            // empty, while custom text is kept.
                            if (oldAsset.HasAltText && oldAsset.AltText != configuration.Name)
                            {
                                mutableAsset.AltText = oldAsset.AltText;
                            }
                            else
                            {
                                mutableAsset.AltText = string.Empty;
                            }

                            mutableAsset.Note = oldAsset.Note;
                        }

                        mutableAsset.DisplayName = string.Empty;
                    });
                }
            }

            UpdateName();
        }
        
        protected override System.Drawing.SizeF GetPreferredSize(Image image)
        {
            // Size is derived from the image's display size relative to the stage size.
            return PreferredCharacterShapeSize.Calculate(image.DisplaySize(), StageSize);
        }

        // Runs under the size lock and does nothing without a previous image. For a photographic
        // legacy crop, the pose's crop rectangle is applied once and then cleared. Other cropped
        // shapes have their crop scaled from the old image size to the new one. Finally the
        // location is recomputed using the crop size when cropped, otherwise the image size.
        protected internal override void UpdateImageLocation(Image newImage, Image oldImage)
        {
            BeginSizeLock();
            try
            {
                if (oldImage is null)
                {
                    return;
                }

                GraphicsUnit graphicsUnit = GraphicsUnit.Pixel;
                RectangleF newImageBounds = newImage.GetBounds(ref graphicsUnit);
                RectangleF oldImageBounds = oldImage.GetBounds(ref graphicsUnit);

                //Prevent recalc unless the image bounds change
                if (Rectangle.Round(newImageBounds) ==
                    Rectangle.Round(oldImageBounds))
                {
                    return;
                }

                IPhotographicCharacterShapeConfiguration photographicConfiguration = configuration as IPhotographicCharacterShapeConfiguration;
                if (photographicConfiguration is not null)
                {
                    if (photographicConfiguration.LegacyCropType is not null)
                    {
                        var newCropRectangle = PhotographicCharacterFactory.GetCropRectangle(photographicConfiguration.CharacterId, photographicConfiguration.PoseId, (CropType) photographicConfiguration.LegacyCropType);
                        // When already cropped, the user's crop is rescaled from the old image
                        // size to the legacy crop size and shifted to its location; otherwise the
                        // legacy crop rectangle is used as is.
                        CropRectangle = Cropped ? BoundsCalculator.CalculateCropRectangle(newCropRectangle.Size, oldImageBounds.Size, CropRectangle, newCropRectangle.Location) : newCropRectangle;
                        // Clearing the legacy crop makes this branch apply only to the first image
                        // change after loading.
                        photographicConfiguration.ClearLegacyCrop();
                    }
                    else if (Cropped)
                    {
                        CropRectangle = BoundsCalculator.CalculateCropRectangle(newImageBounds.Size, oldImageBounds.Size, CropRectangle, PointF.Empty);
                    }
                }
                else if (Cropped)
                {
                    CropRectangle = BoundsCalculator.CalculateCropRectangle(newImageBounds.Size, oldImageBounds.Size, CropRectangle, PointF.Empty);
                }
                
                Location = BoundsCalculator.CalculateBounds(Location, Cropped ? CropRectangle.Size : newImageBounds.Size, oldImageBounds, newImageBounds);
            }
            finally
            {
                EndSizeLock();
            }
        }
        
        public override void ScaleStateShape(float scaleX, float scaleY)
        {
            // Scaling is skipped while cropping; otherwise each coordinate of the layer's
            // OldLocation is multiplied by its axis scale.
            if (IsCropping)
            {
                return;
            }
            Location = new RectangleF(Layer.OldLocation.X * scaleX,
                Layer.OldLocation.Y * scaleY, Layer.OldLocation.Width * scaleX, Layer.OldLocation.Height * scaleY);
        }
        
        protected override void OnPictureChanged(bool resetCrop)
        {
            // Only the cache is cleared; resetCrop is ignored, so crop handling is left to
            // UpdateImageLocation.
            ClearCache();
        }
        
        // Only when the replaced configuration equals this one (by Equals) and the shape has no
        // states, it is switched to the new character with CropType.Resize in an undo group. The
        // base replacement runs in every case.
        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            if (replacementAssetInfo.OldCharacterConfiguration is not null && Configuration.Equals(replacementAssetInfo.OldCharacterConfiguration) && !HasStates)
            {
                var existingConfigurationResetCropped = CharacterShapeFactory.CharacterShapeConfigurationFactory.Create(null, replacementAssetInfo.NewCharacterConfiguration, CropType.Resize);
                using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.ChangeCharacter))
                {
                    var characterConfigurationChanger = new CharacterConfigurationChanger(CharacterFactory);
                    characterConfigurationChanger.Change(undoGroup, this, existingConfigurationResetCropped, Zaldaren.ContentLibrary.ViewModel.Instances.CharacterUsages);
                }
            }
          
            base.ReplaceAsset(replacementAssetInfo);
        }
    }
}
