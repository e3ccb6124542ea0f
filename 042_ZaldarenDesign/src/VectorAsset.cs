/*
 * Wraps an SVG file as a design asset that can be shown as a raster image and published as a
 * player script. Rasters come from SvgRenderer: the untinted one is made lazily on first access to
 * the image, size or root id, and each tinted one is cached per color. Every constructor
 * subscribes OnPropertyChanged, so a change of Source or WorkingFilename drops the untinted raster
 * and the next access renders again. Publishing loads the SVG (plain or gzip), suffixes every id
 * and class with a fresh key, rewrites references in style elements and attributes, and wraps the
 * content in a g element. RewritingVisitor rebuilds CSS selectors with the renamed ids and
 * classes.
 */
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using AngleSharp.Css;
using AngleSharp.Css.Dom;
using AngleSharp.Css.Parser;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Vectors;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Extensions = System.Xml.Linq.Extensions;
using System;
using System.Collections.Generic;

using System.IO;
namespace Zaldaren.Design;

[Serializable]
sealed class VectorAsset : Asset, IVectorAsset
{
    /// <summary>
    /// Element name returned as this asset's XName.
    /// </summary>
    internal const string LocalName = "svgasset";

    protected override XName XName => LocalName;

    /// <summary>
    /// Untinted raster; null until EnsureRendered runs, and reset to null by OnPropertyChanged.
    /// </summary>
    private IImageContainer? rasteredAsset;

    public IImageContainer RasteredAsset
    {
        get
        {
            EnsureRendered();
            // Each get wraps the shared raster in a new CachedImageContainer instead of handing
            // out rasteredAsset itself.
            return new CachedImageContainer(rasteredAsset!, true);
        }
    }

    public System.Drawing.Image RasteredImage => RasteredAsset.Image;

    /// <summary>
    /// Tinted rasters keyed by parent color, filled by GetRasteredImage and disposed with the
    /// asset.
    /// </summary>
    private Dictionary<System.Drawing.Color, IImageContainer> colorRenderMap = new();

    /// <summary>
    /// With no color this returns the untinted raster; with a color it returns the cached tint or
    /// renders one, caching it only when the renderer returned an asset, so a null result is
    /// retried on the next call.
    /// </summary>
    public System.Drawing.Image? GetRasteredImage(System.Drawing.Color? parentColor)
    {
        if (parentColor is {} c)
        {
            if (colorRenderMap.TryGetValue(c, out var rasterized))
                return rasterized.Image;

            var r = Render(c);
            if (r.asset is not null)
            {
                colorRenderMap[c] = r.asset;
                return r.asset.Image;
            }

            return null;
        }

        return RasteredImage;
    }

    /// <summary>
    /// Set only as a side effect of rendering, so the getter forces a render before returning it.
    /// </summary>
    [SerializationTestIgnore]
    private System.Drawing.Size nativeResolution;
    public System.Drawing.Size NativeResolution
    {
        get
        {
            EnsureRendered();
            return nativeResolution;
        }
        private set { nativeResolution = value; }
    }

    /// <summary>
    /// Comes from the third element of the renderer's result tuple, so reading it also forces a
    /// render.
    /// </summary>
    [SerializationTestIgnore]
    private string svgRootIdentifier = string.Empty;
    public string SvgRootIdentifier
    {
        get
        {
            EnsureRendered();
            return svgRootIdentifier;
        }
        private set { svgRootIdentifier = value; }
    }

    /// <summary>
    /// We compute the svgRootIdentifier when we render the Asset
    /// But we can't be sure whether we are going to publish an Asset that has been rasterized
    /// Therefore, we compute a published identifier so we don't lose the svgRootIdentifier
    /// if we publish an Asset that hasn't been rasterized.
    /// </summary>
    private string PublishedSvgRootIdentifier
    {
        // Example: root id "logo" with UniqueKey "k1" gives "logo-k1"; an empty root id gives
        // "svg-k1".
        get
        {
            var identifier = SvgRootIdentifier;
            identifier = 
                string.IsNullOrEmpty(identifier) 
                    ? "svg-" + UniqueKey 
                    : identifier + "-" + UniqueKey;

            return identifier;
        }
    }

    private VectorAsset(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        // Each constructor, the deserialization one included, hooks the handler that invalidates
        // the raster.
        PropertyChanged += OnPropertyChanged;
    }

    public VectorAsset(XElement xelement, IXContext context) : base(xelement, context)
    {
        PropertyChanged += OnPropertyChanged;
    }

    public VectorAsset()
    {
        PropertyChanged += OnPropertyChanged;
    }

    public VectorAsset(VectorAsset other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        PropertyChanged += OnPropertyChanged;
    }

    /// <summary>
    /// Disposes the untinted raster and every cached tint, then empties the map.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();
        rasteredAsset?.Dispose();
        foreach (var tinted in colorRenderMap.Values)
            tinted.Dispose();
        colorRenderMap.Clear();
    }

    /// <summary>
    /// Registers an asset entry on every call, but writes and adds the script file only when it
    /// does not already exist for this key and flip combination. Reading NativeResolution here
    /// renders the SVG if it has not been rendered yet.
    /// </summary>
    public bwAsset PublishSvgAsset(IPlayerService service, bool flipX, bool flipY)
    {
        var flipIdSuffix = (flipX ? "x" : string.Empty) + (flipY ? "y" : string.Empty);

        // Example: flipX only with UniqueKey "k1" gives suffix "x", data id "<root>-k1x" and
        // script "k1x.js" in the content folder.
        var dynamicSvgRootIdentifier = PublishedSvgRootIdentifier + flipIdSuffix;
        var jsFileName = UniqueKey + flipIdSuffix + ".js";
        var jsFullFileName = Path.Combine(service.ContentFolder, jsFileName);
        var jsLocalUrl = service.ContentFolderName + "/" + jsFileName;

        var publishedAssetLib = bwContent.AssetLib.AddAsset(new bwAsset
        {
            Url = jsLocalUrl,
            Width = NativeResolution.Width,
            Height = NativeResolution.Height,
            Type = bwAssetType.SVG,
            JsType = eJsType.jssvg,
            DataId = dynamicSvgRootIdentifier,
        });

        if (!File.Exists(jsFullFileName))
        {
            XDocument svg;
            // Tries plain XML first; if that fails, reads the file again as gzip, and if both fail
            // throws an AggregateException holding both errors.
            try
            {
                svg = XDocument.Load(WorkingFilename);
            }
            catch (Exception exception)
            {
                try
                {
                    using var stream = File.OpenRead(WorkingFilename);
                    using var decompressor = new GZipStream(stream, CompressionMode.Decompress);
                    svg = XDocument.Load(decompressor);
                }
                catch (Exception exception2)
                {
                    throw new AggregateException(exception, exception2);
                }
            }

            RandomizeIdentifiers(svg);

            //it's important to randomize ids BEFORE modifying the root id. Otherwise, clicking on the item refers to a non-existing ID.
            svg.Root!.SetAttributeValue("id", dynamicSvgRootIdentifier);
            // Adding parented elements to a new XElement copies them, so the originals stay under
            // the root until RemoveNodes below; without that call the content would appear twice.
            var g = new XElement(svg.Root.GetDefaultNamespace().GetName("g"), 
                svg.Root.Elements(),
                new XAttribute("pointer-events", "visiblePainted"),
                new XAttribute("data-accepts", "events"));

            if (flipX || flipY)
            {
                // Example: flipX only gives "scale(-1, 1)", which, with origin center, mirrors the
                // drawing horizontally in place.
                g.SetAttributeValue("transform", $"scale({(flipX ? -1 : 1)}, {(flipY ? -1 : 1)})");
                g.SetAttributeValue("transform-origin", "center");
            }

            svg.Root.RemoveNodes();
            svg.Root.Add(g);
            // The doctype and all comments are dropped from the published markup.
            svg.DocumentType?.Remove();
            svg.DescendantNodes().OfType<XComment>().Remove();
            // The id and markup are JSON-encoded so quotes and line breaks stay valid inside the script
            // string.
            File.WriteAllText(jsFullFileName, $"window.globalProvideSvgData({Newtonsoft.Json.JsonConvert.SerializeObject(dynamicSvgRootIdentifier)}, {Newtonsoft.Json.JsonConvert.SerializeObject(svg.ToString(SaveOptions.DisableFormatting))});");

            service.AddFile(jsFullFileName);
        }

        return publishedAssetLib;
    }

    /// <summary>
    /// maxSize and rasterize are ignored; the result is always the untinted raster.
    /// </summary>
    public override IImageContainer GetImage(int maxSize = 0, bool rasterize = false)
    {
        return RasteredAsset;
    }

    /// <summary>
    /// Renders only when there is no raster or its Image is null; the tuple deconstruction sets the
    /// raster, size and root id together through their setters.
    /// </summary>
    private void EnsureRendered()
    {
        if (rasteredAsset?.Image == null)
        {
            var renderResult = Render(null);
            (rasteredAsset, NativeResolution, SvgRootIdentifier) = renderResult;
        }
    }

    private (IImageContainer asset, System.Drawing.Size nativeResolution, string svgRootIdentifier) Render(System.Drawing.Color? parentColor)
    {
        return SvgRenderer.RenderSvg(WorkingFilename, 512d, 2048d, parentColor);
    }

    /// <summary>
    /// Only these two properties invalidate the raster; the next EnsureRendered call renders again.
    /// </summary>
    private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(Source) or nameof(WorkingFilename))
        {
            rasteredAsset?.Dispose();
            rasteredAsset = null;
        }
    }

    [Conditional("DEBUG")]
    private void SaveDebugSvg(XDocument svg, string location)
    {
        using (var writer = XmlWriter.Create(location, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true}))
            svg.Save(writer);
    }

    /// <summary>
    /// If the whole input is a key of ids (for example an href of "#grad"), that value alone is
    /// returned. Otherwise every url(#id) or url("#id") in the text is returned unquoted, e.g.
    /// fill:url("#grad") gives url(#grad).
    /// </summary>
    private List<string> CaptureIdReferences(IDictionary<string, string> ids, string input)
    {
        var result = new List<string>();

        if (ids.ContainsKey(input))
        {
            result.Add(input);
        }
        else
        {
            foreach (Match match in System.Text.RegularExpressions.Regex.Matches(input, @"url\(""?(#[A-Za-z_\:]+[\w\-\:\._]*)""?\)"))
            {
                if (match.Groups.Count > 1)
                    result.Add("url(" + match.Groups[1].Value + ")");
            }
        }

        return result;
    }
    
    /// <summary>
    /// Runs in four passes: rename ids, rename classes, rewrite style elements, then rewrite
    /// attribute references. The maps built in the first two passes drive the last two.
    /// </summary>
    private void RandomizeIdentifiers(XDocument svg)
    {
        var replMap = new Dictionary<string, string>();
        var idReplacements = new Dictionary<string, string>();

        #region Randomize #ids

        foreach (var descendant in svg.Descendants())
        {
            var id = descendant.Attribute("id");
            if(id is not null)
            {
                // Example: id "grad" with key k becomes "grad-k", and the maps gain
                // "#grad"→"#grad-k", "url(#grad)"→"url(#grad-k)" and "grad"→"grad-k". A repeated
                // id overwrites the earlier map entries.
                var newId = id.Value + "-" + CommonUtils.GetUniqueKey();
                replMap["#" + id.Value] = "#" + newId;
                replMap["url(#" + id.Value + ")"] = "url(#" + newId + ")";
                
                idReplacements[id.Value] = newId;
                id.Value = newId;
            }
        }

        #endregion

        #region Randomize .class

        // One replacement per class name, shared by all elements, so "a b a" becomes "a-k b-k2
        // a-k" and selectors still match.
        var classReplacements = new Dictionary<string, string>();

        foreach (var element in svg.Descendants().Where(descendant => descendant.Attribute("class") != null))
        {
            var classMatches = System.Text.RegularExpressions.Regex.Matches(element.Attribute("class")!.Value, "([^\\s]+)");
            var newValueList = new List<string>();
            foreach (var value in classMatches.OfType<Match>().Select(match => match.Value))
            {
                if (classReplacements.TryGetValue(value, out var replacement))
                {
                    newValueList.Add(replacement);
                }
                else
                {
                    var newValue = value + "-" + CommonUtils.GetUniqueKey();
                    newValueList.Add(newValue);
                    classReplacements[value] = newValue;
                }
            }
            element.SetAttributeValue("class", string.Join(" ", newValueList));
        }

        #endregion

        #region Update inline css references

        // Inline style definitions may reference ids/classes that need to be updated
        foreach (var style in svg.Descendants(svg.Root!.GetDefaultNamespace().GetName("style")))
        {
            // url(#id) references inside style text are replaced as plain text before the CSS is
            // parsed.
            var ids = CaptureIdReferences(replMap, style.Value);
            foreach (var id in ids)
            {
                if (replMap.TryGetValue(id, out var replacementId))
                {
                    style.Value = style.Value.Replace(id, replacementId, StringComparison.Ordinal);
                }
            }

            // Tolerant options keep unknown declarations, unknown rules and invalid selectors
            // instead of dropping them.
            var styleSheet = new CssParser(new CssParserOptions
            {
                IsIncludingUnknownDeclarations = true,
                IsIncludingUnknownRules = true,
                IsToleratingInvalidSelectors = true,
            }).ParseStyleSheet(style.Value);

            // Only top-level style rules get their selectors rewritten.
            foreach (var rule in styleSheet.Rules.OfType<ICssStyleRule>())
            {
                if (rule.Selector is not null)
                {
                    // A fresh visitor per rule, because the visitor only appends to its strings.
                    var visitor = new RewritingVisitor(idReplacements, classReplacements);
                    rule.Selector.Accept(visitor);
                    rule.SelectorText = visitor.RewrittenSelector;
                }
            }

            using var writer = new StringWriter();
            // The element's text is replaced by the reserialized stylesheet.
            styleSheet.ToCss(writer, new CssStyleFormatter());
            style.Value = writer.ToString();
        }

        #endregion

        #region Update referenced definition ids

        // Definitions may be stored at the end of the file,
        // since we already randomized ids of known definitions, update all referencing ids like #myid or url(#myid) to the new uids
        foreach (var attribute in svg.Descendants().SelectMany(node => node.Attributes()))
        {
            // Every attribute is checked; for example href="#grad" equals a key exactly and
            // becomes "#grad-k", while new id values match neither a key nor the url pattern.
            var ids = CaptureIdReferences(replMap, attribute.Value);
            foreach (var id in ids)
            {
                if (replMap.TryGetValue(id, out var replacementId))
                {
                    attribute.Value = attribute.Value.Replace(id, replacementId, StringComparison.Ordinal);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Builds two selector strings in parallel as the parser's selector tree calls back into it:
    /// the original text and a version with ids and classes mapped. Composite selectors visit each
    /// part with a fresh child visitor and join the results.
    /// </summary>
    private class RewritingVisitor : ISelectorVisitor
    {
        public string ReconstructedOriginalSelector { get; private set; } = string.Empty;
        public string RewrittenSelector { get; private set; } = string.Empty;

        private readonly Dictionary<string, string> idReplacements;
        private readonly Dictionary<string, string> classReplacements;
        
        public RewritingVisitor(Dictionary<string, string> idReplacements,
            Dictionary<string, string> classReplacements)
        {
            this.idReplacements = idReplacements;
            this.classReplacements = classReplacements;
        }

        /// <summary>
        /// Maps the value only for attributes named id or class (any case), and only when the whole
        /// value is a key; e.g. [class~="a"] becomes [class~="a-k"]. With no value only the name
        /// and operator are written.
        /// </summary>
        public void Attribute(string name, string op, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                if (name.Equals("id", StringComparison.InvariantCultureIgnoreCase) 
                    && idReplacements.TryGetValue(value, out var idReplacement))
                {
                    RewrittenSelector += $"[{name}{op}\"{idReplacement}\"]";
                }
                else if(name.Equals("class", StringComparison.InvariantCultureIgnoreCase)
                    && classReplacements.TryGetValue(value, out var classReplacement))
                {
                    RewrittenSelector += $"[{name}{op}\"{classReplacement}\"]";
                }
                else
                {
                    RewrittenSelector += $"[{name}{op}\"{value}\"]";
                }
                
                ReconstructedOriginalSelector += $"[{name}{op}\"{value}\"]";
            }
            else
            {
                ReconstructedOriginalSelector += "[" + name + op + "]";
                RewrittenSelector += "[" + name + op + "]";
            }
        }

        public void Type(string name)
        {
            ReconstructedOriginalSelector += name;
            RewrittenSelector += name;
        }

        /// <summary>
        /// Ids without a replacement are kept as they are.
        /// </summary>
        public void Id(string value)
        {
            if (idReplacements.TryGetValue(value, out var replacement))
            {
                RewrittenSelector += "#" + replacement;
            }
            else
            {
                RewrittenSelector += "#" + value;
            }
            
            ReconstructedOriginalSelector += "#" + value;
        }

        /// <summary>
        /// Any child-position selector throws, which escapes RandomizeIdentifiers and
        /// PublishSvgAsset before the script file is written.
        /// </summary>
        public void Child(string name, int step, int offset, ISelector selector)
        {
            throw new NotSupportedException("InsertSvgPicture: unsupported css selector in svg file");
        }

        public void Class(string name)
        {
            if (classReplacements.TryGetValue(name, out var replacement))
            {
                RewrittenSelector += "." + replacement;
            }
            else
            {
                RewrittenSelector += "." + name;
            }
            
            ReconstructedOriginalSelector += "." + name;
        }

        public void PseudoClass(string name)
        {
            ReconstructedOriginalSelector += ":" + name;
            RewrittenSelector += ":" + name;
        }

        public void PseudoElement(string name)
        {
            ReconstructedOriginalSelector += "::" + name;
            RewrittenSelector += "::" + name;
        }

        /// <summary>
        /// A selector list such as "a, .b" is rejoined with ", ".
        /// </summary>
        public void List(IEnumerable<ISelector> selectors)
        {
            List<RewritingVisitor> visitors = new();
            foreach (var selector in selectors)
            {
                var visitor = new RewritingVisitor(idReplacements, classReplacements);
                selector.Accept(visitor);
                visitors.Add(visitor);
            }
            
            ReconstructedOriginalSelector += string.Join(", ", visitors.Select(visitor => visitor.ReconstructedOriginalSelector));
            RewrittenSelector += string.Join(", ", visitors.Select(visitor => visitor.RewrittenSelector));
        }

        /// <summary>
        /// The first selector is written as is; each later one is prefixed by its combinator
        /// symbol, e.g. "g &gt; .b". Zip pairs selectors with symbols up to the shorter sequence.
        /// </summary>
        public void Combinator(IEnumerable<ISelector> selectors, IEnumerable<string> symbols)
        {
            var parts = selectors.ToList();

            var head = parts[0];
            var visitor = new RewritingVisitor(idReplacements, classReplacements);
            head.Accept(visitor);
            ReconstructedOriginalSelector += visitor.ReconstructedOriginalSelector;
            RewrittenSelector += visitor.RewrittenSelector;
            
            parts.RemoveAt(0);

            var elements = parts.Zip(symbols, (selector, symbol) => new { selector, symbol });
            foreach (var element in elements)
            {
                visitor = new RewritingVisitor(idReplacements, classReplacements);
                element.selector.Accept(visitor);
                ReconstructedOriginalSelector += element.symbol + visitor.ReconstructedOriginalSelector;
                RewrittenSelector += element.symbol + visitor.RewrittenSelector;
            }
        }

        /// <summary>
        /// A compound selector such as "rect.a#b" is concatenated with no separator.
        /// </summary>
        public void Many(IEnumerable<ISelector> selectors)
        {
            List<RewritingVisitor> visitors = new();
            foreach (var selector in selectors)
            {
                var visitor = new RewritingVisitor(idReplacements, classReplacements);
                selector.Accept(visitor);
                visitors.Add(visitor);
            }
            
            ReconstructedOriginalSelector += string.Concat(visitors.Select(visitor => visitor.ReconstructedOriginalSelector));
            RewrittenSelector += string.Concat(visitors.Select(visitor => visitor.RewrittenSelector));
        }
    }
}
