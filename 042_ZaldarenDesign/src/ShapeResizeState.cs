using System.Drawing;
using System;

namespace Zaldaren.Design
{
    /// <summary>
    /// Represents the before and after state of a shape when it is resized
    /// </summary>
    [Serializable]
    internal struct ShapeResizeState
    {
        /// <summary>
        /// Gets or sets the bounds which are the position and size
        /// </summary>
        /// <value>The bounds.</value>
        public RectangleF Bounds { get; set; }

        /// <summary>
        /// The text has a backing field, while the other members are auto-properties. Because this
        /// is a struct, copies made by assignment or boxing hold their own field values, and a
        /// change made through one copy is not seen through another.
        /// </summary>
        private string text;

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets or sets the size of the default font in the shape used when the shape was created/resized
        /// </summary>
        /// <value>The default size of the appearance font.</value>
        public float AppearanceDefaultFontSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the slide used when the default font size in the shape was created/reized
        /// </summary>
        /// <value>The default size of the appearance font slide.</value>
        public Size AppearanceDefaultFontSlideSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the slide
        /// </summary>
        /// <value>The size of the slide.</value>
        public Size SlideSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [user defined size]
        /// </summary>
        /// <value><c>true</c> if [user defined size]; otherwise, <c>false</c>.</value>
        public bool UserDefinedSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [user defined location]
        /// </summary>
        /// <value><c>true</c> if [user defined location]; otherwise, <c>false</c>.</value>
        public bool UserDefinedLocation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [user defined placeholder location]
        /// </summary>
        /// <value><c>true</c> if [user defined placeholder location]; otherwise, <c>false</c>.</value>
        public bool UserPlaceholderLocation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the shape was resized at least once.
        /// </summary>
        /// <value><c>true</c> if resized; otherwise, <c>false</c>.</value>
        public bool Resized { get; set; }
        
        /// <summary>
        /// Gets or sets the line width scale that the outline was scaled to.
        /// </summary>
        /// <value>The line width scale.</value>
        public float LineWidthScale { get; set; }

        /// <summary>
        /// Gets or sets the arrow head scale.
        /// </summary>
        /// <value>The arrow head scale.</value>
        public float ArrowHeadScale { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only the bounds, text, font size, font slide size, slide size and the two
            // user-defined flags are included. UserPlaceholderLocation, Resized, LineWidthScale
            // and ArrowHeadScale are left out, so two states that print the same may still differ
            // in those members. A null Text prints as empty, because string concatenation treats
            // null as an empty string. The output ends with "}" although it never opens one.
            return "Bounds=" + this.Bounds.ToString() + ",Text=" + this.Text + ",AppearanceDefaultFontSize=" +
                   this.AppearanceDefaultFontSize.ToString() + ",AppearanceDefaultFontSlideSize=" +
                   this.AppearanceDefaultFontSlideSize.ToString() + ",SlideSize=" + this.SlideSize.ToString() +
                   ",UserDefinedLocation=" + this.UserDefinedLocation + ",UserDefinedSize=" +
                   this.UserDefinedSize + "}";
        }
    }
}
