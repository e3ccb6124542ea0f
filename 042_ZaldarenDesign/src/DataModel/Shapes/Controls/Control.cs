/*
 * A base for form-control shapes that are published to the player either as rendered text or as
 * vector text painted through the shape's layer. Export first renders the appearance to an image
 * when it is visible or glowing, and records that image as the stage object's background. It then
 * either returns early or defers to the base text export, depending on ExportText.
 * CreateObjectDataInstance clears the hotlink and, when ExportText is false, calls
 * ExportVectorText. That method builds HTML text for variable content or paints vector text, then
 * adds accessible text. Copy and delete permissions come from model flags, and legacy
 * deserialization reads the answer id and those two flags.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Ai;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    [Serializable]
    public abstract class Control<TModel> : SwfBase<TModel>, IControlShape where TModel : ControlShapeModel,new()
    {
        protected Control(TModel model) : base(model)
        {
        }
        protected Control(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override bool DrawAppearance => true;

        public override bool CanChangeShapeType => false;

        public override bool CanFlip => false;


        protected override Type LayerType => typeof(ControlLayer);

        public override bool CanHyperlink => false;

        public override bool CanCopy => (bool)this.Model.CanCopy;
        /// <summary>
        /// Deletion needs both the model flag and CanDeleteChildren to be true.
        /// </summary>
        public override bool CanDelete => (bool)this.Model.CanDelete && CanDeleteChildren;

        protected override bool GetWrapTextCore()
        {
            // automatically wrap when inside Option
            if (IsEditing)
            {
                // While the text is being edited inside a parent, wrapping is forced on whatever
                // the base setting is.
                if (this.HasParent)
                {
                    return true;
                }
            }
            return base.GetWrapTextCore();
        }

        public void SetCanDelete(bool canDelete)
        {
            this.Model.CanDelete = canDelete;
        }

        public void SetCanCopy(bool canCopy)
        {
            this.Model.CanCopy = canCopy;
        }

        #region Overrides

        protected override void InitializeShape()
        {
            base.InitializeShape();
            this.Transparent = true;
            this.Model.Name = Properties.Resources.Control;
            this.UserDefinedSize = false;
        }

        public override bool SupportsExitAnimation => false;
        public override bool SupportsEmphasisAnimation => false;
        public override bool SupportsMotionPathAnimation => false;
        #endregion

        public Guid AnswerGuid => this.Model.AnswerGuid;

        protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
        {
            var obj = base.CreateStageObjectDataInstance(e);
            return obj;
        }

        protected virtual bool PublishFrameSounds => false;

        /// <summary>
        /// True when any trigger plays a sound on the "OnHover" event. The event name is compared
        /// ordinally, so case must match exactly.
        /// </summary>
        protected bool HasHoverSoundTrigger
        {
            get
            {
                foreach (var trigger in this.Triggers)
                {
                    if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.playMedia)
                    {
                        if (trigger.Data.ActionSubType == ActionSubType.sound)
                        {
                            if (string.Compare(trigger.Data.OnStringEvent, "OnHover", StringComparison.Ordinal) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same search as HasHoverSoundTrigger, but for the "OnClick" event.
        /// </summary>
        protected bool HasClickSoundTrigger
        {
            get
            {
                foreach (var trigger in this.Triggers)
                {
                    if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.playMedia)
                    {
                        if (trigger.Data.ActionSubType == ActionSubType.sound)
                        {
                            if (string.Compare(trigger.Data.OnStringEvent, "OnClick", StringComparison.Ordinal) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        protected virtual bool ExportText => true;

        /// <summary>
        /// The extension comes from the HTML file the export produced; when there is none, the
        /// description of the picture asset type is used instead.
        /// </summary>
        private string GetAppearancePictureFillAssetExtension(string htmlFilePath)
        {
            if (!string.IsNullOrEmpty(htmlFilePath))
            {
                return Path.GetExtension(htmlFilePath);
            }
            return Windows.Forms.Common.DescriptionOfEnum(AssetType.Picture);
        }
        protected internal override RectangleF Export(bwSlideBase slide, IPlayerService service, string fileName, bwStageObject stageObj, object context)
        {
            // The appearance image is named after the shape's unique key, so every control writes
            // its own file into the content folder.
            var flashName = "Shape" + this.UniqueKey;
            var flashFileName = flashName + ".swf";
            var flashFilePath = Path.Combine(service.ContentFolder, flashFileName);

            // A hidden appearance is still rendered when it has a glow.
            if (this.Appearance.Visible || this.Appearance.GlowType != GlowType.None)
            {
                var htmlFilePath = string.Empty;
                var location = ExportCore(service, flashFilePath, stageObj, context, ref htmlFilePath);
                // A zero or negative rendered size means there is no image to reference, so no
                // background is set.
                if (location.Width > 0 && location.Height > 0)
                {
                    var appearanceIconExtension = GetAppearancePictureFillAssetExtension(htmlFilePath);

                    // export the appearance dimension
                    var filename = service.ContentFolderName + "/" + flashFileName;

                    // The rendered offset is kept as the mobile offset, because the image can
                    // extend beyond the shape's own bounds.
                    var icon = new bwImageData
                    {
                        Asset = new bwAsset(bwAssetType.Image)
                        {
                            Url = filename,
                            Html5Url = service.Html5FolderName + "/" + flashName + appearanceIconExtension,
                            Width = (int)location.Width,
                            Height = (int)location.Height,
                            MobileXOffset = (int)location.Left,
                            MobileYOffset = (int)location.Top
                        }
                    };
                    stageObj.Background = new bwBackground(icon);


                }
                // When text is not exported this way, the rendered appearance bounds are the
                // result; otherwise the base export result is returned and these bounds are
                // discarded.
                if (!this.ExportText)
                {
                    return location;
                }
            }
            if (!this.ExportText)
            {
                // Reached only when nothing was rendered: the shape's own location is the result.
                return this.Location;
            }
            return base.Export(slide, service, fileName, stageObj, context);


        }

        protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
        {
            var obj = base.CreateObjectDataInstance(e);

            // disable Hotspot
            obj.HotlinkId = string.Empty;

            // export as text
            if (!this.ExportText)
            {
                // The slide must provide an image context; the cast assumes it does.
                ExportVectorText(e.Slide, ((IImageContextProvider)this.Slide).GetImageContext(), e.Service, e.StageObj, obj);
            }
            return obj;
        }

        protected void AddReviewColors(bwIHaveReviewColors obj)
        {
            obj.ReviewCorrectColor = this.ThemeColors.Correct.ToHexString();
            obj.ReviewIncorrectColor = this.ThemeColors.Incorrect.ToHexString();
        }

        /// <summary>
        /// Builds the text element that goes into the object data. Shapes with no plain text get no
        /// text data at all.
        /// </summary>
        protected virtual void ExportVectorText(bwSlideBase slide,IImageContext imageContext, IPlayerService service, bwStageObject stageObj, bwObjectData data)
        {
            if (string.IsNullOrEmpty(this.PlainText))
            {
                return;
            }
            var location = this.Location;
            // Moves the rectangle to the origin, because text coordinates are relative to the
            // shape.
            location.Offset(-location.Left, -location.Top);
            var textElement = service.Factory.CreateTextData();
            bool altTextOverridesText;
            textElement.AltText = this.GetAltText(service, out altTextOverridesText);
            textElement.AltTextOverridesText = altTextOverridesText;
            Zaldaren.Bridgewater.Player.eVAlign vAlign;
            // Center and Bottom map directly; every other alignment falls back to top.
            switch (this.VerticalAlign)
            {
                case VerticalAlign.Center:
                    vAlign = eVAlign.center;
                    break;
                case VerticalAlign.Bottom:
                    vAlign = eVAlign.bottom;
                    break;
                default:
                    vAlign = eVAlign.top;
                    break;
            }
            var linkId = "txt_" + this.UniqueKey;

            if (this.HasVariableText)
            {
                textElement.Type = TextType.HTML;
                // Text margins shrink the box: a 100-wide box with left and right margins of 5
                // leaves a 90-wide text area starting at x = 5.
                location = RectangleF.FromLTRB(location.Left + this.TextMarginLeft,
                    location.Top + this.TextMarginTop,
                    location.Right - this.TextMarginRight,
                    location.Bottom - this.TextMarginBottom);
                textElement.Width = (int)location.Width;
                textElement.Height = (int)location.Height;
                textElement.XPos = (int)location.Left;
                textElement.YPos = (int)location.Top;
                var html = this.Text;

                // The HTML is generated only when variable wrapping succeeds; otherwise the
                // element is attached without VarText.
                if (Zaldaren.Design.Shapes.TextBox.WrapVariableText(this.Project.Variables.GetVisibleVariableInfo(this.Slide.RootSlide, true), ref html, service, stageObj, this.GetAbsoluteKey(this.Slide)))
                {
                    string varText;
                    string html5VarText;
                    GetHtmlText(service, html, linkId, (int)Math.Abs(location.Width), 1f, out varText, out html5VarText);
                    textElement.VarText = varText;
                    textElement.Html5VarText = html5VarText;
                    textElement.UseDeviceFont = false;
                    textElement.VAlign = vAlign;
                }
                data.TextData = textElement;
            }
            else
            {
                textElement.VectorText = service.Factory.CreateVectorData();
                textElement.Type = TextType.Vector;
                
                // The key combines a link id with a hash of the location, paint state and text, so
                // a change to any of these produces a different key.
                var textKey = CreateTextKey(linkId, this.Location, PaintState.OnDraw, DisplayText);

                var args = new MetafileState(null, ShapeStateAdornment.None, null,
                    new PublishTextArgs(service, linkId, textKey, textElement));
                // Painting through the layer with PublishTextArgs is how the vector text gets
                // captured into the text element, instead of being drawn to the screen.
                using (var paintEvents = new PaintLayerEventArgs(imageContext, null, RectangleF.Empty, this.Location, 0, PaintState.OnDraw, DrawHandleState.HideAll, DisplayText, args, null, stageObj.DrawingTheme))
                {
                    (this.Layer as TextBoxBaseLayer).OnPaintText(paintEvents);

                    
                }
                data.TextData = textElement;
                if (this.RightToLeft)
                {
                    // One right-to-left shape is enough to switch right-to-left support on for the
                    // whole publish service.
                    service.SupportRightToLeft = true;
                }
            }


            ExportAccessibleText(service, DisplayText, textElement, linkId, location, CalcVarTextOffset(location, this));


            //restore valign
            textElement.VAlign = vAlign;
        }

        /// <summary>
        /// The fingerprint uses string.GetHashCode, so its value is consistent only within one
        /// process. It also formats the rectangle with the current culture, while the hash itself
        /// is formatted invariantly.
        /// </summary>
        private static string CreateTextKey(string linkid, RectangleF location, PaintState paintState, string displayText)
        {
            var fp = new StringBuilder();
            fp.AppendFormat("{0}_{1}_{2}_{3}", linkid, location, paintState, displayText);
            var hash = fp.ToString().GetHashCode().ToString(CultureInfo.InvariantCulture);
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", linkid, hash);
        }

        private static class SerializationConstants
        {
            public const string AnswerGuid = "answerguid";
            public const string CanDelete = "candelete";
            public const string CanCopy = "cancopy";
        }

        /// <summary>
        /// Each key is tried only after the base classes decline the entry, in the order answer id,
        /// can-delete, can-copy.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            var handled = base.LegacySetObjectData(entry, c, context);
            if (handled)
            {
                return true;
            }

            if (entry.GetGuid(c, SerializationConstants.AnswerGuid, this.Model.AnswerGuid))
            {
                return true;
            }
            if (entry.GetBoolean(c, SerializationConstants.CanDelete, this.Model.CanDelete))
            {
                return true;
            }
            if (entry.GetBoolean(c, SerializationConstants.CanCopy, this.Model.CanCopy))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Control outlines are drawn inside the shape bounds.
        /// </summary>
        public override PenAlignment PenAlignment => PenAlignment.Inset;
        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }

    }
}
