using System.Drawing;
using System.IO;
using System.Text;
using Autofac;
using Xunit;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.CharactersRendering
{
    public class SvgCharacterRendererTests
    {
        private const string Part =
            "<svg xmlns='http://www.w3.org/2000/svg' width='200' height='100' CharacterWidth='100' CharacterHeight='50'>" +
            "<rect x='0' y='0' width='200' height='100' fill='#ff0000'/></svg>";

        private static ISvgCharacterRenderer Renderer()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<Zaldaren.Characters.Rendering.Module>();
            return builder.Build().Resolve<ISvgCharacterRenderer>();
        }

        [Fact]
        public void CharacterPartIsRenderedAtItsCharacterSizeWithinTheLargestDimension()
        {
            using var svg = new MemoryStream(Encoding.UTF8.GetBytes(Part));

            using var bitmap = Renderer().RenderBitmap(svg, 80);

            Assert.Equal(new Size(80, 40), bitmap.Size);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), bitmap.GetPixel(40, 20));
        }
    }
}
