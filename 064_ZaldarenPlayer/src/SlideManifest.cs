using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zaldaren.Player;

// store all the slide filenames - only the slide renderer should need this!
[CollectionDataContract]
public class SlideManifest : List<string>
{
}
