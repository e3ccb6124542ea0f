// Stand-in for the Flash Player COM class (interop assembly ShockwaveFlashObjects). The player is
// not installed here: the class cannot be created, which is how the program finds the player
// missing.
using System.Runtime.InteropServices;

namespace ShockwaveFlashObjects
{
    public class ShockwaveFlashClass
    {
        // REGDB_E_CLASSNOTREG: the class of the player is not registered.
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        public ShockwaveFlashClass()
        {
            throw new COMException("The Flash Player (ShockwaveFlash.ShockwaveFlash) is not installed.", ClassNotRegistered);
        }

        public virtual int FlashVersion()
        {
            throw new COMException("The Flash Player is not installed.", ClassNotRegistered);
        }

        public virtual string GetVariable(string name)
        {
            throw new COMException("The Flash Player is not installed.", ClassNotRegistered);
        }
    }
}
