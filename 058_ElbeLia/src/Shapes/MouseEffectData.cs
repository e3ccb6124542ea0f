using Zaldaren.Design;
using Zaldaren.Design.Music;
using Zaldaren.Design.PropertiesGallery;
using Zaldaren.Enums;
using Zaldaren.Math;
using Zaldaren.Model;
using Zaldaren.Studio.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Drawing.Imaging;
using Zaldaren.Mercury.Globalization;

namespace ElbeLia.Shapes;

#pragma warning disable BSL0202 // Type can be sealed
/// <summary>
/// Gallery item pairing a mouse effect with the identifier CursorLookup gives it.
/// </summary>
public sealed class MouseEffectData : IRibbonGalleryButtonContent
{
    public Guid Id { get; set; }

    public MouseEffect Effect { get; set; }

    public MouseEffectData(MouseEffect effect)
    {
        this.Id = CursorLookup.GetEffectId(effect);
        this.Effect = effect;
    }
}
