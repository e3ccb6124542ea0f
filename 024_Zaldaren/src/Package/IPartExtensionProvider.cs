using System.Collections.Generic;

namespace Zaldaren.Package;

/// <summary>
/// Maps content types to the file extension their parts get.
/// </summary>
public interface IPartExtensionProvider : IDictionary<string, string>
{
    void MakeSurePartExtensionExist(string contentType, string partExtension);
}
