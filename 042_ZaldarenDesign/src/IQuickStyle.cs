/*
 * A named appearance with a Guid, a style type and a table style.
 */
namespace Zaldaren.Design
{
    public interface IQuickStyle : IAppearance
    {
        string Name { get; set; }
        System.Guid Guid { get; }
        QuickStyleType StyleType { get; set; } 
        TableQuickStyle TableStyle { get; set; }
    }
}
