/*
 * Avatar shape that can be set up on a slide with an image.
 */
using System.Drawing;

namespace Zaldaren.Design.Shapes.AiAvatars
{
	public interface IAiAvatarPlaceholder : IAiAvatarShape
	{
		void InitializeOnSlide(ISlideBase slide, Image image);
	}
}
