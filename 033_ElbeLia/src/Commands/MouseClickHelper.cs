/*
 * Asks the three ribbon mouse-click commands, looked up by name, to refresh their enabled and
 * checked state.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;

namespace ElbeLia.Commands
{
   internal static class MouseClickHelper
   {
      public static void UpdateMouseStateCommands()
      {
         Command.GetCommand( "RibbonMouseClickNone" ).Update();
         Command.GetCommand( "RibbonMouseClickSingle" ).Update();
         Command.GetCommand( "RibbonMouseClickDouble" ).Update();
      }
   }
}
