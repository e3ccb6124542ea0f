/*
 * Holds one link state's optional highlight and text colours plus its decoration. The colours are
 * stored as nullable integers and exposed as "0x"-prefixed hex strings, so an unset colour is left
 * out when serialized.
 */
using System.Dynamic;
using System.Globalization;
using Zaldaren.Bridgewater.Common.Drawing;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  public sealed class bwLinkState
  {
    private int? highlightColor;
    private int? textColor;

    public string HighlightColor
    {
      get
      {
        if( highlightColor == null )
        {
          return null;
        }
        else
        {
          // X6 pads to at least six uppercase hex digits; for example, 255 becomes "0x0000FF".
          return string.Format("0x{0:X6}", highlightColor);
        }        
      }
      set
      {        
        // Expects a two-character prefix before the hex digits. For example, "0xFF8000" drops "0x"
        // and parses to 16744448.
        highlightColor = int.Parse(value.Substring(2), NumberStyles.HexNumber);
      }
    }

    public string TextColor
    {
      get
      {
        if( textColor == null )
        {
          return null;
        }
        else
        {          
          return string.Format("0x{0:X6}", textColor);
        }        
      }
      set
      {
        textColor = int.Parse(value.Substring(2), NumberStyles.HexNumber);
      }
    }

    public eHyperlinkDecoration Decoration { get; set; }

    public bwLinkState()
    {

    }

    public bwLinkState( int? highlightColor, int? textColor, eHyperlinkDecoration decoration)
    {
      this.highlightColor = highlightColor;
      this.textColor = textColor;
      this.Decoration = decoration;
    }

    /// <summary>
    /// Unset colours are skipped, so they read back as null.
    /// </summary>
    public bool ShouldSerializeHighlightColor()
    {
      return highlightColor.HasValue;
    }

    public bool ShouldSerializeTextColor()
    {
      return textColor.HasValue;
    }    
  }
}
