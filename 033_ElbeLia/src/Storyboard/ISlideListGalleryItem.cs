/*
 * Describes a gallery entry with text, description, file name and image that can create an ISlide
 * on request.
 */
namespace ElbeLia.Storyboard;

using System.Drawing;
using Zaldaren.Design;

public interface ISlideListGalleryItem
{
    string Text { get; set; }

    string Description { get; set; }

    string FileName { get; set; }

    Image Image { get; set; }

    ISlide CreateSlide();
}
