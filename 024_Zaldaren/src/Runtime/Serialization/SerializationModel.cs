#nullable enable
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.Runtime.Serialization
{
    public static partial class Serialization
    {
        /// <summary>
        /// Stores a model through a <see cref="ModelSerializer{T}"/>, which keeps a snapshot for
        /// in-memory (history) contexts.
        /// </summary>
        public static void AddModel<TModel>(SerializationInfo info, string name, TModel model, StreamingContext context) where TModel : ModelElement
        {
            info.AddValue(name, new ModelSerializer<TModel>(model, context));
        }

        /// <summary>
        /// The model stored under name, or null when there is none.
        /// </summary>
        public static ModelSerializer<TModel>? TryGetModel<TModel>(this SerializationInfo info, string name) where TModel : ModelElement
        {
            return TryGetValue(info, name, typeof(object)) as ModelSerializer<TModel>;
        }

        /// <summary>
        /// An element stored under name, as it is or through <see cref="XElementSerializer"/>;
        /// null when there is none.
        /// </summary>
        public static XElement? TryGetXElement(this SerializationInfo info, string name)
        {
            return TryGetValue(info, name, typeof(object)) switch
            {
                XElement element => element,
                XElementSerializer serializer => serializer.Element,
                _ => null
            };
        }

        /// <summary>
        /// Reads the entry into the model's Guid value when the names match.
        /// </summary>
        public static bool GetGuid(this SerializationEntry entry, IFormatterConverter converter, string name, GuidValue value)
        {
            var guid = value.Value;
            if (!GetGuid(entry, converter, name, ref guid))
            {
                return false;
            }
            value.Value = guid;
            return true;
        }
    }
}
