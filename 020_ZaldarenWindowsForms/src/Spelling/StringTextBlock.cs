using System;

namespace Zaldaren.Windows.Forms.Spelling
{
    #region StringTextBlock

    /// <summary>
    /// Represents a block of plain text to spell check.
    /// Raises events as the context form proceeds through the spell check.
    /// </summary>
    public sealed class StringTextBlock : IBlock
    {
        //
        // class fields
        //
        private int start;
        private int end;
        /// <summary>
        /// Holds the whole text being checked; Replace rebuilds it, so any range taken earlier
        /// refers to the text as it was before.
        /// </summary>
        private string textToSpellCheck;
        /// <summary>
        /// Shown to the user when ShowLink is true; a click is passed on through LinkClicked to the
        /// OnLinkClicked event.
        /// </summary>
        private string link = "Click here to go to this spelling mistake";
        private bool showLink = true;
        /// <summary>
        /// Fixed when the instance is created and never changed, so it identifies this block even
        /// if its text is replaced.
        /// </summary>
        private readonly Guid blockGuid = System.Guid.NewGuid();

        /// <summary>
        /// Create an instance of this class passing a string that represents text to spell check.
        /// </summary>
        /// <param name="text">A string of text to spell check.</param>
        public StringTextBlock(string text)
        {
            // No check is done here, so a null text is kept until SetRange or Replace reads its
            // length.
            this.TextToSpellCheck = text;
        }

        /// <summary>
        /// Gets the unique identifier of this block.
        /// </summary>
        public Guid BlockGuid
        {
            get { return this.blockGuid; }
        }

        /// <summary>
        /// Gets or sets the text to spell check.
        /// </summary>
        public string TextToSpellCheck
        {
            get
            {
                return this.textToSpellCheck;
            }
            set
            {
                this.textToSpellCheck = value;
            }
        }

        /// <summary>
        /// Gets the character index range to spell check.
        /// </summary>
        /// <param name="start">A reference to an integer that contains the start index of the text area to spell check.</param>
        /// <param name="end">A reference to an integer that contains the end index of the text area to spell check.</param>
        public void GetRange(ref int start, ref int end)
        {
            start = this.start;
            end = this.end;
        }

        /// <summary>
        /// Sets the character index range to spell check.
        /// </summary>
        /// <param name="start">An integer value that specifies the start index of the text area to spell check.</param>
        /// <param name="end">An integer value that specifies the end index of the text area to spell check.</param>
        public void SetRange(int start, int end)
        {
            // make sure the index stays within range by adjusting them
            start = Math.Max(start, 0);
            // Only the end is clamped to the text length and only the start to zero, so a start
            // beyond the length or past the end is kept as given. A null text throws here.
            end = Math.Min(end, this.textToSpellCheck.Length);

            // save the range
            this.start = start;
            this.end = end;
        }

        /// <summary>
        /// Replace a text area with a replacment text.
        /// </summary>
        /// <param name="text">The replacement text.</param>
        /// <remarks>The range is set earlier with a call to SetRange.</remarks>
        public void Replace(string text)
        {
            // perform the replacement
            string firstPart = this.textToSpellCheck.Substring(0, this.start);
            // Replace cuts by the saved range, so SetRange must run first and the text must not
            // shrink in between; a start past end, or an end beyond the current length, throws
            // from Substring.
            string lastPart = this.textToSpellCheck.Substring(this.end);

            // The replacement may differ in length from the range, so the saved start and end no
            // longer match the new text after this; callers must set the range again before the
            // next Replace.
            this.textToSpellCheck = firstPart + text + lastPart;
        }

        /// <summary>
        /// Called when the context form is starting to spell check.
        /// </summary>
        public void Starting()
        {
            this.NotifyOnStarting();
        }

        /// <summary>
        /// Called when the context form shows context for a current result.
        /// </summary>
        public void ShowContext()
        {
            this.NotifyOnShowContext();
        }

        /// <summary>
        /// Called when the context form has completed.
        /// </summary>
        public void Completed()
        {
            this.NotifyOnCompleted();
        }

        /// <summary>
        /// Called when the context form has aborted.
        /// </summary>
        public void Aborted()
        {
            this.NotifyOnAborted();
        }

        /// <summary>
        /// Called when an ignore or re-write result has changed something in the <see cref="TextToSpellCheck"/>.
        /// </summary>
        public void Changed()
        {
            this.NotifyOnChanged();
        }

        /// <summary>
        /// Returns if a link should be shown.
        /// </summary>
        public bool ShowLink
        {
            get { return this.showLink; }
            set { this.showLink = value; }
        }

        /// <summary>
        /// Returns the link to show.
        /// </summary>
        public string Link
        {
            get { return this.link; }
            set { this.link = value; }
        }

        /// <summary>
        /// Called when the user has clicked a link.
        /// </summary>
        /// <param name="e">A <see cref="SpellingLinkClickedEventArgs"/> that contains the event data.</param>
        public void LinkClicked(SpellingLinkClickedEventArgs e)
        {
            this.NotifyOnLinkClicked(e);
        }

        /// <summary>
        /// Occurs when the user has clicked a link.
        /// </summary>
        public event SpellingLinkClickedEventHandler OnLinkClicked;

        internal void NotifyOnLinkClicked(SpellingLinkClickedEventArgs e)
        {
            this.OnOnLinkClicked(e);
        }

        /// <summary>
        /// Raises the OnLinkClicked event.
        /// </summary>
        /// <param name="e">A <see cref="SpellingLinkClickedEventArgs"/> that contains the event data.</param>
        private void OnOnLinkClicked(SpellingLinkClickedEventArgs e)
        {
            // Raising only when a handler is attached avoids a null reference with no subscribers.
            if (this.OnLinkClicked != null)
            {
                this.OnLinkClicked(this, e);
            }
        }

        /// <summary>
        /// Occurs when the TextBlock is starting a spell check.
        /// </summary>
        public event System.EventHandler OnStarting;

        internal void NotifyOnStarting()
        {
            // Starting, Completed and Aborted build new EventArgs, while ShowContext and Changed
            // pass EventArgs.Empty; handlers get no data from either.
            this.OnOnStarting(new System.EventArgs());
        }

        /// <summary>
        /// Raises the OnStarting event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        private void OnOnStarting(System.EventArgs e)
        {
            if (this.OnStarting != null)
            {
                this.OnStarting(this, e);
            }
        }

        /// <summary>
        /// Occurs when the TextBlock has completed a spell check.
        /// </summary>
        public event System.EventHandler OnCompleted;

        internal void NotifyOnCompleted()
        {
            this.OnOnCompleted(new System.EventArgs());
        }

        /// <summary>
        /// Raises the OnCompleted event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        private void OnOnCompleted(System.EventArgs e)
        {
            if (this.OnCompleted != null)
            {
                this.OnCompleted(this, e);
            }
        }

        /// <summary>
        /// Occurs when the TextBlock has aborted a spell check.
        /// </summary>
        public event System.EventHandler OnAborted;

        internal void NotifyOnAborted()
        {
            this.OnOnAborted(new System.EventArgs());
        }

        /// <summary>
        /// Raises the OnAborted event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        private void OnOnAborted(System.EventArgs e)
        {
            if (this.OnAborted != null)
            {
                this.OnAborted(this, e);
            }
        }

        /// <summary>
        /// Occurs when the context form has retrieved context for a current result.
        /// </summary>
        public event System.EventHandler OnShowContext;

        internal void NotifyOnShowContext()
        {
            this.OnOnShowContext(System.EventArgs.Empty);
        }

        /// <summary>
        /// Raises the OnShowContext event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        private void OnOnShowContext(System.EventArgs e)
        {
            if (this.OnShowContext != null)
            {
                this.OnShowContext(this, e);
            }
        }

        /// <summary>
        /// Occurs when an ignore or re-write result has changed something in the <see cref="TextToSpellCheck"/>.
        /// </summary>
        public event System.EventHandler OnChanged;

        internal void NotifyOnChanged()
        {
            this.OnOnChanged(System.EventArgs.Empty);
        }

        /// <summary>
        /// Raises the OnChanged event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        private void OnOnChanged(System.EventArgs e)
        {
            if (this.OnChanged != null)
            {
                this.OnChanged(this, e);
            }
        }
    }
    #endregion
}
