// Stand-in for the XLIFF 2.0 object model library's reader and writer (namespace
// Localization.Xliff.OM.Serialization), which no registry here serves: the object model of
// ObjectModel.cs written to and read from XLIFF 2.0 XML (core namespace, version 2.0 or 2.1).
// The writer leaves out attributes at their default value; extensions are never written, and the
// reader skips elements and attributes of other namespaces.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Localization.Xliff.OM.Core;
using Localization.Xliff.OM.Exceptions;
using File = Localization.Xliff.OM.Core.File;

namespace Localization.Xliff.OM.Serialization
{
    public enum OutputDetail
    {
        /// <summary>Attributes at their default value are not written.</summary>
        Minimal
    }

    public class XliffWriterSettings
    {
        public OutputDetail Detail { get; set; }

        public bool IncludeExtensions { get; set; }

        public bool Indent { get; set; }
    }

    public class XliffReaderSettings
    {
        public bool IncludeExtensions { get; set; }
    }

    internal static class Xliff20
    {
        public static readonly XNamespace Ns = "urn:oasis:names:tc:xliff:document:2.0";

        public static string YesNo(bool value) => value ? "yes" : "no";
    }

    public class XliffWriter
    {
        private readonly XliffWriterSettings settings;

        public XliffWriter(XliffWriterSettings settings)
        {
            this.settings = settings;
        }

        public void Serialize(Stream stream, XliffDocument document)
        {
            var ns = Xliff20.Ns;
            var root = new XElement(ns + "xliff",
                new XAttribute("version", document.Version),
                Required("srcLang", document.SourceLanguage, "xliff"),
                Optional("trgLang", document.TargetLanguage),
                document.Space == Preservation.Preserve ? new XAttribute(XNamespace.Xml + "space", "preserve") : null,
                document.Files.Select(WriteFile));

            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = settings.Indent, Encoding = new UTF8Encoding(false) }))
            {
                new XDocument(root).Save(writer);
            }
        }

        private XElement WriteFile(File file)
        {
            return new XElement(Xliff20.Ns + "file",
                Required("id", file.Id, "file"),
                CanResegment(file.CanResegment),
                file.Containers.OfType<Unit>().Select(WriteUnit));
        }

        private XElement WriteUnit(Unit unit)
        {
            var ns = Xliff20.Ns;
            return new XElement(ns + "unit",
                Required("id", unit.Id, "unit"),
                Optional("type", unit.Type),
                CanResegment(unit.CanResegment),
                unit.OriginalData == null || !unit.OriginalData.HasData
                    ? null
                    : new XElement(ns + "originalData",
                        unit.OriginalData.DataElements.Select(data => new XElement(ns + "data",
                            Required("id", data.Id, "data"),
                            WriteContent(data.Text)))),
                unit.Resources.OfType<Core.Segment>().Select(segment => new XElement(ns + "segment",
                    Optional("id", segment.Id),
                    CanResegment(segment.CanResegment),
                    new XElement(ns + "source", WriteContent((segment.Source ?? throw new ValidationException("A segment of unit '" + unit.Id + "' has no source.")).Text)),
                    segment.Target == null ? null : new XElement(ns + "target", WriteContent(segment.Target.Text)))));
        }

        private IEnumerable<object> WriteContent(IEnumerable<ResourceStringContent> contents)
        {
            var ns = Xliff20.Ns;
            foreach (var content in contents)
            {
                switch (content)
                {
                    case PlainText text:
                        foreach (var node in WriteText(text.Text))
                        {
                            yield return node;
                        }
                        break;
                    case CodePoint codePoint:
                        yield return CodePointElement(codePoint.Code);
                        break;
                    case SpanningCode code:
                        yield return new XElement(ns + "pc", Required("id", code.Id, "pc"), Optional("dataRefStart", code.DataReferenceStart), WriteContent(code.Text));
                        break;
                    case StandaloneCode code:
                        yield return new XElement(ns + "ph", Required("id", code.Id, "ph"), Optional("dataRef", code.DataReference));
                        break;
                    case MarkedSpan span:
                        yield return new XElement(ns + "mrk", Required("id", span.Id, "mrk"), span.Translate ? null : new XAttribute("translate", "no"), WriteContent(span.Text));
                        break;
                }
            }
        }

        /// <summary>Text as text nodes, with each character that XML can't hold written as a cp element.</summary>
        private static IEnumerable<object> WriteText(string text)
        {
            var run = new StringBuilder();
            for (var i = 0; i < text.Length; i++)
            {
                if (XmlConvert.IsXmlChar(text[i]))
                {
                    run.Append(text[i]);
                }
                else if (i + 1 < text.Length && XmlConvert.IsXmlSurrogatePair(text[i + 1], text[i]))
                {
                    run.Append(text, i, 2);
                    i++;
                }
                else
                {
                    if (run.Length > 0)
                    {
                        yield return new XText(run.ToString());
                        run.Clear();
                    }

                    yield return CodePointElement(text[i]);
                }
            }

            if (run.Length > 0)
            {
                yield return new XText(run.ToString());
            }
        }

        private static XElement CodePointElement(int code) => new XElement(Xliff20.Ns + "cp", new XAttribute("hex", code.ToString("X4", CultureInfo.InvariantCulture)));

        private static XAttribute Required(string name, string value, string element)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ValidationException($"The {element} element requires the {name} attribute.");
            }

            return new XAttribute(name, value);
        }

        private static XAttribute Optional(string name, string value) => string.IsNullOrEmpty(value) ? null : new XAttribute(name, value);

        private XAttribute CanResegment(bool value) => value && settings.Detail == OutputDetail.Minimal ? null : new XAttribute("canResegment", Xliff20.YesNo(value));
    }

    public class XliffReader
    {
        private readonly XliffReaderSettings settings;

        public XliffReader(XliffReaderSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Reads an XLIFF 2.0 or 2.1 document. A stream that is not well-formed XML or not an XLIFF 2
        /// document throws FormatException; a broken constraint throws ValidationException.
        /// </summary>
        public XliffDocument Deserialize(Stream stream)
        {
            XDocument xml;
            try
            {
                xml = XDocument.Load(stream, LoadOptions.PreserveWhitespace);
            }
            catch (XmlException e)
            {
                throw new FormatException(e.Message, e);
            }

            var ns = Xliff20.Ns;
            var root = xml.Root;
            if (root.Name != ns + "xliff")
            {
                throw new FormatException($"The root element {root.Name} is not an XLIFF 2 document.");
            }

            var version = Attribute(root, "version", true);
            if (version != "2.0" && version != "2.1")
            {
                throw new FormatException($"XLIFF version {version} is not supported.");
            }

            var document = new XliffDocument(Attribute(root, "srcLang", true))
            {
                TargetLanguage = Attribute(root, "trgLang", false),
                Version = version,
                Space = (string)root.Attribute(XNamespace.Xml + "space") == "preserve" ? Preservation.Preserve : Preservation.Default
            };

            foreach (var fileElement in root.Elements(ns + "file"))
            {
                var file = new File(Attribute(fileElement, "id", true)) { CanResegment = YesNo(fileElement, "canResegment", true) };
                if (document.Files.Any(other => other.Id == file.Id))
                {
                    throw new ValidationException($"The file id '{file.Id}' is used twice.");
                }

                foreach (var unitElement in fileElement.Elements(ns + "unit"))
                {
                    var unit = ReadUnit(unitElement);
                    if (file.Containers.Any(other => other.Id == unit.Id))
                    {
                        throw new ValidationException($"The unit id '{unit.Id}' is used twice in file '{file.Id}'.");
                    }

                    file.Containers.Add(unit);
                }

                document.Files.Add(file);
            }

            return document;
        }

        private Unit ReadUnit(XElement unitElement)
        {
            var ns = Xliff20.Ns;
            var unit = new Unit(Attribute(unitElement, "id", true))
            {
                Type = Attribute(unitElement, "type", false),
                CanResegment = YesNo(unitElement, "canResegment", true)
            };

            var originalData = unitElement.Element(ns + "originalData");
            if (originalData != null)
            {
                unit.OriginalData = new OriginalData();
                foreach (var dataElement in originalData.Elements(ns + "data"))
                {
                    var data = new Data(Attribute(dataElement, "id", true));
                    foreach (var content in ReadContent(dataElement))
                    {
                        if (!(content is PlainText || content is CodePoint))
                        {
                            throw new ValidationException($"The data element '{data.Id}' holds a code.");
                        }

                        data.Text.Add(content);
                    }

                    unit.OriginalData.DataElements.Add(data);
                }
            }

            foreach (var segmentElement in unitElement.Elements(ns + "segment"))
            {
                var source = segmentElement.Element(ns + "source") ?? throw new ValidationException($"A segment of unit '{unit.Id}' has no source.");
                var segment = new Core.Segment
                {
                    Id = Attribute(segmentElement, "id", false),
                    CanResegment = YesNo(segmentElement, "canResegment", unit.CanResegment),
                    Source = new Source()
                };
                Fill(segment.Source, source);

                var target = segmentElement.Element(ns + "target");
                if (target != null)
                {
                    segment.Target = new Target();
                    Fill(segment.Target, target);
                }

                unit.Resources.Add(segment);
            }

            if (unit.Resources.Count == 0)
            {
                throw new ValidationException($"The unit '{unit.Id}' has no segment.");
            }

            return unit;
        }

        private void Fill(IResourceStringContentContainer container, XElement element)
        {
            foreach (var content in ReadContent(element))
            {
                container.Text.Add(content);
            }
        }

        private IEnumerable<ResourceStringContent> ReadContent(XElement element)
        {
            var ns = Xliff20.Ns;
            foreach (var node in element.Nodes())
            {
                if (node is XText text)
                {
                    yield return new PlainText(text.Value);
                }
                else if (node is XElement child)
                {
                    if (child.Name.Namespace != ns)
                    {
                        // An extension: not kept.
                        continue;
                    }

                    switch (child.Name.LocalName)
                    {
                        case "cp":
                            var hex = Attribute(child, "hex", true);
                            if (!int.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var code))
                            {
                                throw new ValidationException($"The code point '{hex}' is not hexadecimal.");
                            }

                            yield return new CodePoint(code);
                            break;
                        case "pc":
                            var spanningCode = new SpanningCode(Attribute(child, "id", true)) { DataReferenceStart = Attribute(child, "dataRefStart", false) };
                            Fill(spanningCode, child);
                            yield return spanningCode;
                            break;
                        case "ph":
                            yield return new StandaloneCode(Attribute(child, "id", true)) { DataReference = Attribute(child, "dataRef", false) };
                            break;
                        case "mrk":
                            var span = new MarkedSpan(Attribute(child, "id", true)) { Translate = YesNo(child, "translate", true) };
                            Fill(span, child);
                            yield return span;
                            break;
                        default:
                            throw new FormatException($"The inline element {child.Name.LocalName} is not supported.");
                    }
                }
            }
        }

        private static string Attribute(XElement element, string name, bool required)
        {
            var value = (string)element.Attribute(name);
            if (required && string.IsNullOrEmpty(value))
            {
                throw new ValidationException($"The {element.Name.LocalName} element requires the {name} attribute.");
            }

            return value;
        }

        private static bool YesNo(XElement element, string name, bool defaultValue)
        {
            var value = (string)element.Attribute(name);
            switch (value)
            {
                case null:
                    return defaultValue;
                case "yes":
                    return true;
                case "no":
                    return false;
                default:
                    throw new ValidationException($"The {name} attribute of {element.Name.LocalName} must be yes or no, not '{value}'.");
            }
        }
    }
}
