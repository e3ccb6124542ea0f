using System;
using System.IO;
using System.Reflection;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
	/// <summary>
	/// Builds and shows a new mail item in Outlook through late-bound COM automation, so no interop
	/// assembly is referenced.
	/// </summary>
	public static class Outlook
	{
		public static bool SendMail( string subject, string body, string[] attachments )
		{
			return SendMail( null, subject, body, attachments );
		}

		public static bool SendMail( string recipient, string subject, string body, string[] attachments )
		{
			if ( subject == null ) throw new ArgumentNullException( "subject" );
			if ( body == null ) throw new ArgumentNullException( "body" );
			if ( attachments == null ) throw new ArgumentNullException( "attachments" );

			try
			{
				// Set by GetOleObject to say whether this call had to start Outlook rather than
				// attach to a running instance.
				var started = false; //true if a new instance was created

				object outlook = ole32.GetOleObject( "Outlook.Application", out started );

				if ( outlook == null ) return false;

				// A newly started Outlook has no visible window, so the inbox is displayed first
				// to give the mail item a main window behind it.
				if ( started ) //we want outlook to be opened the first time
				{           
					var p = new object[1];
					p[0] = "MAPI";

					//query for the mapi namespace
					object nameSpace = outlook.GetType().InvokeMember("GetNameSpace", BindingFlags.InvokeMethod, null, outlook, p );

					// The inbox is requested by its numeric Outlook folder constant.
					p[0] = 6; //olFolderInbox

					//query for the inbox
                    object folderInbox = nameSpace.GetType().InvokeMember("GetDefaultFolder", BindingFlags.InvokeMethod, null, nameSpace, p );

					//display the folder
					folderInbox.GetType().InvokeMember("Display", BindingFlags.InvokeMethod, null, folderInbox, null );

                    //make things null
                    folderInbox = null;
                    nameSpace = null;
				}

                var p2 = new object[1];
                // Passing 0 to CreateItem asks for a mail item.
                p2[0] = 0;

                //create mail item
                object mailItem = outlook.GetType().InvokeMember( "CreateItem", BindingFlags.InvokeMethod, null, outlook, p2 );

                // An empty recipient leaves the To field blank for the user to fill in.
                if ( recipient != null && recipient.Length > 0 )
                {
                    p2[0] = recipient;
                    mailItem.GetType().InvokeMember( "To", BindingFlags.SetProperty, null, mailItem, p2 );
                }

                p2[0] = subject;
                mailItem.GetType().InvokeMember("Subject", BindingFlags.SetProperty, null, mailItem, p2);
                p2[0] = body;
                mailItem.GetType().InvokeMember("Body", BindingFlags.SetProperty, null, mailItem, p2);

                //query for the attachments collection
                object attachmentCollection = mailItem.GetType().InvokeMember( "Attachments", BindingFlags.GetProperty, null, mailItem, null );

                // Attachment properties
                // Position - where should the link be placed in the email
                // DisplayName - what should the link's text be

                var i = 0;
                for ( var y = 0; y < attachments.Length; y++ )
                {
					var file = attachments[y];

					// Missing files are skipped without error, so the mail may carry fewer
					// attachments than were passed.
					if ( !File.Exists( file ) )
						continue;

                    string fileName = Path.GetFileName( file );

                    var p3 = new object[4];
                    p3[0] = file;
                    // The second argument sets the attachment type and the third its position in
                    // the body. Each file goes one place further on, e.g. with a 40-character body
                    // the first two sit at 43 and 44.
                    p3[1] = 1;
                    p3[2] = body.Length + i + 3;
                    p3[3] = fileName;

                    attachmentCollection.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, attachmentCollection, p3 );
                    // Counts only files actually attached, so skipped paths leave no gaps in the
                    // positions.
                    ++i;
                }

                //make ref null so we can free memory
                attachmentCollection = null;

                //display the mail
                mailItem.GetType().InvokeMember("Display", BindingFlags.InvokeMethod, null, mailItem, null );

                //make ref null so we can free memory
                mailItem = null;

                return true;
			}
			catch
			{
				// Any COM or file failure is reported as false and never thrown to the caller.
				return false;
			}
		}
	}
}
