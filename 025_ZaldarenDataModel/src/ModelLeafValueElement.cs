/*
 * Text element whose text is stored in a typed SimpleType value, so reading or writing Text goes
 * through Value.InnerText.
 */
using Zaldaren.DataModel.SimpleTypes;
using System;
using System.Xml.Linq;

namespace Zaldaren.DataModel
{
    public abstract class ModelLeafValueElement<T> : ModelLeafTextElement where T: SimpleType, new()
    {
        private T value;

        public override string Text
        {
            get => Value.InnerText;
            set => Value.InnerText = value;
        }

        [IgnoreValidation]
        public T Value
        {
            // Created on first read, so callers never see a null Value; assigning null makes the
            // next read create a fresh T.
            get => this.value ?? (this.value = new T());
            set => this.value = value;
        }

        protected ModelLeafValueElement()
        {
        }

        protected ModelLeafValueElement(XElement element) : base(element)
        {
        }

        /// <summary>
        /// Declared abstract again so every concrete value element has to supply its own cloning.
        /// </summary>
        protected abstract override ModelElement CloneModel(Boolean deep);
    }
}
