/*
 * Describes a parsed MIME content type: its type, subtype, parameters and the text it was parsed
 * from.
 */
using System.Collections.Generic;

namespace Zaldaren.DataModel.Package
{
    public interface IContentType
    {
        string TypeComponent { get; }

        string SubTypeComponent { get; }

        string OriginalString { get; }

        /// <summary>
        /// Returns a struct enumerator. Call MoveNext before reading Current, and copying the
        /// enumerator copies its position.
        /// </summary>
        Dictionary<string, string>.Enumerator ParameterValuePairs { get; }

        bool AreTypeAndSubTypeEqual(IContentType contentType);
    }
}
