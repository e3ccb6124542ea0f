/*
 * Event data carrying a stage object, an untyped context, the player service, a file name and a
 * slide. Every property is settable, and any left unset stays null.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Player;
using System;

namespace Zaldaren.Design.Publish.Player;

public sealed class ObjectDataEventArgs2 : EventArgs
{
    public bwStageObject StageObj { get; set; }
    public object StageObjectContext { get; set; }

    public IPlayerService Service { get; set; }

    public string Filename { get; set; }

    public bwSlideBase Slide { get; set; }
}
