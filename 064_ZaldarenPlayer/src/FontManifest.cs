/*
 * A collection of font descriptor groups; RestoreFonts hands each group to the given PlayerText in
 * list order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Player;

[CollectionDataContract(Namespace = "")]
public class FontManifest : List<FontDescriptors>
{
    public void RestoreFonts(PlayerText playertext)
    {
        foreach (FontDescriptors fontDescriptor in this)
        {
            playertext.RestoreFontDescriptors(fontDescriptor);
        }
    }
}
