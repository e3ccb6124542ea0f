using System.Collections.Generic;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// The layers of an image, in paint order.
/// </summary>
public class Layers : List<Layer>
{
}
