/*
 * Registers with ObjectCloner a factory that copies an ImageContainer through its copy
 * constructor, passing the CopyOptions along.
 */
using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Drawing;

[CopyConstructorRegistration(RegistrationMethodName = "RegisterCopyConstructors")]
public sealed class CopyConstructorRegistrationHelper
{
    public CopyConstructorRegistrationHelper()
    {
        RegisterCopyConstructors();
    }

    private void RegisterCopyConstructors()
    {
        ObjectCloner.RegisterConstructor(typeof(ImageContainer), new Func<object, CopyOptions, object>((other, copyOptions) => {
            // The cast requires the source object to be an ImageContainer.
            return new ImageContainer((ImageContainer)other, copyOptions);
        }));
    }
}
