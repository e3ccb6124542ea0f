/*
 * Represents a slide shape that displays a vector (SVG) asset and publishes it to the player as a
 * bwSvgImage stage object. The shape's display name can follow the asset's original file name
 * until a name is assigned explicitly, and that flag is stored in both the XML and the binary
 * serialization paths. The Initialize overloads attach the shape to a slide or placeholder and
 * select it. Replacement methods swap this shape for a new vector or picture shape. Publishing
 * builds per-state object data, adds shapes owned by states as state objects, and wraps the result
 * in a state group when the shape has states.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Triggers.EmphasisAnimation;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes
{
    [Serializable]
    public class VectorGraphic : 
        Shape, 
        IVectorGraphicShape,
        IChangePicture
    {
        internal const string LocalName = "svgimage";
        /// <summary>
        /// While true and no custom name exists, Name reports the asset's file name. Assigning Name
        /// clears it.
        /// </summary>
        private bool useFileNameForShapeName = true;

        protected override XName XName => LocalName;

        public override string PluralTriggerDescription => Zaldaren.Design.Properties.Resources.TheImages;

        protected override string DefaultTypeName => Zaldaren.Design.Properties.Resources.SvgDefaultTypeName;

        protected bool UseFileNameForShapeName { get => useFileNameForShapeName; set => useFileNameForShapeName = value; }

        /// <summary>
        /// The name is resolved in priority order: CustomName, then the file-name part of the
        /// asset's original file name (a path ending in "logo.svg" gives "logo.svg"), then the base
        /// name. The setter clears the flag first, so an explicitly set name wins over the file
        /// name even when CustomName stays empty.
        /// </summary>
        public override string Name { 
            get
            {
                if(!String.IsNullOrEmpty(CustomName))
                {
                    return CustomName;
                }

                if (UseFileNameForShapeName)
                {
                    if(!String.IsNullOrEmpty(Asset?.OriginalFilename))
                    {
                        return Path.GetFileName(Asset.OriginalFilename);
                    }
                    
                }
                return base.Name;
            }
            set
            {
                UseFileNameForShapeName = false;
                base.Name = value;
            }
        }

        public override eAccType DefaultAccType => eAccType.image;

        protected override Type LayerType => typeof(VectorGraphicLayer);

        /// <summary>
        /// Changing the picture is only offered while the editing context has a shape-on-state.
        /// </summary>
        public bool CanChange => EditingContextState.ShapeOnState != null;

        public bool CanLocalize => SupportsCultureSpecificMedia;

        public override bool CanFormat => false;

        public override bool CanChangeShapeType => false;

        public bool CanReset => false;

        /// <summary>
        /// The asset's native resolution is scaled down to fit the slide. The cast throws
        /// InvalidCastException if Asset is not an IVectorAsset.
        /// </summary>
        public Size OriginalSize => CalculateConstrainedSize(((IVectorAsset)Asset).NativeResolution);

        /// <summary>
        /// Returns the stored base name and bypasses the custom-name and file-name rules of Name.
        /// </summary>
        protected string ShapeName => base.Name;

		#region ctor
		public VectorGraphic(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        protected VectorGraphic(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public VectorGraphic() : base()
        {
        }

        public VectorGraphic(VectorGraphic other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            // Copies carry over whether the name follows the file name.
            useFileNameForShapeName = other.useFileNameForShapeName;
        }
		#endregion ctor

		#region Serialization Members

		/// <summary>
		/// The SVG feature is registered on the writer before the base element is built, so the
		/// writer must be an IModelWriter or the cast throws.
		/// </summary>
		public override XElement CreateXElement(IXWriter writer)
        {
            ((IModelWriter)writer).AddFeatureReference(ManifestFeatures.InsertSvgPicture.FeatureName);

            var xml = base.CreateXElement(writer);

            xml.Add(new XAttribute("useFileName", useFileNameForShapeName));

            return xml;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // A missing useFileName attribute reads as false through GetValueOrDefault, not as the
            // field's initial true.
            useFileNameForShapeName = ((bool?)xelement.Attribute("useFileName")).GetValueOrDefault();
        }
        #endregion Serialization Members

        #region Initialization

        public void Initialize(ISlideBase slide, string file)
        {
            // The asset is created in the slide's project and passed to the IAsset overload, which
            // rejects non-vector assets.
            if (file == null) throw new ArgumentNullException(nameof(file));

            Initialize(slide, slide.Project.Assets.CreateVectorAsset(file));
        }

        public void Initialize(ISlideBase slide, IAsset asset)
        {
            // The asset is validated before base initialization, so a null or non-vector asset
            // throws before the shape is attached to the slide.
            var vectorAsset = this.GetVectorAsset(asset);
            base.Initialize(slide);

            this.Asset = vectorAsset;
            // The field is set directly rather than through the Name setter, so the file-name flag
            // stays on.
            this.name = DefaultTypeName;

            this.LockAspectRatio = true;
            this.Center();
            this.SelectOnly(ShapeSelectionReason.Added);
        }

        public void Initialize(IPlaceholder placeHolder, IAsset asset)
        {
            var vectorAsset = this.GetVectorAsset(asset);
            Initialize(placeHolder);

            this.Asset = vectorAsset;
            this.name = DefaultTypeName;

            this.LockAspectRatio = true;

            // The layer's rectangle is scaled to fit inside the placeholder's location.
            Layer.Location = Layer.Location.ScaleToFit(placeHolder.Location);
            this.SelectOnly(ShapeSelectionReason.Added);
        }

        public void Initialize(IPlaceholder placeHolder, string imageFilePath)
        {

            Initialize(placeHolder);

            // The asset is created from the path only after placeholder initialization has run.
            Asset = Slide.Project.Assets.CreateVectorAsset(imageFilePath);
            this.LockAspectRatio = true;

            Layer.Location = Layer.Location.ScaleToFit(placeHolder.Location);
            this.SelectOnly(ShapeSelectionReason.Added);

        }
        #endregion Initialization

        #region Methods

        /// <summary>
        /// The image source is chosen in this order: an existing asset, then a file (vector or
        /// raster, decided by AssetTypeCalculator), then an in-memory image. LoadFromAsset returns
        /// the shape that replaces this one, so the final selection goes to that new shape.
        /// </summary>
        public void LoadFromReplacementImageInfo(IReplacementImageInfo replacementImageInfo)
        {
            IShape shape;
            if (replacementImageInfo.Asset != null)
            {
                shape = LoadFromAsset(replacementImageInfo.Asset);
            }
            else if (replacementImageInfo.FileInfo != null)
            {
                if (AssetTypeCalculator.IsVector(replacementImageInfo.FileInfo.FullName))
                {
                    var asset = this.Slide.Project.Assets.CreateVectorAsset(replacementImageInfo.FileInfo.FullName);
                    shape = LoadFromAsset(asset);
                }
                //Otherwise we'll load the file as an image.
                else
                {
                    var asset = this.Slide.Project.Assets.CreateAsset(replacementImageInfo.FileInfo.FullName);
                    shape = LoadFromAsset(asset);
                }
            }
            else
            {
                // The image becomes an asset in the current project file. When a custom name is
                // given, the asset's display name is calculated from it.
                var asset = ProjectFile.Current.Assets.CreateAsset(replacementImageInfo.Image, replacementImageInfo.FileInfo?.FullName, mutableAsset =>
                {
                    if(!String.IsNullOrEmpty(replacementImageInfo.CustomName))
                    {
                        mutableAsset.CalculateDisplayName(replacementImageInfo.CustomName);
                    }
                });
                shape = LoadFromAsset(asset);
            }

            shape.Select(SelectionReason.Unknown);
        }

        public void ResetToOriginalSize()
        {
            // The resize is bracketed by OnMoving/OnMoved with the Replace reason. The finally
            // block raises OnMoved even if a step throws.
            OnMoving(MoveReason.Replace);
            try
            {
                // Rotation is cleared first. The normalized rectangle keeps its position while
                // width and height take OriginalSize.
                this.Rotation = 0;
                var layer = ImagingHelper.NormalizeRectangle(this.Location);
                layer.Width = OriginalSize.Width;
                layer.Height = OriginalSize.Height;
                this.Location = layer;
            }
            finally
            {
                OnMoved(MoveReason.Replace);
            }
        }

        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            // The shape is swapped only when its own asset matches the old asset's Guid. States
            // are always forwarded so their shapes can replace the asset too. States may be null.
            if (this.AssetGuid == replacementAssetInfo.OldAsset.Guid)
            {
                LoadFromAsset(replacementAssetInfo.NewAsset);
              
            }
            States?.ReplaceAsset(replacementAssetInfo);
        }

        #endregion Methods

        #region Effects

        public override bool SupportsEffect(VisualEffect effect)
        {
            // Every visual effect falls to the default branch, so no effect is supported.
            switch (effect)
            {
                default:
                    return false;
            }
        }
        #endregion Effects

        #region Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Written under the same key that SetObjectData reads back.
            info.AddValue("useFileNameForShapeName", useFileNameForShapeName);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Returns true once the entry has been consumed by the base or matched the flag's key,
            // and false for unknown entries.
            if (base.SetObjectData(entry, c, context)) return true;

            if (Serialization.GetBoolean(entry, c, "useFileNameForShapeName", ref useFileNameForShapeName)) return true;

            return false;
        }
        #endregion
        #region Publish
        /// <summary>
        /// Position and size come from the normalized location within the scrollable parent, each
        /// rounded to int. The rotation pivot is half the rounded size, so a width of 101 gives
        /// 50.5. Scrolling is off when the shape sits on a layout. Triggers are skipped for state
        /// shapes, and the result is wrapped by CreateParentStageObject.
        /// </summary>
        public override bwStageObject GetStageObject(Zaldaren.Player.IPlayerService service, bwSlideBase slide)
        {
            var destRect = ImagingHelper.NormalizeRectangle(this.LocationInScrollableParent);

            var stageObj = new bwSvgImage(OverrideDrawingTheme(slide.DrawingTheme))
            {
                Tag = this,
                Resume = slide.Resume || AlwaysResume || this.Slide.ShouldResumeShape(this),
                Id = ((CollectionItem)this).UniqueKey,
                XPos = (int)Math.Round(destRect.Left),
                YPos = (int)Math.Round(destRect.Top),
                Width = (int)Math.Round(destRect.Width),
                Height = (int)Math.Round(destRect.Height),
                Depth = GetDepth(),
                Rotation = Rotation,
                TabEnabled = IsAccessibleToPublish.GetValueOrDefault(this.IsAccessible),
                TabIndex = GetTabIndexForPublish(slide),
                RotateXPos = Math.Abs(Math.Round(destRect.Width) / 2),
                RotateYPos = Math.Abs(Math.Round(destRect.Height) / 2),
                UseHandCursor = UseHandCursor,
                Scrolling = this.Slide is not IBaseLayout,
                FriendlyName = DisplayName,
                DragRotationProperties = new DialShapeDragRotationPropertiesBuilder(DialData).BuildProperties(),
            };

            // The base implementation returns null. Subclasses override GetSvgExtensions to supply
            // extensions.
            stageObj.SvgExtensions = GetSvgExtensions(service, slide.Slide);

            AssignAccessibility(stageObj);

            stageObj.Data = this.CreateStageObjectData(service, stageObj, slide);

            stageObj.ReferenceName = EmphasisAnimationPublisher.GetShapeRefName(this);
            stageObj.MorphReferenceName = EmphasisAnimationPublisher.GetShapeRefMorphName(this);

            if (this.HasScoringData)
            {
                // ShuffleLock is only set when scoring data exists, as the inverse of
                // IncludeInShuffle.
                stageObj.ShuffleLock = !GetScoringDataInstance().IncludeInShuffle;
            }

            //If this stage object is part of an embedded state, then the caller to this method copy the stage object contents over to 
            //the existing StageObject, so we don't need the triggers. Also, in order to boost performance, and since the embedded states
            //do not need to support tracing shapes, we don't go ahead and publish trace
            var isPartOfStates = this.IsStateShape;
            if (!isPartOfStates)
            {
                this.PublishTriggers(service, stageObj, slide);
            }

            return CreateParentStageObject(service, stageObj, slide);
        }

        protected virtual bwSvgExtensions GetSvgExtensions(Zaldaren.Player.IPlayerService playerService,  bwSlide slide)
        {
            return null;
        }

        /// <summary>
        /// Size only changes when the new asset is a vector. Replacing a vector asset fits the new
        /// native resolution within the current size. Replacing any other asset sizes the shape to
        /// the native resolution, constrained to the slide.
        /// </summary>
        protected override void OnAssetChanging(IAsset oldAsset, IAsset newAsset)
        {
            base.OnAssetChanging(oldAsset, newAsset);
            var newVectorAsset = newAsset as IVectorAsset;
            if (newVectorAsset != null)
            {
                if(oldAsset is IVectorAsset)
                {
                    this.Size = newVectorAsset.NativeResolution.ShrinkToFit(Size.ToSize());
                }
                else
                {
                    this.Size = CalculateConstrainedSize(newVectorAsset.NativeResolution);
                }
               
            }
        }
        /// <summary>
        /// Without states, the published object is returned unchanged. Otherwise each state's
        /// top-level shapes, other than its default shape, are published. Those whose parent
        /// container is a shape state become state objects of the child stage object. A state group
        /// is built when the child ends up with one.
        /// </summary>
        protected override bwStageObject CreateParentStageObject(Zaldaren.Player.IPlayerService service, bwStageObject childStageObject, bwSlideBase slide)
        {
            if (!HasStates)
            {
                return childStageObject;
            }
            var readOnlyStates = States.AsReadOnly();
            // The initial state is matched by name, ignoring case. If none matches, offsets use a
            // default rectangle.
            var initialState = readOnlyStates.FirstOrDefault(state => state.Name.Equals(InitialState, StringComparison.OrdinalIgnoreCase));

            foreach (var state in readOnlyStates)
            {
                
                // Each state gets a fresh bwSlide, used as the target for AddChild.
                var stateSlide = new bwSlide();

                foreach (var stateShape in state.Shapes.Where(shape => shape != state.DefaultShape && shape.Parent == null))
                {
                    foreach (var shapeState in stateShape.GetPlayerShapes(service))
                    {
                        var stageObj = shapeState.GetStageObject(service, slide);
                        if (stageObj != null)
                        {
                            var parentContainer = shapeState.GetParentContainer;
                            (parentContainer)?.AddChild(service, stateSlide, stageObj);

                            if (parentContainer is IShapeState shapeStateContainer)
                            {
                                // Positions are made relative to the initial state's default
                                // shape. A stage X of 300 with that shape at X 100 becomes 200.
                                var normalizeRectangle = ImagingHelper.NormalizeRectangle(initialState?.DefaultShape?.Location ?? default);
                                stageObj.XPos = stageObj.XPos - (int)normalizeRectangle.X;
                                stageObj.YPos = stageObj.YPos - (int)normalizeRectangle.Y;
                                AssignStateGroupChildAccType(childStageObject, stageObj);
                                childStageObject.AddStateObject(stageObj);
                            }
                        }
                    }
                }
            }

            bwStageObject parentStageObj = null;
            if (childStageObject is not null && childStageObject.HasStateGroup)
            {
                parentStageObj = CreateStateGroup(childStageObject);
            }
            return parentStageObj ?? childStageObject;
        }
        #endregion

        #region Private Methods
        private IVectorAsset GetVectorAsset(IAsset asset)
        {
            // A null asset throws ArgumentNullException, and a non-vector asset throws
            // ArgumentException.
            if (asset == null) throw new ArgumentNullException(nameof(asset));
            var vectorAsset = asset as IVectorAsset;
            if (!(asset is IVectorAsset))
            {
                throw new ArgumentException(nameof(asset));
            }
            return vectorAsset;
        }

        private IShape LoadFromAsset(IAsset asset)
        {
            // A VectorAsset replaces this shape with a new vector graphic shape, and any other
            // asset with a picture shape. The new shape is returned.
            return (asset is VectorAsset)
                ? (IShape)ReplaceWithNewShapeType<IVectorGraphicShape, IVectorGraphicShape>(this, asset)
                : ReplaceWithNewShapeType<IVectorGraphicShape, IPictureShape>(this, asset);
        }

        private Size CalculateConstrainedSize(Size size)
        {
            // The scale is the larger of the height and width ratios to the slide, so the size
            // only ever shrinks. 1920x1080 on a 960x540 slide gives scale 2 and 960x540. 500x100
            // gives about 0.93 and stays unchanged. The int casts truncate.
            double scale = Math.Max((double)size.Height / Slide.Size.Height, (double)size.Width / Slide.Size.Width);

            if (scale > 1)
            {
                size.Height = (int)(size.Height / scale);
                size.Width = (int)(size.Width / scale);
            }

            return size;
        }

        private bwObjectData CreateStageObjectData(Zaldaren.Player.IPlayerService service, bwStageObject stageObj, bwSlideBase slide)
        {
            bwObjectData result = null;

            // With states, object data is built for every state info; non-default states are added
            // to the stage object inside CreateObjectData. The default state's data is returned
            // before ShapeStatePublisher runs. Without states, this shape serves as its own state
            // info.
            if (States.Count > 0)
            {
                foreach (var stateInfo in States.OfType<IShapeStateInfo>())
                {
                    var stateData = CreateObjectData(stageObj, service, stateInfo, slide.Slide);
                    if (stateInfo.IsDefault)
                    {
                        result = stateData;
                    }
                }

                var publisher = new ShapeStatePublisher(this, States, slide, service, stageObj);
                publisher.PublishStates();
            }
            else
            {
                result = CreateObjectData(stageObj, service, this, slide.Slide);
            }

            return result;
        }

        /// <summary>
        /// Publishing requires a vector asset in addition to the base conditions.
        /// </summary>
        public override bool CanPublish => this.Asset is IVectorAsset && base.CanPublish;

        private bwObjectData CreateObjectData(bwStageObject stageObj, Zaldaren.Player.IPlayerService service, IShapeStateInfo stateInfo, bwSlide slide)
        {
            bwObjectData objData = null;
            // Null data is returned only for a hidden shape with no triggers, not clickable, not
            // part of a drag, and with an empty normalized location.
            if (!stateInfo.Appearance.Visible && !this.RootShape.HasTriggers && 
                !this.Slide.RootSlide.IsClickableShape(this) && !this.RootShape.IsPartOfDragOperation(stageObj))
            {
                if (ImagingHelper.NormalizeRectangle(Location).IsEmpty)
                {
                    return objData;
                }
            }

            // The shape on the state is preferred over the shape on the slide. Negative width or
            // height is passed to PublishSvgAsset as flip flags while the published size uses
            // absolute values.
            if (((stateInfo.ShapeOnState ?? stateInfo.ShapeOnSlide) is IVectorGraphicShape shapeOnState))
            {
                var altText = GetAltText(service, out bool useHidden);
                objData = new bwObjectData
                {
                    ImageData = new bwImageData
                    {
                        Width = (int)System.Math.Abs(Math.Round(shapeOnState.Width)),
                        Height = (int)System.Math.Abs(Math.Round(shapeOnState.Height)),
                        Asset = ((IVectorAsset)shapeOnState.Asset).PublishSvgAsset(service, shapeOnState.Width < 0, shapeOnState.Height < 0),
                        AltText = altText,
                        AltTextOverridesText = useHidden,
                    }
                };

                // Combined language output stores a per-language text reference. Separated output
                // replaces the alt text with the one for the publish language.
                if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                {
                    objData.ImageData.AltTextRef = Zaldaren.Design.Publish.LanguageReferenceHelper.CreateLanguageTextReference(service, slide, lang => Zaldaren.Bridgewater.JsonUtils.EncodeVarText(GetAltTextForLanguage(service, lang)));
                }
                else if (service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
                {
                    objData.ImageData.AltText = GetAltTextForLanguage(service, service.PublishSettings.Language);
                }
            }
            else
            {
               // When neither shape is a vector graphic, the error is reported silently and
               // objData stays null.
               ErrorReporter.SendSilentlyAsync(new Exception($"InsertSvgPicture: expected to create object data for a VectorGraphic, but instead got a {stateInfo.ShapeOnState} or {stateInfo.ShapeOnSlide}? StateInfo is {stateInfo}")).Forget();// #40926 fallback here - this should be an IVectorGraphicShape and it's not
            }

            // Non-default states are added even when objData is null.
            if (!stateInfo.IsDefault)
            {
                var objState = new bwObjectState
                {
                    Name = (stateInfo.IsAdornment) ? ShapeStateAdornmentNameBuilder.BuildStateAdornmentString("_default", ShapeStates.NameToAdornmentDictionary[stateInfo.Name]) : stateInfo.Name,
                    Data = objData,
                };
                if (stateInfo is IShapeState shapeState)
                {
                    // A state's tags list all of its shapes except its default shape.
                    objState.Tags.AddRange(shapeState.Shapes.Where(shape => shape != shapeState.DefaultShape));
                }
                stageObj.AddState(objState);
            }

            // Adornment flags map to AccState bits: Checked to Focused, Hover to Hover, Down to
            // Pressed. A Hover|Down state sets both matching bits.
            if (objData != null && stateInfo.IsAdornment && ShapeStates.NameToAdornmentDictionary.TryGetValue(stateInfo.Name, out var accState))
            {
                if (accState.HasFlag(ShapeStateAdornment.Checked))
                {
                    objData.AccState |= 1 << (int)bwAccState.Focused;
                }
                if (accState.HasFlag(ShapeStateAdornment.Hover))
                {
                    objData.AccState |= 1 << (int)bwAccState.Hover;
                }
                if (accState.HasFlag(ShapeStateAdornment.Down))
                {
                    objData.AccState |= 1 << (int)bwAccState.Pressed;
                }
            }
            return objData;
        }
        #endregion Private members
    }

}
