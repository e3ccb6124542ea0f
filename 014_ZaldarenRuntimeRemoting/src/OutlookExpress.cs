/*
 * Writes a multipart MIME message with a plain-text body and base64 attachments to a temporary
 * .eml file, then asks the shell to open that file with its registered "open" handler. Both
 * SendMail overloads end in the four-argument one, and the recipient is optional. Null subject,
 * body or attachments throw ArgumentNullException before anything is written. Any later failure,
 * from the writer, the encoder or the process start, is swallowed and reported as false.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Zaldaren.IO;
using Zaldaren.Text;
using Thread = System.Threading.Thread;

namespace Zaldaren.Runtime.Remoting
{
	public static class OutlookExpress
	{
		public static bool SendMail( string subject, string body, string[] attachments )
		{
			return SendMail( null, subject, body, attachments );
		}

		public static bool SendMail( string recipient, string subject, string body, string[] attachments )
		{
			if ( subject == null ) throw new ArgumentNullException("subject");
			if ( body == null ) throw new ArgumentNullException("body");
			if ( attachments == null ) throw new ArgumentNullException("attachments");

			string file = PathHelper.GetTempFileName( ".eml" );

			try
			{
                using (var stream = new StreamWriter(file, false))
                {
                    // The boundary is built from the current month, day, two-digit year, 12-hour
                    // hour and minute; every part separator and the closing delimiter below reuse
                    // this exact string.
                    string boundary = string.Format("= Multipart Boundary {0:MMddyyhhmm}", DateTime.Now);

                    // A null or empty recipient omits the To header entirely.
                    if (recipient != null && recipient.Length > 0)
                        stream.WriteLine("To: " + recipient);

                    stream.WriteLine("Subject: " + subject);
                    stream.WriteLine("Date: Wed, 24 Oct 2001 16:30:45 +1000");
                    stream.WriteLine("MIME-Version: 1.0");
                    stream.WriteLine("Content-Type: multipart/mixed;");
                    stream.WriteLine("    boundary=\"" + boundary + "\"");
                    stream.WriteLine("X-Priority: 3");
                    stream.WriteLine("X-MSMail-Priority: Normal");
                    stream.WriteLine("X-Unsent: 1");
                    stream.WriteLine("X-MimeOLE: Produced By Microsoft MimeOLE V6.00.2479.0006");
                    stream.WriteLine("");
                    stream.WriteLine("This is a multi-part message in MIME format.");
                    stream.WriteLine("");
                    stream.WriteLine("--" + boundary);
                    stream.WriteLine("Content-Type: text/plain;");

                    // Far East cultures get the x-sjis charset label and every other culture
                    // iso-8859-1; the body itself is still written with the StreamWriter's default
                    // encoding either way.
                    if (IsFarEast(Thread.CurrentThread.CurrentCulture))
                        stream.WriteLine("    charset=\"x-sjis\"");
                    else
                        stream.WriteLine("    charset=\"iso-8859-1\"");

                    stream.WriteLine("Content-Transfer-Encoding: 7bit");
                    stream.WriteLine("");
                    stream.WriteLine(body);

                    for (int i = 0; i < attachments.Length; i++)
                    {
                        string sf = attachments[i];

                        // Paths that do not exist are skipped silently, so the message can carry
                        // fewer attachments than were requested.
                        if (File.Exists(sf))
                        {
                            stream.WriteLine("");
                            stream.WriteLine("");
                            stream.WriteLine("--" + boundary);
                            stream.WriteLine("Content-Type: application/octet-stream;");
                            stream.WriteLine("    name=\"" + Path.GetFileName(sf) + "\"");
                            stream.WriteLine("Content-Transfer-Encoding: base64");
                            stream.WriteLine("Content-Disposition: attachment;");
                            stream.WriteLine("    filename=\"" + Path.GetFileName(sf) + "\"");
                            stream.WriteLine("");
                            stream.Write(Mime.Encode64FileBytes(sf));
                        }
                    }

                    stream.WriteLine("");
                    stream.WriteLine("");
                    stream.WriteLine("--" + boundary + "--");
                }

                bool retval = File.Exists(file);

				if ( retval )
				{
				    using ( var p = new Process( ) )
				    {
                        p.StartInfo.FileName = file;
                        p.StartInfo.Verb = "open";
                        // Process.Start returns false when no new process was started, for example
                        // when the shell hands the file to an existing one, and that value becomes
                        // the result.
                        retval = p.Start( );
                    }
				}

				return retval;
			}
			catch
			{
				return false;
			}
		}

        /// <summary>
        /// Classifies the culture by its region's ISO currency code, where only CNY, JPY and KRW
        /// count as Far East. A neutral culture's LCID makes RegionInfo throw, which SendMail's
        /// catch turns into false.
        /// </summary>
        private static bool IsFarEast(CultureInfo culture)
        {
            string c = new RegionInfo(culture.LCID).ISOCurrencySymbol;

            if (c == "CNY" || c == "JPY" || c == "KRW")
                return true;
            else
                return false;
        }
    }
}
