/*
 * Editable block whose whole editing step is a single Edit call.
 */
namespace ElbeLia.Triggers.Internal.ViewModel {
	internal interface IJavascriptBlock : IEditableBlock {
		void Edit();
	}
}
