/*
 * Gallery item wrapping one MouseEffect; the constructor derives Id from the effect through
 * CursorLookup.GetEffectId, and both properties stay settable afterwards.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Drawing.Imaging;

namespace ElbeLia.Shapes;

#pragma warning disable BSL0202 // Type can be sealed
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
