/*
 * Animation grouping levels for text, charts and diagrams. Mixed is -1 and None is 0; text levels
 * run from 1 to 6 (all levels, then first to fifth), charts from 7 to 11 and diagrams from 12 to
 * 26.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    public enum AnimateByLevel
    {
        [XmlEnum("mix")]
        AnimateLevelMixed = -1,
        [XmlEnum("none")]
        AnimateLevelNone = 0,
        [XmlEnum("txtAll")]
        AnimateTextByAllLevels = 1,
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
        /// <summary>
        /// From here on members have no XmlEnum, so XmlSerializer writes their member names, such
        /// as AnimateChartBySeries, while the text levels above use short names like "txt3".
        /// </summary>
        AnimateChartAllAtOnce = 7,
        AnimateChartByCategory = 8,
        AnimateChartByCategoryElements = 9,
        AnimateChartBySeries = 10,
        AnimateChartBySeriesElements = 11,
        AnimateDiagramAllAtOnce = 12,
        AnimateDiagramDepthByNode = 13,
        AnimateDiagramDepthByBranch = 14,
        AnimateDiagramBreadthByNode = 15,
        AnimateDiagramBreadthByLevel = 16,
        AnimateDiagramClockwise = 17,
        AnimateDiagramClockwiseIn = 18,
        AnimateDiagramClockwiseOut = 19,
        AnimateDiagramCounterClockwise = 20,
        AnimateDiagramCounterClockwiseIn = 21,
        AnimateDiagramCounterClockwiseOut = 22,
        AnimateDiagramInByRing = 23,
        AnimateDiagramOutByRing = 24,
        AnimateDiagramUp = 25,
        AnimateDiagramDown = 26
    }
}
