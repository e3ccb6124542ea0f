/*
 * Wraps one drawing element from a slide tree or SmartArt drawing, in either the presentation or
 * the SmartArt (Office drawing) namespace, so callers can read identity, geometry, text, styles,
 * placeholder data and media without branching on the element type. Most properties chain `as`
 * casts with `??`: whichever typed accessor matches Element supplies the value and the others
 * contribute null. Instances are created only through the static FromChildren, which walks a
 * container's direct children, replaces AlternateContent and OLE graphic frames with their
 * fallback content, and keeps only seven element kinds. SmartArtChildren reuses FromChildren to
 * descend into a diagram's drawing part, and the placeholder queries use PlaceholderChain to reach
 * the layout and master counterparts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.Media;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Placeholders;
using ElbeLia.Import.PowerPoint.Slides;
using ElbeLia.Import.PowerPoint.Text;
using ElbeLia.Import.PowerPoint.Themes;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Diagrams;
using DocumentFormat.OpenXml.Office.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using BlipFill = DocumentFormat.OpenXml.Drawing.BlipFill;
using ConnectionShape = DocumentFormat.OpenXml.Presentation.ConnectionShape;
using ContentPart = DocumentFormat.OpenXml.Presentation.ContentPart;
using GraphicFrame = DocumentFormat.OpenXml.Presentation.GraphicFrame;
using GroupShape = DocumentFormat.OpenXml.Presentation.GroupShape;
using NonVisualDrawingProperties = DocumentFormat.OpenXml.Presentation.NonVisualDrawingProperties;
using Picture = DocumentFormat.OpenXml.Presentation.Picture;
using Shape = DocumentFormat.OpenXml.Presentation.Shape;
using ShapeStyle = DocumentFormat.OpenXml.Presentation.ShapeStyle;

namespace ElbeLia.Import.PowerPoint.Shapes
{
    /// <summary>
    /// The constructor is private, so every instance comes from FromOpenXmlElement and has passed
    /// its whitelist of element kinds.
    /// </summary>
    internal class Shapelike
    {
        /// <summary>
        /// Relationship IDs (embed, link, content part, data part) are resolved against this part;
        /// for SmartArt children it is the diagram drawing part rather than the slide.
        /// </summary>
        public OpenXmlPart ParentPart { get; }
        /// <summary>
        /// May be null; SmartArtChildren passes the graphic frame's own wrapper here for every
        /// diagram child it creates.
        /// </summary>
        public Shapelike ParentShapelike { get; }
        /// <summary>
        /// Records how the element was reached: NoChoice for a direct child, otherwise which
        /// fallback (ink, equation, unknown AlternateContent, or OLE picture) produced it.
        /// </summary>
        public ContentChoice ContentChoice { get; }
        public OpenXmlElement Element { get; }
        
        /// <summary>
        /// Reads the presentation-namespace cNvPr first and the SmartArt one second; throws when
        /// neither exists, so callers must not use Id on an element lacking both.
        /// </summary>
        public long Id
        {
            get
            {
                var p = BasicNonVisualDrawingProperties;
                return p?.Id ?? SmartArtNonVisualDrawingPropertiesElement?.Id ?? throw new Exception("Cannot get ID");
            }
        }
        
        public bool IsConnectionShape => Element is ConnectionShape;
        public ConnectionShape AsConnectionShape => Element as ConnectionShape;
        
        public bool IsGraphicFrame => Element is GraphicFrame;
        public GraphicFrame AsGraphicFrame => Element as GraphicFrame;

        public bool IsGroupShape => Element is GroupShape or DocumentFormat.OpenXml.Office.Drawing.GroupShape;
        /// <summary>
        /// Returns whichever group type matched, typed as a plain element, or null when Element is
        /// not a group.
        /// </summary>
        public OpenXmlElement AsGroupShapeElement => (OpenXmlElement)AsBasicGroupShape ?? AsSmartArtGroupShape;
        private GroupShape AsBasicGroupShape => Element as GroupShape;
        private DocumentFormat.OpenXml.Office.Drawing.GroupShape AsSmartArtGroupShape => Element as DocumentFormat.OpenXml.Office.Drawing.GroupShape;
        
        public bool IsPicture => Element is Picture;
        public Picture AsPicture => Element as Picture;

        public bool IsShape => IsBasicShape || IsSmartArtShape;
        private bool IsBasicShape => Element is Shape;
        public bool IsSmartArtShape => Element is DocumentFormat.OpenXml.Office.Drawing.Shape;
        private Shape AsBasicShape => Element as Shape;
        public DocumentFormat.OpenXml.Office.Drawing.Shape AsSmartArtShape => Element as DocumentFormat.OpenXml.Office.Drawing.Shape;
        
        /// <summary>
        /// Each excluded case reads either media extensions or tags, so this check touches Tags and
        /// may create the cached Tags instance.
        /// </summary>
        public bool IsStaticImage => IsPicture && !IsNonPresenterVideo && !IsAudio && !IsCharacter && !IsPresenterWebObject && ! IsPresenterVideoObject;
        /// <summary>
        /// BlipFill may be absent, in which case a null blip is handed to MediaStore.
        /// </summary>
        public bool IsSvg => IsPicture && MediaStore.BlipHasSvg(AsPicture.BlipFill?.Blip);
        public bool IsNonPresenterVideo => VideoFromFile != null;
        /// <summary>
        /// Needs two things: a link relationship ID on the video reference, and a linked media
        /// source in ParentPart whose OnlinePath is set; a linked local file fails the second test.
        /// </summary>
        public bool IsNonPresenterOnlineVideo => MediaPartReference.FromShapelikeVideo(this)?.LinkPartId is { } lpid &&
                                                 MediaStore.LinkedMediaSource(ParentPart, lpid)?.OnlinePath != null;
        public bool IsPresenterVideoObject => Tags.String("VIDEO_ID") != null;
        public bool IsAudio => AudioFromFile != null;
        /// <summary>
        /// Video and audio references are looked up only under the picture's application non-visual
        /// properties, so any non-picture element yields null for both.
        /// </summary>
        public VideoFromFile VideoFromFile => AsPicture?.NonVisualPictureProperties?.ApplicationNonVisualDrawingProperties?.GetFirstChild<VideoFromFile>();
        public AudioFromFile AudioFromFile => AsPicture?.NonVisualPictureProperties?.ApplicationNonVisualDrawingProperties?.GetFirstChild<AudioFromFile>();
        /// <summary>
        /// Only a table directly under the frame's graphic data is found; other elements return
        /// null.
        /// </summary>
        public Table Table => AsGraphicFrame?.Graphic?.GraphicData?.GetFirstChild<Table>();

        /// <summary>
        /// Any diagram relationship-ID element anywhere in the frame qualifies here, while
        /// SmartArtChildren further requires exactly one.
        /// </summary>
        public bool IsSmartArtGraphicFrame => AsGraphicFrame is { } graphicFrame && graphicFrame.Descendants<RelationshipIds>().Any();
        
        public bool IsCharacter => IsPicture && Tags.String("ZALDAREN_CHARACTER_ID") != null;
        public bool IsPresenterWebObject => Tags.String("WEB_OBJECT_ID") != null;

        /// <summary>
        /// False when the txBox flag is absent or when Element is neither kind of shape.
        /// </summary>
        public bool IsTextbox => AsBasicShape?.NonVisualShapeProperties?.NonVisualShapeDrawingProperties?.TextBox ?? AsSmartArtShape?.ShapeNonVisualProperties?.NonVisualDrawingShapeProperties?.TextBox ??
                                false;
        
        /// <summary>
        /// Counts only a:t runs, so a text body holding empty paragraphs reports false.
        /// </summary>
        public bool ContainsText => ((OpenXmlElement)AsBasicShape?.TextBody ?? AsSmartArtShape?.TextBody)?.Descendants<DocumentFormat.OpenXml.Drawing.Text>().Any() ?? false;

        /// <summary>
        /// Takes the aspect lock from whichever of the four element kinds Element is; the chain
        /// holds nothing for group shapes and graphic frames.
        /// </summary>
        public bool? NoChangeAspect => OpenXmlTypes.Nullable<bool>(AsBasicShape?.NonVisualShapeProperties?.NonVisualShapeDrawingProperties?.ShapeLocks?.NoChangeAspect
                                       ?? AsSmartArtShape?.ShapeNonVisualProperties?.NonVisualDrawingShapeProperties?.ShapeLocks?.NoChangeAspect
                                       ?? AsConnectionShape?.NonVisualConnectionShapeProperties?.NonVisualConnectorShapeDrawingProperties?.ConnectionShapeLocks?.NoChangeAspect
                                       ?? AsPicture?.NonVisualPictureProperties?.NonVisualPictureDrawingProperties?.PictureLocks?.NoChangeAspect);

        /// <summary>
        /// Lazy cache: the Tags object is built on first access and reused for the rest of this
        /// instance's life.
        /// </summary>
        private Tags tagsBase;
        public Tags Tags => tagsBase ?? (tagsBase = new Tags(this));
        
        /// <summary>
        /// Only basic presentation shapes carry the useBgFill flag; every other kind reports false.
        /// </summary>
        public bool UseBackgroundFill => AsBasicShape?.UseBackgroundFill ?? false;

        /// <summary>
        /// Builds a new wrapper on each read, choosing the presentation or SmartArt body type; null
        /// when there is no text body.
        /// </summary>
        public TextBodylike TextBodylike
        {
            get
            {
                if (AsBasicShape?.TextBody != null)
                {
                    return new PresentationTextBodylike(AsBasicShape.TextBody);
                }

                if (AsSmartArtShape?.TextBody != null)
                {
                    return new SmartArtTextBodylike(AsSmartArtShape.TextBody);
                }

                return null;
            }
        }
        
        /// <summary>
        /// Group shapes and graphic frames have no spPr here and yield null;
        /// GroupShapePropertiesElement covers groups.
        /// </summary>
        private OpenXmlElement ShapePropertiesElement => AsConnectionShape?.ShapeProperties ??
                                                         AsPicture?.ShapeProperties ??
                                                         AsBasicShape?.ShapeProperties ??
                                                         (OpenXmlElement)AsSmartArtShape?.ShapeProperties;
        
        /// <summary>
        /// Geometry and outline are found only as direct children of spPr, not deeper.
        /// </summary>
        public PresetGeometry PresetGeometry => ShapePropertiesElement?.GetFirstChild<PresetGeometry>();
        public CustomGeometry CustomGeometry => ShapePropertiesElement?.GetFirstChild<CustomGeometry>();
        public Outline Outline => ShapePropertiesElement?.GetFirstChild<Outline>();
        public DocumentFormat.OpenXml.Drawing.Transform2D Transform2D => AsConnectionShape?.ShapeProperties?.Transform2D ??
                                             AsPicture?.ShapeProperties?.Transform2D ??
                                             AsBasicShape?.ShapeProperties?.Transform2D ??
                                             AsSmartArtShape?.ShapeProperties?.Transform2D;

        private OpenXmlElement GroupShapePropertiesElement => AsBasicGroupShape?.GroupShapeProperties ??
                                                              (OpenXmlElement)AsSmartArtGroupShape?.GroupShapeProperties;
        public TransformGroup TransformGroup => AsBasicGroupShape?.GroupShapeProperties?.TransformGroup ??
                                                AsSmartArtGroupShape?.GroupShapeProperties?.TransformGroup;
        /// <summary>
        /// Falls back to grpSpPr so that fill import also works for group shapes.
        /// </summary>
        public OpenXmlElement ShapeOrGroupShapePropertiesElement => ShapePropertiesElement ?? GroupShapePropertiesElement;

        /// <summary>
        /// Untyped union of the cNvPr from both namespaces; the typed halves below are what Id,
        /// Hidden, TypeName and Description read.
        /// </summary>
        public OpenXmlElement NonVisualDrawingPropertiesElement => AsConnectionShape?.NonVisualConnectionShapeProperties?.NonVisualDrawingProperties ??
                                                                   AsGraphicFrame?.NonVisualGraphicFrameProperties?.NonVisualDrawingProperties ??
                                                                   AsBasicGroupShape?.NonVisualGroupShapeProperties?.NonVisualDrawingProperties ??
                                                                   AsPicture?.NonVisualPictureProperties?.NonVisualDrawingProperties ??
                                                                   AsBasicShape?.NonVisualShapeProperties?.NonVisualDrawingProperties ??
                                                                   (OpenXmlElement)AsSmartArtGroupShape?.GroupShapeNonVisualProperties?.NonVisualDrawingProperties ??
                                                                   AsSmartArtShape?.ShapeNonVisualProperties?.NonVisualDrawingProperties;

        private NonVisualDrawingProperties BasicNonVisualDrawingProperties => AsConnectionShape?.NonVisualConnectionShapeProperties?.NonVisualDrawingProperties ??
                                                                              AsGraphicFrame?.NonVisualGraphicFrameProperties?.NonVisualDrawingProperties ??
                                                                              AsBasicGroupShape?.NonVisualGroupShapeProperties?.NonVisualDrawingProperties ??
                                                                              AsPicture?.NonVisualPictureProperties?.NonVisualDrawingProperties ??
                                                                              AsBasicShape?.NonVisualShapeProperties?.NonVisualDrawingProperties;
        private DocumentFormat.OpenXml.Office.Drawing.NonVisualDrawingProperties SmartArtNonVisualDrawingPropertiesElement => AsSmartArtGroupShape?.GroupShapeNonVisualProperties?.NonVisualDrawingProperties ?? 
                                                                                                                              AsSmartArtShape?.ShapeNonVisualProperties?.NonVisualDrawingProperties;

        /// <summary>
        /// A missing hidden attribute counts as visible.
        /// </summary>
        public bool Hidden => (BasicNonVisualDrawingProperties?.Hidden ?? SmartArtNonVisualDrawingPropertiesElement?.Hidden) ?? false;
        public string TypeName => BasicNonVisualDrawingProperties?.Name ?? SmartArtNonVisualDrawingPropertiesElement?.Name;

        /// <summary>
        /// For equation fallbacks the resource string replaces the fallback element's own name; all
        /// other cases return TypeName unchanged.
        /// </summary>
        public string Name
        {
            get
            {
                if (ContentChoice == ContentChoice.EquationFallback)
                {
                    return Properties.Resources.EquationRender;
                }

                return TypeName;
            }
        }
        
        public string Description => BasicNonVisualDrawingProperties?.Description ?? SmartArtNonVisualDrawingPropertiesElement?.Description;
        
        /// <summary>
        /// Only presentation-namespace elements have nvPr, so SmartArt elements are never
        /// placeholders and have no customer data list.
        /// </summary>
        private ApplicationNonVisualDrawingProperties ApplicationNonVisualDrawingProperties => AsConnectionShape?.NonVisualConnectionShapeProperties?.ApplicationNonVisualDrawingProperties ??
                                                                                               AsGraphicFrame?.NonVisualGraphicFrameProperties?.ApplicationNonVisualDrawingProperties ??
                                                                                               AsBasicGroupShape?.NonVisualGroupShapeProperties?.ApplicationNonVisualDrawingProperties ??
                                                                                               AsPicture?.NonVisualPictureProperties?.ApplicationNonVisualDrawingProperties ??
                                                                                               AsBasicShape?.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties;

        public CustomerDataList CustomerDataList => ApplicationNonVisualDrawingProperties?.GetFirstChild<CustomerDataList>();
        /// <summary>
        /// True when nvPr contains a ph element, whether or not it has a type attribute.
        /// </summary>
        public bool IsPlaceholder => PlaceholderData != null;
        public PlaceholderShape PlaceholderData => ApplicationNonVisualDrawingProperties?.PlaceholderShape;
        
        /// <summary>
        /// A non-placeholder basic shape whose list style defines level-1 paragraph properties;
        /// EffectiveListLevel treats it like a placeholder.
        /// </summary>
        public bool IsTextPlaceholderCopy => !IsPlaceholder && AsBasicShape?.TextBody?.ListStyle?.Level1ParagraphProperties != null;
        
        /// <summary>
        /// Checks in order: the shape's own Title or CenteredTitle type returns Title without
        /// building any chain; next, a textbox or a Body layout counterpart gives Body; next, a
        /// Body master counterpart or no master type at all gives Body; anything else is Other. The
        /// layout lookup therefore runs before the master lookup, and each lookup builds its own
        /// PlaceholderChain.
        /// </summary>
        public PlaceholderStyleCategory GetPlaceholderStyleCategory(SlidelikePart slidelikePart)
        {
            switch (OpenXmlTypes.Nullable<PlaceholderValues>(PlaceholderData?.Type))
            {
                case PlaceholderValues.Title:
                case PlaceholderValues.CenteredTitle:
                    return PlaceholderStyleCategory.Title;
            }

            var layoutType = LayoutPlaceholderType(slidelikePart);

            if (IsTextbox || layoutType == PlaceholderValues.Body)
            {
                return PlaceholderStyleCategory.Body;
            }

            var masterType = MasterPlaceholderType(slidelikePart);

            if (IsTextbox || masterType == PlaceholderValues.Body || masterType == null)
            {
                return PlaceholderStyleCategory.Body;
            }

            return PlaceholderStyleCategory.Other;
        }
        
        /// <summary>
        /// On a master part the shape is its own master, so its own type is returned; elsewhere the
        /// chain's master counterpart supplies it, and null results when there is no counterpart or
        /// no type attribute.
        /// </summary>
        public PlaceholderValues? MasterPlaceholderType(SlidelikePart slidelikePart)
        {
            if (slidelikePart.IsSlideMasterPart)
            {
                return OpenXmlTypes.Nullable<PlaceholderValues>(PlaceholderData?.Type);
            }
            
            var masterPart = new PlaceholderChain(slidelikePart, this).Master;

            return OpenXmlTypes.Nullable<PlaceholderValues>(masterPart?.Shapelike?.PlaceholderData?.Type);
        }

        /// <summary>
        /// Mirrors MasterPlaceholderType one level down: on a layout part the shape's own type is
        /// used, otherwise the chain's layout counterpart.
        /// </summary>
        public PlaceholderValues? LayoutPlaceholderType(SlidelikePart slidelikePart)
        {
            if (slidelikePart.IsSlideLayoutPart)
            {
                return OpenXmlTypes.Nullable<PlaceholderValues>(PlaceholderData?.Type);
            }

            var layoutPart = new PlaceholderChain(slidelikePart, this).Layout;
            
            return OpenXmlTypes.Nullable<PlaceholderValues>(layoutPart?.Shapelike?.PlaceholderData?.Type);
        }

        /// <summary>
        /// Null for group shapes, graphic frames and SmartArt shapes; EffectiveListLevel relies on
        /// that null.
        /// </summary>
        private ShapeStyle BasicShapeStyle => AsConnectionShape?.ShapeStyle ??
                                              AsPicture?.ShapeStyle ??
                                              AsBasicShape?.ShapeStyle;
        
        private DocumentFormat.OpenXml.Office.Drawing.ShapeStyle SmartArtShapeStyle => AsSmartArtShape?.ShapeStyle;
        
        /// <summary>
        /// The four style references prefer the presentation-namespace style and fall back to the
        /// SmartArt one.
        /// </summary>
        public LineReference LineReference => BasicShapeStyle?.LineReference ?? SmartArtShapeStyle?.LineReference;
        public FillReference FillReference => BasicShapeStyle?.FillReference ?? SmartArtShapeStyle?.FillReference;
        public EffectReference EffectReference => BasicShapeStyle?.EffectReference ?? SmartArtShapeStyle?.EffectReference;        
        public FontReference FontReference => BasicShapeStyle?.FontReference ?? SmartArtShapeStyle?.FontReference;

        /// <summary>
        /// Walks direct children only, without recursing into groups, and returns a filled list,
        /// empty for a null parent. An AlternateContent child is classified by its Choice, but only
        /// the first element of its Fallback is processed; with no Fallback it is dropped. An OLE
        /// graphic frame is replaced by its fallback picture. Unsupported children vanish in
        /// FromOpenXmlElement: a group's children nvGrpSpPr, grpSpPr, sp and pic give two results.
        /// </summary>
        public static IEnumerable<Shapelike> FromChildren(OpenXmlPart parentPart, Shapelike parentShapelike, OpenXmlElement parentElement)
        {
            var createdShapelikes = new List<Shapelike>();

            if (parentElement == null)
            {
                return createdShapelikes;
            }

            foreach (var child in parentElement.Elements())
            {
                OpenXmlElement elementToProcess = null;
                var contentChoice = ContentChoice.NoChoice;
                
                if (child is AlternateContent alternateContent)
                {
                    var choice = alternateContent.GetFirstChild<AlternateContentChoice>();
                    var contentPart = choice?.GetFirstChild<ContentPart>();
                    
                    // The ink test needs the content part's ID to resolve from ParentPart and the
                    // resolved part's URI to contain the ink path segment; otherwise the math
                    // check follows.
                    if (contentPart?.Id != null &&
                        parentPart.TryGetPartById(contentPart.Id, out var part) &&
                        part.Uri.ToString().Contains("ppt/ink/ink", StringComparison.Ordinal))
                    {
                        contentChoice = ContentChoice.InkFallback;
                    }
                    else if (choice != null &&
                             choice.Descendants<DocumentFormat.OpenXml.Office2010.Drawing.TextMath>().Any())
                    {
                        contentChoice = ContentChoice.EquationFallback;
                    }
                    else
                    {
                        contentChoice = ContentChoice.UnknownFallback;
                    }

                    var fallback = alternateContent.GetFirstChild<AlternateContentFallback>();

                    if (fallback != null)
                    {
                        elementToProcess = fallback.Elements().FirstOrDefault();
                    }
                }
                else if (PictureFromOleGraphicFrame(child) is { } picture)
                {
                    elementToProcess = picture;
                    contentChoice = ContentChoice.OleGraphicFramePictureFallback;
                }
                else 
                {
                    elementToProcess = child;
                }

                if (elementToProcess != null)
                {
                    var createdShapelike = FromOpenXmlElement(parentPart, parentShapelike, elementToProcess, contentChoice);

                    if (createdShapelike != null)
                    {
                        createdShapelikes.Add(createdShapelike);
                    }
                }
            }

            return createdShapelikes;
        }

        /// <summary>
        /// Takes the first AlternateContent fallback anywhere under the graphic data, then the
        /// first picture inside it; non-frames return null.
        /// </summary>
        private static Picture PictureFromOleGraphicFrame(OpenXmlElement element)
        {
            if (element is not GraphicFrame graphicFrame)
            {
                return null;
            }

            return graphicFrame.Graphic?.GraphicData?.Descendants<AlternateContentFallback>()?.FirstOrDefault()?.Descendants<Picture>()?.FirstOrDefault();
        }

        /// <summary>
        /// Whitelist of supported element kinds; anything else returns null and is skipped by
        /// FromChildren.
        /// </summary>
        private static Shapelike FromOpenXmlElement(OpenXmlPart parentPart, Shapelike parentShapelike, OpenXmlElement element, ContentChoice contentChoice)
        {
            switch (element)
            {
                case ConnectionShape _:
                case GraphicFrame _:
                case GroupShape _:
                case Picture _:
                case Shape _:
                case DocumentFormat.OpenXml.Office.Drawing.GroupShape _:
                case DocumentFormat.OpenXml.Office.Drawing.Shape _:
                    return new Shapelike(parentPart, parentShapelike, contentChoice, element);
                
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// ParentPart and Element are required and throw ArgumentNullException when null; the
        /// parent wrapper may be null.
        /// </summary>
        private Shapelike(OpenXmlPart parentPart, Shapelike parentShapelike, ContentChoice contentChoice, OpenXmlElement element)
        {
            ParentPart = parentPart ?? throw new ArgumentNullException(nameof(parentPart));
            ParentShapelike = parentShapelike;
            ContentChoice = contentChoice;
            Element = element ?? throw new ArgumentNullException(nameof(element));
        }
        
        /// <summary>
        /// Searches all descendants, so for a group it can return a nested picture's blip. The
        /// DrawingML a:blipFill (a fill in spPr) is preferred over the presentation p:blipFill of a
        /// picture, in document order within each kind.
        /// </summary>
        public Blip Blip()
        {
            var blipFill = Element.Descendants<BlipFill>().FirstOrDefault();
            
            if (blipFill != null)
            {
                return blipFill.Blip;
            }
            
            return Element.Descendants<DocumentFormat.OpenXml.Presentation.BlipFill>().FirstOrDefault()?.Blip;
        }
        
        /// <summary>
        /// Looks in the picture's p14:media extension for the last track element in the
        /// p173Namespace namespace, matched among unknown elements by name and namespace. Only an
        /// embedded track resolved through ParentPart is returned; linked, missing or unresolvable
        /// tracks log an assertion and return null.
        /// </summary>
        public OpenXmlPart ClosedCaptionsPart()
        {
            if (AsPicture?.NonVisualPictureProperties?.ApplicationNonVisualDrawingProperties?.Descendants<DocumentFormat.OpenXml.Office2010.PowerPoint.Media>().FirstOrDefault() is not { } media)
            {
                return null;
            }
            
            const string p173Namespace = "http://schemas.microsoft.com/office/powerpoint/2017/3/main";

            var unknown = media.Descendants<OpenXmlUnknownElement>()
                               .LastOrDefault(unknown => unknown.XmlQualifiedName.Name == "track" && unknown.XmlQualifiedName.Namespace == p173Namespace);

            if (unknown == null)
            {
                return null;
            }

            const string docRelNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

            // IsNullOrEmpty below treats a missing attribute the same as an empty value.
            string embed = unknown.AttributeOrDefault("embed", docRelNamespace).Value;

            if (string.IsNullOrEmpty(embed))
            {
                if (string.IsNullOrEmpty(unknown.AttributeOrDefault("link", docRelNamespace).Value))
                {
                    PowerPointImportLog.AssertFail("Closed captions file is neither embedded nor linked");
                }
                else
                {
                    PowerPointImportLog.AssertFail("Linked closed captions file will be skipped");
                }

                return null;
            }

            if (!ParentPart.TryGetPartById(embed, out var part))
            {
                PowerPointImportLog.AssertFail("Cannot get closed captions part");
                return null;
            }

            return part;
        }

        /// <summary>
        /// Returns null for elements with neither spPr nor grpSpPr, such as graphic frames. A shape
        /// flagged useBgFill gets a SlideFillImport regardless of what its spPr contains.
        /// </summary>
        public FillImport FillImportFromShapeProperties(MediaStore mediaStore)
        {
            if (ShapeOrGroupShapePropertiesElement is not { } shapeProperties)
            {
                return null;
            }
            
            return UseBackgroundFill ? new SlideFillImport()
                                     : FillImport.FromAnyChild(mediaStore, ParentPart, shapeProperties, false);
        }
        
        /// <summary>
        /// Converts the style's fill reference into a theme reference; when the conversion yields
        /// none, no theme lookup is made and null is returned.
        /// </summary>
        public FillImport FillImportFromStyleMatrixReference(ThemelikeImport themelikeImport)
        {
            var styleMatrixReference = ThemelikeFillReference.FromFillReference(FillReference); 
            
            if (styleMatrixReference == null)
            {
                return null;
            }
            
            return themelikeImport.FillImportByReference(styleMatrixReference);
        }
        
        /// <summary>
        /// Builds the line in layers: PowerPoint default, then the theme line style named by lnRef,
        /// then the shape's own a:ln. Each step passes the earlier result as the first argument of
        /// Inherited, so reordering the steps changes which layer acts as the base. A shape with
        /// neither a reference nor an outline gets the default alone.
        /// </summary>
        public LineImport CombinedLineImport(ThemelikeImport themelikeImport)
        {
            LineImport output = LineImport.PowerPointDefault();

            if (LineReference is { } lr)
            {
                var themelikeLineReference = ThemelikeLineReference.FromLineReference(lr);
                var lineImportByReference = themelikeImport.LineImportByReference(themelikeLineReference);
                output = LineImport.Inherited(output, lineImportByReference);
            }

            if (Outline is { } outline)
            {
                var thisLineImport = new LineImport(outline);
                output = LineImport.Inherited(output, thisLineImport);
            }

            return output;
        }

        /// <summary>
        /// An explicit level wins. Otherwise placeholders, text-placeholder copies and elements
        /// without a presentation-namespace style (groups, frames, SmartArt shapes included) get
        /// level 1. A plain sp with p:style and no list style gets null, while the same sp without
        /// p:style gets 1.
        /// </summary>
        public int? EffectiveListLevel(int? rawListLevel)
        {
            if (rawListLevel is { } thisLevel)
            {
                return thisLevel;
            }

            if (IsPlaceholder || IsTextPlaceholderCopy || BasicShapeStyle == null)
            {
                return 1;
            }
            
            return null;
        }

        /// <summary>
        /// Throws unless the frame holds exactly one relationship-ID element, which also covers
        /// non-frames, where the count is null. The data part is resolved from ParentPart, and the
        /// drawing part URI is derived by text replacement, e.g. /ppt/diagrams/data1.xml becomes
        /// /ppt/diagrams/drawing1.xml. Every occurrence of "data" in the URI is replaced. The
        /// drawing part then becomes the parent part of all children, so their relationship IDs
        /// resolve against it.
        /// </summary>
        public IEnumerable<Shapelike> SmartArtChildren(PresentationDocument presentationDocument)
        {
            if ((AsGraphicFrame?.Descendants<RelationshipIds>().ToList())?.Count != 1)
            {
                throw new Exception("Unexpected RelationshipIds count");
            }

            string dataPartId = AsGraphicFrame.Descendants<RelationshipIds>().ToList()[0].DataPart ?? "";
            
            if (!ParentPart.TryGetPartById(dataPartId, out var dataPart))
            {
                throw new Exception("Cannot get data part");
            }

            string drawingPartUri = dataPart.Uri.ToString().Replace("data", "drawing");

            // The part found at the derived URI must be a diagram persist layout part, which holds
            // the shape tree read below; any other result throws.
            if (ParentPart.PartByUri(drawingPartUri) is not DiagramPersistLayoutPart drawingPart)
            {
                throw new Exception("Cannot get drawing part");
            }

            var shapeTree = drawingPart.Drawing.ShapeTree;
            
            return FromChildren(drawingPart, this, shapeTree);
        }
    }
}
