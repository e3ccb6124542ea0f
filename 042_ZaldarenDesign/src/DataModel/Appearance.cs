/*
 * Wraps an appearance model (fills, lines, margins, shadow, colors) for a design element and
 * routes every edit through undo registration and change notification. Property setters register
 * an undo action whose replay writes the model, then call Change, which notifies the attached
 * callback and raises AppearanceChanged on the UI thread. Sub-appearance wrappers are created
 * lazily from model elements, and creating one also creates its missing model element. Unset fill
 * and line types resolve through a default appearance supplied by the callback. Live preview saves
 * a state on the first nested begin and restores it when the last end arrives.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Xml.Serialization;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Design.Appearance.Gradient;
using Zaldaren.DataModel.Design.Appearance.PatternFill;
using Zaldaren.DataModel.Design.Appearance.PictureFill;
using Zaldaren.DataModel.Design.Appearance.Shadow;
using Zaldaren.DataModel.Design.Appearance.Solid;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Experiments;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.QuizmakerImport.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.DataModel
{
    [Serializable]
    public abstract partial class Appearance<TModel> : ModelDisposableItem<TModel>, IAppearance, IAppearancePrivateData, IUndoGroupParticipant, IModelCompositeElementProvider where TModel : AppearanceModel, new()
    {
        /// <summary>
        /// Undo is registered by the base only when a callback is attached and the appearance is
        /// not suspended.
        /// </summary>
        public override bool CanRegisterUndo => this.Callback != null && !Suspended;

        [XmlIgnore]
        public IAppearanceCallback Callback { get; set; }

        public void HardcodeThemeColors(DrawingTheme drawingTheme)=> FlattenHierarchy(drawingTheme);

        /// <summary>
        /// Replaces theme-relative colors with concrete colors resolved against the given theme, so
        /// the result no longer depends on the theme. Without a callback nothing changes.
        /// </summary>
        public void FlattenHierarchy(DrawingTheme drawingTheme)
        {
            if (Callback == null) return;
            // Each sub-appearance is flattened only if its model element already exists. The lazy
            // getters such as SolidFill would otherwise create an empty model element just to
            // flatten it.
            if (this.Model.FindElement<SolidFillModel>() != null)
                SolidFill.FlattenHierarchy(drawingTheme);
            if (this.Model.FindElement<SolidLineModel>() != null)
                SolidLine.FlattenHierarchy(drawingTheme);
            if (this.Model.FindElement<GradientFillModel>() != null)
                GradientFill.FlattenHierarchy(drawingTheme);
            if (this.Model.FindElement<GradientLineModel>() != null)
                GradientLine.FlattenHierarchy(drawingTheme);
            if (this.Model.FindElement<PictureFillModel>() != null)
                PictureFill.FlattenHierarchy(drawingTheme);
            if (this.Model.FindElement<PatternFillModel>() != null)
                PatternFill.FlattenHierarchy(drawingTheme);
            if (this.Model.FindElement<ShadowModel>() != null)
                this.Shadow.FlattenHierarchy(drawingTheme);
            if (!ForeColor.IsEmpty)
            {
                // The color is resolved to a concrete value through the theme, wrapped back into a
                // ThemeColor and stored as a deep clone in the model. The field is then cleared so
                // it no longer holds a separate value.
                Model.ForeColor = ThemeColor.FromColor(ForeColor.ToColor(drawingTheme)).Model.Clone<ForeColorModel>(true);
                foreColor = null;
            }
            if (!GlowColor.IsEmpty)
            {
                Model.Glow.Color = ThemeColor.FromColor(GlowColor.ToColor(drawingTheme));
                glowColor = null;
            }
        }

        public void Changing(AppearanceProp prop, object oldValue, object newValue)
        {
            // Changing events always carry restore false. Only the post-change path can report a
            // restore.
            Callback?.OnAppearanceChanging(new AppearanceChangeEventArgs(prop, oldValue, newValue, false));
        }

        /// <summary>
        /// The callback hears of the change before the AppearanceChanged event is queued to the UI
        /// thread.
        /// </summary>
        private void NotifyChange(AppearanceChangeEventArgs e)
        {
            Callback?.OnAppearanceChanged(e);
            NotifyAppearanceChanged();
        }

        /// <summary>
        /// Passing restore for both flags means an ordinary change (restore false) also registers
        /// the style-GUID undo action below. A restore skips it.
        /// </summary>
        public void Change(bool restore = false)
        {
            NotifyChangeAndSkipClearOfStyles(restore, restore);
        }

        private void NotifyChangeAndSkipClearOfStyles(bool restore = false, bool skipClearOfStyles = true)
        {

            // Callback notification is suppressed while updatecount is nonzero. The style undo
            // step below still runs.
            if (updatecount == 0)
            {
                if (Callback != null)
                {
                    var eventConfig = new AppearanceChangeEventArgs(AppearanceProp.None, null, null, restore);
                    // The event arguments are built here and captured, so the queued notification
                    // reports this call's restore flag.
                    this.BeginInvokeOnUiThread(() => NotifyChange(eventConfig));
                }
            }
            if (!this.Suspended && !skipClearOfStyles)
            {
                // Registers an undoable step whose target value is a pair of empty GUIDs. The
                // getter captures the current QuickStyleGuid and BackgroundStyleGuid, and the
                // setter writes a pair back into them.
                RegisterUndoAction(oldValue =>
                {
                    this.Model.QuickStyleGuid = (GuidValue)oldValue.Item1;
                    this.Model.BackgroundStyleGuid = (GuidValue)oldValue.Item2;
                },() =>
                {
                    return (this.Model.QuickStyleGuid.Value, this.Model.BackgroundStyleGuid.Value);
                }, (Guid.Empty, Guid.Empty));
            }
        }

        public event EventHandler AppearanceChanged;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        void OnAppearanceChanged(EventArgs e)
        {
            AppearanceChanged?.Invoke(this, e);
        }

        public void NotifyAppearanceChanged()
        {
            this.BeginInvokeOnUiThread(()
                =>
            {
                OnAppearanceChanged(EventArgs.Empty);
            });
        }

        /// <summary>
        /// Three overloads share one pattern. A suspended appearance registers nothing, and with no
        /// callback the action is registered without a group. Otherwise an undo group named after
        /// the calling member (for example "FillType") is opened, the participant is added and the
        /// action is registered inside it. Disposing the group closes it.
        /// </summary>
        protected void RegisterUndoAction<T>(Action<T> setter, Func<T> getter, T value, [CallerMemberName] string actionName = null)
        {
            if (Suspended) return;
            if (Callback == null)
            {
                this.RegisterUndo(setter, getter, value, actionName); 
                return;
            }

            // A callback that holds history data joins the group in place of this appearance, so
            // its state is captured together with the change.
            if (Callback is IHistoryData historyData)
            {
                // UndoManager may be null. The null-conditional calls then skip grouping, and a
                // using over null disposes nothing.
                using (var undoGroup = UndoManager?.BeginUndoGrouping(actionName))
                {
                    undoGroup?.Add(historyData);
                    this.RegisterUndo(setter, getter, value, actionName);
                }
            }
            else
            {
                using (var undoGroup = UndoManager?.BeginUndoGrouping(actionName))
                {
                    undoGroup?.Add(this);
                    this.RegisterUndo(setter, getter, value, actionName);
                }
            }
        }
        protected void RegisterUndoAction<T>(Func<SimpleValue<T>> propertyFunc, T value, [CallerMemberName] string actionName = null) where T : struct
        {
            if (Suspended) return;
            if (Callback == null)
            {
                this.RegisterUndo(propertyFunc, value, actionName); 
                return;
            }

            if (Callback is IHistoryData historyData)
            {
                using (var undoGroup = UndoManager?.BeginUndoGrouping(actionName))
                {
                    undoGroup?.Add(historyData);
                    this.RegisterUndo(propertyFunc, value, actionName);
                }
            }
            else
            {
                using (var undoGroup = UndoManager?.BeginUndoGrouping(actionName))
                {
                    undoGroup?.Add(this);
                    this.RegisterUndo(propertyFunc, value, actionName);
                }
            }
        }
        protected void RegisterUndoAction<T>(Func<SimpleReference<T>> propertyFunc, T value, [CallerMemberName] string actionName = null) where T: class
        {
            if (Suspended) return;
            if (Callback == null)
            {
                this.RegisterUndo(propertyFunc, value, actionName);
                return;
            }

            if (Callback is IHistoryData historyData)
            {
                using (var undoGroup = UndoManager?.BeginUndoGrouping(actionName))
                {
                    undoGroup?.Add(historyData);
                    this.RegisterUndo(propertyFunc, value, actionName);
                }
            }
            else
            {
                using (var undoGroup = UndoManager?.BeginUndoGrouping(actionName))
                {
                    undoGroup?.Add(this);
                    this.RegisterUndo(propertyFunc, value, actionName);
                }
            }
        }

        /// <summary>
        /// Opens and immediately closes a group that contains only this appearance, so the group
        /// records its state without any action.
        /// </summary>
        void IUndoGroupParticipant.RegisterUndo(string actionName)
        {
            using (var undoGroup = UndoManager?.BeginUndoGrouping(actionName))
            {
                undoGroup?.Add(this);
            }
        }

        [XmlIgnore]
        public IAssets Assets => Callback?.Assets;

        /// <summary>
        /// Returns false when no callback is attached.
        /// </summary>
        public bool SupportsEffect(VisualEffect effect) => this.Callback?.SupportsEffect(effect) == true;

        /// <summary>
        /// A count of zero means no live preview is active.
        /// </summary>
        const int LIVEPREVIEW_RELEASED = 0;

        private IHistoryState livestate;
        private int livepreviewcount = LIVEPREVIEW_RELEASED;
        /// <summary>
        /// Only the outermost begin saves a state. Nested begins just raise the count, for example
        /// Begin, Begin leaves the count at 2 with one saved state.
        /// </summary>
        public virtual void BeginLivePreview()
        {
            if (this.livepreviewcount == LIVEPREVIEW_RELEASED)
            {
                livestate = this.Save();
            }

            Interlocked.Increment(ref livepreviewcount);
        }

        public virtual void EndLivePreview()
        {
            var x = Interlocked.Decrement(ref livepreviewcount);
            // An unmatched End drives the count below zero. It is reset to zero and nothing is
            // restored.
            if (x < 0)
            {
                livepreviewcount = LIVEPREVIEW_RELEASED;
                return;
            }

            // The last matching End restores the saved state. With undo registration disabled, the
            // rollback adds no undo entries. Child states are restored as well, then the saved
            // state is disposed and cleared so the next Begin saves afresh.
            if (x == 0 && livestate != null)
            {
                using (UndoManager?.DisableUndoRegistration())
                {
                    this.Restore(livestate);
                    foreach (var hState in livestate.ChildStates)
                    {
                        ((Zaldaren.History.HistoryState)hState).Restore(false);
                    }
                }
                ((IDisposable)livestate).Dispose();
                livestate = null;
            }
        }

        public bool LivePreviewing => this.livepreviewcount > 0;

        ModelCompositeElement IModelCompositeElementProvider.Model => this.Model; 

        private Margins margins;

        [XmlElement("margins")]
        public Margins Margins
        {
            // The wrapper is created on first read from the model's margins and cached afterwards.
            get => this.margins ?? (this.margins = new Margins(Model.Margins));
            set
            {
                // The undo getter clones the current model margins and the target is a deep clone
                // of the new value's model. Replaying copies either snapshot into the existing
                // model margins object rather than replacing it.
                if (!Equals(this.margins, value))
                {
                    RegisterUndoAction(oldValue =>
                    {
                        this.Model.Margins.CopyFrom(oldValue);
                    },() => this.Model.Margins.Clone(true), value.Model.Clone(true));
                    Change();
                }
            }
        }

        void SetMargins(IMargins value)
        {
            Model.Margins.CopyFrom(this.margins.Model);
        }

        IMargins IAppearance.Margins
        {
            get => this.Margins;
            set => this.Margins = (Margins)value;
        }

        public IAppearance GetDefaultAppearance(AppearanceDefault prop)
        {
            // An experiment is unwrapped to its candidate appearance.
            var appearance = this.Callback?.GetDefaultAppearance(this, prop);
            if (appearance is AppearanceExperiment appearanceExperiment)
            {
                appearance = appearanceExperiment.Candidate;
            }
            // Returning null when the default is this appearance itself stops the FillType and
            // LineType getters from resolving through themselves forever.
            return appearance == this ? null : appearance;
        }
        public IAppearance AdornmentAppearance { get; set; }

        public void AddChildAppearance(object key, IAppearance appearance)
        {
            childAppearances[key] = appearance;
        }

        /// <summary>
        /// Only a picture fill that has already been created has a cache to clear.
        /// </summary>
        public void ClearCache()
        {
            this.pictureFill?.ClearCache();
        }

        /// <summary>
        /// Serializes the raw model value, including Unset. FillType below resolves Unset.
        /// </summary>
        [XmlAttribute("fillType")]
        public FillType ModelFillType
        {
            get => Model.FillType;
            set => Model.FillType = value;
        }

        [XmlIgnore]
        public FillType FillType
        {
            get
            {
                // For example, an Unset model with a default appearance whose fill is Solid yields
                // Solid. With no callback or no default, it yields None.
                if (ModelFillType == FillType.Unset)
                {
                    return this.GetDefaultAppearance(AppearanceDefault.Fill)?.FillType ?? FillType.None;
                }
                return ModelFillType;
            }
            set
            {
                // Compared against the raw model value, so assigning the resolved value to an
                // Unset model still registers a change.
                if (this.ModelFillType != value)
                {
                    // The replay action reads the old type before setting the new one, so both
                    // Change and FillTypeChanged run on undo and redo as well as on the first set.
                    RegisterUndoAction(undoValue =>
                    {
                        var oldValue = this.ModelFillType;
                        SetFillType(undoValue);
                        Change();
                        this.FillTypeChanged(oldValue, this.ModelFillType);
                    },() => this.ModelFillType, value);
                }
            }
        }

        void SetFillType(FillType value)
        {
            this.ModelFillType = value;
        }
        protected virtual bool CanObservePropertyChanges => true;
        protected override void PropertyRestored(params NotifyPropertyRestoredArgs[] properties)
        {
            base.PropertyRestored(properties);

            // All is true for an empty array, so restoring nothing, or only style properties,
            // raises no change.
            if (properties.All(property => property.Name == nameof(QuickStyle) || property.Name == nameof(this.QuickStyleGuid)
                                                                               || property.Name == nameof(this.BackgroundStyle) || property.Name == nameof(this.BackgroundStyleGuid))) return;
            
            // The restore flag makes Change skip the style-GUID undo step, and it is passed to the
            // callback.
            this.Change(restore: true);
            // Restored FillType values raise FillTypeChanged with their recorded old and new
            // types, the same way the setter does.
            properties.OfType<NotifyPropertyRestoredArgs<FillType>>().Where(property => property.Name == nameof(FillType)).ForEach(property => this.FillTypeChanged(property.OldValue, property.NewValue));
        }

        public const int MaxOpacity = 255;

        private Solid solidFill;

        ISolid IAppearance.SolidFill => this.SolidFill;

        /// <summary>
        /// The model element is created if missing. A Solid contributes its model directly, and any
        /// other ISolid is copied through the XElement it produces. The cached wrapper, if any, is
        /// then told its model changed.
        /// </summary>
        void SetSolidFill(ISolid value)
        {
            if (this.Model.SolidFill == null) this.Model.SolidFill = new SolidFillModel();
            if (value is Solid solid)
            {
                this.Model.SolidFill.CopyFrom(solid.Model);
            }
            else
            {
                this.Model.SolidFill.CopyFrom(value.CreateXElement(null, "Solid"));
            }

            solidFill?.OnModelChanged();
        }

        [XmlElement("solidFill")]
        public Solid SolidFill
        {
            // Reading this property creates both the SolidFillModel and the wrapper if absent.
            // That is why FlattenHierarchy checks FindElement instead of reading the property.
            get => this.solidFill ?? (this.solidFill = new Solid(EffectType.Fill, (SolidModel)(this.Model.SolidFill ?? (this.Model.SolidFill = new SolidFillModel())), this));
            set => SetSolidFill(value);
        }

        private Gradient gradientFill;

        IGradient IAppearance.GradientFill
        {
            get => GradientFill;
            set => SetGradientFill(value);
        }

        void SetGradientFill(IGradient value)
        {
            // Null removes both the model element and the cached wrapper, so the OnModelChanged
            // call that follows is skipped.
            if (value == null)
            {
                this.Model.GradientFill = null;
                this.gradientFill = null;
            }
            else
            {
                if (this.Model.GradientFill == null) this.Model.GradientFill = new GradientFillModel();
                if (value is Gradient gradient)
                {
                    this.Model.GradientFill.CopyFrom(gradient.Model);
                }
                else
                {
                    this.Model.GradientFill.CopyFrom(value.CreateXElement(null, "Gradient"));
                }
            }

            gradientFill?.OnModelChanged();
        }

        [XmlElement("gradFill")]
        public Gradient GradientFill
        {
            // The next read after a null assignment recreates an empty gradient fill model and
            // wrapper.
            get => this.gradientFill ?? (this.gradientFill = new Gradient(EffectType.Fill, (GradientModel)(this.Model.GradientFill ?? (this.Model.GradientFill = new GradientFillModel())), this));
            set => SetGradientFill(value);
        }
        /// <summary>
        /// Public fields serialized directly, kept apart from the model. FlattenHierarchy clears
        /// glowColor after writing its resolved value to the model.
        /// </summary>
        [XmlElement("glowColor")]
        public ThemeColor? glowColor;


        [XmlElement("innerStrokeColor")]
        public ThemeColor? innerStrokeColor;

        GradientOverlay gradientOverlayFill;

        private PictureFill pictureFill;
        IPictureFill IAppearance.PictureFill => this.PictureFill;
        void SetPictureFill(IPictureFill value)
        {
            if (this.Model.PictureFill == null) this.Model.PictureFill = new PictureFillModel();
            if (value is PictureFill pictureFill)
            {
                Model.PictureFill.CopyFrom(pictureFill.Model);
            }
            else
            {
                this.Model.PictureFill.CopyFrom(value.CreateXElement(null, "PictureFill"));
            }
            this.pictureFill?.OnModelChanged();
        }

        [XmlElement("picFill")]
        public PictureFill PictureFill
        {
            get => this.pictureFill ?? (this.pictureFill = new PictureFill(Model.PictureFill ?? (this.Model.PictureFill = new PictureFillModel()), this));
            set => this.SetPictureFill(value);
        }

        private PatternFill patternFill;

        IPatternFill IAppearance.PatternFill => this.PatternFill;

        /// <summary>
        /// Copies into the existing pattern fill model element. Unlike SetSolidFill, it does not
        /// create the element first.
        /// </summary>
        void SetPatternFill(IPatternFill value)
        {
            if (value is PatternFill patternFill)
            {
                Model.PatternFill.CopyFrom(patternFill.Model);
            }
            else
            {
                this.Model.PatternFill.CopyFrom(value.CreateXElement(null, "PatternFill"));
            }
            this.patternFill?.OnModelChanged();
        }

        [XmlElement("patFill")]
        public PatternFill PatternFill { get => this.patternFill ?? (this.patternFill = new PatternFill(Model.PatternFill ?? (this.Model.PatternFill = new PatternFillModel()), this)); private set => this.SetPatternFill(value); }

        [XmlAttribute("lineType")]
        public LineType ModelLineType
        {
            get => Model.LineType;
            set => Model.LineType = value;
        }

        [XmlIgnore]
        public LineType LineType
        {
            get
            {
                if (this.ModelLineType == LineType.Unset)
                {
                    return this.GetDefaultAppearance(AppearanceDefault.Line)?.LineType ?? LineType.None;
                }
                return ModelLineType;
            }
            set
            {
                // Like FillType, this compares against the raw model value. Here Changing is
                // raised before the model is written, with the old and new types.
                if (this.ModelLineType != value)
                {
                    RegisterUndoAction(undoValue =>
                    {
                        Changing(AppearanceProp.LineType, this.ModelLineType, undoValue);
                        SetLineType(undoValue);
                        Change();
                    },() => this.ModelLineType, value);
                }
            }
        }

        void SetLineType(LineType value)
        {
            this.ModelLineType = value;
        }

        private Solid solidLine;
        ISolid IAppearance.SolidLine => this.SolidLine;

        /// <summary>
        /// The line counterpart of SetSolidFill. It writes into the existing SolidLine model
        /// element.
        /// </summary>
        void SetSolidLine(ISolid value)
        {
            if (value is Solid solid)
            {
                this.Model.SolidLine.CopyFrom(solid.Model);
            }
            else
            {
                this.Model.SolidLine.CopyFrom(value.CreateXElement(null, "SolidLine"));
            }
            solidLine?.OnModelChanged();
        }

        [XmlElement("solidLine")]
        public Solid SolidLine { get => this.solidLine ?? (this.solidLine = new Solid(EffectType.Line, (SolidLineModel)(this.Model.SolidLine ?? (this.Model.SolidLine = new SolidLineModel())), this)); private set => SetSolidLine(value); }

        private Gradient gradientLine;

        IGradient IAppearance.GradientLine => this.GradientLine;

        void SetGradientLine(IGradient value)
        {
            if (value is Gradient gradient)
            {
                Model.GradientLine.CopyFrom(gradient.Model);
            }
            else
            {
                this.Model.GradientLine.CopyFrom(value.CreateXElement(null, "GradientLine"));
            }

            this.gradientLine?.OnModelChanged();
        }

        /// <summary>
        /// Same construction as GradientFill, with EffectType.Line over a GradientLineModel.
        /// </summary>
        [XmlElement("gradLine")]
        public Gradient GradientLine { get => this.gradientLine ?? (this.gradientLine = new Gradient(EffectType.Line, (GradientModel)(this.Model.GradientLine ?? (this.Model.GradientLine = new GradientLineModel())), this)); private set => SetGradientLine(value); }

        private LineStyle lineStyle;

        ILineStyle IAppearance.LineStyle
        {
            get => this.LineStyle;
            set => this.LineStyle = (LineStyle)value;
        }

        void SetLineStyle(ILineStyle value)
        {
            if (value is LineStyle lineStyle)
            {
                Model.LineStyle.CopyFrom(lineStyle.Model);
            }
            else
            {
                this.Model.LineStyle.CopyFrom(value.CreateXElement(null, "LineStyle"));
            }
            this.lineStyle?.OnModelChanged();
        }

        /// <summary>
        /// The wrapper is built over Model.LineStyle as it stands. Unlike the fill and line
        /// getters, no model element is created here.
        /// </summary>
        [XmlElement("lineStyle")]
        public LineStyle LineStyle { get => this.lineStyle ?? (this.lineStyle = new LineStyle(Model.LineStyle, this)); private set => SetLineStyle(value); }

        private Shadow shadow;
        private Format3D format3D;
        private Rotation3D rotation3D;

        IShadow IAppearance.Shadow => this.Shadow;

        public bool? DefaultTextShadow { get; set; }
        [XmlElement("foreColor")]
        public ThemeColor? foreColor;
        ThemeColor linkColor;
        ThemeColor? defaultForeColor;
        ITextStyleRef defaultTextStyle;
        IQuickStyle quickStyle;
        IBackgroundStyle backgroundStyle;

        /// <summary>
        /// While updatecount is nonzero, NotifyChangeAndSkipClearOfStyles sends no callback
        /// notification.
        /// </summary>
        int updatecount = 0;
        int suspendcount = 0;
    }
}
