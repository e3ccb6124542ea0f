using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Xml;
using Zaldaren.Design.Drawing;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Drawing;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Xml;

namespace Zaldaren.Design.DataModel.Drawing
{
    /// <summary>
    /// The base abstract for theme color elements.
    /// </summary>
    /// <typeparam name="TModel">The type of model that the element wraps.</typeparam>
    [Serializable]
    internal abstract class ThemeColorElement<TModel> : IThemeColorElement, IModelElementProvider where TModel : ThemeColorElementModel, new()
    {
        private TModel model;

        /// <summary>
        /// Gets the model that the current instance wraps.
        /// </summary>
        public TModel Model => model ?? (model = new TModel());

        /// <summary>
        /// Applies the specified transformation to the <paramref name="color"/>.
        /// </summary>
        /// <param name="color">Applies this color transformation to the color.</param>
        public abstract void Apply(ref Color color);

        /// <summary>
        ///  Seralizes the model to xml via the specified writer.
        /// </summary>
        /// <param name="writer">The writer to use.</param>
        public void WriteToXml(XmlWriter writer)
        {
            // InnerText is empty at this level, so the base class writes an empty element named
            // after the model.
            writer.WriteElementString(Model.LocalName, InnerText);
        }

        /// <summary>
        /// Gets the value of the inner text.
        /// </summary>
        protected virtual string InnerText => string.Empty;

        protected ThemeColorElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThemeColorElement&lt;TModel&gt;"/> class.
        /// </summary>
        /// <param name="model">The underlying model.</param>
        protected ThemeColorElement(TModel model)
        {
            this.model = model;
        }

        protected ThemeColorElement(XmlReader reader)
        {
            // Reads past the start element and then consumes nodes until its matching end element,
            // leaving the reader after this element. Any content inside is discarded.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            reader.Read();
            while (!reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.Skip();
                    break;
                }
                reader.Read();
            }
        }

        /// <inheritdoc />
        public override int GetHashCode() => base.GetHashCode();

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy.</returns>
        public IThemeColorElement Clone()
        {
            return CloneElement();
        }

        /// <summary>
        /// Clones the instance and casts to the specified <typeparamref name="T"/> type
        /// returning <see langword="null"/> if it cannot be cast properly.
        /// </summary>
        /// <typeparam name="T">The type to cast to.</typeparam>
        /// <returns><see langword="null"/> if a valid cast is not possible.</returns>
        public T Clone<T>() where T : class, IThemeColorElement
            => CloneElement() as T;

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy.</returns>
        protected abstract IThemeColorElement CloneElement();

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy.</returns>
        protected T CloneElement<T>() where T : IThemeColorElement, new()
        {
            // Builds a new instance and copies a deep clone of this model into it, so the copy
            // shares no model state with the source.
            T element = new T();

            if (element is IModelElementProvider modelElementProvider)
            {
                modelElementProvider.Model.CopyFrom(Model.Clone(true));
            }
            return element;
        }

        /// <summary>
        /// Returns a value that indicate whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>True if the specified object is equal to this instance; otherwise, false.</returns>
        public override bool Equals(object obj) => base.Equals(obj);

        /// <summary>
        /// Determines whether the specified object instances are considered equal.
        /// </summary>
        /// <param name="left">Left-hand.</param>
        /// <param name="right">The right hand.</param>
        /// <returns>True if they equal; otherwise, false.</returns>
        public static bool operator ==(ThemeColorElement<TModel> left, IThemeColorElement right)
        {
            // If exactly one side is null, the two are unequal. If both are null, they are equal.
            if ((left is null) != (right is null))
            {
                return false;
            }

            // Equals is virtual, so for subclasses such as ValueType this compares by value rather
            // than by reference.
            return ReferenceEquals(left, null) || left.Equals(right);
        }

        /// <summary>
        /// Determines whether the specified object instances are considered not equal.
        /// </summary>
        /// <param name="left">Left-hand.</param>
        /// <param name="right">The right hand.</param>
        /// <returns>True if they are not equal; otherwise false.</returns>
        public static bool operator !=(ThemeColorElement<TModel> left, IThemeColorElement right) => !(left == right);

        /// <inheritdoc />
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <inheritdoc />
        Zaldaren.DataModel.ModelElement IModelElementProvider.Model => Model;

        public virtual System.Xml.Linq.XElement CreateXElement(IXWriter writer, System.Xml.Linq.XName name = null)
        {
            // The model's default element name is kept unless a name is passed in.
            var element = Model.CreateXElement(writer);
            if (name != null)
            {
                element.Name = name;
            }
            return element;
        }
    }
}
