using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Deep copies model objects through their copy constructors (T other, CopyOptions). The
    /// assemblies' CopyConstructorRegistrationHelpers register them up front; a type not registered
    /// gets a delegate built once from its copy constructor, or a collection delegate that copies
    /// each item. A type with neither is copied by a serialization round trip (the legacy clone).
    /// </summary>
    public static class ObjectCloner
    {
        private static readonly ConcurrentDictionary<Type, Func<object, CopyOptions, object>> constructors = new();

        /// <summary>A later registration of the same type replaces the earlier one.</summary>
        public static void RegisterConstructor(Type type, Func<object, CopyOptions, object> constructor)
        {
            constructors[type] = constructor;
        }

        public static T Clone<T>(this T obj, CopyOptions options)
        {
            return Clone(obj, null, options);
        }

        /// <summary>The context reaches only the legacy clone of a type without a copy constructor.</summary>
        public static T Clone<T>(this T obj, StreamingContext? context = null, CopyOptions copyOptions = CopyOptions.None)
        {
            if (obj == null)
            {
                return obj;
            }
            using (Instances.ActivityTracker.ObjectCloner.CloneActivity(obj.GetType()))
            {
                return (T)CloneObject(obj, context, copyOptions);
            }
        }

        /// <summary>
        /// Copies a member inside a copy constructor. A null member gives defaultValue; with
        /// ShallowCopy the member itself is kept, so the copy shares it with the source.
        /// </summary>
        public static T CloneMember<T>(this T member, CopyOptions copyOptions, T defaultValue = default)
        {
            if (member == null)
            {
                return defaultValue;
            }
            if (copyOptions.HasFlag(CopyOptions.ShallowCopy))
            {
                return member;
            }
            using (Instances.ActivityTracker.ObjectCloner.CloneMemberActivity(member.GetType()))
            {
                return (T)CloneObject(member, null, copyOptions);
            }
        }

        private static object CloneObject(object obj, StreamingContext? context, CopyOptions copyOptions)
        {
            Type type = obj.GetType();
            if (!constructors.TryGetValue(type, out var constructor))
            {
                if (obj is string || type.IsValueType)
                {
                    return obj;
                }
                constructor = BuildDelegateForType(type) ?? BuildDelegateForCollection(type);
                if (constructor == null)
                {
                    return LegacyClone(obj, context);
                }
                constructors[type] = constructor;
            }
            return constructor(obj, copyOptions);
        }

        private static Func<object, CopyOptions, object> BuildDelegateForType(Type type)
        {
            using (Instances.ActivityTracker.ObjectCloner.BuildDelegateForTypeActivity(type))
            {
                var ctor = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                    null, new[] { type, typeof(CopyOptions) }, null);
                return ctor == null ? null : (other, copyOptions) => ctor.Invoke(new[] { other, copyOptions });
            }
        }

        /// <summary>
        /// Arrays, dictionaries and collections with a parameterless constructor get a new
        /// collection of copied items; PreserveCollectionKeyReferences / ValueReferences keep the
        /// keys / items themselves.
        /// </summary>
        private static Func<object, CopyOptions, object> BuildDelegateForCollection(Type type)
        {
            Func<object, CopyOptions, object> copyItems;
            using (Instances.ActivityTracker.ObjectCloner.BuildDelegateForCollectionActivity(type))
            {
                copyItems = CollectionCopier(type);
            }
            return copyItems == null ? null : (other, copyOptions) =>
            {
                using (Instances.ActivityTracker.ObjectCloner.CloneCollectionActivity())
                {
                    return copyItems(other, copyOptions);
                }
            };
        }

        private static Func<object, CopyOptions, object> CollectionCopier(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return (other, copyOptions) =>
                {
                    var source = (Array)other;
                    var copy = Array.CreateInstance(type.GetElementType(), source.Length);
                    for (int i = 0; i < source.Length; i++)
                    {
                        copy.SetValue(CloneItem(source.GetValue(i), copyOptions, CopyOptions.PreserveCollectionValueReferences), i);
                    }
                    return copy;
                };
            }
            if (type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                return (other, copyOptions) =>
                {
                    var copy = (IDictionary)Activator.CreateInstance(type);
                    foreach (DictionaryEntry entry in (IDictionary)other)
                    {
                        copy.Add(CloneItem(entry.Key, copyOptions, CopyOptions.PreserveCollectionKeyReferences),
                            CloneItem(entry.Value, copyOptions, CopyOptions.PreserveCollectionValueReferences));
                    }
                    return copy;
                };
            }
            var collection = type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>));
            if (collection == null)
            {
                return null;
            }
            var add = collection.GetMethod("Add");
            return (other, copyOptions) =>
            {
                var copy = Activator.CreateInstance(type);
                foreach (var item in (IEnumerable)other)
                {
                    add.Invoke(copy, new[] { CloneItem(item, copyOptions, CopyOptions.PreserveCollectionValueReferences) });
                }
                return copy;
            };
        }

        private static object CloneItem(object item, CopyOptions copyOptions, CopyOptions preserveReferences)
        {
            return item == null || (copyOptions & preserveReferences) != 0 ? item : CloneObject(item, null, copyOptions);
        }

        private static object LegacyClone(object obj, StreamingContext? context)
        {
            if (!obj.GetType().IsSerializable)
            {
                throw new NotSupportedException($"{obj.GetType()} has no copy constructor ({obj.GetType().Name} other, CopyOptions copyOptions) and is not serializable");
            }
            var formatter = new BinaryFormatter(null, context ?? new StreamingContext(StreamingContextStates.Clone));
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, obj);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }
    }
}
