/*
 * Registers a cloning factory with ObjectCloner for each of seven capture model types, keyed by
 * the type. Each factory copies an object by calling that type's own copy constructor with the
 * given CopyOptions. Constructing the class runs every registration, and the attribute also names
 * the registration method.
 */
using Zaldaren.Capture.InputEvents.Model;
using Zaldaren.Capture.Recording;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture;

/// <summary>
/// nameof keeps the attribute's method name correct if RegisterCopyConstructors is renamed.
/// </summary>
[CopyConstructorRegistration(RegistrationMethodName = nameof(RegisterCopyConstructors))]
public sealed class CopyConstructorRegistrationHelper
{
    /// <summary>
    /// Creating an instance is enough to perform every registration below.
    /// </summary>
    public CopyConstructorRegistrationHelper() => RegisterCopyConstructors();

    private void RegisterCopyConstructors()
    {
        // Each lambda casts the untyped source to its key type, so a source of any other type
        // throws InvalidCastException before a copy is made.
        ObjectCloner.RegisterConstructor(typeof(FontDescriptor),
            object (object other, CopyOptions copyOptions) => new FontDescriptor((FontDescriptor)other, copyOptions));
        ObjectCloner.RegisterConstructor(typeof(InputEvent),
            object (object other, CopyOptions copyOptions) => new InputEvent((InputEvent)other, copyOptions));
        // InputEvents alone would resolve to the namespace here, so the class needs the qualified
        // name.
        ObjectCloner.RegisterConstructor(typeof(InputEvents.Model.InputEvents),
            object (object other, CopyOptions copyOptions) => new InputEvents.Model.InputEvents((InputEvents.Model.InputEvents)other, copyOptions));
        ObjectCloner.RegisterConstructor(typeof(KeyStroke),
            object (object other, CopyOptions copyOptions) => new KeyStroke((KeyStroke)other, copyOptions));
        ObjectCloner.RegisterConstructor(typeof(Shortcut),
            object (object other, CopyOptions copyOptions) => new Shortcut((Shortcut)other, copyOptions));
        ObjectCloner.RegisterConstructor(typeof(Shortcuts),
            object (object other, CopyOptions copyOptions) => new Shortcuts((Shortcuts)other, copyOptions));
        // A new cloneable type needs its own key and lambda pair added here.
        ObjectCloner.RegisterConstructor(typeof(Recordings),
            object (object other, CopyOptions copyOptions) => new Recordings((Recordings)other, copyOptions));
    }
}
