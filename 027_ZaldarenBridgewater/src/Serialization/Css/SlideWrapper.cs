using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Serialization.Css.Transformers;

namespace Zaldaren.Bridgewater.Serialization.Css
{
    /// <summary>
    /// A slide's own button colours seen as a colour scheme named after the slide, so the
    /// slide's rules target it alone.
    /// </summary>
    internal sealed class SlideWrapper : ICssColorScheme
    {
        private readonly bwSlide slide;
        private List<ICssColorGroup> colorGroups;

        public SlideWrapper(bwSlide slide)
        {
            this.slide = slide;
        }

        public string Name => slide.Id;

        public IList<ICssColorGroup> ColorGroups => colorGroups ??
            (colorGroups = (slide.ColorGroups ?? Enumerable.Empty<Frame.bwColorGroup>()).Select(g => new bwColorGroupWrapper(g)).Cast<ICssColorGroup>().ToList());
    }
}
