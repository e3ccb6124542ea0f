/*
 * Lists the ways an animation can be split into steps, for text by paragraph level, for charts and
 * for diagrams. Mixed is the only negative value.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    // AnimateByLevel Enumeration
    
    public enum AnimateByLevel
    {
        [XmlEnum("mix")]
        AnimateLevelMixed = -1,

        [XmlEnum("none")]
        AnimateLevelNone = 0,

        [XmlEnum("txtAll")]
        AnimateTextByAllLevels = 1,

        /// <summary>
        /// Text levels map as level n to value n + 1, so FirstLevel is 2 and FifthLevel is 6, while
        /// AnimateTextByAllLevels takes 1.
        /// </summary>
        [XmlEnum("txt1")]
        AnimateTextByFirstLevel = 2,

        [XmlEnum("txt2")]
        AnimateTextBySecondLevel = 3,

        [XmlEnum("txt3")]
        AnimateTextByThirdLevel = 4,

        [XmlEnum("txt4")]
        AnimateTextByFourthLevel = 5,

        [XmlEnum("txt5")]
        AnimateTextByFifthLevel = 6,

        //                Chart

        AnimateChartAllAtOnce = 7,

        /// <summary>
        /// Chart and diagram members carry no XmlEnum, so XmlSerializer writes them by member name,
        /// for example AnimateChartByCategory.
        /// </summary>
        AnimateChartByCategory = 8,

        AnimateChartByCategoryElements = 9,

        AnimateChartBySeries = 10,

        AnimateChartBySeriesElements = 11,

        //                Diagram

        AnimateDiagramAllAtOnce = 12,

        AnimateDiagramDepthByNode = 13,
        
        AnimateDiagramDepthByBranch = 14,

        AnimateDiagramBreadthByNode = 15,
        
        AnimateDiagramBreadthByLevel = 16,

        /// <summary>
        /// Each counterclockwise variant is its clockwise counterpart plus 3, so ClockwiseIn is 18
        /// and CounterClockwiseIn is 21.
        /// </summary>
        AnimateDiagramClockwise = 17,
        AnimateDiagramClockwiseIn = 18,
        AnimateDiagramClockwiseOut = 19,
        AnimateDiagramCounterClockwise = 20,
        AnimateDiagramCounterClockwiseIn = 21,
        AnimateDiagramCounterClockwiseOut = 22,
        
        AnimateDiagramInByRing = 23,
        AnimateDiagramOutByRing = 24,

        AnimateDiagramUp = 25,
        AnimateDiagramDown = 26,
    }
}
