/*
 * A named brush that can be bound and shown as a color choice, with change notifications for both
 * values.
 */
using System.Windows.Media;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels
{
    internal class ColorItem : NotifyPropertyChangedSource
    {
        private Brush color;
        private string name;

        public Brush Color { get => color; set => SetField(ref color, value); }
        public string Name { get => name; set => SetField(ref name, value); }

        public ColorItem(Brush color, string name)
        {
            Color = color;
            Name = name;
        }
    }
}
