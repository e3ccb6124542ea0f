/*
 * Common base for outline entries, letting one list hold both slide links and draw references.
 */
namespace Zaldaren.Bridgewater.Frame
{
    public class bwOutlineLink : bwInfiniteLifetimeMarshalByRefObject
    {
        public bwOutlineLink()
        {

        }
    }
}
