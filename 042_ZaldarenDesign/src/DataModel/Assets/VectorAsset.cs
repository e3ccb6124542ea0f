/*
 * Represents an SVG file as an asset, exposing a rasterized image and publishing the vector markup
 * as a script file for the player. The raster, its native size and the SVG root id are produced
 * together by SvgRenderer on first access through EnsureRendered and cached in fields. A Source or
 * WorkingFilename property change discards the raster, so the next read renders again.
 * PublishSvgAsset registers a bwAsset with the player asset library. If the script file for the
 * chosen flip variant does not yet exist, it loads the SVG, renames ids and classes with unique
 * suffixes, wraps the content in a flip group and writes it out. RewritingVisitor rebuilds CSS
 * selectors so that style sheets follow the renamed ids and classes.
 */
using AngleSharp.Css;
using AngleSharp.Css.Parser;
using Zaldaren.Bridgewater.Player;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Media;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Drawing.Vectors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using AngleSharp.Css.Dom;
using System.Drawing;
using Zaldaren.Player;
using Newtonsoft.Json;

namespace Zaldaren.Design.DataModel.Assets
{
    [Serializable]
    internal sealed class VectorAsset : Asset<VectorAssetModel>, IVectorAsset
    {
        /// <summary>
        /// Cached rendering, null until EnsureRendered runs; it is disposed and cleared when the
        /// source changes.
        /// </summary>
        private IImageContainer rasteredAsset;
        /// <summary>
        /// Filled together with rasteredAsset by EnsureRendered; clearing the raster is enough to
        /// force all three values to be refreshed on the next read.
        /// </summary>
        [SerializationTestIgnore]
        private Size nativeResolution;
        [SerializationTestIgnore]
        private string svgRootIdentifier = string.Empty;

        public IImageContainer RasteredAsset
        {
            get
            {
                EnsureRendered();
                // Each read returns a new wrapper around the same cached container.
                return new CachedImageContainer(this.rasteredAsset, true);
            }
        }

        /// <summary>
        /// Goes through RasteredAsset, so reading the image also triggers rendering when needed.
        /// </summary>
        public Image RasteredImage => this.RasteredAsset.Image;

        public Size NativeResolution
        {
            get
            {
                EnsureRendered();
                return this.nativeResolution;
            }
            private set { this.nativeResolution = value; }
        }

        public string SvgRootIdentifier
        {
            get
            {
                EnsureRendered();
                return this.svgRootIdentifier;
            }
            private set { this.svgRootIdentifier = value; }
        }

        private string PublishedSvgRootIdentifier
        {
            get
            {
                var svgRootId = SvgRootIdentifier;
                // Example: root id "logo" with UniqueKey "abc" gives "logo-abc"; an empty root id
                // gives "svg-abc". The asset key keeps published ids distinct between assets.
                svgRootId = !string.IsNullOrEmpty(svgRootId) ? $"{svgRootId}-{this.UniqueKey}" : $"svg-{this.UniqueKey}";
                return svgRootId;
            }
        }

        public VectorAsset()
            : base(new VectorAssetModel())
        {
            // Each of the three constructors subscribes, so cache invalidation works however the
            // asset was created.
            PropertyChanged += OnPropertyChanged;
        }

        public VectorAsset(VectorAssetModel model)
            : base(model)
        {
            PropertyChanged += OnPropertyChanged;
        }

        VectorAsset(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            PropertyChanged += OnPropertyChanged;
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            // The base is disposed first, then the cached raster, which may be null if nothing was
            // ever rendered.
            this.rasteredAsset?.Dispose();
        }

        public bwAsset PublishSvgAsset(IPlayerService service, bool flipX, bool flipY)
        {
            // Suffix is "", "x", "y" or "xy" depending on the flags, e.g. flipX only gives "x".
            var flipFile = (flipX ? "x" : string.Empty) + (flipY ? "y" : string.Empty);

            // Example: "logo-abc" with flipX gives "logo-abcx", so each flip variant has its own
            // data id in the page.
            var publishedSvgId = PublishedSvgRootIdentifier + flipFile;

            // first ensure path
            var file = this.UniqueKey + flipFile + ".js";

            // filename is the location on disk; path is the URL relative to the content, joined
            // with a forward slash.
            var filename = Path.Combine(service.ContentFolder, file);
            var path = service.ContentFolderName + "/" + file;

            // The asset is registered on every call, even when the file already exists. Reading
            // NativeResolution renders the SVG if it is not cached yet.
            var asset = bwContent.AssetLib.AddAsset(new bwAsset
            {
                Url = path,
                Width = NativeResolution.Width,
                Height = NativeResolution.Height,
                Type = bwAssetType.Vector,
                JsType = eJsType.SvgIcons,
                DataId = publishedSvgId
            });

            // An existing file for this key and flip variant is reused as is, and nothing is
            // written or added to the service.
            if (!File.Exists(filename))
            {
                XDocument svg;
                try
                {
                    // Plain XML is tried first.
                    svg = XDocument.Load(this.WorkingFilename);
                }
                catch (Exception e1)
                {
                    // If plain parsing fails, the file is read as gzip-compressed SVG. If that
                    // fails too, both exceptions are raised together in one AggregateException.
                    try
                    {
                        //try for GzipStream
                        using (var ss = File.OpenRead(this.WorkingFilename))
                        using (GZipStream decompressionStream = new GZipStream(ss, System.IO.Compression.CompressionMode.Decompress))
                        {
                            svg = XDocument.Load(decompressionStream);
                        }
                    }
                    catch (Exception e2)
                    {
                        throw new AggregateException(e1, e2);
                    }
                }

                // Renaming runs before the root id is set, so any renamed root id is then
                // overwritten with publishedSvgId.
                RandomizeIdentifiers(svg);

                // set root id
                svg.Root.SetAttributeValue("id", publishedSvgId);

                // Add a group element containing the SVG content with scale transforms applied for flipping.

                var svgRootNamespace = svg.Root.GetDefaultNamespace();
                // Only child elements go into the group, so text nodes directly under the root are
                // lost at RemoveNodes. LINQ to XML copies elements that already have a parent, so
                // the group keeps its content when the root is emptied next.
                var g = new XElement(svgRootNamespace.GetName("g"), svg.Root.Elements(), 
                    new XAttribute("pointer-events", "visiblePainted"), 
                    new XAttribute("data-accepts", "events"));

                if (flipX || flipY)
                {
                    // flipX gives "scale(-1, 1)". With transform-origin set to center the content
                    // mirrors in place instead of around the origin, which would move it out of
                    // view.
                    g.SetAttributeValue("transform", string.Format("scale({0}, {1})", flipX ? -1 : 1, flipY ? -1 : 1));
                    g.SetAttributeValue("transform-origin", "center");
                }

                // Place the new content in the document root.

                svg.Root.RemoveNodes();
                // After this the root holds exactly one child, the group.
                svg.Root.Add(g);

                // delete unnecessary elements of the resulting document
                svg.DocumentType?.Remove();
                // The doctype and every comment are dropped to keep the embedded markup small.
                svg.DescendantNodes().OfType<XComment>().Remove();

                // JSON serialization turns the id and the unformatted markup into quoted, escaped
                // script string literals, e.g. window.globalProvideSvgData("logo-abcx", "<svg
                // ...>");
                File.WriteAllText(filename, "window.globalProvideSvgData(" + JsonConvert.SerializeObject(publishedSvgId) + ", " + JsonConvert.SerializeObject(svg.ToString(SaveOptions.DisableFormatting)) + ");");

                // The file is added to the service only when it was newly written.
                service.AddFile(filename);
            }

            return asset;
        }


        public override IImageContainer GetImage(int maxSize = 0, bool rasterize = false)
        {
            // maxSize and rasterize are ignored; the full cached raster is always returned.
            return RasteredAsset;
        }

        void EnsureRendered()
        {
            // Renders when there is no cache or the cached container has no image.
            if (this.rasteredAsset?.Image == null)
            {
                (this.rasteredAsset, this.nativeResolution, this.svgRootIdentifier) = SvgRenderer.RenderSvg(WorkingFilename);
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any other property change keeps the cached raster.
            if (e.PropertyName == "Source" || e.PropertyName == "WorkingFilename")
            {
                this.rasteredAsset?.Dispose();
                this.rasteredAsset = null;
            }
        }

        [Conditional("DEBUG")]
        void SaveDebugSvg(XDocument svg, string location)
        {
            using (var sw = XmlWriter.Create(location, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
                svg.Save(sw);
        }

        /// <summary>
        /// If the whole input is a key of ids, that key is the only result. Otherwise every
        /// url(#id) or url("#id") reference is returned in unquoted url(#id) form; the id must
        /// start with a letter, underscore or colon. Example: "url(#grad) url(#mask)" gives both
        /// references.
        /// </summary>
        List<string> CaptureIdReferences(IDictionary<string, string> ids, string input)
        {
            var matches = new List<string>();

            if (ids.ContainsKey(input))
                matches.Add(input);
            else
                foreach (Match match in new Regex("url\\(\"?(#[A-Za-z_\\:]+[\\w\\-\\:\\._]*)\"?\\)").Matches(input))
                    if (match.Groups.Count > 1) 
                        matches.Add("url(" + match.Groups[1].Value + ")");
            return matches;
        }

        /// <summary>
        /// Renames in four passes: ids, class attributes, style element contents, then references
        /// in every attribute. The later passes depend on the maps filled by the earlier ones.
        /// </summary>
        private void RandomizeIdentifiers(XDocument svg)
        {
            // Randomize all identifiers, so this SVG will replace earlier inserted SVGs without conflict
            var map = new Dictionary<string, string>();
            // map holds the "#id" and "url(#id)" text forms for plain string replacement; idsDict
            // maps bare ids for selector rewriting.
            var idsDict = new Dictionary<string, string>();

            foreach (var element in svg.Descendants())
            {
                var id = element.Attribute("id");
                if (id is null)
                    continue;

                // Example: "grad" becomes "grad-" plus a fresh key. If two elements share an id,
                // the later one overwrites the map entries.
                var newId = id.Value + "-" + CommonUtils.GetUniqueKey();

                map["#" + id.Value] = "#" + newId;
                map["url(#" + id.Value + ")"] = "url(#" + newId + ")";
                idsDict[id.Value] = newId;

                id.Value = newId;
            }

            var classesDictionary = new Dictionary<string, string>();

            // rewrite all class definition locations
            foreach (var descendant in svg.Descendants().Where(descendant => descendant.Attribute("class") != null))
            {
                // Splits the class attribute into whitespace-separated names.
                var matches = Regex.Matches(descendant.Attribute("class").Value, "([^\\s]+)");

                var classList = new List<string>();
                foreach (var match in matches.OfType<Match>().Select(match => match.Value))
                {
                    // A class name gets the same new name everywhere it appears. For example "a b"
                    // becomes "a-k1 b-k2", and a later "a" becomes "a-k1" again.
                    if (classesDictionary.TryGetValue(match, out var element))
                        classList.Add(element);
                    else
                    {
                        var newClassId = match + "-" + CommonUtils.GetUniqueKey();
                        classList.Add(newClassId);
                        classesDictionary[match] = newClassId;
                    }
                }

                descendant.SetAttributeValue("class", string.Join(" ", classList));
            }

            // rewrite all Css selectors in <code>svg > style</code> tags
            var tags = svg.Descendants(svg.Root.GetDefaultNamespace().GetName("style"));
            foreach (var style in tags)
            {
                // url(#id) references inside the CSS text are replaced as text before the sheet is
                // parsed.
                foreach (var id in CaptureIdReferences(map, style.Value))
                {
                    if (map.TryGetValue(id, out var replacement))
                        style.Value = style.Value.Replace(id, replacement);
                }

                // The tolerant options let unknown declarations, unknown rules and invalid
                // selectors survive the parse and reserialization.
                var parser = new CssParser(new CssParserOptions { IsIncludingUnknownDeclarations = true, IsIncludingUnknownRules = true, IsToleratingInvalidSelectors = true });
                var stylesheet = parser.ParseStyleSheet(style.Value);

                // Only top-level style rules are visited; selectors nested inside other rules keep
                // their original names.
                foreach (var rule in stylesheet.Rules.OfType<ICssStyleRule>())
                {
                    if (rule?.Selector != null)
                    {
                        var vis = new RewritingVisitor(idsDict, classesDictionary);
                        // A selector that reaches the visitor's Child method throws
                        // NotSupportedException, which propagates out of PublishSvgAsset.
                        rule.Selector.Accept(vis);
                        var changed = rule.SelectorText != vis.ReconstructedOriginalSelector;
                        rule.SelectorText = vis.RewrittenSelector;
                    }
                }

                using (var sw = new StringWriter())
                {
                    ((AngleSharp.IStyleFormattable)stylesheet).ToCss(sw, new AngleSharp.Css.CssStyleFormatter());
                    // The sheet is written back through the formatter, so its text formatting may
                    // differ from the source.
                    style.Value = sw.ToString();
                }
            }

            // rewrite all identifier occurrences in regular attributes
            foreach (var node in svg.Descendants().SelectMany(node => node.Attributes()))
            {
                foreach (var id in CaptureIdReferences(map, node.Value))
                {
                    if (map.TryGetValue(id, out var replacement))
                        node.Value = node.Value.Replace(id, replacement);
                }
            }
        }

        /// <summary>
        /// Returns the value of capture group 1 from the first match, or null with false when
        /// nothing matches.
        /// </summary>
        static bool TryGetSingleCaptureGroup(string input, string regex, out string match)
        {
            Match m = Regex.Match(input, regex);
            if (m.Success)
            {
                match = m.Groups[1].Value;
                return true;
            }

            match = null;
            return false;
        }

        /// <summary>
        /// Builds two strings in parallel: the selector as originally written and the same selector
        /// with renamed ids and classes. Nested parts are handled by fresh sub-visitors that share
        /// the same dictionaries.
        /// </summary>
        sealed class RewritingVisitor : ISelectorVisitor
        {
            readonly Dictionary<string, string> idReplacements;
            readonly Dictionary<string, string> classReplacements;

            public string ReconstructedOriginalSelector { get; private set; } = string.Empty;
            public string RewrittenSelector { get; private set; } = string.Empty;

            public RewritingVisitor(Dictionary<string, string> idReplacements, Dictionary<string, string> classReplacements)
            {
                this.idReplacements = idReplacements;
                this.classReplacements = classReplacements;
            }

            /// <summary>
            /// The value is matched as a whole and the attribute name is compared without regard to
            /// case. Example: [id="grad"] becomes [id="grad-k"]. A class value listing several
            /// names matches only if the whole string is a single key.
            /// </summary>
            public void Attribute(string name, string op, string value)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (name.Equals("id", StringComparison.InvariantCultureIgnoreCase) && idReplacements.TryGetValue(value, out var replacement))
                        RewrittenSelector += $"[{name}{op}\"{replacement}\"]";
                    else if (name.Equals("class", StringComparison.InvariantCultureIgnoreCase) && classReplacements.TryGetValue(value, out replacement))
                        RewrittenSelector += $"[{name}{op}\"{replacement}\"]";
                    else
                        RewrittenSelector += $"[{name}{op}\"{value}\"]";

                    ReconstructedOriginalSelector += $"[{name}{op}\"{value}\"]";
                }
                else
                {
                    // Presence-only form with no value, e.g. [href].
                    ReconstructedOriginalSelector += $"[{name}{op}]";
                    RewrittenSelector += $"[{name}{op}]";
                }
            }

            public void Type(string name)
            {
                ReconstructedOriginalSelector += name;
                RewrittenSelector += name;
            }
            public void Id(string value)
            {
                if (idReplacements.TryGetValue(value, out var replacement))
                    RewrittenSelector += $"#{replacement}";
                else
                    RewrittenSelector += $"#{value}";

                ReconstructedOriginalSelector += $"#{value}";
            }

            public void Child(string name, int step, int offset, ISelector selector)
            {
                // Any selector routed here aborts the whole rewrite.
                throw new NotSupportedException("InsertSvgPicture: unsupported css selector in svg file");
            }

            public void Class(string name)
            {
                if (classReplacements.TryGetValue(name, out var replacement))
                    RewrittenSelector += $".{replacement}";
                else
                    RewrittenSelector += $".{name}";

                ReconstructedOriginalSelector += $".{name}";
            }

            public void PseudoClass(string name)
            {
                ReconstructedOriginalSelector += $":{name}";
                RewrittenSelector += $":{name}";
            }

            public void PseudoElement(string name)
            {
                ReconstructedOriginalSelector += $"::{name}";
                RewrittenSelector += $"::{name}";
            }

            /// <summary>
            /// Writes out the comma-separated combined selectors of a list of selectors.
            /// </summary>
            /// <param name="selectors"></param>
            public void List(IEnumerable<ISelector> selectors)
            {
                // Example: "#a, .b" becomes "#a-k1, .b-k2"; each item is visited separately and
                // the results are joined with ", ".
                var selectorList = new List<RewritingVisitor>();

                foreach (var selector in selectors )
                {
                    var subVisitor = new RewritingVisitor(idReplacements, classReplacements);
                    selector.Accept(subVisitor);
                    selectorList.Add(subVisitor);
                }

                this.ReconstructedOriginalSelector += string.Join(", ", selectorList.Select(visitor => visitor.ReconstructedOriginalSelector));
                this.RewrittenSelector += string.Join(", ", selectorList.Select(visitor => visitor.RewrittenSelector));
            }

            public void Combinator(IEnumerable<ISelector> selectors, IEnumerable<string> symbols)
            {
                // Expects at least one selector. The first is written alone, then each following
                // one is written after its combinator symbol, e.g. "g > .c". Zip stops at the
                // shorter sequence.
                var list = selectors.ToList();
                var firstSelector = list[0];
                var vis = new RewritingVisitor(this.idReplacements, this.classReplacements);
                firstSelector.Accept(vis);

                this.ReconstructedOriginalSelector += vis.ReconstructedOriginalSelector;
                this.RewrittenSelector += vis.RewrittenSelector;

                list.RemoveAt(0);

                foreach (var (selector, symbol) in list.Zip(symbols, (selector, symbol) => (selector, symbol)))
                {
                    vis = new RewritingVisitor(this.idReplacements, this.classReplacements);
                    selector.Accept(vis);

                    this.ReconstructedOriginalSelector += symbol + vis.ReconstructedOriginalSelector;
                    this.RewrittenSelector += symbol + vis.RewrittenSelector;
                }
            }

            /// <summary>
            /// Compound selector: the parts are concatenated with no separator, e.g. "rect.c#a".
            /// </summary>
            public void Many(IEnumerable<ISelector> selectors)
            {
                var selectorList = new List<RewritingVisitor>();

                foreach (var selector in selectors )
                {
                    var subVisitor = new RewritingVisitor(idReplacements, classReplacements);
                    selector.Accept(subVisitor);
                    selectorList.Add(subVisitor);
                }

                this.ReconstructedOriginalSelector += string.Concat(selectorList.Select(visitor => visitor.ReconstructedOriginalSelector));
                this.RewrittenSelector += string.Concat(selectorList.Select(visitor => visitor.RewrittenSelector));
            }
        }
    }
}
