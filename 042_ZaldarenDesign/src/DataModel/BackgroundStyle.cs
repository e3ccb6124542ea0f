/*
 * A slide appearance that carries a name, Guid and colour scheme and never registers undo. Its
 * Guid is Guid.Empty and its Name is empty unless they are set.
 */
using System;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Experiments;

namespace Zaldaren.Design.DataModel
{
    internal sealed class BackgroundStyle : SlideAppearance, IBackgroundStyle
    {
        public ThemeColorScheme ColorScheme { get; set; }

        public override bool CanRegisterUndo => false;

        public string Name { get; set; } = string.Empty;

        public Guid Guid { get; set; } = Guid.Empty;

        public BackgroundStyle()
        {
        }

        public BackgroundStyle(Guid g)
        {
            Guid = g;
        }
    }
}
