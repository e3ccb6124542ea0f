/*
 * Abstract base that joins bwAction with the IbwActNavigation interface and adds no state or
 * behavior of its own.
 */
using Zaldaren.Bridgewater.Player.Actions.Object;

namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
	/// <summary>
	/// Summary description for bwActNavigation.
	/// </summary>
   public abstract class bwActNavigation : bwAction, IbwActNavigation
   {
      protected bwActNavigation()
          : base()
      {
          
      }
   }
}
