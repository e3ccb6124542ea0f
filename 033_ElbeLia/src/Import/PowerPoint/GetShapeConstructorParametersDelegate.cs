/*
 * Delegate that maps an MsoAutoShapeType to an untyped object array.
 */
using ElbeLia.Import.PowerPoint.ObjectModel;

namespace ElbeLia.Import.PowerPoint
{
    public delegate object[] GetShapeConstructorParametersDelegate(MsoAutoShapeType autoShapeType);
}
