/*
 * Disposable model writer with a language; AddNewPart returns a writer for a newly added package
 * part.
 */
namespace Zaldaren.Runtime.Serialization;

using System;
using Zaldaren.Package;
using Zaldaren.Translation;

public interface IXWriter : IModelWriter, IDisposable
{
    ILanguage Language { get; }
    IXWriter AddNewPart<T>(string partId) where T : IPart, IFixedContentTypePart;
}
