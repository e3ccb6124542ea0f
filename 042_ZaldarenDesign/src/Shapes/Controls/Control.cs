/*
 * Abstract base for form controls that fixes what they may do: no flipping, shape-type change,
 * hyperlinks or user sizing, and no exit, emphasis or motion-path animation. Each control also
 * carries delete and copy flags and an answer guid. Export renders the appearance to an SWF file
 * in the content folder and sets it as the stage background when the rendered size is positive.
 * Text is then either exported by the base or, when ExportText is false, emitted by
 * CreateObjectDataInstance through ExportVectorText as variable or painted vector text. The three
 * fields are saved as XML attributes and under matching binary serialization keys.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.VarText;
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Spelling;
using Action = Zaldaren.Design.Triggers.Action;

namespace Zaldaren.Design.Shapes.Controls;

[Serializable]
public abstract class Control : SWFBase
    {
        public override bool DrawAppearance => true;

        public override bool CanChangeShapeType => false;

        public override bool CanFlip => false;

        protected override Type LayerType => typeof(ControlLayer);

        public override bool CanHyperlink => false;

        public override bool CanCopy => this.cancopy;

        /// <summary>
        /// Deletion needs both this control's own flag and CanDeleteChildren.
        /// </summary>
        public override bool CanDelete => this.candelete && this.CanDeleteChildren;

        protected override bool GetWrapTextCore()
        {
            // && binds before ||, so text wraps while it is being edited inside a parent, or
            // whenever the base would wrap it.
            return this.IsEditing && this.HasParent || base.GetWrapTextCore();
        }

        /// <summary>
        /// Only sets the flag; no history entry or dirty mark is made here.
        /// </summary>
        public void SetCanDelete(bool canDelete)
        {
            this.candelete = canDelete;
        }

        public void SetCanCopy(bool canCopy)
        {
            this.cancopy = canCopy;
        }

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // Runs after base initialization, so transparency, the resource name and the fixed
            // size override the base defaults.
            this.Transparent = true;
            this.name = Design.Properties.Resources.Control;

            //controls cannot change the size
            this.UserDefinedSize = false;
        }

        private bool candelete = true;
        private bool cancopy = true;
        /// <summary>
        /// A fresh guid for each new control; the copy constructor carries the source's guid over,
        /// and ReadXElement overwrites it from the file.
        /// </summary>
        private Guid answerguid = Guid.NewGuid();

        protected Control()
        {
        }

        protected Control(Control other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            this.answerguid = other.answerguid;

            this.candelete = other.candelete;
            this.cancopy = other.cancopy;
        }

        protected Control(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        public override bool SupportsExitAnimation => false;

        public override bool SupportsEmphasisAnimation => false;

        public override bool SupportsMotionPathAnimation => false;

        public Guid AnswerGuid => this.answerguid;

        protected virtual bool PublishFrameSounds => false;

        /// <summary>
        /// True when any trigger plays a sound on an event string exactly equal to "OnHover"; the
        /// ordinal compare is case-sensitive, and a null event string never matches.
        /// </summary>
        protected bool HasHoverSoundTrigger
        {
            get
            {
                foreach (var trigger in this.Triggers)
                {
                    if (trigger.Data.Action == Action.playMedia &&
                        trigger.Data.ActionSubType == ActionSubType.MediaSound &&
                        string.Compare(trigger.Data.OnStringEvent, "OnHover", StringComparison.Ordinal) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same test as the hover check, for the exact event string "OnClick".
        /// </summary>
        protected bool HasClickSoundTrigger
        {
            get
            {
                foreach (var trigger in this.Triggers)
                {
                    if (trigger.Data.Action == Action.playMedia &&
                        trigger.Data.ActionSubType == ActionSubType.MediaSound &&
                        string.Compare(trigger.Data.OnStringEvent, "OnClick", StringComparison.Ordinal) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// When true, Export hands the text to the base export; when false,
        /// CreateObjectDataInstance exports it as vector or variable text instead.
        /// </summary>
        protected virtual bool ExportText => true;

        #region EXPORT

        /// <summary>
        /// Path.GetExtension keeps the dot, so a path ending in x.svg gives ".svg"; with no path,
        /// the description of the HTML document asset type is used.
        /// </summary>
        private string GetAppearancePictureFillAssetExtension(string htmlFilePath)
        {
            return !string.IsNullOrEmpty(htmlFilePath)
                ? Path.GetExtension(htmlFilePath)
                : Zaldaren.Windows.Forms.Common.DescriptionOfEnum(AssetType.HtmlDocument);
        }

        protected internal override void Export(ExportShapeArgs args)
        {
            var service = args.Service;
            var stageObj = args.StageObject;
            var context = args.Context;

            // With UniqueKey "7" this gives unit key "Shape7", file "Shape7.swf" under the content
            // folder, and an HTML5 URL of "Shape7" plus the extension inside the HTML5 folder.
            var unitKey = "Shape" + this.UniqueKey;
            var fileName = unitKey + ".swf";
            var filePath = Path.Combine(service.ContentFolder, fileName);
            if (this.Appearance.Visible ||
                this.Appearance.GlowType != GlowType.None) //need some kind of graphic if we are glowing
            {
                var htmlFilePath = string.Empty;
                // ExportCore writes the file and may set htmlFilePath; a result with zero width or
                // height means nothing is attached as background.
                var rect = this.ExportCore(service, filePath, stageObj, context, ref htmlFilePath);
                if (rect.Width > 0 && rect.Height > 0)
                {
                    string extension = GetAppearancePictureFillAssetExtension(htmlFilePath);
                    string url = service.ContentFolderName + "/" + fileName;
                    // Size and offsets are truncated to whole units, and the rectangle's left and
                    // top become the mobile offsets.
                    var imageData = new bwImageData
                    {
                        Asset = new bwAsset(bwAssetType.Swf)
                        {
                            Url = url,
                            Html5Url = service.Html5FolderName + "/" + unitKey + extension,
                            Width = (int)rect.Width,
                            Height = (int)rect.Height,
                            MobileXOffset = (int)rect.Left,
                            MobileYOffset = (int)rect.Top
                        }
                    };
                    stageObj.Background = new bwBackground(imageData);
                }
            }

            if (this.ExportText)
            {
                base.Export(args);
            }
        }

        protected override bwObjectData CreateObjectDataInstance(Publish.Player.ObjectDataEventArgs2 e)
        {
            var data = base.CreateObjectDataInstance(e);
            // The hotlink id is cleared for every control.
            data.HotlinkId = string.Empty;

            if (!this.ExportText)
            {
                this.ExportVectorText(e.Slide, ((IImageContextProvider)this.Slide).GetImageContext(), e.Service, e.StageObj, data);
            }

            return data;
        }

        protected void AddReviewColors(bwIHaveReviewColors obj)
        {
            // Theme colours for the correct and incorrect review states, written as hex strings.
            obj.ReviewCorrectColor = this.ThemeColors.Correct.ToHexString();
            obj.ReviewIncorrectColor = this.ThemeColors.Incorrect.ToHexString();
        }

        #region VARIABLE TEXT SUPPORT

        /// <summary>
        /// Exports the shape text as vector text in the form of a metafile. 
        /// </summary>
        protected virtual void ExportVectorText(
            bwSlideBase slide,
            IImageContext imageContext,
            IPlayerService service,
            bwStageObject stageObj,
            bwObjectData data)
        {
            // Empty text still gets an empty vector payload, and it skips accessible text and
            // language references.
            if (string.IsNullOrEmpty(this.PlainText))
            {
                data.TextData.VectorText = new bwVectorData();
                return;
            }

            var bounds = this.Location;
            // Moves the bounds to the origin: a location at (100, 50) sized 200 by 30 becomes (0,
            // 0, 200, 30).
            bounds.Offset(-bounds.Left, -bounds.Top);

            var textData = new bwTextData
            {
                AltText = this.GetAltText(service, out var altTextOverridesText),
                AltTextOverridesText = altTextOverridesText
            };

            // horizontalAlign holds the mapped VerticalAlign: Bottom maps to bottom, Middle to
            // center, and anything else to top.
            var horizontalAlign = this.VerticalAlign switch
            {
                Zaldaren.Enums.VerticalAlign.Bottom => eVAlign.bottom,
                Zaldaren.Enums.VerticalAlign.Middle => eVAlign.center,
                _ => eVAlign.top
            };

            // With localization available, the text for the publish language is used, otherwise
            // the shape's display text; it feeds the text key, the painting and the accessible
            // text.
            string altText = FeatureExtensions.IsAvailable(Features.Localization)
                ? this.GetDisplayTextForLanguage(service.PublishSettings.Language)
                : this.DisplayText;

            string linkid = "txt_" + this.UniqueKey;
            if (this.HasVariableText)
            {
                textData.Type = TextType.VarText;
                // Shrinks the bounds by the text margins: with left 5, top 2, right 25 and bottom
                // 2, the 200 by 30 box becomes left 5, top 2, width 170, height 26.
                bounds = RectangleF.FromLTRB(
                    bounds.Left + this.TextMarginLeft, bounds.Top + this.TextMarginTop,
                    bounds.Right - this.TextMarginRight, bounds.Bottom - this.TextMarginBottom);
                textData.Width = (int)bounds.Width;
                textData.Height = (int)bounds.Height;
                textData.XPos = (int)bounds.Left;
                textData.YPos = (int)bounds.Top;

                string wrappedText = this.Text;
                // Published variable text is attached at scale 1 only when wrapping reports
                // success; otherwise textData carries just the size and position, but it is still
                // stored below.
                if (TextBox.WrapVariableText(
                    this.Project.Variables.GetVisibleVariableInfo(this.Slide.RootSlide, true),
                    ref wrappedText,
                    service,
                    stageObj,
                    this.GetAbsoluteKey(this.Slide)))
                {
                    var varTextData = this.GetTextForPublish(
                        service,
                        wrappedText,
                        linkid,
                        (int)Math.Abs(bounds.Width),
                        1);

                    textData.VarText = null;
                    textData.VarTextData = varTextData;
                    textData.UseDeviceFont = false;
                    textData.VAlign = horizontalAlign;
                }
                data.TextData = textData;
            }
            else
            {
                textData.VectorText = new bwVectorData();
                textData.Type = TextType.VectorText;

                // The key joins the link id with a hash of location, paint state and text, so a
                // change in any of them yields a new key.
                string textKey = CreateTextKey(linkid, this.Location, PaintState.Export, altText);
                MetafileState metafileState = new (null, ShapeStateAdornment.None, null, new PublishTextArgs(service, linkid, textKey, textData));

                using Zaldaren.Drawing.Imaging.PaintLayerEventArgs e = new (imageContext, null, RectangleF.Empty, this.Location, 0, PaintState.Export, DrawHandleState.None, altText, metafileState, null, stageObj.DrawingTheme);
                ((TextBoxBaseLayer)this.Layer).OnPaintText(e);

                data.TextData = textData;
                // Right-to-left text turns right-to-left support on for the whole publish service;
                // nothing here turns it off.
                if (this.RightToLeft)
                {
                    service.SupportRightToLeft = true;
                }
            }
            // Accessible text uses the bounds as the branch above left them (margin-shrunk for
            // variable text, unshrunk for vector text) plus the variable-text offset.
            this.ExportAccessibleText(
                service,
                altText,
                textData,
                linkid,
                bounds,
                this.CalcVarTextOffset(bounds, this));

            textData.VAlign = horizontalAlign; //Need to set this after creation of metafileState

            // Output of several languages in one folder gets a per-language text reference built
            // lazily from each language's display text.
            if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                // The path and visible variables are computed once and captured by the callback,
                // which runs per language and publishes each wrapped text at DocumentScaleFactor.
                string thisPath = this.Slide.RootSlide.GetAbsoluteKey(this.Slide);
                var variableInfo = this.Project
                    .Variables
                    .GetVisibleVariableInfo(this.Slide.RootSlide, true);

                textData.VarTextRef = Zaldaren.Design.Publish.LanguageReferenceHelper.CreateLanguageHtml5TextReference(service, slide.Slide, language =>
                {
                    string wrappedForLanguageText = this.GetDisplayTextForLanguage(language);

                    TextBox.WrapVariableText(
                        variableInfo,
                        ref wrappedForLanguageText,
                        service,
                        stageObj,
                        thisPath);

                    return this.GetTextForPublish(
                                    service,
                                    wrappedForLanguageText,
                                    linkid,
                                    (int)Math.Abs(bounds.Width),
                                    this.DocumentScaleFactor).AsLanguageStringValue;
                });
            }
        }

        /// <summary>
        /// string.GetHashCode with a StringComparison differs between processes in .NET, so
        /// identical inputs give the same key only within one run. Keys take the form "txt_7_"
        /// followed by that hash.
        /// </summary>
        private static string CreateTextKey(
            string linkid,
            RectangleF location,
            PaintState paintState,
            string displayText)
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat("{0}_{1}_{2}_{3}", linkid, location, paintState, displayText);
            string hash = (sb.ToString()).GetHashCode(StringComparison.Ordinal).ToString(CultureInfo.InvariantCulture);
            return $"{linkid}_{hash}";
        }

        #endregion

        #endregion

        #region XML SERIALIZATION

        /// <summary>
        /// The answer guid and the delete and copy flags are written as the attributes ansG, canDel
        /// and canCopy. ReadXElement reads the same names, and a missing one makes its cast throw.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            XElement element = base.CreateXElement(writer);

            element.Add(
                new XAttribute("ansG", this.answerguid),
                new XAttribute("canDel", this.candelete),
                new XAttribute("canCopy", this.cancopy));

            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            this.answerguid = (Guid)xelement.Attribute("ansG");
            this.candelete = (bool)xelement.Attribute("canDel");
            this.cancopy = (bool)xelement.Attribute("canCopy");
        }

        #endregion

        #region BINARY SERIALIZATION

        protected Control(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Keys are the field names, which SetObjectData matches.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(
                nameof(this.answerguid),
                this.answerguid);
            info.AddValue(
                nameof(this.candelete),
                this.candelete);
            info.AddValue(
                nameof(this.cancopy),
                this.cancopy);
        }

        protected override bool SetObjectData(
SerializationEntry entry,
            IFormatterConverter c,
            StreamingContext context)
        {
            // Short-circuit || stops at the first reader that claims the entry, starting with the
            // base; false means no field here matched.
            return
                base.SetObjectData(entry, c, context) ||
                Serialization.GetGuid(entry, c, nameof(this.answerguid), ref this.answerguid) ||
                Serialization.GetBoolean(entry, c, nameof(this.candelete), ref this.candelete) ||
                Serialization.GetBoolean(entry, c, nameof(this.cancopy), ref this.cancopy);
        }

        #endregion

        /// <summary>
        /// The outline is drawn inside the shape bounds.
        /// </summary>
        public override PenAlignment PenAlignment => PenAlignment.Inset;
    }
