/*
 * Serializable, history-tracked 3D format settings: top and bottom bevels with their sizes, depth
 * and contour colors and sizes, an angle, and surface material and lighting.
 */
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System.Drawing;
using System.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Describes an object that supports 3D bevels and lighting for shapes or text.
/// </summary>
public interface IFormat3D : IXElementCreator, IHistoryData, ISerializable, IAssignData
{
    #region properties
    BevelType BevelTop { get; set; }
 
    BevelType BevelBottom { get; set; }

    /// <summary>
    /// Bevel sizes are SizeF values, so width and height are held separately for each bevel.
    /// </summary>
    SizeF BevelTopSize { get; set; }

    SizeF BevelBottomSize { get; set; }

    ThemeColor DepthColor { get; set; }
  
    float Depth { get; set; }
  
    ThemeColor ContourColor { get; set; }

    float ContourSize { get; set; }

    float Angle { get; set; }

    SurfaceMaterial Material { get; set; }

    SurfaceLighting Lighting { get; set; }
    #endregion
}
