/*
 * Five ribbon chunk commands that differ only in the caption each returns from Text: Close,
 * Adjust, Video Tools, Size and Sound.
 */
using System.Drawing;

using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Drawing;

namespace Zaldaren.Common.Video.Encoding.UI.Commands
{
    /// <summary>
    /// Each class below adds nothing to RibbonChunkCommand except its fixed caption.
    /// </summary>
    public class RibbonChunkClose : RibbonChunkCommand
    {
        public RibbonChunkClose()
            :
            base()
        {
        }

        public override string Text => "Close";
    }

    public class RibbonChunkAdjust : RibbonChunkCommand
    {
        public RibbonChunkAdjust()
            :
            base()
        {
        }

        public override string Text => "Adjust";
    }

    public class RibbonChunkVideoTools : RibbonChunkCommand
    {
        public RibbonChunkVideoTools()
            :
            base()
        {
        }

        public override string Text => "Video Tools";
    }

    public class RibbonChunkSize : RibbonChunkCommand
    {
        public RibbonChunkSize()
            :
            base()
        {
        }

        public override string Text => "Size";
    }

    public class RibbonChunkSound : RibbonChunkCommand
    {
        public RibbonChunkSound()
            :
            base()
        {
        }

        public override string Text => "Sound";
    }
}
