/*
 * Part of the base for presentation shapes: it reports and remaps the asset, variable and layout
 * references a shape holds, keeps asset usage counts in step as the shape joins or leaves a shape
 * collection, and resolves its text, placeholder, names and selection. Most lookups go through the
 * owning collection (Shapes), from which Slide, Project and Layer.Layers are reached, so a shape
 * with no owner falls back to the current project and has no slide. Shapes that are states of
 * another shape defer to their root shape for empty text, for the placeholder and, for a state's
 * default shape, for the display name. Name and Id changes go through undo registration and raise
 * a name-change notification.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Undo;

#nullable enable

namespace Zaldaren.Design.DataModel.Shapes
{
    /// <summary>
    /// Forms a base class for presentation shape elements.
    /// </summary>
    /// <remarks>
    /// Implements the <see cref="Zaldaren.Timeline.Interfaces.Model.ITime" />.
    /// Implements the <see cref="Zaldaren.Design.DataModel.Shapes.IShape" />.
    /// Implements the <see cref="System.ICloneable" />.
    /// </remarks>
    public abstract partial class Shape<TModel> : TimeCollectionItem<TModel>, IShape 
       where TModel: ShapeModel, new()
    {
        #region Events

        #region IAssetUser
        /// <summary>
        /// Alt text follows the new asset only when the user has not edited it: either there was no
        /// old asset, or the current text still equals the old asset's alt text. For example, with
        /// old alt "Logo", current "Logo" and new "Chart", AltText becomes "Chart"; with current
        /// "Company logo" it stays as is. A new asset with no alt text never changes it.
        /// </summary>
        protected virtual void OnAssetChanging(IAsset? oldAsset, IAsset? newAsset)
        {
            if (newAsset is { HasAltText: true })
            {
                if (oldAsset == null || oldAsset.HasAltText && string.Equals(AltText, oldAsset.AltText))
                {
                    AltText = newAsset.AltText;
                }
            }
        }

        #endregion
        #endregion

        #region Methods
        #region IAssetUser
        public Guid AssetGuid
        {
            get
            {
                return AssetReference.AssetGuid;
                
            }
            set
            {
                AssetReference.AssetGuid = value;
            }
        }

        public bool HasAsset
        {
            get
            {
                // Asset is read once into a local so the null check and the IsMissing check test
                // the same instance.
                IAsset? a = Asset;
                return a != null && !a.IsMissing;
            }
        }

        /// <summary>
        /// Collects the shape's own asset, its main picture fill, picture fills of any additional
        /// appearances, and whatever the states add. Only the shape's own asset guid is checked
        /// against Guid.Empty; fill guids are added as they are, and the same guid can appear more
        /// than once.
        /// </summary>
        public virtual List<Guid> GetAssetGuids()
        {
            var assetGuids = new List<Guid>();
            var guid = this.AssetGuid;
            if (guid != Guid.Empty)
            {
                assetGuids.Add(guid);
            }

            if (Appearance.FillType == FillType.Picture)
            {
                assetGuids.Add(Appearance.PictureFill.AssetGuid);
            }

            if (this is IMultiAppearanceShape multiAppearanceShape)
            {
                assetGuids.AddRange(multiAppearanceShape.AdditionalAppearances.Where(a => a.FillType == FillType.Picture)
                    .Select(a=>a.PictureFill.AssetGuid));
            }

            // States appends its own asset guids into the same list instead of returning a new
            // one.
            States.GetAssetGuids(assetGuids);

            return assetGuids;
        }

        /// <summary>
        /// Swaps oldAssetGuid for newAsset wherever the shape or its main picture fill refers to
        /// it, then hands the same swap to every state. Both checks run, so one call can update the
        /// shape asset and the picture fill at once.
        /// </summary>
        public virtual void UpdateAsset(Guid oldAssetGuid, IAsset? newAsset)
        {
            if (this.AssetGuid == oldAssetGuid)
            {
                Asset = newAsset;
            }
            if (Appearance.PictureFill.AssetGuid == oldAssetGuid)
            {
                Appearance.PictureFill.Asset = newAsset;
            }
            States.UpdateAsset(oldAssetGuid, newAsset);
        }
        #endregion

        #region IVariableUser
        /// <summary>
        /// Gathers variable guids from triggers, from every state, and from the dial data, which
        /// counts only when a dial type is set.
        /// </summary>
        public virtual List<Guid> GetVariableGuids()
        {
            List<Guid> variableGuids = new List<Guid>();
            variableGuids.AddRange(Triggers.GetVariableGuids());
            foreach (IShapeState state in States)
            {
                variableGuids.AddRange(state.GetVariableGuids());
            }

            if (DialData.DialType != DialType.None)
            {
                variableGuids.AddRange(DialData.GetVariableGuids());
            }

            return variableGuids;
        }

        /// <summary>
        /// Hands the replacement to the triggers first and then to each state in turn.
        /// </summary>
        public virtual void UpdateVariable(Zaldaren.Design.Triggers.IVariable oldVariable, Zaldaren.Design.Triggers.IVariable? newVariable)
        {
            Triggers.UpdateVariable(oldVariable, newVariable);
            foreach (IShapeState state in States)
            {
                state.UpdateVariable(oldVariable, newVariable);
            }
        }

        /// <summary>
        /// Renames follow the same path as replacements: triggers first, then each state.
        /// </summary>
        public virtual void RenameVariable(Zaldaren.Design.Triggers.IVariable variable, string oldName, string newName)
        {
            Triggers.RenameVariable(variable, oldName, newName);
            foreach (IShapeState state in States)
            {
                state.RenameVariable(variable, oldName, newName);
            }
        }
        #endregion

        #region ILayoutUser
        /// <summary>
        /// Returns exactly one guid for the layout this shape's slide uses. When the resolved
        /// layout's InternalGuid equals the slide's LayoutGuid, that InternalGuid is returned;
        /// otherwise the layout's collection guid is returned instead.
        /// </summary>
        public virtual List<Guid> GetLayoutGuids(IProject project)
        {
            List<Guid> layoutGuids = new List<Guid>();

            IBaseLayout layout = Slide.GetLayoutCore(project);
            if (layout.InternalGuid == Slide.LayoutGuid)
            {
                layoutGuids.Add(layout.InternalGuid);
            }
            else
            {
                layoutGuids.Add(((ICollectionItem)layout).Guid);
            }
            return layoutGuids;
        }
        #endregion

        #region IExtraDataUser
        /// <summary>
        /// Defaults report no extra data, return no object for any guid and ignore updates.
        /// </summary>
        public virtual IEnumerable<Guid> GetExtraDataGuids(IProject project)
        {
            return Enumerable.Empty<Guid>();
        }

        public virtual object? GetExtraDataObject(Guid guid)
        {
            return null;
        }

        public virtual void UpdateExtraData(object extraDataObject, Guid guid)
        {
            
        }
        #endregion

        #region IAutofitSupport
        /// <summary>
        /// By default no autofit upgrade happens, so false is returned and DowngradeAutofit does
        /// nothing.
        /// </summary>
        public virtual bool UpgradeAutofit()
        {
            return false;
        }

        public virtual void DowngradeAutofit()
        {
        }
        #endregion

        #region ITriggerBranching
        public virtual void ScaleText(float scale)
        {
        }

        #endregion

        #region IShape

        /// <summary>
        /// Gets the default motion path.
        /// </summary>
        /// <returns></returns>
        public Zaldaren.Design.Shapes.MotionPaths.IMotionPath? GetDefaultMotionPath()
        {
           // Takes the Value of the last entry among the "OnStart" motion path triggers.
           return GetMotionPathTriggers("OnStart").LastOrDefault().Value;
        }
        #endregion

        #region ICollectionItem
        #region Properties
        /// <summary>
        /// A shape outside any collection falls back to ProjectProvider.Current, so this getter
        /// still yields a project for a detached shape.
        /// </summary>
        public IProject Project
        {
            get
            {
                if (Shapes == null)
                {
                    return ProjectProvider.Current;
                }
                return Shapes.Project;
            }
        }

        /// <summary>
        /// Null when the project itself is null.
        /// </summary>
        protected Zaldaren.Caching.IProjectResourceCache? Cache => Project?.Cache;


        #region ICollectionItem
        protected override void OnOwnerChanging(OwnerChangeEventArgs e)
        {
            base.OnOwnerChanging(e);

            // Usage counts are decremented before the owner changes and incremented again after
            // it. A Move skips both, so only a removal, not a move, lowers the count.
            if (e.Reason != OwnerChangeReason.Move && Assets != null)
            {
                // Runs before the owner is replaced, so the counts are lowered for the assets the
                // shape holds while still attached to the old owner.
                AssetUsageCountCalculator calculator = new AssetUsageCountCalculator();
                calculator.DecrementUsageCountsForAssetUser(this);
            }
        }

        protected override void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            base.OnOwnerChanged(e);

            // The cached collection is refreshed from the new owner; it is left as it was when the
            // owner becomes null.
            if (Owner != null)
            {
                this.shapes = this.Owner as IShapeCollection;
            }

            // Mirrors OnOwnerChanging: a move keeps the counts, any other change raises them
            // again, but only once the shape has a new owner.
            if (e.Reason != OwnerChangeReason.Move)
            {
                if (Owner != null && this.Assets != null)
                {
                    AssetUsageCountCalculator calculator = new AssetUsageCountCalculator();
                    calculator.IncrementUsageCountsForAssetUser(this);
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the shape collection.
        /// </summary>
        /// <value>The shape collection.</value>
        public virtual IShapeCollection? Shapes
        {
            get
            {
                // Lazily caches the owner cast to IShapeCollection; the field is also refreshed in
                // OnOwnerChanged.
                return this.shapes ?? (this.shapes = this.Owner as IShapeCollection);
            }
            set
            {
                // The comparison reads the getter, so an unchanged collection triggers no owner
                // change at all.
                if (Shapes != value)
                {
                    Owner = value;
                    // Keeps the layer in the same layer set as its new collection, so selection
                    // calls made through Layer.Layers work against that collection.
                    if (HasLayer && value != null)
                    {
                        Layer.Layers = value.Layers;
                    }
                }
            }
        }
        #endregion
        #endregion

        #region ICollectionItem
        /// <summary>
        /// The version combines the shape's own version with its placeholder's and slide's, so an
        /// edit to either also changes this number. For example, base 3, placeholder 5 and slide 10
        /// give 18; without a placeholder or slide the missing part simply adds nothing.
        /// </summary>
        public override int Version
        {
            get
            {
                int version = base.Version;
                IPlaceholder? placeholder = FindPlaceholder();
                if (placeholder != null)
                {
                    version += placeholder.Version;
                }

                if (Slide != null)
                {
                    version += Slide.Version;
                }
                return version;
            }
        }
        #endregion

        #region ISlide
        /// <summary>
        /// The slide is whatever the owning collection reports; with no owner there is no slide.
        /// </summary>
        protected virtual ISlideBase? GetSlideCore()
        {
            if (Shapes == null)
            {
                return null;
            }
            return Shapes.Slide;
        }

        public ISlideBase? Slide
        {
            get
            {
                return GetSlideCore();
            }
        }
        #endregion

        #region IShape
        #region IPropertyData

        #region IShapeProperty
        protected virtual string DefaultName
        {
            get { return Properties.Resources.Shape; }
        }

        #endregion

        #endregion

        #region iCloneable
        /// <summary>
        /// Copies the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        public virtual void CopyFrom(IShape source)
        {
            // Guid and Index are copied too, so the result stands for the same item rather than a
            // new one.
            this.Guid = source.Guid;
            this.Location = source.Location;
            Appearance.CopyFrom(source.Appearance);
            this.Parent = source.Parent;
            this.Index = source.Index;
            this.Rotation = source.Rotation;
            this.Text = source.Text;
            // Id is set before TypeName because setting TypeName resets Model.Id to -1; TypeName
            // is therefore only copied when the source Id is already -1, which keeps a positive Id
            // from being overwritten.
            this.Id= source.Id;
            if (Id == -1)
            {
                TypeName = source.TypeName;
            }
            this.AltText = source.AltText;
            this.IsAccessible = source.IsAccessible;
            this.Asset = source.Asset;
            this.ColorKey = source.ColorKey;
            this.Duration = source.Duration;
            this.StartTime = source.StartTime;
            this.GroupId = source.GroupId;
            this.Hidden = source.Hidden;
            this.Opacity = source.Opacity;
            this.ShowUntilEnd = source.ShowUntilEnd;
            this.Transparent = source.Transparent;
            this.UseHandCursor = source.UseHandCursor;

            Animations.CopyFrom(source.Animations);
            this.Triggers.CopyFrom(source.Triggers);
            this.DialData.CopyFrom(source.PrivateData.DialData);
            // The hyperlink is copied by serialising the source hyperlink to an XElement and
            // building a new model from it, so the copy does not share the source's hyperlink
            // object; the cached wrapper field is then cleared so it is built again from the new
            // model.
            Model.Hyperlink = new HyperlinkModel((XElement)source.Hyperlink.CreateXElement(null, "abc"));
            this.hyperlink = null;
        }
        #endregion

        #region IEditableTextEditSupport

        /// <summary>
        /// Editing reads and writes the same value as Text, so an edit goes through the Text
        /// setter's change check.
        /// </summary>
        public virtual string EditText
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }
        #endregion

        #region ISerializationSupport

        /// <summary>
        /// Used by serialisation to skip the formatted text when the model has none.
        /// </summary>
        private bool ShouldSerializeFormattedText()
        {
            return Model.FormattedText != null;
        }

        #endregion

        #region IMultiLanguageText
        /// <summary>
        /// Reads and writes the model text directly, without the state-shape fallback that Text
        /// applies.
        /// </summary>
        public string InternalText
        {
            get
            {

                return (string)Model.Text;
            }
            set
            {
                Model.Text = value;
            }
        }

        protected void SetLocalizedText(CultureInfo cultureInfo, string value)
        {
            InternalText = value;
        }

        /// <summary>
        /// Text seen in the editing context, with the fallback for state shapes applied.
        /// </summary>
        protected string EditingContextText
        {
            get { return EditingContextTextHelper(EditingContextState.Text); }
        }

        protected virtual string ShapeRawText
        {
            get { return EditingContextRawText; }
        }

        /// <summary>
        /// Explicit implementation that routes the interface's RawText through the overridable
        /// ShapeRawText.
        /// </summary>
        string Zaldaren.Model.IShapeItem.RawText { get { return ShapeRawText; } }


        protected virtual string EditingContextRawText
        {
            get { return EditingContextTextHelper(EditingContextState.RawText); }
        }

        /// <summary>
        /// Non-empty text is returned as given. Empty text on a state shape that is not the default
        /// shape is taken from the root shape: its default state's shape text when there is one,
        /// otherwise the root shape's own text, which is also used when the root has no states. An
        /// empty value on any other shape stays empty.
        /// </summary>
        private string EditingContextTextHelper(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                if (IsStateShape && !IsDefaultShape)
                {
                    // For a state shape the slide is the state itself, which is why the cast to
                    // IShapeState yields the root shape.
                    var rootShape = ((IShapeState)Slide).Shape;
                    if (rootShape.States.Count == 0)
                    {
                        return rootShape.InternalText;
                    }

                    var rootState = rootShape.States.Default.ShapeOnState;
                    if (rootState != null)
                    {
                        return rootState.InternalText;
                    }
                    else
                    {
                        return rootShape.InternalText;
                    }

                }
            }
            return text;
        }

        /// <summary>
        /// The base shape has no plain text; the empty string is returned.
        /// </summary>
        public virtual string InternalPlainText
        {
            get
            {
                return string.Empty;
            }

        }

        #endregion

        #region IShapeItem

        /// <summary>
        /// The getter applies the state-shape fallback and then GetTextCore with the current
        /// drawing theme. The setter compares with the stored text, not the resolved text, so
        /// assigning the inherited text to a state shape that has none of its own still stores it.
        /// </summary>
        public virtual string Text
        {
            get
            {
                string text = EditingContextText;
                return GetTextCore(text);
            }
            set
            {
                if (EditingContextState.Text != value)
                {
                    SetTextCore(value);
                }
            }
        }

        /// <summary>
        /// Gets the shape text for the specified language.
        /// </summary>
        /// <param name="language">The language you'd like to get the text for.</param>
        /// <returns></returns>
        public virtual string GetTextForLanguage(Zaldaren.Translation.ILanguage language)
        {
            // The base ignores the language and returns the same text as Text.
            return Text;
        }

        public virtual void ResetPlaceholderText()
        {
        }

        /// <summary>
        /// Clears only the text stored in the editing context; a state shape then shows its root's
        /// text again through the fallback.
        /// </summary>
        public virtual void ResetText()
        {
            EditingContextState.Text = string.Empty;  
        }


        /// <summary>
        /// True when the resolved text, fallback included, is non-empty.
        /// </summary>
        protected bool HasText
        {
            get { return !string.IsNullOrEmpty(EditingContextText); }
        }

        public string GetTextCore(string text)
        {      
            return GetTextCore(text, DrawingTheme);
        }

        /// <summary>
        /// Overridable hook for turning stored text into displayed text using the theme; the base
        /// returns it unchanged.
        /// </summary>
        protected virtual string GetTextCore(string text, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            return text;
        }

        protected virtual void SetTextCore(string value)
        {
            // SetTextCore compares against the raw stored text, not inherited text, so
            // writing an identical value does not mark the shape dirty.
            if (EditingContextState.Text != value)
            {
                EditingContextState.Text = value;
                MakeDirty(true);
            }
        }

        #endregion

        #endregion

        #region ISlide

        /// <summary>
        /// Invoked when [slide background changed].
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public virtual void OnSlideBackgroundChanged(EventArgs e)
        {
            // Only shapes filled with the slide background depend on it, so only they are marked
            // dirty.
            if(Appearance.FillType== FillType.Background)
            {
                MakeDirty(true);
            }

            foreach (IShapeState shapeState in States)
            {
                // Each state's default shape is checked the same way; when it uses the background
                // fill, both that shape and its state are marked dirty.
                IShape? shape = shapeState.DefaultShape;
                if (shape != null && shape.Appearance.FillType == FillType.Background)
                {
                    shape.MakeDirty(true);
                    shapeState.MakeDirty(true);
                }
            }
        }

        #endregion

        #region DisposableBase


        /// <summary>
        /// Performs the dispose and any managed code.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Each owned object is disposed and its field set to null, so a second call skips what
            // is already released.
            base.DisposeManagedResources();
            ClearCache();
            ClearFont();
            if (layer != null)
            {
                layer.Dispose();
                layer = null;
            }

            if (_triggers != null)
            {
                _triggers.Dispose();
                _triggers = null;
            }

            if (_shapestates != null)
            {
                _shapestates.Dispose();
                _shapestates = null;
            }

            if (_appearance != null)
            {
                _appearance.Dispose();
                _appearance = null;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
        }

        #endregion

        #region IPlaceholder

        /// <summary>
        /// Finds the layout placeholder by type, trying type plus subtype first when a subtype is
        /// set. When that finds nothing, it falls back to a type-only lookup unless the type is
        /// DateAndTime with a subtype, which then yields null. An Undefined type always yields
        /// null.
        /// </summary>
        protected virtual IPlaceholder? GetDefaultPlaceholder()
        {
            IPlaceholder? placeholder = null;
            if (PlaceholderType != PlaceholderType.Undefined)
            {
                if (!string.IsNullOrEmpty(PlaceHolderSubType))
                {
                    placeholder = Slide.Layout.GetPlaceholder(PlaceholderType, PlaceHolderSubType);
                }
                if (placeholder == null)
                {
                    if (string.IsNullOrEmpty(PlaceHolderSubType) || PlaceholderType != PlaceholderType.DateAndTime)
                    {
                        placeholder = Slide.Layout.GetPlaceholder(PlaceholderType);
                    }
                }
            }
            return placeholder;
        }

        /// <summary>
        /// Resolution works only when the slide has a layout that is not the slide itself. Order:
        /// placeholder guid, then type and subtype; with includeMaster also the layout's Body
        /// placeholder, then the master's Body placeholder unless the master is this slide. A
        /// default state shape that found nothing takes its parent shape's placeholder.
        /// </summary>
        public IPlaceholder? GetPlaceholder(bool includeMaster = false)
        {
            IPlaceholder? placeholder = null;
            if (Slide != null && Slide.Layout != null && Slide.Layout != Slide)
            {
                if(PlaceholderGuid != Guid.Empty)
                {
                    placeholder = Slide.Layout.GetPlaceholder(PlaceholderGuid);
                }
                if (placeholder == null)
                {
                    placeholder = GetDefaultPlaceholder();
                }
                if (includeMaster)
                {
                    if (placeholder == null)
                    {
                        placeholder = Slide.Layout.GetPlaceholder(PlaceholderType.Body);
                    }
                    if (placeholder == null && Slide != null && Slide.RootSlide != null)
                    {
                        // The master slide is reached through the root slide, so state slides and
                        // other nested slides use the master of the slide they belong to.
                        IMasterSlide master = ((ISlideBase)Slide.RootSlide).MasterSlide;
                        if (master != null)
                        {
                            if (master != Slide)
                            {
                                placeholder = master.GetPlaceholder(PlaceholderType.Body);
                            }
                        }
                    }
                }
            }
            if (placeholder == null && IsDefaultShape)
            {
                var parentShapeState = Slide as IShapeState;
                if (parentShapeState != null)
                {
                    var parentShape = parentShapeState.Shape;
                    if (parentShape != null)
                    {
                        return parentShape.Placeholder;
                    }
                }
            }
            return placeholder;
        }

        /// <summary>
        /// State shapes always use the root shape's placeholder and cache nothing. Others cache the
        /// first resolved placeholder; while it is null the lookup runs again on each read.
        /// </summary>
        public IPlaceholder? Placeholder
        {
            get
            {

                if(IsStateShape && RootShape!=null)
                {
                    return RootShape.Placeholder;
                }

                if (placeholder == null)
                {
                    placeholder = GetPlaceholder(false);
                }

                return placeholder;
            }
            set
            {
                // The check reads the getter, so the lookup may run before the value is compared.
                if (Placeholder != value)
                {
                    this.placeholder = value;


                    // Assigning a placeholder copies its guid, type and subtype into the model and
                    // renames the shape for Title and Subtitle placeholders; other types keep the
                    // current name.
                    if (this.placeholder != null)
                    {
                        PlaceholderGuid = this.placeholder.Guid;
                        if (this.placeholder.PlaceholderType == PlaceholderType.Title)
                        {
                            Name = Zaldaren.Design.Properties.Resources.Title;
                        }
                        else if (this.placeholder.PlaceholderType == PlaceholderType.Subtitle)
                        {
                            Name = Zaldaren.Design.Properties.Resources.Subtitle;
                        }

                        PlaceholderType = this.placeholder.PlaceholderType;
                        PlaceHolderSubType = this.placeholder.PlaceHolderSubType;
                    }
                    else
                    {
                        // Clearing only resets the guid; the stored type and subtype stay.
                        PlaceholderGuid=  Guid.Empty;                   
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IShape" /> has placeholder location.
        /// </summary>
        internal bool FromPlaceholder
        {
            get
            {
                // True only when a placeholder resolves and AddPlaceholderOnDelete is set.
                return Placeholder != null && AddPlaceholderOnDelete;
            }
        }

        /// <summary>
        /// Resets the appearance, then takes the name, placeholder link, location and the three
        /// user-layout flags from the given placeholder. A placeholder on a layout is linked
        /// directly; one on any other slide is replaced by the placeholder it refers to, so the
        /// shape always points at the layout level when that exists.
        /// </summary>
        public virtual void SetPlaceholder(IPlaceholder placeholder)
        {
            Appearance.Reset();
            Name = placeholder.Name;
            if (placeholder.Slide is IBaseLayout)
            {
                Placeholder = placeholder;
            }
            else
            {
                Placeholder = placeholder.Placeholder;
            }
            SetPlaceholderLocation(placeholder);
            SetState(ShapeStateFlags.UserPlaceholderLocation, placeholder.UserPlaceholderLocation);
            SetState(ShapeStateFlags.UserDefinedLocation, placeholder.UserDefinedLocation);
            SetState(ShapeStateFlags.UserDefinedSize, placeholder.UserDefinedSize);

        }

        protected virtual void SetPlaceholderLocation(IPlaceholder placeholder)
        {
            Layer.Location = placeholder.Location;
        }

        /// <summary>
        /// The shapeState argument is not used; the three user-layout flags of this shape are
        /// cleared.
        /// </summary>
        public virtual void ResetPlaceholderStates(IShapeStateInfo shapeState)
        {            
            SetState(ShapeStateFlags.UserPlaceholderLocation, false);
            SetState(ShapeStateFlags.UserDefinedLocation, false);
            SetState(ShapeStateFlags.UserDefinedSize, false);
        }

        public Guid PlaceholderGuid
        {
            get
            {
                return this.Model.Placeholder.Guid;
            }
            set
            {
                this.Model.Placeholder.Guid = value;
            }
        }

        public PlaceholderType PlaceholderType
        {
            get
            {
                return this.Model.Placeholder.Type;
            }
            set
            {
                // The change hook runs only for an actual change; repeating the same type is
                // ignored.
                if (this.Model.Placeholder.Type != value)
                {
                    this.Model.Placeholder.Type = value;
                    OnPlaceholderTypeChanged(EventArgs.Empty);
                }
            }
        }

        protected virtual void OnPlaceholderTypeChanged(EventArgs e)
        {

        }


        public string? PlaceHolderSubType
        {
            get
            {
                return this.Model.Placeholder.SubType;
            }
            set
            {
                // Same rule as PlaceholderType: the hook runs only when the subtype actually
                // changes.
                if (this.Model.Placeholder.SubType != value)
                {
                    this.Model.Placeholder.SubType = value;
                    OnPlaceholderSubTypeChanged(EventArgs.Empty);
                }
            }
        }

        protected virtual void OnPlaceholderSubTypeChanged(EventArgs e)
        {

        }

        #endregion

        #region IShape
        #region IShapeProperty

        public string GetDefaultTypeName()
        {
            return this.DefaultTypeName;
        }

        /// <summary>
        /// Appends the Id when it is positive; for example a type name "Rectangle" with Id 3 reads
        /// "Rectangle 3", while Id 0 or -1 leaves "Rectangle".
        /// </summary>
        public override string TypeName
        {
            get
            {
                string displayText = TypeNameWithoutId;
                if (this.Model.Id > 0)
                {
                    displayText += " " +  this.Model.Id;
                }
                return displayText;
               
            }
            set
            {
                // Setting a new type name sets Id to -1 so no number is appended any more, and
                // notifies with the name read before and after.
                if (base.TypeName != value)
                {
                    string oldName = Name;
                    base.TypeName = value;
                    Model.Id = -1;
                    NotifyNameChanged(oldName, Name);
                }
            }
        }

        /// <summary>
        /// Fallback order: stored type name, then DefaultTypeName, then for ShapeGroup.Other the
        /// class name with spaces added, else the group name.
        /// </summary>
        public virtual string TypeNameWithoutId
        {
            get
            {
                string? typeName = base.TypeName;
                if (string.IsNullOrEmpty(typeName))
                {
                    typeName = DefaultTypeName;
                    if (string.IsNullOrEmpty(typeName))
                    {
                        if (ShapeGroup == ShapeGroup.Other)
                        {
                            typeName = Zaldaren.Windows.Forms.Common.SpaceText(GetType().Name);
                        }
                        else
                        {
                            typeName = ShapeGroup.ToString();
                        }
                    }
                }
                return typeName;
            }

        }



        protected internal virtual Type GetGroupType()
        {
            return GetType();
        }

        public Type Type
        {
            get
            {
                return GetType();
            }
        }



        #endregion

        #region IEditableSupport
        #region IEditableNameSupport
        /// <summary>
        /// A state's default shape shows its root shape's display name; otherwise TypeName is used,
        /// and Name only when TypeName is empty.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                var slideState = Slide as IShapeState;
                if (slideState != null && slideState.DefaultShape == this)
                {
                    return ((IShape)slideState.Shape).DisplayName;
                }
                if (string.IsNullOrEmpty(TypeName))
                {
                    return Name;
                }
                return TypeName;
            }
        }

        /// <summary>
        /// A non-blank asset display name wins over the stored custom name. The setter writes only
        /// the model, so reading back can return the asset's name instead of what was set.
        /// </summary>
        public string CustomName
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Asset?.DisplayName))
                {
                    return Asset.DisplayName;
                }

                if (!string.IsNullOrWhiteSpace(Model.CustomName))
                {
                    return Model.CustomName;
                }

                return string.Empty;
             }
            set
            {
                Model.CustomName = value;
            }
        }

        /// <summary>
        /// An empty stored name falls back to DefaultName, then a positive Id is appended, e.g.
        /// "Shape 2".
        /// </summary>
        public override string Name
        {
            get
            {

                string name = Model.Name;
                if (string.IsNullOrEmpty(name))
                {
                    name = this.DefaultName;
                }
                if (this.Model.Id > 0)
                {
                     name += " " + this.Model.Id;
                }
                
                return name;
            }
            set
            {
                if (Model.Name != value)
                {
                    // The first delegate writes a (name, id) pair, the second reads the current
                    // pair, and the new pair is (value, -1), so renaming also drops the numeric
                    // suffix. When the written name is empty, the owning collection assigns a
                    // default id again.
                    this.RegisterUndo<(string name, int id)>((oldValue) =>
                    {
                        string oldName = Name;
                        Model.Name = oldValue.name;
                        Model.Id = oldValue.id;
                        if (string.IsNullOrEmpty(Model.Name))
                        {
                            Shapes.SetDefaultID(this);
                        }
                        NotifyNameChanged(oldName, Name);
                    }, () =>
                    {
                        return (Model.Name?.Value, Model.Id.Value);
                    }, (value, -1),"Name");
                }
            }
        }

        public int Id
        { 
            get
            {
                return Model.Id;
            }
            set
            {
                if (Model.Id != value)
                {
                    // Same pattern as Name: the delegate writes the id and notifies with the names
                    // before and after, since the Id is part of Name.
                    this.RegisterUndo<int>((oldValue) =>
                    {
                        string oldName = Name;
                        Model.Id = oldValue;
                        NotifyNameChanged(oldName, Name);
                    }, () =>
                    {
                        return Model.Id.Value;
                    }, value,"Id");
                }
            }
        }
        
        /// <summary>
        /// Writes the id directly, with no undo entry and no name-change notification.
        /// </summary>
        public void SetDefaultId(int id)
        {
            Model.Id = id;
        }


        #endregion
        #endregion

        #endregion

        public override string ToString()
        {
            // N0 rounds sizes and positions to whole numbers with group separators, e.g. "Shape 2
            // (120x80) (X:10;Y:20)".
            return string.Format("{0} ({1:N0}x{2:N0}) (X:{3:N0};Y:{4:N0})",Name, Width,Height, Left, Top);
        }

        #region IManifestFeatureData

        public ISet<string> ManifestFeatureNames
        {
            get { return Model.GetAllManifestFeatureNames(); }
        }

        #endregion

        public IssueData IssueData { get; }

        #region ITimelineItemSupport

        public override bool Selected
        {
            // A shape without a layer always reports not selected.
            get { return HasLayer && Layer.Selected; }
        }

        
        public virtual void SelectOnly(ulong reason)
        {
            // Selects on both stage and timeline and clears other selections first.
            SetSelected(LayersSelection.Both, true, true, reason);
        }

        private void SetSelected(LayersSelection selection, bool select, ulong reason)
        {
            SetSelected(selection, select, false, reason);
        }

        /// <summary>
        /// Thumbnail updates are suspended for the whole change and resumed in finally, so an
        /// exception, including the one for an unknown selection value, still resumes them.
        /// </summary>
        private void SetSelected(LayersSelection selection, bool select, bool clear, ulong reason)
        {
            SuspendThumbnailUpdate();
            try
            {
                switch (selection)
                {
                    case LayersSelection.Stage:
                        SetSelectedLayers(select, clear, reason);
                        break;
                    case LayersSelection.Timeline:
                        SetSelectedTimeLayers(select, clear, reason);
                        break;
                    case LayersSelection.Both:
                        SetSelectedLayers(select, clear, reason);
                        SetSelectedTimeLayers(select, clear, reason);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("selection");
                }
            }
            finally
            {
                ResumeThumbnailUpdate(false, false);
            }
        }

        private void SetSelectedLayers(bool select, bool clear, ulong reason)
        {
            SuspendThumbnailUpdate();
            try
            {
                if (HasLayer)
                {
                    // clear takes priority over select: other layers in the same selection group
                    // are cleared and this layer selected, even if select is false.
                    if (clear)
                    {
                        var layers = Layer.Layers;
                        if (layers != null)
                        {
                            // BeginSelection and EndSelection group the clear and the select into
                            // one batch; finally closes it if either call throws.
                            layers.BeginSelection(reason);
                            try
                            {
                                layers.ClearSelection(Layer.SelectionGroup, reason);
                                Layer.Select(reason);
                            }
                            finally
                            {
                                layers.EndSelection();
                            }
                        }


                    }
                    else if (select)
                    {
                        Layer.Select(reason);
                    }
                    else
                    {
                        Layer.Deselect(reason);
                    }
                }
                // The parent is invalidated whether or not the shape has a layer.
                InvalidateParent(false);


            }
            finally
            {
                ResumeThumbnailUpdate(false, true);
            }
        }


        #endregion
        #endregion
    }
}
