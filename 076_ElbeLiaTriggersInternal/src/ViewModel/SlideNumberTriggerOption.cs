/*
 * Trigger option that adds a description to the base option's name, group, selection state, action
 * and enabled flag. The option is enabled unless false is passed.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel {
	internal sealed class SlideNumberTriggerOption : TriggerOption {
		public string Description { get; }
		public SlideNumberTriggerOption(string displayName, string description, string editorGroup, bool isSelected, Action selectedAction, bool isEnabled = true) 
			: base(displayName, editorGroup, isSelected, selectedAction, isEnabled) {
			Description = description;
		}
	}
}
