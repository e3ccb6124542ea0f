/*
 * A parsed content type with type, subtype, original string and parameter pairs, and a comparison
 * of two by type and subtype.
 */
using System.Collections.Generic;

namespace Zaldaren.Package;

public interface IContentType
{
    string TypeComponent { get; }

    string SubTypeComponent { get; }

    string OriginalString { get; }

    Dictionary<string, string>.Enumerator ParameterValuePairs { get; }

    bool AreTypeAndSubTypeEqual(IContentType contentType);
}
