using System;
using Zaldaren.Collections;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren;

/// <summary>
/// Registers this assembly's copy constructors with ObjectCloner, as each assembly's helper does;
/// the authoring program auto-activates it at start. SerializedHashtable is the one concrete type
/// here with a copy constructor (the others are generic or abstract bases).
/// </summary>
[CopyConstructorRegistration(RegistrationMethodName = "RegisterCopyConstructors")]
public sealed class CopyConstructorRegistrationHelper
{
    public CopyConstructorRegistrationHelper()
    {
        RegisterCopyConstructors();
    }

    private void RegisterCopyConstructors()
    {
        ObjectCloner.RegisterConstructor(typeof(SerializedHashtable), (Func<object, CopyOptions, object>)((other, copyOptions) => new SerializedHashtable((SerializedHashtable)other, copyOptions)));
    }
}
