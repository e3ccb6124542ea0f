using System;

namespace Zaldaren.Design;

/// <summary>
/// Which shape states a toggle trigger (the NOT assignment of a state) can flip: only Hidden and
/// Disabled, which a shape is either in or not. A toggle given any other state falls back to Hidden.
/// </summary>
public static class ShapeStatesHelpers
{
    public const string DefaultToggleShape = ShapeStates.HiddenName;

    public static bool IsToggleState(string stateName)
    {
        return string.Equals(stateName, ShapeStates.HiddenName, StringComparison.OrdinalIgnoreCase)
            || string.Equals(stateName, ShapeStates.DisabledName, StringComparison.OrdinalIgnoreCase);
    }
}
