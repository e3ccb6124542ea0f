/*
 * Event data carrying a read-only list of scoring data providers, stored exactly as passed in.
 */
namespace ElbeLia.Shapes;

using Zaldaren.Design;
using System.Collections.Generic;

public sealed class InteractionChoiceEventArgs : System.EventArgs {

	public IReadOnlyList<IScoringDataProvider> Choices { get; }

	public InteractionChoiceEventArgs(IReadOnlyList<IScoringDataProvider> choices) {
		Choices = choices;
	}
}
