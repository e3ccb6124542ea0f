/*
 * Holds a label for a combo box entry that always reports itself disabled.
 */
namespace Zaldaren.Design.Publish
{
    internal sealed class ComboBoxSubHeaderViewModel
    {
        public ComboBoxSubHeaderViewModel(string label)
        {
            this.Label = label;
        }

        public string Label { get; }

        public bool IsEnabled
        {
            get { return false; }
        }
    }
}
