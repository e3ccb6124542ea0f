using System;
using System.Collections;
using System.Xml.Serialization;
using Zaldaren.Video.Properties;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// A cue point to add to the video
    /// </summary>
    public sealed class CuePoint : IComparable
    {
        #region Private variables
        /// <summary>
        /// Created lazily by the property getter so callers and the serializer never see null.
        /// </summary>
        ArrayList cueParams;
        #endregion

        #region Public properties
        /// <summary>
        /// The time in miliseconds of the cue point in the original source video.
        /// </summary>
        public int Time { get; set; }
        /// <summary>
        /// Name of the cue point
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The type of cue point
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Parameters to the cue point
        /// </summary>
        [XmlElement(
            Type = typeof(CuePointParam))
        ]
        public ArrayList CueParams
        {
            // Returns a fresh empty list on first read, so an unset list and an empty list look
            // the same to readers.
            get
            {
                if (cueParams == null)
                    cueParams = new ArrayList(); ;
                return cueParams;
            }
            // Storing null here is allowed. The next read replaces it with an empty list.
            set
            {
                cueParams = value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public CuePoint()
        {
            // Leaves Name and Type null, so a default-constructed point has no name or type until
            // the serializer or caller fills them in.
            Time = 0;
            Name = null;
            Type = null;
        }

        /// <summary>
        /// Constructor to create a CuePoint
        /// </summary>
        /// <param name="time">The time in miliseconds of the cue point in the original source video.</param>
        /// <param name="name">The name of the cue point</param>
        /// <param name="type">The type of cue point</param>
        public CuePoint(int time, string name, string type)
        {
            this.Time = time;
            this.Name = name;
            this.Type = type;
        }
        #endregion

        #region IComparable Members
        /// <summary>
        /// Compares this cue point to the specifed object
        /// </summary>
        /// <param name="obj">The other object to compare to</param>
        /// <returns>Integer value signifying order</returns>
        public int CompareTo(object obj)
        {
            // Orders cue points only by Time, so two points with the same time compare as equal
            // whatever their names. Sorting a mixed list therefore puts them in time order.
            if (obj is CuePoint)
            {
                CuePoint otherCuePoint = (CuePoint)obj;
                return this.Time.CompareTo(otherCuePoint.Time);
            }
            // Comparing with null or a non-CuePoint throws rather than returning an ordering.
            throw new ArgumentException(Properties.Resources.ObjectNotCuePoint);
        }
        #endregion
    }

    /// <summary>
    /// A cue point parameter
    /// </summary>
    public sealed class CuePointParam
    {

        #region Public properties
        /// <summary>
        /// The name of this parameter
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The value for this parameter
        /// </summary>
        public string Value { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor for creating a cue point parameter
        /// </summary>
        public CuePointParam()
        {
            Name = null;
            Value = null;
        }

        /// <summary>
        /// Constructor for creating a cue point parameter
        /// </summary>
        /// <param name="paramName">The name of the parameter</param>
        /// <param name="paramValue">The value of the parameter</param>
        public CuePointParam(string paramName, string paramValue)
        {
            Name = paramName;
            Value = paramValue;
        }
        #endregion
    }
}
