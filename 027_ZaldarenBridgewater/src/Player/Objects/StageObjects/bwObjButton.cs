using System;
using System.Xml.Serialization;
namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Represents a button stage object
    /// </summary>
    [Serializable()]
    public sealed class bwObjButton : bwStageObject
    {
        /// <summary>
        /// Fixed element name for buttons; the base class holds all position and size data.
        /// </summary>
        public const string XML_NODE_NAME = "button";      // The Node Name
                
        /// <summary>
        /// Default Constructor
        /// </summary>
        public bwObjButton() : base()
        {

        }

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="nXPos"></param>
        /// <param name="nYPos"></param>
        /// <param name="nWidth"></param>
        /// <param name="nHeight"></param>
        /// <param name="nDepth"></param>
        /// <param name="bResume"></param>
        public bwObjButton(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth, bool bResume = false)
            : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
        }
    }
}
