/*
 * Picture shape that can hold picture variants per language, with checks for any variant or for
 * one language, and removal by language.
 */
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Design.TabOrder;
using static System.Windows.Forms.AxHost;

namespace Zaldaren.Design.Shapes
{
    public interface ILocalizablePicture : IShape
    {
        bool HasPictureVariants { get; }

        bool HasPictureVariantForLanguage(Zaldaren.Translation.ILanguage language);

        void RemovePictureVariantForLanguage(Zaldaren.Translation.ILanguage language);
    }
}
