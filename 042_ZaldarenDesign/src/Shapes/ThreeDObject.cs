using System.Threading.Tasks;
using System.IO;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Common.Video.Encoding.UI;
using Zaldaren.Configuration;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.ThreeDMedia;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

using HttpUtility = Zaldaren.Web.HttpUtility;
using MainForm = Zaldaren.Design.UI.MainForm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// Represents a 3d object on the stage.
    /// </summary>
    [Serializable]
    public sealed class ThreeDObject : Picture, IThreeDObjectShape, IShapeInitializesFromAsset
    {
        /// <summary>
        /// Keys shared by XML attributes and binary serialization; renaming one breaks loading of
        /// files already saved with the old key.
        /// </summary>
        private static class SerializationConstants
        {
            public const string ModelGuidName = "modelGuid";
            public const string ModelCustomName = "modelCustomName";
        }

        public const string LocalName = "threedobj";

        /// <summary>
        /// The doubled braces escape to literal braces for string.Format, so the output passes a
        /// JSON object string holding the data URI as its second argument.
        /// </summary>
        private const string ModelAssetJsFileFormat = "window.globalLoadJsAsset('{0}', '{{\"dataUri\": \"{1}\"}}');";

        private const int DefaultShapeSize = 300;

        private IAsset? modelAsset;
        private Guid modelAssetGuid;

        private ThreeDObjectDialog? dialog;
        private IThreeDObjectModelData? modelData;
        private string? modelCustomName;

        /// <summary>
        /// When true, the model thumbnail is not updated when the model is loaded.
        /// </summary>
        private bool skipThumbnailOnModelLoad;

        /// <summary>
        /// True if the class is currently in the Dispose method.
        /// </summary>
        private bool disposing;

        private bool notifyingThreeDObjectChanged;

        /// <summary>
        /// Gets the model asset.
        /// </summary>
        /// <remarks>
        /// Returns null if the asset could not be found or if the shape does not belong
        /// to a slide that belongs to a project.
        /// </remarks>
        public IAsset? ModelAsset
        {
            get
            {
                var assets = Assets;

                if (assets is null)
                {
                    return null;
                }

                // The lookup result is cached, so later changes to the project's asset list are
                // not seen once an asset has been found. A miss returns null and is retried on the
                // next call.
                return modelAsset ??= assets.FindAsset(modelAssetGuid);
            }
        }

        /// <summary>
        /// Gets the model asset guid.
        /// </summary>
        public Guid ModelAssetGuid => modelAssetGuid;

        /// <summary>
        /// Gets the root shape as a three dimensional object shape.
        /// </summary>
        public IThreeDObjectShape? Root3DShape => RootShape as IThreeDObjectShape;

        /// <summary>
        /// The model data used for states.
        /// </summary>
        /// <remarks>
        /// Only returns actual model data if the shape is a state shape.
        /// </remarks>
        public IThreeDObjectModelData ModelData
        {
            get
            {
                // A default shape, or a state shape with no override of its own, reads the root
                // shape's data; this can be null when there is no root 3D shape.
                if (IsDefaultShape || IsStateShape && modelData is null)
                {
                    return Root3DShape?.ModelData;
                }
                else
                {
                    // Shapes with their own data create an empty model data on first read, so
                    // callers never see null here.
                    return modelData ??= new ThreeDObjectModelData();
                }
            }
            set
            {
                // A default shape never stores data itself; writes go to the root so every state
                // sees the change.
                if (IsDefaultShape && Root3DShape is not null)
                {
                    Root3DShape.ModelData = value;
                }
                else
                {
                    if (IsStateShape)
                    {
                        // Shape is a state-shape.
                        // Compare the new data with the root shape.
                        // If the new data is the same as the root shape then 
                        // data becomes null as this is what needs to be written to
                        // the package.
                        if (Root3DShape?.ModelData is not null && Root3DShape.ModelData.Equals(value))
                        {
                            // Indicate no change from root shape.
                            value = null;
                        }
                    }

                    modelData = value;

                    // Update the transforms.
                    Jtf.Run(async () => await EditorApi.SetTransformsAsync(ModelData).ConfigureAwait(true));

                    // The delay lets rapid successive writes settle before a screen capture is
                    // taken.
                    DelayedUpdateThumbnail(300);
                    NotifyThreeDObjectChanged();

                    // Propagate change to state shapes.
                    foreach (var state in States)
                    {
                        // Only state shapes of the 3D object kind are notified; the re-entrancy
                        // guard in NotifyThreeDObjectChanged is per instance.
                        if (state.DefaultShape is ThreeDObject threeDObject)
                        {
                            threeDObject.NotifyThreeDObjectChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets if a model is loaded into the model browser.
        /// </summary>
        public bool IsModelLoaded => dialog?.Browser?.IsModelLoaded ?? false;

        /// <summary>
        /// Gets if the editor dialog is visible.
        /// </summary>
        public bool IsEditorVisible => dialog?.InteractiveMode ?? false;

        /// <inheritdoc/>
        public override bool SupportsRoundedCorners => false;

        /// <inheritdoc/>
        public override bool SupportsStates => false;

        /// <inheritdoc/>
        protected override string DefaultTypeName => Zaldaren.Design.Properties.Resources.ThreeDObject;

        /// <inheritdoc/>
        protected override XName XName => LocalName;

        /// <inheritdoc/>
        protected override Type LayerType => typeof(ThreeDObjectLayer);

        /// <summary>
        /// The scripting API for the three dimensional object.
        /// </summary>
        private ThreeDObjectEditorApi? EditorApi => EditorDialog?.EditorApi;

        /// <summary>
        /// The editor dialog that is associated with the shape.
        /// </summary>
        /// <remarks>
        /// If the dialog has not been created, the <see cref="CreateDialog"/> 
        /// method is called.
        /// </remarks>
        private ThreeDObjectDialog? EditorDialog
        {
            get
            {
                // Reading this property has the side effect of creating and showing the dialog and
                // starting a model load. The disposing check stops a dialog being recreated during
                // teardown.
                if (dialog is null && !disposing)
                {
                    CreateDialog();
                }

                return dialog;
            }
        }

        /// <summary>
        /// Gets the joinable task factory from the IOC container for performing async work that might not
        /// need to be awaited.
        /// </summary>
        private JoinableTaskFactory Jtf => Autofac.ResolutionExtensions.Resolve<JoinableTaskFactory>(
            ContainerFactoryBase.Container);

        /// <summary>
        /// Gets the main form of the ribbon UI.
        /// </summary>
        private static MainForm? MainForm => Zaldaren.Windows.Forms.Forms.MainFormBase.Current as MainForm;

        /// <summary>
        /// Gets the slide view control of the ribbon UI.
        /// </summary>
        private static SlideView? SlideView => MainForm?.SlideView;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeDObject"/> class.
        /// </summary>
        public ThreeDObject()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeDObject"/> class.
        /// </summary>
        /// <param name="xelement">The xml element object.</param>
        /// <param name="context">The xml context object.</param>
        public ThreeDObject(XElement xelement, IXContext context)
            : base(xelement, context)
        {
            // The explicit Guid conversion throws when the attribute is missing, unlike
            // ReadXElement, which falls back to Guid.Empty.
            modelAssetGuid = (Guid)xelement.Attribute(SerializationConstants.ModelGuidName);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeDObject"/> class.
        /// </summary>
        /// <param name="other">The object to clone.</param>
        /// <param name="copyOptions">The copy options.</param>
        public ThreeDObject(ThreeDObject other, CopyOptions copyOptions)
            :
            base(other, copyOptions)
        {
            modelAssetGuid = other.modelAssetGuid;
            // Model data is cloned, not shared, so edits to the copy don't move the source's
            // model.
            modelData = ObjectCloner.CloneMember(other.modelData, copyOptions);
            modelCustomName = other.modelCustomName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeDObject"/> class.
        /// </summary>
        /// <remarks>
        /// Do not use this constructor directly.  Used for serialization only.
        /// </remarks>
        private ThreeDObject(SerializationInfo info, StreamingContext context)
            :
            base(info, context)
        {
            modelAssetGuid = Serialization.GetGuid(info, SerializationConstants.ModelGuidName, modelAssetGuid);
        }

        /// <summary>
        /// Initializes the three dimensional object.
        /// </summary>
        /// <param name="slide">The slide the shape belongs to.</param>
        /// <param name="asset">The asset used to create the thumbnail.</param>
        /// <param name="customName">The custom name for the model.</param>
        /// <param name="aiGenerated">If the model was downloaded by using the AI features.</param>
        /// <param name="browser">The browser instance to use.</param>
        public void Initialize(ISlideBase slide, IThreeDObjectAsset asset, string? customName, bool aiGenerated,
            ThreeDObjectBrowser? browser = null)
        {
            // The model file itself is kept as a separate asset; the shape's own picture asset
            // holds only the thumbnail.
            modelAssetGuid = asset.Guid;
            modelCustomName = customName;
            CustomName = customName;
            ModelData.AiGenerated = aiGenerated;

            // A one-pixel placeholder bitmap gives the shape a picture asset until the first
            // thumbnail capture replaces it.
            using (var bitmap = new Bitmap(1, 1))
            {
                // The size is set after Initialize, which could otherwise size the shape from the
                // placeholder bitmap; centering must follow sizing.
                Initialize(slide, slide.Project.Assets.CreateAsset(bitmap, ApplyCustomName));
                Width = DefaultShapeSize;
                Height = DefaultShapeSize;
                CenterOnStage();
                CreateDialog(browser);
            }
        }

        /// <summary>
        /// Gets the model URI.
        /// </summary>
        /// <param name="storeItem">If not null, the data URI is created from the store item instead of the model asset.</param>
        /// <returns>A data URI.</returns>
        public string GetModelUri(PublishBackingStoreItem? storeItem = null)
        {
            // With no store item or no bytes, the URI is built from the model asset's working
            // file, which must then exist.
            if (storeItem?.Bytes is null)
            {
                return HttpUtility.Get3dObjectDataUri(ModelAsset!.WorkingFilename);
            }
            else
            {
                return HttpUtility.Get3dObjectDataUri(storeItem.Bytes);
            }
        }

        /// <summary>
        /// Switches the editor dialog into pan mode.
        /// </summary>
        public void PanMode()
        {
            InteractiveMode(ThreeDObjectDialog.InputMode.Pan);
        }

        /// <summary>
        /// Switches the editor dialog into zoom mode.
        /// </summary>
        public void ZoomMode()
        {
            InteractiveMode(ThreeDObjectDialog.InputMode.Zoom);
        }

        /// <inheritdoc/>
        public override void OnShapeButtonClicked(ShapeButtonClickEventArgs e)
        {
            if (e.Button == ShapeButton.Edit && e.MouseButtons == System.Windows.Forms.MouseButtons.Left)
            {
                // Makes this shape the only selection before editing, so formatting commands act
                // on it.
                if (FormatterContext.Shapes.FirstOrDefault() != this)
                {
                    Layer.Layers.ClearSelection();
                    Select(SelectionReason.MouseDown);
                }

                InteractiveMode(ThreeDObjectDialog.InputMode.Rotate);
            }
            else
            {
                base.OnShapeButtonClicked(e);
            }
        }

        /// <inheritdoc/>
        public override void Paste(ShapePasteEventArgs e)
        {
            base.Paste(e);
            // A pasted copy keeps the thumbnail it arrived with instead of recapturing it on load.
            InitializeWithoutThumbnail();
        }

        /// <inheritdoc/>
        public override void Delete(DeleteReason reason)
        {
            base.Delete(reason);
            DetachDialogLayoutHandlers();
            // Closing and dropping the dialog lets a later access create a fresh one if the shape
            // comes back.
            dialog?.Close();
            dialog = null;
        }

        /// <inheritdoc/>
        public override void UpdateAfterCopy()
        {
            base.UpdateAfterCopy();

            // Attach to SlideView events.
            SlideView.SlideChanged += SlideView_SlideChanged;
        }

        /// <inheritdoc/>
        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);
            xelement.Add(new XAttribute(SerializationConstants.ModelGuidName, modelAssetGuid));
            writer.AddMediaReference(modelAssetGuid);

            // Written even when empty; ReadXElement maps a missing attribute to an empty string.
            xelement.Add(new XAttribute(SerializationConstants.ModelCustomName, modelCustomName));
            if (modelData is not null)
            {
                xelement.Add(modelData.CreateXElement(writer, "object3ddata"));
            }

            // Marks the package as needing 3D object support in the player.
            writer.AddFeatureReference(ManifestFeatures.Object3d.FeatureName);

            return xelement;
        }

        /// <inheritdoc/>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            modelAssetGuid = xelement.HasAttribute(SerializationConstants.ModelGuidName) ? (Guid)xelement.Attribute(SerializationConstants.ModelGuidName) : Guid.Empty;
            modelCustomName = xelement.HasAttribute(SerializationConstants.ModelCustomName) ? (string)xelement.Attribute(SerializationConstants.ModelCustomName) : string.Empty;
            // Without the element the existing data is kept, not cleared.
            modelData = xelement.HasElement("object3ddata") ? new ThreeDObjectModelData(xelement.Element("object3ddata")!, context) : modelData;
        }

        /// <inheritdoc/>
        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            base.ReplaceAsset(replacementAssetInfo);

            // The base replaces the thumbnail asset; this covers the case where the replaced asset
            // is the model.
            if (modelAssetGuid == replacementAssetInfo.OldAsset.Guid)
            {
                modelAssetGuid = replacementAssetInfo.NewAsset.Guid;
            }
        }

        /// <inheritdoc/>
        public override void AddAssetReference(IAssetUsageCalculator calculator)
        {
            base.AddAssetReference(calculator);

            // Increment the model asset usage count.
            // Note! The ModelAsset property is used to get the asset and not the private
            // member.  
            // This is so that any orphan models can be deleted by the AssetMaintainer when the
            // file times out.
            // If there is no asset or no reference to the model, then an exception is thrown when
            // publishing or exporting the file.
            calculator.AddReference(this, ModelAssetGuid);
        }

        /// <inheritdoc/>
        protected override void AddAssetReference(IAssetUsageCalculator calculator,
            Guid assetGuid)
        {
            // Other assets of this shape, such as the regenerated thumbnail, are counted only
            // weakly.
            calculator.AddWeakReference(this, assetGuid);
        }

        /// <inheritdoc/>
        public override List<Guid> GetAssetGuids()
        {
            var assets = base.GetAssetGuids();

            if (ModelAssetGuid != Guid.Empty)
            {
                assets.Add(ModelAssetGuid);
            }

            return assets;
        }

        /// <inheritdoc/>
        public override void OnDeserializationComplete(object? sender)
        {
            base.OnDeserializationComplete(sender);

            // Attach to SlideView events.
            SlideView.SlideChanged += SlideView_SlideChanged;
        }

        /// <summary>
        /// Attached to the slide-view changed event.
        /// </summary>
        private void SlideView_SlideChanged(object? sender, EventArgs e)
        {
            // Returning to this shape's slide reloads the editor but keeps the current thumbnail;
            // leaving it closes any open developer tools.
            if (SlideView.Slide == Slide)
            {
                InitializeWithoutThumbnail();
            }
            else if (dialog?.Browser?.IsDevToolsOpen ?? false)
            {
                dialog.Browser.CloseDevTools();
            }
        }

        /// <inheritdoc/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(SerializationConstants.ModelGuidName, modelAssetGuid);
            info.AddValue(SerializationConstants.ModelCustomName, modelCustomName);

            if (modelData is not null)
            {
                info.AddValue("object3ddata", modelData);
            }
        }

        /// <inheritdoc/>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetGuid(entry, c, SerializationConstants.ModelGuidName, ref modelAssetGuid))
            {
                return true;
            }

            if (Serialization.GetString(entry, c, SerializationConstants.ModelCustomName, ref modelCustomName))
            {
                return true;
            }

            // Model data is optional in the stream and only present when the shape had its own.
            if (Serialization.GetValue(entry, "object3ddata") is object obj)
            {
                modelData = (ThreeDObjectModelData)obj;
                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        protected override void OnRemoved(EventArgs e)
        {
            base.OnRemoved(e);
            DetachDialogLayoutHandlers();
            dialog?.Close();
            dialog = null;
        }

        /// <summary>
        /// Detaches the layout handlers attached in <see cref="CreateDialog"/>.
        /// </summary>
        private void DetachDialogLayoutHandlers()
        {
            SlideView.Stage.SizeChanged -= UpdateDialogLayout;
            SlideView.Stage.Scrolled -= UpdateDialogLayout;
            SlideView.Stage.ZoomChanged -= UpdateDialogLayout;
            SlideView.Stage.Changed -= UpdateDialogLayout;
            this.Moved -= ThreeDObject_Changed;
            this.Rotated -= ThreeDObject_Changed;
        }

        /// <inheritdoc/>
        protected override void OnRestored(ShapeRestoredEventArgs e)
        {
            base.OnRestored(e);

            // Focus moves from the floating dialog back to the slide view so keyboard input
            // reaches the stage.
            SlideView.Focus(); // need to change the focus from the dialog to the slide view.
        }

        /// <inheritdoc/>
        protected override void DisposeManagedResources()
        {
            // Set first so event handlers and EditorDialog reads during teardown don't recreate
            // the dialog.
            disposing = true;

            // These handlers were attached in CreateDialog and on copy or load; detaching them
            // stops the stage calling back into a disposed shape.
            SlideView.SlideChanged -= SlideView_SlideChanged;
            SlideView.Stage.SizeChanged -= UpdateDialogLayout;
            SlideView.Stage.Scrolled -= UpdateDialogLayout;
            SlideView.Stage.ZoomChanged -= UpdateDialogLayout;
            SlideView.Stage.Changed -= UpdateDialogLayout;

            if (dialog is not null)
            {
                dialog.OnWindowDeactivating -= Dialog_OnDeactivating;
                dialog.Browser.OnModelLoaded -= Dialog_OnModelLoaded;
                dialog.Close();
                dialog = null;
            }

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Initializes a new model without updating the thumbnail.
        /// </summary>
        private void InitializeWithoutThumbnail()
        {
            // This is used when copying a three dimensional object.
            // We need to prevent the thumbnail from being updated so that the same thumbnail
            // is used.
            skipThumbnailOnModelLoad = true;
            // Reading the property creates and shows the dialog if it does not exist yet.
            _ = EditorDialog; // this is the equivalent of calling EditorDialog.
        }

        /// <summary>
        /// Creates the editor dialog.
        /// </summary>
        /// <remarks>
        /// No-Op if the dialog already exists.
        /// </remarks>
        private void CreateDialog(ThreeDObjectBrowser? browser = null)
        {
            if (dialog is not null)
            {
                return;
            }

            // Create a modeless dialog (non-modal).
            dialog = new ThreeDObjectDialog(this, browser)
            {
                WindowStartupLocation = WindowStartupLocation.Manual
            };

            // Losing focus ends editing, via StageMode, and saves the transforms and thumbnail.
            dialog.OnWindowDeactivating += Dialog_OnDeactivating;

            dialog.Browser.OnModelLoaded += Dialog_OnModelLoaded;

            dialog.Loaded += (s, e) => UpdateDialogLayout();
            // The dialog floats over the stage, so any stage resize, scroll, zoom or change must
            // move it to keep it over the shape.
            SlideView.Stage.SizeChanged += UpdateDialogLayout;
            SlideView.Stage.Scrolled += UpdateDialogLayout;
            SlideView.Stage.ZoomChanged += UpdateDialogLayout;
            SlideView.Stage.Changed += UpdateDialogLayout;

            this.Moved += ThreeDObject_Changed;
            this.Rotated += ThreeDObject_Changed;

            // Intentionally don't wait on task.
            dialog.Show();
            // The dialog must exist before the load, because LoadModel goes through EditorDialog.
            LoadModel();
        }

        /// <summary>
        /// Loads the model asynchronously.
        /// </summary>
        private void LoadModel()
        {
            // Nothing is loaded when the asset or its working file is missing.
            if (!string.IsNullOrEmpty(ModelAsset?.WorkingFilename) && EditorDialog is not null)
            {
                Jtf.RunAsync(async () =>
                {
                    // Runs without being awaited; failures are not seen by the caller.
                    await EditorDialog.Browser.LoadModelAsync(GetModelUri(), ModelData).ConfigureAwait(true);
                }).Forget();
            }
        }

        /// <summary>
        /// Attached to the model loaded event.
        /// </summary>
        private void Dialog_OnModelLoaded()
        {
            // The skip flag stays set after a paste or slide switch until InteractiveMode clears
            // it, so those reloads keep the existing thumbnail.
            if (!skipThumbnailOnModelLoad)
            {
                Jtf.Run(async () => await EditorApi.UpdateTransformsAsync(ModelData).ConfigureAwait(true));
                DelayedUpdateThumbnail(400);
                NotifyThreeDObjectChanged();
            }
        }

        /// <summary>
        /// Attached to the Shape position changed.
        /// </summary>
        private void ThreeDObject_Changed(object? sender, EventArgs e)
        {
            // Layout and thumbnail wait until the drag ends, so dragging does not trigger a
            // capture for every step.
            if (!IsLeftMouseButtonDown())
            {
                UpdateDialogLayout();
                DelayedUpdateThumbnail(400);
            }
        }

        /// <summary>
        /// Attached to the SlideView SizeChanged event.
        /// </summary>
        private void UpdateDialogLayout(object? sender, EventArgs e)
        {
            UpdateDialogLayout();
        }

        /// <summary>
        /// Positions the dialog
        /// </summary>
        private void UpdateDialogLayout()
        {
            if (EditorDialog is null)
            {
                return;
            }

            // The floor of 0.001 percent keeps the dialog size above zero; at 150 percent, a
            // 300-unit shape gives a 450-pixel dialog.
            var zoomFactor = Math.Max(SlideView.ZoomPercent, 0.001f) / 100.0f;

            EditorDialog.Width = Width * zoomFactor;
            EditorDialog.Height = Height * zoomFactor;

            // The shape's center is mapped from stage to client to screen coordinates, and half
            // the size is taken off to center the dialog over it.
            var screenPoint = SlideView.Stage.PointToScreen(SlideView.Stage.StageToClient(System.Drawing.Point.Round(Location.Center())));
            EditorDialog.PosX = screenPoint.X - EditorDialog.Width / 2;
            EditorDialog.PosY = screenPoint.Y - EditorDialog.Height / 2;

            EditorDialog.InvalidateMeasure();
            EditorDialog.UpdateLayout();
        }

        /// <summary>
        /// Attached to the model dialog deactivating event.
        /// </summary>
        private void Dialog_OnDeactivating()
        {
            StageMode();
        }

        /// <summary>
        /// Delays updating the thumbnail for the model.
        /// The delay allows for fast viewport interaction.
        /// </summary>
        private void DelayedUpdateThumbnail(int delay = 400)
        {
            Jtf.RunAsync(async () =>
            {
                await Task.Delay(delay).ConfigureAwait(true);
                // The capture touches UI objects, so it must run on the main thread after the
                // delay.
                await Jtf.SwitchToMainThreadAsync();
                UpdateThumbnail();
            }).Forget();
        }

        /// <summary>
        /// Updates the thumbnail for the model by capturing the image in the scene.
        /// </summary>
        private void UpdateThumbnail()
        {
            // Skipped until the model is loaded and the shape is on a layer, so a blank scene is
            // never captured as the thumbnail.
            if (!IsModelLoaded || Layer?.Layers is null || EditorDialog is null)
            {
                return;
            }

            // The capture overwrites the current thumbnail file; the new asset is then made from
            // that file.
            EditorDialog.ScreenCapture(Asset.WorkingFilename);

            void setAsset()
            {
                Asset = ProjectFile.Current.Assets.CreateAsset(Asset.WorkingFilename, ApplyCustomName);
            }

            // Disable undo for setting the asset.
            using (UndoManager.DisableUndoRegistration())
            {
                setAsset();
            }
        }

        private void ApplyCustomName(IMutableAsset mutableAsset)
        {
            // The display name and asset type change only when a non-blank custom name is set.
            if (!string.IsNullOrWhiteSpace(modelCustomName))
            {
                mutableAsset.DisplayName = modelCustomName;
                mutableAsset.AssetType = AssetType.GenericAnimationContent;
            }
        }

        /// <summary>
        /// Stages the 3D object.
        /// </summary>
        private void StageMode()
        {
            // Stage the mode.
            if (disposing || EditorApi is null)
            {
                Zaldaren.Diagnostics.Loggers.Object3d.LogWarning("Dialog was active while the shape is disposing.");
                return;
            }

            // Fetches the final transforms from the editor before the capture, so the thumbnail
            // matches the saved data.
            Jtf.Run(async () => await EditorApi.UpdateTransformsAsync(ModelData).ConfigureAwait(true));

            UpdateThumbnail();

            // Restores the shape hidden by InteractiveMode, where Opacity is set to 0 while the
            // dialog covers it.
            Opacity = 100;
            MainForm!.Activate();
            Layer.Invalidate();
            NotifyThreeDObjectChanged();
        }

        /// <summary>
        /// Switches the editor dialog into the interactive mode specified by <paramref name="inputMode"/>.
        /// </summary>
        private void InteractiveMode(ThreeDObjectDialog.InputMode inputMode)
        {
            using (var grouping = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ThreeDObjectTransactionName,
                       UndoAction))
            {
                // The shape's state is recorded before editing, so undo returns it and UndoAction
                // pushes the restored transforms into the editor.
                grouping.Add(this);
                // Hides the stage picture while the live dialog is drawn on top of it.
                Opacity = 0;
                skipThumbnailOnModelLoad = false;
                EditorDialog?.EnterInteractiveMode(inputMode);
            }
        }

        /// <summary>
        /// Action used when undoing changes.
        /// </summary>
        public void UndoAction()
        {
            Jtf.Run(async () => await EditorApi.SetTransformsAsync(ModelData).ConfigureAwait(true));
            NotifyThreeDObjectChanged();
        }

        /// <inheritdoc/>
        protected override void CheckAsset(IAsset asset)
        {
            if (asset is null)
            {
                throw new ArgumentNullException(nameof(asset));
            }
        }

        private void NotifyThreeDObjectChanged()
        {
            // Guards against re-entry when a change notification causes another notification on
            // the same shape.
            if (notifyingThreeDObjectChanged)
            {
                return;
            }

            notifyingThreeDObjectChanged = true;
            try
            {
                OnThreeDObjectChanged();
            }
            finally
            {
                notifyingThreeDObjectChanged = false;
            }
        }

        private void OnThreeDObjectChanged()
        {
            ThreeDObjectContext.NotifyThreeDObjectChanged();
            MakeDirty(true);
            NotifyThumbnailChanged();
            Appearance.Change();
        }

        /// <inheritdoc/>
        public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slide)
        {
            var stageObject = (bwThreeDObject)base.GetStageObject(service, slide);

            if (service.Html5)
            {
                AddData(service, stageObject);
            }

            return stageObject;
        }

        /// <inheritdoc/>
        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
        {
            service.HasThreeDObjectMedia = true;
            return new bwThreeDObject(OverrideDrawingTheme(slide.DrawingTheme));
        }

        private void AddData(IPlayerService service, bwThreeDObject stageObject)
        {
            var assets = bwContent.AssetLib;

            // Taken so concurrent publishing of the same shape does not write its data or model
            // files at the same time.
            lock (SyncRoot)
            {
                // Add the model asset
                var modelAssetCombined = PublishModelAsset(service);
                stageObject.Data.ThreeDObjectData = new bwThreeDObjectData(
                    modelAssetCombined,
                    ModelData.EnableOrbit,
                    ModelData.EnableKeys,
                    ModelData.EnablePan,
                    ModelData.EnableZoom,
                    ModelData.AiGenerated,
                    ModelData.ModelRotation,
                    ModelData.ModelPosition,
                    ModelData.CameraRotation,
                    ModelData.CameraPosition,
                    ModelData.CameraFov,
                    ModelData.CameraZoom);
            }
        }

        private bwAsset PublishModelAsset(IPlayerService service)
        {
            string getFileName(IAsset asset)
            {
                return asset.UniqueKey + asset.AssetFileExtension;
            }

            static string getJsFileName(IAsset asset)
            {
                return asset.UniqueKey + ".js";
            }

            (string fileName, string fullPath, string url) getUri(Func<IAsset, string> getFileName)
            {
                var fileName = getFileName(ModelAsset!);
                var fullPath = Path.Combine(service.ContentFolder, fileName);

                return (fileName, fullPath, $"{service.ContentFolderName}/{fileName}");
            }

            // Create gltf asset.
            var glftUri = getUri(getFileName);

            // Create js asset.
            var jsUri = getUri(getJsFileName);
            var modelAssetCombined = bwContent.AssetLib.AddAsset(new bwAsset(bwAssetType.Object3d)
            {
                Html5Url = jsUri.url,
                LocalUrl = jsUri.url
            });

            // A cached script file from an earlier publish is reused; if there is none, or saving
            // it fails, the script is generated again.
            var publishBackingStoreItem = service.Cache.Get<PublishBackingStoreItem>(jsUri.fileName);

            if (publishBackingStoreItem is null || !publishBackingStoreItem.SaveToFile(jsUri.fullPath))
            {
                var json = GetModelUri(new PublishBackingStoreItem(glftUri.fileName));
                // The script wraps the model's data URI so the player can load it with a script
                // tag.
                File.WriteAllText(jsUri.fullPath,
                    string.Format(ModelAssetJsFileFormat, modelAssetCombined.LocalUrl, json));

                // Cache the js file.
                service.Cache.Add(jsUri.fileName,
                    new PublishBackingStoreItem(jsUri.fullPath));
            }

            // When exporting we need to include the js file and not the model asset itself.
            service.AddFile(jsUri.fullPath);

            return modelAssetCombined;
        }

        /// <summary>
        /// Gets if the left mouse button is down.
        /// </summary>
        private static bool IsLeftMouseButtonDown()
        {
            // GetAsyncKeyState takes virtual-key 1 for the left mouse button; a non-zero masked
            // result is taken as down.
            return (user32.GetAsyncKeyState(1) & STATE_THUMBNAILDIRTY) != 0;
        }
    }
}
