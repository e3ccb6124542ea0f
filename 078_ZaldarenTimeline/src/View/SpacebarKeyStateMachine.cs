namespace Zaldaren.Timeline.View;

/// <summary>
///  A hack to ensure that only one spacebar press will get triggered when preview key down or key down events are raised.
/// </summary>
internal sealed class SpacebarKeyStateMachine {

    private enum SpacebarKeyState {
        Released,
        Pressed
    }

    private SpacebarKeyState state = SpacebarKeyState.Released;

    /// <summary>
    /// Registers a press; returns true only for the first press since the last release.
    /// </summary>
    public bool Press() {
        // Repeated key-down or preview events while held return false until Release resets the
        // state, so a held or doubly-raised spacebar acts once.
        switch (state) {
            case SpacebarKeyState.Released:
                state = SpacebarKeyState.Pressed;
                return true;
            case SpacebarKeyState.Pressed:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Registers a release.
    /// </summary>
    public void Release() {
        state = SpacebarKeyState.Released;
    }
}
