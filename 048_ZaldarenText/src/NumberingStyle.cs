namespace Zaldaren.Text {
    /// <summary>
    /// Number formatting - (1), 1(, 1).
    ///https://msdn.microsoft.com/en-us/library/office/ff533532.aspx
    /// </summary>
    public enum NumberingStyle {
        /// <summary>
        /// Unknown.
        /// </summary>
        Indeterminate = -1,

        /// <summary>
        /// 1)
        /// </summary>
        RightParenthesis = 0x0000,

        /// <summary>
        /// (1)
        /// </summary>
        EncloseInParenthesis = 0x0100, // 256

        /// <summary>
        /// 1.
        /// </summary>
        Period = 0x0200,

        /// <summary>
        /// 1
        /// </summary>
        None = 0x0300,

        /// <summary>
        /// Continue numbering.
        /// </summary>
        Continue = 0x0400,

        /// <summary>
        /// Start numbering with start prop
        /// </summary>
        Start = 0x8000
    }
}
