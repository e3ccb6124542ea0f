/*
 * Copies appearance data from a history state, snapshots and restores models for undo, and exposes
 * sub-parts through an explicit interface. AssignData copies margins and each optional sub-part
 * from another appearance. It then applies the state's serialized info. The Save/Restore method
 * pairs trade tuples whose fields the matching Restore reads back in the same order. The
 * private-data getters report a sub-part only when its wrapper already exists or its element is
 * present in the model. A nested persistence participant drops one kind of gradient overlay child
 * when writing, and a constant class holds the serialization key strings.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.Design.Appearance.Format3D;
using Zaldaren.DataModel.Design.Appearance.Gradient;
using Zaldaren.DataModel.Design.Appearance.LineStyle;
using Zaldaren.DataModel.Design.Appearance.PatternFill;
using Zaldaren.DataModel.Design.Appearance.PictureFill;
using Zaldaren.DataModel.Design.Appearance.Shadow;
using Zaldaren.DataModel.Design.Appearance.Solid;
using Zaldaren.DataModel.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel
{
    /// <summary>
    /// Appearance of type <typeparamref name="TModel"/>.
    /// </summary>
    /// <typeparam name="TModel">A type of <see cref="AppearanceModel"/></typeparam>
    public abstract partial class Appearance<TModel> : ModelDisposableItem<TModel>, IDeserializationCallback, IAppearance, IAppearancePrivateData
        where TModel : AppearanceModel, new()
    {
        /// <summary>
        /// Brings this appearance in line with a history state. When the state's data is an
        /// IAppearance, its margins and each optional sub-part are copied first. The serialized
        /// info is applied afterwards, so values in the info can overwrite what the part copy set.
        /// </summary>
        public void AssignData(Zaldaren.Model.IHistoryState state)
        {
            if(state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            // If the data is not an IAppearance, no sub-parts are copied, but SetObjectData and
            // OnDeserialization below still run.
            if (state.Data is IAppearance source)
            {
                // Margins are copied side by side into the existing Margins object rather than by
                // replacing it.
                this.Margins.Left = source.PrivateData.Margins.Left;
                this.Margins.Top = source.PrivateData.Margins.Top;
                this.Margins.Right = source.PrivateData.Margins.Right;
                this.Margins.Bottom = source.PrivateData.Margins.Bottom;

                // A null source part means the source has none, so both the cached wrapper and the
                // model element must go. The private-data getter checks the field first and the
                // model element second. Clearing only one of them would leave the getter still
                // returning a part.
                if (source.PrivateData.SolidFill == null)
                {
                    solidFill = null;
                    Model.FindElement<SolidFillModel>()?.Remove();
                }
                else
                {
                    // Reads the public SolidFill property as the target, so the copy lands in this
                    // appearance's own wrapper.
                    History.History.Assign(source.PrivateData.SolidFill, SolidFill);
                }

                if (source.PrivateData.GradientFill == null)
                {
                    gradientFill = null;
                    Model.FindElement<GradientFillModel>()?.Remove();
                }
                else
                {
                    History.History.Assign(source.PrivateData.GradientFill, GradientFill);
                }

                if(source.PrivateData.PictureFill == null)
                {
                    pictureFill = null;
                    Model.FindElement<Zaldaren.DataModel.Design.Appearance.PictureFill.PictureFillModel>()?.Remove();
                }
                else
                {
                    History.History.Assign(source.PrivateData.PictureFill, PictureFill);
                }

                if(source.PrivateData.PatternFill == null)
                {
                    patternFill = null;
                    Model.FindElement<Zaldaren.DataModel.Design.Appearance.PatternFill.PatternFillModel>()?.Remove();
                }
                else
                {
                    History.History.Assign(source.PrivateData.PatternFill, PatternFill);
                }

                if (source.PrivateData.LineStyle == null)
                {
                    lineStyle = null;
                    Model.FindElement<LineStyleModel>()?.Remove();
                }
                else
                {
                    History.History.Assign(source.PrivateData.LineStyle, LineStyle);
                }

                if (source.PrivateData.SolidLine == null)
                {
                    solidLine = null;
                    Model.FindElement<SolidLineModel>()?.Remove();
                }
                else
                {
                    History.History.Assign(source.PrivateData.SolidLine, SolidLine);
                }

                if (source.PrivateData.GradientLine == null)
                {
                    gradientLine = null;
                    Model.FindElement<GradientLineModel>()?.Remove();
                }
                else
                {
                    History.History.Assign(source.PrivateData.GradientLine, GradientLine);
                }

                if (source.PrivateData.GradientOverlay == null)
                {
                    gradientOverlayFill = null;
                    Model.FindElement<GradientOverlayModel>()?.Remove();
                }
                else
                {
                    History.History.Assign(source.PrivateData.GradientOverlay, GradientOverlayFill);
                }

                if(source.PrivateData.Shadow == null)
                {
                    shadow = null;
                    Model.FindElement<ShadowModel>()?.Remove();
                }
                else
                {
                    History.History.Assign(source.PrivateData.Shadow, Shadow);
                }

                if(source.PrivateData.Format3D == null)
                {
                    format3D = null;
                    Model.FindElement<Format3DModel>()?.Remove();
                }
                else
                {
                    History.History.Assign(source.PrivateData.Format3D, Format3D);
                }

                if (source.PrivateData.Rotation3D == null)
                {
                    rotation3D = null;
                    Model.FindElement<Rotation3DModel>()?.Remove();
                }
                else
                {
                    History.History.Assign(source.PrivateData.Rotation3D, Rotation3D);
                }
            }

            // The state is put in the context's additional data, so SetObjectData can reach the
            // history state as well as its info. The Remoting state differs from the Other state
            // that the extender provider's Restore uses.
            var context = new StreamingContext(StreamingContextStates.Remoting, state);
            SetObjectData(state.Info, context);
            // Runs after SetObjectData so post-load handling sees the newly applied values.
            OnDeserialization(state);
        }

        /// <summary>
        /// Hands the old and new fill type from a restored property to FillTypeChanged.
        /// </summary>
        void NotifyFillTypePropertyChanged(NotifyPropertyRestoredArgs<FillType> property)
        {
            FillTypeChanged(property.OldValue, property.NewValue);
        }

        /// <summary>
        /// Copies the snapshot into the existing Model instance rather than swapping it. It then
        /// drops the cached background style before notifying.
        /// </summary>
        void RestoreModelAndClearBackgroundStyle(TModel oldModel)
        {
            Model.CopyFrom(oldModel);
            OnModelChanged();
            backgroundStyle = null;
            NotifyChangeAndSkipClearOfStyles(false, true);
        }

        /// <summary>
        /// Snapshot consumed by RestoreModelAndClearBackgroundStyle.
        /// </summary>
        TModel CloneModel() => Model.Clone<TModel>(true);

        /// <summary>
        /// Restores the model and the picture fill sub-model from a SaveModelWithPictureFill tuple.
        /// The fill and line types are set last, so they override whatever the copied model held.
        /// The method then clears the cache and signals Change(true) to mark a restore.
        /// </summary>
        void RestoreModelWithPictureFill((TModel model, FillType fillType, LineType lineType, PictureFillModel pictureFill) oldModel)
        {
            Model.CopyFrom(oldModel.model);
            ((AppearanceExtenderProvider<PictureFillModel>)PictureFill).CopyFrom(oldModel.pictureFill);
            OnModelChanged();
            ModelFillType = oldModel.fillType;
            ModelLineType = oldModel.lineType;
            ClearCache();
            Change(true);
        }

        (TModel model, FillType fillType, LineType lineType, PictureFillModel pictureFill) SaveModelWithPictureFill()
        {
            // The picture fill model is cloned separately from the appearance model, and the
            // restore step copies it back into the PictureFill wrapper.
            return (Model.Clone<TModel>(true), ModelFillType, ModelLineType, PictureFill.Model.Clone<PictureFillModel>(true));
        }

        /// <summary>
        /// Unlike RestoreModelState, this goes through SetFillType and SetLineType instead of
        /// assigning the model fields directly. OnModelChanged runs last, and it neither clears the
        /// cache nor calls Change.
        /// </summary>
        void RestoreModelAndTypes((TModel model, FillType fillType, LineType lineType) oldModel)
        {
            Model.CopyFrom(oldModel.model);
            SetFillType(oldModel.fillType);
            SetLineType(oldModel.lineType);
            OnModelChanged();
        }

        (TModel model, FillType fillType, LineType lineType) SaveModelAndTypes()
        {
            // Pairs with RestoreModelAndTypes.
            return (Model.Clone<TModel>(true), ModelFillType, ModelLineType);
        }

        /// <summary>
        /// Assigns ModelFillType and ModelLineType directly, then refreshes the model, clears the
        /// cache and signals a restore with Change(true).
        /// </summary>
        void RestoreModelState((TModel model, FillType fillType, LineType lineType) oldModel)
        {
            Model.CopyFrom(oldModel.model);
            ModelFillType = oldModel.fillType;
            ModelLineType = oldModel.lineType;
            OnModelChanged();
            ClearCache();
            Change(true);
        }

        (TModel model, FillType fillType, LineType lineType) SaveModelState()
        {
            // Same tuple shape as SaveModelAndTypes, but it pairs with RestoreModelState.
            return (Model.Clone<TModel>(true), ModelFillType, ModelLineType);
        }

        /// <summary>
        /// The appearance is its own private-data view. The explicit members below are reachable
        /// only through IAppearancePrivateData.
        /// </summary>
        IAppearancePrivateData IAppearance.PrivateData => this;

        /// <summary>
        /// Writes go through SetFillType rather than touching ModelFillType directly.
        /// </summary>
        FillType IAppearancePrivateData.FillType
        {
            get => ModelFillType;
            set => SetFillType(value);
        }

        LineType IAppearancePrivateData.LineType
        {
            get => ModelLineType;
            set => SetLineType(value);
        }

        /// <summary>
        /// Write-only, and it sets the overlay type on the model's GradientOverlayFill element.
        /// </summary>
        FillType IAppearancePrivateData.OverlayFillType
        {
            set => ((AppearanceModel)Model).GradientOverlayFill.OverlayFillType = value;
        }

        IMargins IAppearancePrivateData.Margins => Margins;

        /// <summary>
        /// Returns the cached wrapper if there is one. Otherwise it returns the public SolidFill
        /// only when the model holds a SolidFillModel. For example, with no cached wrapper and no
        /// such element it returns null, which AssignData reads as "source has no solid fill".
        /// </summary>
        ISolid IAppearancePrivateData.SolidFill => solidFill ?? (Model.FindElement<SolidFillModel>() == null ? null : SolidFill);

        IGradient IAppearancePrivateData.GradientFill => gradientFill ?? (Model.FindElement<GradientFillModel>() == null ? null : GradientFill);

        IPictureFill IAppearancePrivateData.PictureFill => pictureFill ?? (Model.FindElement<PictureFillModel>() == null ? null : PictureFill);

        IPatternFill IAppearancePrivateData.PatternFill => patternFill ?? (Model.FindElement<PatternFillModel>() == null ? null : PatternFill);

        ILineStyle IAppearancePrivateData.LineStyle => lineStyle ?? (Model.FindElement<LineStyleModel>() == null ? null : LineStyle);

        ISolid IAppearancePrivateData.SolidLine => solidLine ?? (Model.FindElement<SolidLineModel>() == null ? null : SolidLine);

        IGradient IAppearancePrivateData.GradientLine => gradientLine ?? (Model.FindElement<GradientLineModel>() == null ? null : GradientLine);

        IGradientOverlay IAppearancePrivateData.GradientOverlay => gradientOverlayFill ?? (Model.FindElement<GradientOverlayModel>() == null ? null : GradientOverlayFill);

        IShadow IAppearancePrivateData.Shadow => shadow ?? (Model.FindElement<ShadowModel>() == null ? null : Shadow);

        IFormat3D IAppearancePrivateData.Format3D => format3D ?? (Model.FindElement<Format3DModel>() == null ? null : Format3D);

        IRotation3D IAppearancePrivateData.Rotation3D => rotation3D ?? (Model.FindElement<Rotation3DModel>() == null ? null : Rotation3D);

        /// <summary>
        /// Write-only, and it goes through SetForeColor.
        /// </summary>
        ThemeColor IAppearancePrivateData.ForeColor { set => SetForeColor(value); }

        string IAppearancePrivateData.DefaultFontName
        {
            get => Model.DefaultFont.Name;
            set => Model.DefaultFont.Name = value;
        }

        /// <summary>
        /// Write-only, and it sets the glow type straight on the model with no further notification
        /// here.
        /// </summary>
        GlowType IAppearancePrivateData.GlowType { set => Model.Glow.Type = value; }

        /// <summary>
        /// Supplies the participant that decides which children of this appearance's model are
        /// written.
        /// </summary>
        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant() => new AppearanceModelPersistenceParticipant(this);

        /// <summary>
        /// Every element and attribute is persisted. The only veto is a gradient overlay child
        /// whose own OverlayFillType is DoNotOverlayShape while the appearance's OverlayFillType is
        /// NoFill. If the overlay says DoNotOverlayShape but the appearance uses any other type,
        /// the child is still written.
        /// </summary>
        sealed class AppearanceModelPersistenceParticipant : IModelElementPersistenceParticipant
        {
            IAppearance Appearance { get; }

            public AppearanceModelPersistenceParticipant(IAppearance appearance)
            {
                Appearance = appearance;
            }

            public bool CanPersist(ModelElement model) => true;

            public bool CanPersistAttribute(ModelElement model, ModelAttribute attribute) => true;

            public bool CanPersistChildModel(ModelElement model, ModelElement childModel, IModelWriterParticipant writerParticipant)
            {
                return !(childModel is GradientOverlayModel gradientOverlay &&
                         gradientOverlay.OverlayFillType == FillType.DoNotOverlayShape &&
                         Appearance.OverlayFillType == FillType.NoFill);
            }

            /// <summary>
            /// Contributes no preparation and no extra XML content of its own.
            /// </summary>
            public void Prepare(ModelElement model, IModelWriter writer)
            {
            }

            public void AddContent(ModelElement model, XElement element, IModelWriter writer)
            {
            }

            public void AddManifestFeatureNames(IModelWriterParticipant writer)
            {
                // do nothing
            }
        }

        /// <summary>
        /// String keys for serialized appearance values. The text itself is what gets stored, so
        /// editing a key separates it from values saved under the old text.
        /// </summary>
        static class SerializationConstants
        {
            public const string ModelFillType = "model-filltype";
            public const string ModelLineType = "model-linetype";

            public const string Margins = "margins";

            public const string FillType = "filltype";
            public const string SolidFill = "solidfill";
            public const string GradientFill = "gradientfill";
            public const string PictureFill = "picturefill";
            public const string PatternFill = "patternfill";

            public const string LineType = "linetype";
            public const string SolidLine = "solidline";
            public const string GradientLine = "gradientline";
            public const string LineStyle = "linestyle";

            public const string OverlayFillType = "overlayfilltype";
            public const string GradientOverlayFill = "gradientoverlayfill";

            public const string Shadow = "shadow";

            public const string Format3D = "format3D";
            public const string Rotation3D = "rotation3D";

            public const string ReflectionType = "reflectiontype";

            public const string GlowType = "glowtype";
            public const string GlowColor = "glowcolor";
            public const string GlowSpread = "glowspread";

            public const string SoftEdgeType = "softedgetype";
            public const string SoftEdgeSpread = "softedgespread";

            public const string ForeColor = "forecolor";
            public const string ColorSchemeOverride = "colorschemeoverride";

            public const string QuickStyleGuid = "quickstyleguid";
            public const string BackgroundStyleGuid = "backgroundstyleguid";

            public const string InnerStroke = "innerstroke";
            public const string InnerStrokeColor = "innerstrokecolor";
            public const string InnerStrokeWidth = "innerstrokewidth";

            public const string Shine = "shine";

            public const string DefaultFontName = "defaultfontname";
            public const string DefaultFontSize = "defaultfontsize";
            /// <summary>
            /// This key and LegacyDefaultForeColor differ only in letter case, so a
            /// case-insensitive lookup would not tell them apart.
            /// </summary>
            public const string DefaultForeColor = "defaultForeColor";
            public const string DefaultFontStyle = "defaultFontStyle";
            public const string DefaultCapitalizationType = "defaultCapType";
            public const string PenAlignment = "penalignment";

            public const string LegacyDefaultForeColor = "defaultforecolor";
        }
    }
}
