using System.Xml.Linq;

namespace Zaldaren.DataModel.SimpleTypes
{
    /// <summary>
    /// A text attribute value; null means no value, while an empty string is a value.
    /// </summary>
    public sealed class StringValue : SimpleType
    {
        private string text;

        public StringValue()
        {
        }

        public StringValue(string value)
        {
            this.text = value;
        }

        public StringValue(StringValue source) : base(source)
        {
        }

        public StringValue(XAttribute attribute)
        {
            this.text = attribute?.Value;
        }

        public override string InnerText
        {
            get => this.text;
            set => this.text = value;
        }

        public string Value
        {
            get => this.text;
            set => this.text = value;
        }

        public override bool HasValue => this.text != null;

        public static StringValue FromString(string value) => new StringValue(value);

        public static implicit operator StringValue(string value) => new StringValue(value);

        /// <summary>
        /// A null StringValue converts to a null string.
        /// </summary>
        public static implicit operator string(StringValue value) => value?.Value;

        private protected override SimpleType CloneImpl() => new StringValue(this);
    }
}
