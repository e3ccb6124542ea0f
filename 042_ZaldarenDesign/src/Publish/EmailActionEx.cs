/*
 * Sends the published files by email using the action's subject, body and zip settings, and raises
 * the executed notification only when sending succeeds.
 */
using System.Collections.Generic;
using Zaldaren.Design.Publish.Actions;
using Zaldaren.Web.Mail;

namespace Zaldaren.Design.Publish
{
    public sealed class EmailActionEx : EmailAction
    {
        public override void Execute(IList<string> files)
        {
            var filesList = new List<string>(files);

            if (Email.Send(Subject, Body, filesList.ToArray(), Zip, ZipFileName, RelativePath))
            {
                NotifyExecuted();                
            }
        }
    }
}
