/*
 * Singleton font factory: a StyleFallbackFontFactory over a new FontFactory, reachable only
 * through Instance because the constructor is private.
 */
using Zaldaren.Drawing.Text;

namespace Zaldaren.Text
{
    public class DefaultFontFactory : StyleFallbackFontFactory
    {
        private DefaultFontFactory()
            : base(new FontFactory())
        {
        }

        public static readonly IFontFactory Instance = new DefaultFontFactory();
    }
}
