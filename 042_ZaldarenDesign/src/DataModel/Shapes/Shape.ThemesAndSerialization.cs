/*
 * Gives the generic shape its theme lookups, appearance-change notifications, cloning, legacy
 * deserialization, undo restore and player publishing. Theme colors and fonts come from the owning
 * slide, or from the current project when there is none, and theme-change calls pass on to each
 * shape state before marking the shape dirty. Appearance changes run in two steps: the changing
 * step stores the area to repaint in the shared renderrect field, and the changed step invalidates
 * that area, resets it and fires handlers. Restore snapshots bounds, names and alt text before the
 * base restore, then compares them to choose which notifications to send. Publishing builds a
 * stage object, exports it to a file and adds triggers, data and an optional parent object.
 */
namespace Zaldaren.Design.DataModel.Shapes
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Windows.Forms;
    using Zaldaren.Design.Shapes.Controls.Dials;
    using Zaldaren.Design;
    using Zaldaren.Design.Accessibility;
    using Zaldaren.Design.Animations;
    using Zaldaren.Design.Document;
    using Zaldaren.Design.Triggers;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Publish.Player;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Layout;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Model;
    using Zaldaren.Globalization;
    using Zaldaren.DataModel;
    using Zaldaren.DataModel.Animations;
    using Zaldaren.DataModel.Design.Appearance;
    using Zaldaren.DataModel.Design.Shapes;
    using Zaldaren.DataModel.Design.Shapes.Controls.Dials;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.SimpleModels;
    using Zaldaren.DataModel.SimpleTypes;
    using Zaldaren.DataModel.Triggers;
    using Zaldaren.Player;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Timeline.Model;
    using Zaldaren.Undo;
    using Zaldaren.Windows.Forms.Forms;
    using Zaldaren.Design.Ai;
    using Zaldaren.Design.ErrorList.Issues;
    using static Zaldaren.Design.Shape.Messages;
    using Zaldaren.Bridgewater.Player.Objects;
    using Zaldaren.Bridgewater.Player.Objects.StageObjects;
    using ShapeModel = Zaldaren.DataModel.Design.Shapes.ShapeModel;

    public abstract partial class Shape<TModel> : Zaldaren.Timeline.DataModel.Model.TimeCollectionItem<TModel>, IShape, IPlayerShape
        where TModel: ShapeModel, new()
    {
        public IThemeColors ThemeColors
        {
            get
            {
                // The null-coalescing fallback covers two cases: no owning slide, and a slide
                // whose own ThemeColors is null. In both, the project's current colors are used.
                return Slide?.ThemeColors ?? ProjectProvider.CurrentThemeColors;
            }
        }

        public IThemeFonts ThemeFonts
        {
            get
            {
                // Follows the same fallback as ThemeColors, so a shape that is not on a slide
                // still resolves fonts from the current project.
                return Slide?.ThemeFonts ?? ProjectProvider.CurrentThemeFonts;
            }
        }

        public virtual void PerformThemeColorsChanged()
        {
            // While a live preview is running, the cached thumbnail is kept. The preview is
            // temporary, so rebuilding the thumbnail for it would be wasted work.
            if (!LivePreview.LivePreviewing)
            {
                ClearThumbnail();
            }

            // HasStates is checked first so shapes without states never touch the States
            // collection. Each state then gets the same notification, because states carry their
            // own appearance that may depend on theme colors.
            if (HasStates)
            {
                foreach (IShapeState state in States.AsReadOnly())
                {
                    state.PerformThemeColorsChanged();
                }
            }

            MakeDirty(true);
        }

        /// <summary>
        /// Mirrors PerformThemeColorsChanged for fonts: the thumbnail is cleared outside live
        /// preview, states are notified in turn, and the shape is marked dirty last.
        /// </summary>
        public virtual void PerformThemeFontsChanged()
        {
            if (!LivePreview.LivePreviewing)
            {
                ClearThumbnail();
            }

            if (HasStates)
            {
                foreach (IShapeState state in States.AsReadOnly())
                {
                    state.PerformThemeFontsChanged();
                }
            }

            MakeDirty(true);
        }

        /// <summary>
        /// The base shape strokes its outline centred on the path. Being virtual, a derived shape
        /// can return another alignment.
        /// </summary>
        public virtual PenAlignment PenAlignment
        {
            get
            {
                return PenAlignment.Center;
            }
        }

        /// <summary>
        /// True only when the shape's owning slide is itself a shape state, which means the shape
        /// sits inside a state rather than directly on a slide.
        /// </summary>
        public bool IsShapeStateAppearance
        {
            get
            {
                return Slide is IShapeState;
            }
        }

        /// <summary>
        /// Returns the requested cap type unchanged. Being virtual, a derived shape can map it to
        /// another cap.
        /// </summary>
        public virtual CapType GetCapType(CapType capType)
        {
            return capType;
        }

        /// <summary>
        /// Handlers are stored in the component's Events list under a shared key, so no delegate
        /// field is kept per shape.
        /// </summary>
        public event AppearanceChangeEventHandler AppearanceChanging
        {
            add
            {
                Events.AddHandler(EventAppearanceChanging, value);
            }

            remove
            {
                Events.RemoveHandler(EventAppearanceChanging, value);
            }
        }

        /// <summary>
        /// Runs before the handlers fire: it records which area must be repainted
        /// once the change is applied. A dashed line or a thinner width can leave pixels outside
        /// the new outline, so the current render rectangle is kept. Any other property keeps it as
        /// well.
        /// </summary>
        private void SendOnAppearanceChangingEvent(AppearanceChangeEventArgs e)
        {
            switch (e.Prop)
            {
                case AppearanceProp.LineType:
                    // Only a change to Dashed stores the old rectangle. Changing from dashed to
                    // another type leaves renderrect as it was.
                    if (e.NewValue.Equals(LineType.Dashed))
                    {
                        renderrect = Layer.RenderRectangle;
                    }

                    break;
                case AppearanceProp.LineWidth:
                    // Example: a width going from 3 to 1 gives 3 > 1, so the wider old rectangle
                    // is kept for repainting. Going from 1 to 3 stores nothing, and
                    // OnAppearanceChanged then repaints the whole shape instead.
                    if (Convert.ToInt32(e.OldValue) > Convert.ToInt32(e.NewValue))
                    {
                        renderrect = Layer.RenderRectangle;
                    }

                    break;
                default:
                    renderrect = Layer.RenderRectangle;
                    break;
            }

            // Handlers are fired only after renderrect has been recorded, so a handler that reads
            // or changes layout cannot affect the rectangle stored for this change.
            FireEvent(EventAppearanceChanging, e);
        }

        public virtual void OnAppearanceChanging(AppearanceChangeEventArgs e)
        {
            // Runs at once, before the change is applied, so the old render rectangle is kept and
            // handlers of AppearanceChanging see the state before the change.
            SendOnAppearanceChangingEvent(e);
        }

        public event AppearanceChangeEventHandler AppearanceChanged
        {
            add
            {
                Events.AddHandler(EventAppearanceChanged, value);
            }

            remove
            {
                Events.RemoveHandler(EventAppearanceChanged, value);
            }
        }

        /// <summary>
        /// Pairs with OnAppearanceChanging. The rectangle stored there is used once and then reset
        /// here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual void OnAppearanceChanged(AppearanceChangeEventArgs e)
        {
            // During a restore, thumbnail updates are suspended around the repaint and the
            // handlers, then resumed at the end, so the steps of a restore do not each rebuild the
            // thumbnail.
            if (e.Restore)
            {
                SuspendThumbnailUpdate();
            }

            // A stored rectangle means the old render area may be larger than the new one, so that
            // exact area is invalidated. Resetting it to Empty makes a later change with no
            // changing step fall back to a full Invalidate.
            if (!renderrect.IsEmpty)
            {
                Invalidate(renderrect);
                renderrect = Rectangle.Empty;
            }
            else
            {
                Invalidate();
            }

            MakeDirty(true);

            // Shadow and picture-fill changes keep the cache. Every other property clears it so
            // the shape is redrawn from the updated appearance.
            if (e.Prop != AppearanceProp.Shadow &&
                e.Prop != AppearanceProp.PictureFill)
            {
                ClearCache();
            }

            FireEvent(EventAppearanceChanged, e);

            // Outside a restore, the thumbnail is cleared so it is rebuilt from the new
            // appearance. Inside one, resuming updates takes care of it.
            if (e.Restore)
            {
                ResumeThumbnailUpdate(EditingContextState.IsDefault, true);
            }
            else
            {
                ClearThumbnail();
            }
        }

        /// <summary>
        /// Every clone overload ends in Clone(ShapeCloneEventArgs). This one passes empty args,
        /// which then target this shape's own collection.
        /// </summary>
        public override object Clone()
        {
            return Clone(CloneEventArgs.Empty);
        }

        /// <summary>
        /// Puts the clone into the given collection rather than this shape's own, e.g. when copying
        /// into another slide.
        /// </summary>
        public IShape Clone(IShapeCollection shapes)
        {
            var e = new ShapeCloneEventArgs(CloneEventArgs.Empty, shapes);
            return Clone(e);
        }

        public IShape Clone(CloneEventArgs e)
        {
            var shapeArgs = new ShapeCloneEventArgs(e, Shapes);
            return Clone(shapeArgs);
        }

        /// <summary>
        /// The copy is added to the target collection before its children are cleared, so the clone
        /// starts with no children. Only a Copy clone gets a fresh default ID, and only when this
        /// shape belongs to a collection; other reasons keep the copied ID.
        /// </summary>
        public virtual IShape Clone(ShapeCloneEventArgs e)
        {
            var retVal = (IShape)base.Clone();
            e.Shapes.Add(retVal);

            retVal.Children.Clear();

            if (e.Reason == CloneReason.Copy)
            {
                if (Shapes != null)
                {
                    Shapes.SetDefaultID(retVal);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads one legacy serialization entry at a time. The base class goes first, then each
        /// known key is tried in order, and the method returns as soon as one branch reports a
        /// match. False means no key here matched the entry. Object-valued entries are turned into
        /// XML-backed model parts, and the matching cached wrapper field is reset (and disposed
        /// where it is disposable) so it is built again from the model.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c,
            StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (entry.GetInt32(c, "id", Model.Id))
            {
                return true;
            }

            if (entry.GetInt32(c, "_state", Model.State))
            {
                return true;
            }

            object value;
            if ((value = entry.GetValue("animations")) != null)
            {
                var animations = value as IShapeAnimations;
                if (animations != null)
                {
                    // Converts the old animations object into the model form. Setting the cached
                    // field to null makes the animations wrapper come from the new model the next
                    // time it is used.
                    Model.Animations = new ShapeAnimationsModel(animations.CreateXElement(null, "abc"));
                }

                this.animations = null;
                return true;
            }

            if ((value = entry.GetValue("children")) != null)
            {
                var childcollections = value as IChildCollection;
                if (childcollections != null)
                {
                    // Children, triggers, states and appearance are disposed as well as set to
                    // null, because the old wrappers may hold resources that the rebuilt model no
                    // longer uses.
                    Model.Children = new ChildListModel
                    {
                        InnerElement = childcollections.CreateXElement(null, "abc")
                    };
                }
                children?.Dispose();
                children = null;
                return true;
            }

            if (entry.GetInt32(c, "zorder", Model.ZOrder))
            {
                return true;
            }

            if ((value = entry.GetValue("triggers")) != null)
            {
                var triggercollection = value as ITriggerCollection;
                if (triggercollection != null)
                {
                    Model.Triggers = new TriggersModel()
                    {
                        InnerElement = triggercollection.CreateXElement(EmptyWriter.Empty, "abc")
                    };
                }

                _triggers?.Dispose();
                _triggers = null;
                return true;
            }

            if ((value = entry.GetValue("hyperlink")) != null)
            {
                var hyperlink_ = value as IHyperlink;
                if (hyperlink_ != null)
                {
                    Model.Hyperlink = new HyperlinkModel(hyperlink_.CreateXElement(EmptyWriter.Empty, "abc"));
                }

                hyperlink = null;
                return true;
            }

            if (entry.GetString(c, "editingcontext", Model.EditingContext))
            {
                return true;
            }

            if ((value = entry.GetValue("_shapestates")) != null)
            {
                var shapestates_ = value as IShapeStates;
                if (shapestates_ != null)
                {
                    Model.States = new ShapeStatesModel()
                    {
                        InnerElement = shapestates_.CreateXElement(EmptyWriter.Empty, "abc")
                    };
                }

                _shapestates?.Dispose();
                _shapestates = null;
                return true;
            }

            if (entry.GetString(c, "initialstate", Model.InitialState))
            {
                return true;
            }

            if ((value = entry.GetValue("appearance")) != null)
            {
                var appearance_ = value as IAppearance;
                if (appearance_ != null)
                {
                    Model.Appearance = new ShapeAppearanceModel(appearance_.CreateXElement(EmptyWriter.Empty, "abc"));
                }

                _appearance?.Dispose();
                _appearance = null;
                return true;
            }

            // This legacy key writes into Model.Name, the same target as the "name" key below.
            if (entry.GetString(c, "specializedHotLinkID", Model.Name))
            {
                return true;
            }

            if (entry.GetSize(c, "slidesize", Model.DesignedSlideSize))
            {
                return true;
            }

            if (entry.GetRectangleF(c, "location", Model.Location))
            {
                return true;
            }

            if (entry.GetSingle(c, "rotation", Model.Rotation))
            {
                return true;
            }

            if (entry.GetString(c, "name", Model.Name))
            {
                return true;
            }

            if (entry.GetBoolean(c, "useHandCursor", Model.UseHandCursor))
            {
                return true;
            }

            // Colors go through a local passed by ref. The model's color key is changed only when
            // the entry matched, so an unmatched entry leaves it untouched.
            Color color = Model.ColorKey.Value;
            if (entry.GetColor(c, "colorkey", ref color))
            {
                Model.ColorKey.Value = color;
                return true;
            }

            if (entry.GetSingle(c, "opacity", Model.Opacity))
            {
                return true;
            }

            if (entry.GetString(c, "groupid", Model.GroupId))
            {
                return true;
            }

            if (entry.GetString(c, "text", Model.Text))
            {
                return true;
            }

            if (entry.GetString(c, "formattedtext", Model.FormattedText))
            {
                return true;
            }

            if (entry.GetGuid(c, "assetguid", Model.AssetGuid))
            {
                return true;
            }

            if (entry.GetString(c, "customName", Model.CustomName))
            {
                return true;
            }

            if (entry.GetGuid(c, "placeholderguid", Model.Placeholder.Guid))
            {
                return true;
            }

            if (entry.GetEnumValue<PlaceholderType>("placeholdertype", Model.Placeholder.Type))
            {
                return true;
            }

            if (entry.GetString(c, "placeholdersubtype", Model.Placeholder.SubType))
            {
                return true;
            }

            if ((value = entry.GetValue("additionalProperties")) != null)
            {
                // An entry under this key marks the shape as loaded from a legacy format. Its
                // hashtable is wrapped in a new property bag whose model is then shared with the
                // shape's model.
                isLegacy = true;

                propertyBag = new PropertyBag((Hashtable)value);
                Model.PropertyBag = propertyBag.Model;
                return true;
            }

            if ((value = entry.GetValue("propertyBag")) != null)
            {
                // The newer property bag entry is used as given. A value of another type leaves
                // the model's bag unchanged but still counts as handled.
                propertyBag = value as PropertyBag;
                if (propertyBag != null)
                {
                    Model.PropertyBag = propertyBag.Model;
                }

                return true;
            }

            if (entry.GetString(c, "alttext", Model.AltText))
            {
                return true;
            }

            if (entry.GetBoolean(c, "accessible", Model.IsAccessible))
            {
                return true;
            }

            if ((value = entry.GetValue("scoringdata")) != null)
            {
                var scoringData = value as IScoringData;
                if (scoringData != null)
                {
                    Model.ScoringData = new ShapeScoringDataModel()
                    {
                        InnerElement = scoringData.CreateXElement(EmptyWriter.Empty, "abc")
                    };
                }

                this.scoringdata = null;
                return true;
            }

            if ((value = entry.GetValue("padding")) != null)
            {
                var padding = value as IShapePadding;
                if (padding != null)
                {
                    Model.Padding = new ShapePaddingModel(padding.CreateXElement(EmptyWriter.Empty, "abc"));
                }

                _padding = null;
                return true;
            }

            if (entry.GetGuid(c, "serializedparentguid", Model.ParentGuid))
            {
                return true;
            }

            if ((value = entry.GetValue("dragDropProperties")) != null)
            {
                var dragDropProps = value as IDragDropProperties;
                if (dragDropProps != null)
                {
                    Model.DragDropProperties = new ShapeDragDropPropertiesModel()
                    {
                        InnerElement = dragDropProps.CreateXElement(EmptyWriter.Empty, "DragDropProperties")
                    };
                }

                this.dragDropProperties = null;
                return true;
            }

            if ((value = entry.GetValue("dialData")) != null)
            {
                var dialdata = value as IDialData;
                if (dialdata != null)
                {
                    Model.DialData = new DialDataModel(
                        dialdata.CreateXElement(EmptyWriter.Empty, "abc"));
                }

                this.dialData = null;
                return true;
            }

            // Theme color and font overrides are stored as XML under their own element names, so
            // the override model keeps the original element layout.
            if ((value = entry.GetValue("themecolorsoverride")) != null)
            {
                Model.ColorMapOverride =
                    new ShapeColorMapOverrideModel()
                    {
                        InnerElement = ((IThemeColors)value).CreateXElement(EmptyWriter.Empty, "themecolorsoverride")
                    };

                return true;
            }

            if ((value = entry.GetValue("themefontsoverride")) != null)
            {
                Model.FontMapOverride = new ShapeFontMapOverrideModel()
                {
                    InnerElement = ((IThemeFonts)value).CreateXElement(EmptyWriter.Empty, "themefontsoverride")
                };

                return true;
            }

            if ((value = entry.GetValue("colorschemeoverride")) != null)
            {
                Model.ColorSchemeOverride = (ThemeColorScheme)value;
                return true;
            }

            if (entry.GetSingle(c, "builtInDefaultTextScaleFactor", Model.BuiltInDefaultTextScaleFactor))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Derived shapes can return a larger restore state to snapshot more than bounds and
        /// rotation.
        /// </summary>
        protected virtual ShapeRestoreState GetRestoreState()
        {
            return new ShapeRestoreState();
        }

        protected virtual void SaveRestorePoint(ShapeRestoreState rstate)
        {
            rstate.Bounds = Location;
            rstate.Rotation = Rotation;
        }

        /// <summary>
        /// Reports movement when the location differs, or when the location is equal but the
        /// rotation differs. Example: same bounds with rotation going from 0 to 45 returns true.
        /// </summary>
        protected virtual bool MovedOnRestore(ShapeRestoreState rstate)
        {
            if (Location.Equals(rstate.Bounds))
            {
                return !Rotation.Equals(rstate.Rotation);
            }

            return true;
        }

        /// <summary>
        /// Snapshots bounds, rotation, layer location, display name and alt text before the base
        /// restore, then compares them afterwards so that only the values that actually changed
        /// send notifications.
        /// </summary>
        public override void Restore(IHistoryState state)
        {
            var rstate = GetRestoreState();
            SaveRestorePoint(rstate);
            if (HasLayer)
            {
                Layer.SaveLocation();
            }

            var displayName = DisplayName;
            var altText = AltText;

            base.Restore(state);

            // The cached layer path is cleared on every restore, moved or not, because the
            // restored model may describe a different outline.
            ClearLayerPath();

            if (MovedOnRestore(rstate))
            {
                OnMoving(MoveReason.ResizeOrRelocate);
                OnMoved(MoveReason.ResizeOrRelocate);
                if (HasLayer)
                {
                    Layer.NotifyMoving(MoveReason.ResizeOrRelocate);
                    // Rotation is set on the layer before location, and both are set between
                    // NotifyMoving and NotifyMoved, so layer listeners see one move.
                    Layer.Rotation = Rotation;
                    Layer.Location = Location;
                    Layer.NotifyMoved(MoveReason.ResizeOrRelocate);
                }

                var size = Size;

                // A pure move keeps the saved size, so size-change notifications are sent only
                // when the restored bounds have a different size.
                if (!size.Equals(rstate.Bounds.Size))
                {
                    NotifySizeChanged();
                    MakeDirty(true);
                }

                if (Parent != null)
                {
                    // A parent lays out its children again after this shape's bounds change.
                    LayoutTransaction.DoLayout(Parent, this, "Bounds");
                }

                if (HasLayer)
                {
                    Layer.StageContext?.Resize();
                }
            }

            base.NotifyTimeChanged();

            // Names are compared as they were before and after the restore, so the name-change
            // notice carries both old and new values.
            if (displayName != DisplayName)
            {
                NotifyNameChanged(displayName, DisplayName);
            }

            if (!string.Equals(altText, AltText))
            {
                ApplicationDispatcher.Messages.Dispatch(new AltTextChanged(this));
            }

            MakeDirty(true);
            var slide = Slide;
            if (slide != null)
            {
                slide.NotifyThumbnailChanged();
                // When the shape has triggers, the slide is treated as a trigger and told of a
                // change, so trigger state reflects the restored shape.
                if (HasTriggers)
                {
                    ((ITrigger)slide).Change(false);
                }
            }

            TimeLayerContext?.Invalidate();

            // Raised last, with the snapshot taken before the restore, so handlers can compare old
            // bounds with the shape's new state.
            OnRestored(new ShapeRestoredEventArgs(this, rstate));
        }

        public virtual string HotLinkId
        {
            get
            {
                // The default ID is the unique key followed by "_hot". A project, when present,
                // may replace it through the ref argument.
                var hotLinkId = string.Format(UniqueKey + "_hot");
                if (Project != null)
                {
                    Project.GetShapeHotLinkId(this, ref hotLinkId);
                }

                return hotLinkId;
            }
        }

        public bool UseHandCursor
        {
            get
            {
                return Model.UseHandCursor;
            }

            set
            {
                // The undo entry is registered before the model changes, so it records the old
                // value. Setting the same value adds nothing to undo history.
                if (Model.UseHandCursor != value)
                {
                    this.RegisterUndo(Resources.UseHandCursorTransactionName, nameof(UseHandCursor));
                    Model.UseHandCursor = value;
                    MakeDirty(false);
                }
            }
        }

        protected void ExportMetaSource(IPlayerService playerService, IList<MetaSource> metaFiles,string linkId, bool includeText, int jpegQuality = 80, IList<ExternalSwf> externalSwfs = null)
        {
            // With text, the sources are converted to AS3 in the temp folder, and the resulting
            // file is added as a player component only if it exists. Without text, they are
            // converted to AS2 straight into the content folder, and the returned path is not
            // used.
            if (includeText)
            {
                var f = MetaSource2Swf.ConvertToAs3(metaFiles, linkId, playerService.TempFolder, jpegQuality,
                    externalSwfs);
                if (File.Exists(f))
                {
                    playerService.AddComponent(f);
                }
            }
            else
            {
                MetaSource2Swf.ConvertToAs2(metaFiles, linkId, playerService.ContentFolder, jpegQuality, externalSwfs);
            }
        }

        protected void ExportHotLink(IPlayerService service, string hotlinkId, Metafile hotMeta)
        {
            // Builds one source from the single hot metafile at the shape's location, marks it as
            // a vectored hotspot, and always exports it through the AS3 branch.
            var hotSource = MetaSource.FromMetafiles(new[] { hotMeta }, Location);
            hotSource[0].Vectored = true;
            hotSource[0].Hotspot = true;
            ExportMetaSource(service, hotSource, hotlinkId, true);
        }

        protected virtual void CreateStageObjectDataInstance(IPlayerService service, bwStageObject stageObj, bwSlideBase slide)
        {
            // Only the file name of the shape's SWF path is passed on, e.g. "Shape" + key +
            // ".swf", without its folder.
            var stageObjectDataArgs = new ObjectDataEventArgs2()
            {
                StageObj = stageObj,
                Service = service,
                Filename = Path.GetFileName(CreateSwfPath(service)),
                Slide = slide
            };

            stageObj.Data = CreateStageObjectDataInstance(stageObjectDataArgs);
        }

        public virtual bwStageObject GetStageObject(IPlayerService service, bwSlideBase slide)
        {
            var stageObj = CreateStageObject(service, slide);

            if (stageObj != null)
            {
                // Shapes that act as states do not publish triggers of their own.
                if (!IsStateShape)
                {
                    PublishTriggers(service, stageObj, slide);
                }

                CreateStageObjectDataInstance(service, stageObj, slide);
                // When a parent stage object is created, it wraps and replaces the shape's own
                // object in the result. Otherwise the shape's object is returned.
                stageObj = CreateParentStageObject(service, stageObj, slide) ?? stageObj;
            }

            return stageObj;
        }

        protected virtual string CreateSwfPath(IPlayerService service)
        {
            return Path.Combine(service.ContentFolder, "Shape" + UniqueKey + ".swf");
        }

        protected virtual bwStageObject CreateStageObject(IPlayerService service, bwSlideBase slide)
        {
            // Tagging the stage object with this shape and its reference names lets later
            // publishing steps link it back to this shape and its animations.
            var stageObj = CreateStageObjectInstance(service, slide);
            if (stageObj != null)
            {
                stageObj.Tag = this;
                stageObj.ReferenceName = EmphasisAnimationPublisher.GetShapeRefName(this);
                stageObj.MorphReferenceName = EmphasisAnimationPublisher.GetShapeRefMorphName(this);
            }

            RectangleF bounds;
            var path = CreateSwfPath(service);
            // The export runs under the GDI lock and is called even when no stage object was
            // created. Its bounds are then passed to InitializeStageObject.
            using (GdiSafeLock.Enter())
            {
                bounds = Export(slide, service, path, stageObj, slide);
            }

            InitializeStageObject(stageObj, bounds, service, slide);

            // Drag-rotation properties are built only for a real stage object whose dial type is
            // not None.
            if (stageObj != null && DialData.DialType != DialType.None)
            {
                var builder = new DialShapeDragRotationPropertiesBuilder(DialData);
                stageObj.DragRotationProperties = builder.BuildProperties();
            }

            return stageObj;
        }

        public virtual IPlayerContainer GetPlayerContainer
        {
            get
            {
                // A parent that is a player container takes priority. Otherwise the owning slide
                // acts as the container.
                if (HasParent && Parent is IPlayerContainer)
                {
                    return Parent as IPlayerContainer;
                }

                return Slide;
            }
        }

        public virtual void AddPlayerEvents(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
        {
            AddPlayerEventsCore(service, timeLine, stageObj);
        }

        /// <summary>
        /// Explicit interface members forward to the shape's own CanPublish and GetStageObject, so
        /// a derived override applies through the interface as well.
        /// </summary>
        bool IPlayerShape.CanPublish
        {
            get
            {
                return CanPublish;
            }
        }

        bwStageObject IPlayerShape.GetStageObject(IPlayerService service, bwSlideBase slide)
        {
            return GetStageObject(service, slide);
        }
    }
}
