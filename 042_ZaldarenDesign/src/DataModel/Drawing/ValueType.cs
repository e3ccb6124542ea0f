using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows.Media;
using Zaldaren.Design.Drawing;
using Zaldaren.DataModel.Drawing;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Drawing
{
    /// <summary>
    /// Base abstract class for the following types:
    /// <see cref="Tint"/>, <see cref="Shade"/>, <see cref="SaturationModulation"/>, <see cref="SaturationOffset"/>.
    /// </summary>
    /// <typeparam name="TModel">The type of model to wrap.</typeparam>
    [Serializable]
    internal abstract class ValueType<TModel> : ThemeColorElement<TModel>, IValueType where TModel : ValueTypeModel, new()
    {
        /// <summary>
        /// Gets or sets the value being wrapped.
        /// </summary>
        /// <remarks>For example, for the tint color transform it could be 0-100%.</remarks>
        [XmlAttribute("val")]
        public int Value
        {
            get => Model.Value;
            set => Model.Value = value;
        }

        protected ValueType()
        {
        }
        
        protected ValueType(TModel model) : base(model)
        {
        }

        protected ValueType(XmlReader reader)
        {
            // Takes the first text node as the integer value. It stops at the first end element or
            // text node, so content after that text is not read here.
            reader.Read();
            while (!reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.Skip();
                    break;
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    // XmlConvert throws FormatException or OverflowException on non-integer text.
                    Value = XmlConvert.ToInt32(reader.Value);
                    reader.Skip();
                    if (reader.NodeType == XmlNodeType.EndElement)
                        reader.Skip();
                    break;
                }
                reader.Read();
            }
        }

        /// <summary>
        /// Validates the value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns>The validated value.</returns>
        protected abstract int Validate(int value);

        /// <summary>
        /// Gets the value of the inner text.
        /// </summary>
        protected override string InnerText => Model.Value.InnerText;

        /// <summary>
        /// Returns value of the <see cref="Value"/> member.
        /// </summary>
        /// <param name="e">The instance to the the value from.</param>
        /// <returns>The value of the <see cref="Value"/> member.</returns>
        public static implicit operator int(ValueType<TModel> e) => e.Value;

        /// <summary>
        /// Returns a value that indicate whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>True if the specified object is equal to this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // An exact runtime type match is required, so a Tint and a Shade holding the same
            // value are not equal.
            return obj is ValueType<TModel> transform &&
                   obj.GetType() == GetType() &&
                   transform.Value == Value;
        }

        /// <summary>
        /// Gets the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Hashes only Value, matching Equals, so changing Value while the instance is used as
            // a dictionary key breaks lookup.
            return Value.GetHashCode();
        }

        /// <summary>
        /// Converts the instance to a string representation.
        /// </summary>
        /// <returns>A string representation.</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(32);
            builder.Append(GetType().Name);
            builder.Append(" [");
            builder.Append(Value.ToString());
            builder.Append("]");
            return builder.ToString();
        }

        protected ValueType(SerializationInfo info, StreamingContext context)
        {
            // If "val" is missing, the current Value is used as the default.
            Value = info.GetInt32(SerializationConstants.Value, Value);
        }
        /// <summary>
        /// Contains serialization constnats used to write out the for this element.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Value = "val";
        }

        /// <inheritdoc />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SerializationConstants.Value, Value);
        }
    }
}
