/*
 * Serializes derived models by reflection rather than by hand-written member lists. GetObjectData
 * writes every public instance property of each class from the runtime type up to, but not
 * including, object. The serialization constructor reads the values back into properties that have
 * a setter and are not marked Obsolete. Each entry is keyed by the declaring type's full name plus
 * the property name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using Zaldaren.Doubles.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Provides base functionality for supporting serialization via .NET Remoting.
    /// </summary>
    [Serializable]
    public abstract class SerializableBase : ISerializable
    {
        /// <summary>
        /// Cached Type values used on every serialize and deserialize pass.
        /// </summary>
        private static readonly Type ObsoleteAttributeType = typeof(ObsoleteAttribute);
        private static readonly Type ObjectType = typeof(object);

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializableBase"/> class.
        /// </summary>
        protected SerializableBase()
        {
            // no-op
        }

        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SerializableBase(SerializationInfo info, StreamingContext context)
        {
            Deserialize(new SerializationInfoWrapper(info));
        }

        /// <inheritdoc />
        [SecurityCritical]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Serialize(new SerializationInfoWrapper(info));
        }

        private void Serialize(ISerializationInfo info)
        {
            foreach (PropertyInfo property in GetAllProperties(GetType()))
            {
                // Writes every readable property, including computed and obsolete ones, although
                // Deserialize skips some of them on the way back.
                info.AddValue(GetSerializationName(property), property.GetValue(this));
            }
        }

        private void Deserialize(ISerializationInfo info)
        {
            foreach (PropertyInfo property in GetAllProperties(GetType()))
            {
                // CanWrite is true for private setters, so "{ get; private set; }" properties are
                // restored. Expression-bodied or get-only properties and Obsolete ones (such as
                // PackageMeta.Url) are skipped.
                if (!property.CanWrite || property.GetCustomAttributes(ObsoleteAttributeType, false).Any())
                {
                    continue;
                }
                property.SetValue(this, info.GetValue(GetSerializationName(property), property.PropertyType));
            }
        }

        private static string GetSerializationName(PropertyInfo property)
        {
            // Type.ToString gives the full type name, so PackageMeta.Id is keyed as
            // "Zaldaren.ThreeSixty.Remoting.Model.PackageMeta.Id". A base property and a
            // same-named property on a derived type therefore get distinct keys.
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", property.DeclaringType, property.Name);
        }

        private static IEnumerable<PropertyInfo> GetAllProperties(Type type)
        {
            var currentType = type;
            while (currentType != null && currentType != ObjectType)
            {
                foreach (var property in currentType.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    // GetProperties also returns inherited members, so only those declared on the
                    // current level are yielded, which emits each property once. Explicit
                    // interface implementations are not public and never appear.
                    if (property.DeclaringType.IsInterface || property.DeclaringType != currentType)
                    {
                        continue;
                    }
                    yield return property;
                }
                currentType = currentType.BaseType;
            }
        }
    }
}
