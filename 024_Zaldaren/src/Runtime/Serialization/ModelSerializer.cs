/*
 * Wraps a ModelElement for .NET runtime serialization by storing the model's full type name and
 * its XElement form, and rebuilds both on deserialization. When constructed with a context whose
 * state is Other, it also keeps a deep clone, which CopyTo later applies to another model.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel;

namespace Zaldaren.Runtime.Serialization
{
    [Serializable]
    public sealed class ModelSerializer<T> : ISerializable where T : ModelElement
    {
        private const string SerializationTypeName = "modelType";
        private const string SerializationValueName = "modelXElement";

        private readonly T attributes;

        public T Model { get; }

        public ModelSerializer(T model, StreamingContext context)
        {
            this.Model = model;

            if (context.State == StreamingContextStates.Other)
            {
                this.attributes = (T)model.Clone(true);
            }
        }

        private ModelSerializer(SerializationInfo info, StreamingContext context)
        {
            var typeName = info.GetString(SerializationTypeName);
            // The type name is resolved only within the assembly that defines ModelElement,
            // through a parameterless constructor.
            this.Model = (T)typeof(ModelElement).Assembly.CreateInstance(typeName);
            this.Model.InnerElement = Serialization.GetXElement(info, SerializationValueName);
        }
        
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerializationTypeName, this.Model.GetType().FullName);
            info.AddValue(SerializationValueName, new Serialization.XElementSerializer(Model.CreateXElement()));
        }

        public void CopyTo(ModelElement model)
        {
            // Does nothing unless the clone was taken in the public constructor; deserialized
            // instances never hold one.
            if (this.attributes != null)
            {
                model.CopyFrom(this.attributes);
            }
        }
    }
}
