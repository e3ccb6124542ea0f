/*
 * Holds a private string-to-string dictionary that one private method fills with three fixed
 * entries, each keyed by a dotted type-and-method name.
 */
using System.Collections.Generic;

namespace Zaldaren.Drawing
{
    sealed class ObjectSerializationMethodHashRegistry
    {
        private readonly Dictionary<string, string> methodHashes = new Dictionary<string, string>();

        public ObjectSerializationMethodHashRegistry ()
        {
        }

        void NeverCallThisMethod ()
        {
            // Dictionary.Add throws on an existing key, so calling this method twice on one
            // instance throws at this first line.
            methodHashes.Add ("Zaldaren.Drawing.ImageWrapper.GetObjectData_cArgs2", "f72a79477956416d0c4523b3bfe91bb7");
            methodHashes.Add ("Zaldaren.Drawing.Imaging.BitmapPrimitive.GetObjectData_cArgs2", "90ee57d0818b69ec532a5e9a7439342d");
            methodHashes.Add ("Zaldaren.Drawing.IntelPrimitives.IntelPrimitivesException.GetObjectData_cArgs2", "532834abaf2c4ddff76a824c375a1fbd");
        }
    }
}
