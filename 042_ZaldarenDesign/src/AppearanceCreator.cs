/*
 * Factory methods that build an Appearance either fresh, with an optional callback, or from an XML
 * element read through a serialization context.
 */
using System.Xml.Linq;

using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    public static class AppearanceCreator
    {

        public static IAppearance Create(IAppearanceCallback callback = null) => new Appearance(callback);

        public static IAppearance Create(XElement element, IXContext context) => new Appearance(element, context);



    }
}
