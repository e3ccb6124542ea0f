 /*
  * Picks a title regular expression for the given product, enumerates top-level windows through
  * Windows (titled, visible, enabled ones), and returns those whose Text matches, in enumeration
  * order.
  */
 using System.Collections.Generic;
 using System.Linq;
 using System.Text.RegularExpressions;
 using Zaldaren.Model;
 
 namespace Zaldaren.Runtime.Remoting
 {
 	public static class Ipc
 	{
         public static Window[] GetWindows(Product product)
 		{
             var pattern = string.Empty;

             // A product value not listed here leaves the pattern empty.
             switch ( product )
             {
                 case Product.PowerPoint:
                     pattern = @"Microsoft .*PowerPoint .*- \[.*\]|.*-.* (Microsoft )?.*PowerPoint";
                     break;

                 case Product.Quizmaker:
                     pattern = @".*Zaldaren.*Quizmaker";
                     break;

                 case Product.Engage:
                     pattern = @".*Zaldaren.*Engage";
                     break;

                 case Product.Storyline:
                     pattern = @".*Zaldaren.*Storyline";
                     break;
             }

 		    var regex = new Regex( pattern );
 			var items = new List<Window>();
 			var windows = new Windows( );

             foreach ( Window window in windows.Items )
 			{
 				// An empty pattern short-circuits the match, so every enumerated window is
 				// returned; Regex.IsMatch is unanchored, so a title only needs to contain a match
 				// somewhere.
 				if ( pattern.Length <= 0 || regex.IsMatch( window.Text ) )
 					items.Add( window );
 			}
 
             return items.ToArray( );
  		}
  	}
}
