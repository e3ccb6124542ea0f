/*
 * Declares a built-in slide with its type, id, name, description, product, legacy flag, template
 * key and image id. A Render call produces a content library bitmap source for the slide.
 */
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using System;

namespace Zaldaren.ContentLibrary.ViewModel.Templates
{
    public interface IBuiltInSlide
    {
        SlideType Type { get; }

        string Id { get; }

        string Name { get; }

        string Description { get; }

        Product Product { get; }

        bool IsLegacy { get; }

        object TemplateKey { get; }

        string ImageId { get; }

        ContentLibraryBitmapPrimitiveSource Render();
    }
}
