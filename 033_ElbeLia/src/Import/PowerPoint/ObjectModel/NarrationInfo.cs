/*
 * Resolves a narration node's text against the working directory as an audio path; IsValid then
 * checks that the path was set and the file exists.
 */
using System;
using System.IO;
using System.Xml;
using Zaldaren.Text;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    internal sealed class NarrationInfo
    {
        public String AudioFileName { get; private set; }

        public NarrationInfo(XmlNode narrationNode, String workingDirectory)
        {
            var audioFileName = (String)narrationNode.InnerText;
            // Empty text leaves AudioFileName null.
            if ( !String.IsNullOrEmpty(audioFileName) )
            {
                AudioFileName = Path.Combine(workingDirectory, audioFileName);
            }
        }

        public bool IsValid()
        {
            return !String.IsNullOrEmpty(AudioFileName) && File.Exists(AudioFileName);
        }
    }
}
