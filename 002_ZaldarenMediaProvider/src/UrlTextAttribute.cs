using System;

namespace Zaldaren.Media.Provider
{
    /// <summary>
    /// Specifies a short description of a type (such as an enumeration value).
    /// See also http://msdn.microsoft.com/en-us/library/system.componentmodel.descriptionattribute.aspx
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UrlTextAttribute : Attribute
    {
        private readonly string text;
        
        /// <summary>
        /// Gets the text specified for a field.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UrlTextAttribute"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public UrlTextAttribute( string text )
        {
            // The text is stored as given, with no check, so a null or empty value reaches readers
            // of Text unchanged.
            this.text = text;
        }
    }
}
