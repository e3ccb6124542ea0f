/*
 * Event payload that carries one scoring-data provider, set once in the constructor and exposed
 * read-only as Choice.
 */
namespace ElbeLia.Forms.FormView.GridListTranslators
{
    using System;

    using Zaldaren.Design;

    public sealed class ChoiceEventArgs : EventArgs
    {
        #region Properties

        public IScoringDataProvider Choice { get; }

        #endregion

        #region Constructor

        public ChoiceEventArgs(IScoringDataProvider choice)
        {
            Choice = choice;
        }

        #endregion
    }
}
