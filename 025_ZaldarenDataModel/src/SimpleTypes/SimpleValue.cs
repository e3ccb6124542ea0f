using System;
using System.Xml.Linq;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A typed attribute value. The text is parsed the first time the value is read, and the text
    /// form is built from the value the first time it is read.
    /// </summary>
    public abstract class SimpleValue<T> : SimpleType where T : struct
    {
        private T? value;
        private string text;

        private protected SimpleValue()
        {
        }

        private protected SimpleValue(T value)
        {
            this.Value = value;
        }

        private protected SimpleValue(T? value)
        {
            this.value = value;
        }

        private protected SimpleValue(SimpleValue<T> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            this.value = source.value;
            this.text = source.text;
        }

        private protected SimpleValue(XAttribute attribute)
        {
            this.text = attribute?.Value;
        }

        public override string InnerText
        {
            get
            {
                if (this.text == null && this.value.HasValue)
                {
                    this.text = this.GetText(this.value.Value);
                }

                return this.text;
            }
            set
            {
                this.text = value;
                this.value = null;
            }
        }

        public override bool HasValue
        {
            get
            {
                if (!this.value.HasValue && this.ShouldParse(this.text))
                {
                    this.value = this.Parse(this.text);
                }

                return this.value.HasValue;
            }
        }

        /// <summary>
        /// Reading the value of an empty SimpleValue throws InvalidOperationException.
        /// </summary>
        public T Value
        {
            get
            {
                if (!this.HasValue)
                {
                    throw new InvalidOperationException();
                }

                return this.value.Value;
            }
            set
            {
                this.value = value;
                this.text = null;
            }
        }

        /// <summary>
        /// Reading an empty value throws InvalidOperationException.
        /// </summary>
        public static implicit operator T(SimpleValue<T> value) => value.Value;

        private protected virtual bool ShouldParse(string value) => !string.IsNullOrEmpty(value);

        private protected abstract string GetText(T input);

        private protected abstract T Parse(string input);
    }
}
