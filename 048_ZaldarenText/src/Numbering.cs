namespace Zaldaren.Text {
    /// <summary>
    /// Number style
    /// </summary>
    public enum Numbering {
        /// <summary>
        /// Unknown.
        /// </summary>
        Indeterminate = -1,

        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Bullet.
        /// </summary>
        Bullet = 1,

        /// <summary>
        /// 1=, 2...
        /// </summary>
        Arabic = 2,

        /// <summary>
        /// a, b, c...
        /// </summary>
        Lowercase = 3,

        /// <summary>
        /// A, B, C...
        /// </summary>
        Uppercase = 4,

        /// <summary>
        /// i, ii, iii...
        /// </summary>
        LowercaseRoman = 5,

        /// <summary>
        /// I, II, III...
        /// </summary>
        UppercaseRoman = 6,

        /// <summary>
        /// Unicode character custom-marker individual for each level
        /// </summary>
        Unicode = 7
    }
}
