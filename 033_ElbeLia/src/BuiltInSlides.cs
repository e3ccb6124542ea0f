/*
 * Presents each built-in slide layout as an item in the content library. The factory takes an
 * InsertSlideLayout and derives the slide's type, id, description and legacy flag from it. The
 * slide keeps the layout so it can fetch the layout's image each time it is rendered.
 */
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

using System;
using System.IO;

namespace ElbeLia;

public sealed class BuiltInSlide : IBuiltInSlide
{
    private readonly InsertSlideLayout insertSlideLayout;
    public SlideType Type { get; }
    public string Id { get; }
    public string Name { get; }
    public string Description { get; }
    public Product Product { get; }
    public bool IsLegacy { get; }
    public object TemplateKey { get; }
    public string ImageId { get; }

    public BuiltInSlide(SlideType type, string id, string name, string description, InsertSlideLayout insertSlideLayout, Product product, bool isLegacy)
    {
        this.insertSlideLayout = insertSlideLayout;
        IsLegacy = isLegacy;
        Id = id;
        Name = name;
        Description = description;
        Type = type;
        Product = product;
        // Slides with the same type and legacy flag get equal keys, because Tuple compares by
        // value. So two layouts of one type share a template.
        TemplateKey = Tuple.Create(this.Type, IsLegacy);

        ImageId = InsertSlideLayoutData.GetImageId(insertSlideLayout);
    }

    public ContentLibraryBitmapPrimitiveSource Render()
    {
        // A new stream is fetched on each Render call and handed to the returned source.
        var stream = InsertSlideLayoutData.GetImageStream(insertSlideLayout);

        // The provider name is this class's name, and the render parameter is the layout's enum
        // member name. Together they identify what was drawn.
        return new ContentLibraryBitmapPrimitiveSource()
        {
            ProviderName = GetType().Name,
            RenderParam1 = insertSlideLayout.ToString(),
            Stream = stream,
        };

    }
}

public sealed class BuiltInSlideFactory : IBuiltInSlideFactory
{
    public IBuiltInSlide Create(InsertSlideLayout insertSlideLayout)
    {
        // Every built-in slide is tagged for Landara, whatever its layout. Name is the enum
        // member name, not a localized string.
        return new BuiltInSlide(insertSlideLayout.GetSlideType(), insertSlideLayout.GetId(), insertSlideLayout.ToString(), InsertSlideLayoutData.GetDescription(insertSlideLayout), insertSlideLayout, Product.Landara, insertSlideLayout.GetIsLegacy());
    }
}
