using Zaldaren.Audio.Design;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Audio;
using Zaldaren.Audio.DataModel.Design;
using System;

namespace Zaldaren.Audio
{
    /// <summary>
    /// Helper class used to register ALL copy constructors relative to this package in <see cref="ObjectCloner"/>.
    /// </summary>
    [CopyConstructorRegistration(RegistrationMethodName = nameof(RegisterCopyConstructors))]
    public sealed class CopyConstructorRegistrationHelper
    {
        /// <summary>
        /// Construction alone registers the copy constructors, the same method the attribute names.
        /// </summary>
        public CopyConstructorRegistrationHelper()
        {
            RegisterCopyConstructors();
        }

        private void RegisterCopyConstructors()
        {
            // Lets ObjectCloner copy AudioProperties through its copy constructor, passing along
            // the copy options.
            ObjectCloner.RegisterConstructor(typeof(AudioProperties), new Func<object, CopyOptions, object>((other, copyOptions) => new AudioProperties((AudioProperties)other, copyOptions)));
        }
    }
}
