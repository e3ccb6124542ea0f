/*
 * Defines a question bank scene's contract. It holds draw settings (Randomize, IncludeCount), the
 * Guid of its draw slide with an accessor for that slide, name lookup, link validation and
 * building player slides through a player service.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia.Quiz
{
    public interface IQuestionBankScene : ISimulationScene
    {
        bool Randomize { get; set; }

        int IncludeCount { get; set; }

        Guid DrawSlideGuid { get; set; }

        IQuestionBankSlide GetDrawSlide();

        bool NameExists(string name);

        void ValidateLinks();

        IList<IPlayerSlide> GetSlides(IPlayerService service);
    }
}
