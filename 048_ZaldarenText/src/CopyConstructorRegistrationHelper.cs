/*
 * Registers a copy constructor for TextStyleRef with ObjectCloner. The attribute names
 * RegisterCopyConstructors as the registration method, and the public constructor also calls it,
 * so each new instance registers the same delegate.
 */
using System;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Text
{
    [CopyConstructorRegistration(RegistrationMethodName = "RegisterCopyConstructors")]
    public sealed class CopyConstructorRegistrationHelper
    {
        public CopyConstructorRegistrationHelper()
        {
            RegisterCopyConstructors();
        }

        private void RegisterCopyConstructors()
        {
            ObjectCloner.RegisterConstructor(typeof(Zaldaren.Text.Xml.TextStyleRef), (Func<object, CopyOptions, object>)delegate(object other, CopyOptions copyOptions) { return new Zaldaren.Text.Xml.TextStyleRef((Zaldaren.Text.Xml.TextStyleRef)other, copyOptions); });
        }
    }
}
