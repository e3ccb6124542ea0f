namespace Zaldaren.Capture.Forms.ScreenRegion;


/// <summary>
/// Event to representing change in dimensions
/// </summary>
/// <param name="newbounds">The new bounds</param>
/// <param name="move">False if bounds changed due to resize, else true</param>
public delegate void DimensionsChangedHandler(LogicalRect newbounds, bool move);
