/*
 * A map from string keys to part extensions, with one method to make sure an extension exists for
 * a content type.
 */
using System.Collections.Generic;

namespace Zaldaren.DataModel.Package
{
    public interface IPartExtensionProvider : IDictionary<string, string>
    {
        void MakeSurePartExtensionExist(string contentType, string partExtension);
    }
}
