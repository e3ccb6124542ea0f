 using System;
 using System.Runtime.InteropServices;
 
 namespace Zaldaren.Runtime.Remoting
 {
     /// <summary>
     /// Represents errors that occur during application execution.
     /// </summary>
 	[ComVisible( false ), Serializable]
 	public sealed class AutomationException : ApplicationException
 	{
         /// <summary>
         /// Initializes a new instance of the <see cref="AutomationException"/> class.
         /// </summary>
         public AutomationException()
 		{}
 
         /// <summary>
         /// Initializes a new instance of the <see cref="AutomationException"/> class.
         /// </summary>
         /// <param name="message">
         /// The message.
         /// </param>
         public AutomationException( string message ) : base( message )
         {}

         /// <summary>
         /// Initializes a new instance of the <see cref="AutomationException"/> class.
         /// </summary>
         /// <param name="message">
         /// The error message that explains the reason for the exception. 
         /// </param>
         /// <param name="innerException">
         /// The exception that is the cause of the current exception. If the <paramref name="innerException" /> parameter is not a null reference , the current exception is raised in a catch block that handles the inner exception.
         /// </param>
         public AutomationException(
             string message,
             Exception innerException
         ) : base( message, innerException )
 		{}
	}
}
