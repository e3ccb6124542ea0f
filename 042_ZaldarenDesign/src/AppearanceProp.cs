using System;

namespace Zaldaren.Design;

/// <summary>
/// Specifies a single appearance member of the <see cref="ShapeAppearanceCollection"/> Type.
/// </summary>
public enum AppearanceProp
{
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// <see cref="IShape.LineType"/>
        /// </summary>
        LineType,
        /// <summary>
        /// <see cref="IShape.LineWidth"/>
        /// </summary>
        LineWidth,
        /// <summary>
        /// <see cref="IShape.Shadow"/>
        /// </summary>
        Shadow,
        /// <summary>
        /// <see cref="IShape.Format3D"/>
        /// </summary>
        Format3D,
        /// <summary>
        /// <see cref="IShape.Rotation3D"/>
        /// </summary>
        Rotation3D,
        /// <summary>
        /// <see cref="IShape.Effect"/>
        /// </summary>
        Effect,
        /// <summary>
        /// <see cref="IShape.QuickStyle"/>
        /// </summary>
        QuickStyle,
        /// <summary>
        /// <see cref="IShape.Font"/>
        /// </summary>
        Font,
        /// <summary>
        /// <see cref="IShape.PictureFill"/>
        /// </summary>
        PictureFill
}
