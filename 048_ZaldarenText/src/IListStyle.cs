using Zaldaren.Model.Text;
using System;

namespace Zaldaren.Text {
    /// <summary>
    /// List formatting for a paragraph. The nullable values are not set when null, and IsNone means
    /// no list.
    /// </summary>
    public interface IListStyle : IEquatable<IListStyle> {
        bool IsNumbered { get; }
        bool IsPictureBullet { get; }

        bool IsNone { get; }

        ListType? ListType { get; }

        /// <summary>
        /// Gets the number format applied to list numbering.
        /// </summary>
        ListTypeFormat? ListTypeFormat { get; }

        /// <summary>
        /// Gets the number at which to start the numbering.
        /// </summary>
        int? Start { get; }

        TextColor? Color { get; }

        int? SizePercent { get; }

        /// <summary>
        /// The marker size percent that takes effect; unlike SizePercent, it is never null.
        /// </summary>
        float EffectiveSizePercent { get; }

        string BulletFont { get; }

        /// <summary>
        /// Gets the list symbol bullet IFF <see cref="ListType"/> is <see cref="Model.Text.ListType.Symbol"/> 
        /// and <see cref="BulletPicture"/> is null, <see cref="char.MinValue"/> otherwise.
        /// </summary>
        char? BulletChar { get; }

        /// <summary>
        /// Gets bullet picture, or null otherwise.
        /// <p/>IFF not null, overrides outline level.
        /// </summary>
        IImageGlyph? BulletPicture { get; }

        IListStyle ExplicitProperties { get; }

        /// <summary>
        /// Builds the marker text for an item number, styled from the paragraph's first character.
        /// </summary>
        ISpan GetMarker(int itemNumber, ISpanStyle firstCharSpanStyle);

        void SetStart(int? start);
    }
}
