/*
 * A block style with no inherited text style: its text style reference is stored directly, and its
 * base span style exposes only the properties set explicitly on it.
 */
using System;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text
{
    [Serializable]
    public sealed class AppliedBlockStyle : BlockStyle
    {
        protected override ITextStyleBlockStyle BaseTextStyle => null;

        public override ITextStyleRef TextStyle { get; set; }

        public override ISpanStyle BaseSpanStyle
        {
            get => base.BaseSpanStyle.ExplicitProperties;
            set => base.BaseSpanStyle = value;
        }

        public AppliedBlockStyle()
        {
        }

        /// <summary>
        /// Copies another block style, passing null and a scale of 1 to the base copy.
        /// </summary>
        public AppliedBlockStyle(IBlockStyle other) : base(other, null, 1f)
        {
        }
    }
}
