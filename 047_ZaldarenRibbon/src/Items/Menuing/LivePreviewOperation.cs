/*
 * Base for a preview tied to one widget; subclasses implement Revert to take the preview back.
 */
namespace Zaldaren.Ribbon.Items.Menuing
{
	public abstract class LivePreviewOperation
	{
		private WidgetBase previewItem;

		protected internal abstract void Revert();

		protected LivePreviewOperation(WidgetBase previewItem)
		{
			this.previewItem = previewItem;
		}

		public WidgetBase PreviewItem
		{
			get { return this.previewItem; }
		}
	}
}
