/*
 * Copies an object's entrance and exit animation settings into a serializable record of eight
 * integers. Each value is read by name through the GetProperty helper inherited from ImportBase.
 * The values are set once in the constructor and have private setters, so the record stays fixed
 * after it is built.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class Animations : ImportBase
{
    public Animations(object animations)
    {
        this.EntranceLevel = GetProperty<int>(animations, "EntranceLevel");
        this.EntranceAnimation = GetProperty<int>(animations, "EntranceAnimation");
        this.EntranceSpeed = GetProperty<int>(animations, "EntranceSpeed");
        this.EntranceDirection = GetProperty<int>(animations, "EntranceDirection");
        this.ExitLevel = GetProperty<int>(animations, "ExitLevel");
        this.ExitAnimation = GetProperty<int>(animations, "ExitAnimation");
        this.ExitSpeed = GetProperty<int>(animations, "ExitSpeed");
        this.ExitDirection = GetProperty<int>(animations, "ExitDirection");
    }

    public int EntranceAnimation { get; private set; }

    public int EntranceDirection { get; private set; }

    public int EntranceLevel { get; private set; }

    public int EntranceSpeed { get; private set; }

    public int ExitAnimation { get; private set; }

    public int ExitDirection { get; private set; }

    public int ExitLevel { get; private set; }

    public int ExitSpeed { get; private set; }
}
