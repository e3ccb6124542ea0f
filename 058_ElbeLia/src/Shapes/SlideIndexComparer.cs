/*
 * Orders slides by ascending Index, returning -1, 1 or 0 so it can serve any IComparer-based sort.
 */
using System.Collections.Generic;
using Zaldaren.Collections;
using Zaldaren.Design;

namespace ElbeLia.Shapes
{
    internal sealed class SlideIndexComparer : IComparer<ISlideBase>
    {
        public int Compare(ISlideBase? x, ISlideBase? y)
        {
            // Neither argument is null-checked, so passing a null slide throws here.
            if (x!.Index < y!.Index)
            {
                return -1;
            }
            if (x.Index > y.Index)
            {
                return 1;
            }

            return 0;
        }
    }
}
