namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// Specifies how an animation effect is applied to the text in a shape or the elements in a diagram or chart.
    /// </summary>
    public enum MsoAnimateByLevel
    {
        /// <summary>
        /// More than one level is requested on the animation effect.
        /// </summary>
        msoAnimateLevelMixed = -1,
        /// <summary>
        /// The animation effect is applied as an object, not as separate text paragraphs or shape elements (such as the axis in a chart) that have levels.
        /// </summary>
        msoAnimateLevelNone = 0, 
        /// <summary>
        /// Imported text objects from Microsoft Word: All levels of a text block are animated at once.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateTextByAllLevels = 1, 
        /// <summary>
        /// The animation effect is applied to a shape by the shape’s first paragraph level.
        /// </summary>
        msoAnimateTextByFirstLevel = 2, 
        /// <summary>
        /// The animation effect is applied to a shape by the shape’s second paragraph level.
        /// </summary>
        msoAnimateTextBySecondLevel = 3,
        /// <summary>
        /// The animation effect is applied to a shape by the shape’s third paragraph level.
        /// </summary>
        msoAnimateTextByThirdLevel = 4, 
        /// <summary>
        /// The animation effect is applied to a shape by the shape’s fourth paragraph level.
        /// </summary>
        msoAnimateTextByFourthLevel = 5, 
        /// <summary>
        /// The animation effect is applied to a shape by the shape’s fifth paragraph level.
        /// </summary>
        msoAnimateTextByFifthLevel = 6, 
        /// <summary>
        /// Imported chart objects from Microsoft Excel: All elements in the chart are animated together.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateChartAllAtOnce = 7, 
        /// <summary>
        /// The chart is animated by category.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateChartByCategory = 8,
        /// <summary>
        /// The chart is animated by category elements.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateChartByCategoryElements = 9,
        /// <summary>
        /// The chart is animated by series.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateChartBySeries = 10,
        /// <summary>
        /// The chart is animated by series elements.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateChartBySeriesElements = 11,
        /// <summary>
        /// An imported SmartArt graphic (diagram) object is animated all at once.
        /// </summary>
        msoAnimateDiagramAllAtOnce = 12,
        /// <summary>
        /// The diagram is animated by node in a depth manner.
        /// </summary>
        msoAnimateDiagramDepthByNode = 13,
        /// <summary>
        /// The diagram is animated by branch in a depth manner.
        /// </summary>
        msoAnimateDiagramDepthByBranch = 14,
        /// <summary>
        /// The diagram is animated by node in a breadth manner.
        /// </summary>
        msoAnimateDiagramBreadthByNode = 15,
        /// <summary>
        /// The diagram is animated in a breadth manner, by level.
        /// </summary>
        msoAnimateDiagramBreadthByLevel = 16,
        /// <summary>
        /// The diagram is animated in a clockwork manner.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateDiagramClockwise = 17,
        /// <summary>
        /// The diagram is animated in a clockwork manner, in.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateDiagramClockwiseIn = 18,
        /// <summary>
        /// The diagram is animated in a clockwork manner, out.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateDiagramClockwiseOut = 19,
        /// <summary>
        /// The diagram is animated in a counter-clockwork manner.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateDiagramCounterClockwise = 20,
        /// <summary>
        /// The diagram is animated in a counter-clockwork manner, in.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateDiagramCounterClockwiseIn = 21,
        /// <summary>
        /// The diagram is animated in a counter-clockwork manner, out.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateDiagramCounterClockwiseOut = 22,
        /// <summary>
        /// The diagram is animated by ring in.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateDiagramInByRing = 23,
        /// <summary>
        /// The diagram is animated by ring out.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateDiagramOutByRing = 24,
        /// <summary>
        /// The diagram is animated in an up manner.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateDiagramUp = 25,
        /// <summary>
        /// The diagram is animated in an down manner.
        /// This setting is not available for Microsoft PowerPoint.
        /// </summary>
        msoAnimateDiagramDown = 26
    }
}
