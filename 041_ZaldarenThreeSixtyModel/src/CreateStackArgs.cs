/*
 * Arguments for creating a stack from a source translation project, locale and title; Product
 * starts at a fixed enum value and stays settable.
 */
using System;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Model
{
    [Serializable]
    public record CreateStackArgs
    {
        public CreateStackArgs()
        {
            Product = Product.Storyline;
        }
        public string SourceTranslationProjectId { get; set; }

        public string SourceLocale { get; set; }

        public string Title { get; set; }

        public Product Product { get; set; }
    }
}
