// Stand-in for the XLIFF 2.0 object model library (namespace Localization.Xliff.OM), which no registry
// here serves. Only the members that 019's XLIFF 2.0 builder calls: the document, its files and units,
// segments with source and target, original data, and the inline codes pc (SpanningCode),
// ph (StandaloneCode), mrk (MarkedSpan) and cp (CodePoint). Serialization.cs reads and writes them as
// XLIFF 2.0 XML. Groups, notes, ignorables and extensions are not kept.
using System;
using System.Collections.Generic;

namespace Localization.Xliff.OM
{
    /// <summary>The xml:space value of an element.</summary>
    public enum Preservation
    {
        Default,
        Preserve
    }
}

namespace Localization.Xliff.OM.Exceptions
{
    /// <summary>Thrown when a document breaks an XLIFF 2.0 constraint (a required attribute missing, an id repeated).</summary>
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message)
        {
        }
    }
}

namespace Localization.Xliff.OM.Core
{
    /// <summary>The root element: the languages and the files of a document.</summary>
    public class XliffDocument
    {
        public XliffDocument(string sourceLanguage)
        {
            SourceLanguage = sourceLanguage;
        }

        public string SourceLanguage { get; set; }

        public string TargetLanguage { get; set; }

        public string Version { get; set; } = "2.0";

        public Preservation Space { get; set; }

        public IList<File> Files { get; } = new List<File>();
    }

    public class File
    {
        public File(string id)
        {
            Id = id;
        }

        public string Id { get; set; }

        public bool CanResegment { get; set; } = true;

        public IList<TranslationContainer> Containers { get; } = new List<TranslationContainer>();
    }

    /// <summary>What a file holds: here units only.</summary>
    public abstract class TranslationContainer
    {
        protected TranslationContainer(string id)
        {
            Id = id;
        }

        public string Id { get; set; }
    }

    public class Unit : TranslationContainer
    {
        public Unit(string id) : base(id)
        {
        }

        /// <summary>The unit's type, "prefix:value".</summary>
        public string Type { get; set; }

        public bool CanResegment { get; set; } = true;

        public OriginalData OriginalData { get; set; }

        public IList<ContainerResource> Resources { get; } = new List<ContainerResource>();
    }

    /// <summary>A source and its optional target within a unit.</summary>
    public abstract class ContainerResource
    {
        public string Id { get; set; }

        public Source Source { get; set; }

        public Target Target { get; set; }
    }

    public class Segment : ContainerResource
    {
        public bool CanResegment { get; set; } = true;
    }

    /// <summary>The native data of a unit's codes, one data element an id.</summary>
    public class OriginalData
    {
        public IList<Data> DataElements { get; } = new List<Data>();

        public bool HasData => DataElements.Count > 0;

        public Data AddData(string id, string text)
        {
            var data = new Data(id);
            data.Text.Add(new PlainText(text));
            DataElements.Add(data);
            return data;
        }
    }

    public class Data
    {
        public Data(string id)
        {
            Id = id;
        }

        public string Id { get; set; }

        /// <summary>Text and code points only.</summary>
        public IList<ResourceStringContent> Text { get; } = new List<ResourceStringContent>();
    }

    /// <summary>An element whose content is text and inline codes.</summary>
    public interface IResourceStringContentContainer
    {
        IList<ResourceStringContent> Text { get; }
    }

    public static class ResourceStringContentContainerExtensions
    {
        /// <summary>Every piece of content of type T within the container, nested ones included, in document order.</summary>
        public static IEnumerable<T> CollapseChildren<T>(this IResourceStringContentContainer container) where T : ResourceStringContent
        {
            foreach (var child in container.Text)
            {
                if (child is T match)
                {
                    yield return match;
                }

                if (child is IResourceStringContentContainer nested)
                {
                    foreach (var descendant in nested.CollapseChildren<T>())
                    {
                        yield return descendant;
                    }
                }
            }
        }
    }

    public abstract class ResourceString : IResourceStringContentContainer
    {
        protected ResourceString()
        {
        }

        protected ResourceString(string text)
        {
            Text.Add(new PlainText(text));
        }

        public IList<ResourceStringContent> Text { get; } = new List<ResourceStringContent>();
    }

    public class Source : ResourceString
    {
        public Source()
        {
        }

        public Source(string text) : base(text)
        {
        }
    }

    public class Target : ResourceString
    {
    }

    public abstract class ResourceStringContent
    {
    }

    public class PlainText : ResourceStringContent
    {
        public PlainText(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    /// <summary>A character that XML can't hold as text (cp).</summary>
    public class CodePoint : ResourceStringContent
    {
        public CodePoint(int code)
        {
            Code = code;
        }

        public int Code { get; set; }
    }

    /// <summary>A code that spans content (pc).</summary>
    public class SpanningCode : ResourceStringContent, IResourceStringContentContainer
    {
        public SpanningCode(string id)
        {
            Id = id;
        }

        public string Id { get; set; }

        public string DataReferenceStart { get; set; }

        public IList<ResourceStringContent> Text { get; } = new List<ResourceStringContent>();
    }

    /// <summary>A code with no content (ph).</summary>
    public class StandaloneCode : ResourceStringContent
    {
        public StandaloneCode(string id)
        {
            Id = id;
        }

        public string Id { get; set; }

        public string DataReference { get; set; }
    }

    /// <summary>An annotation over content (mrk), e.g. text not to translate.</summary>
    public class MarkedSpan : ResourceStringContent, IResourceStringContentContainer
    {
        public MarkedSpan(string id)
        {
            Id = id;
        }

        public string Id { get; set; }

        public bool Translate { get; set; } = true;

        public IList<ResourceStringContent> Text { get; } = new List<ResourceStringContent>();
    }
}
