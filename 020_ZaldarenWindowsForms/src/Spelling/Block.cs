using System;
using System.Text;

using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Windows.Forms.Spelling
{
	/// <summary>
	/// A block of text for spelling checks. Represents the
	/// stream of text within a RichTextBox or a TextBox.
	/// </summary>
	public class Block:IBlock, IDisposable
	{
		private const int SB_VERT = 1;
		private const int SB_THUMBPOSITION = 4;

		private string text = string.Empty;
		private Guid blockGuid = Guid.NewGuid();
		private Control control;
		private int textstart;
		private int textend;
		private int eventmask;
		private int eventcount;

		RichTextBox rtb;

		/// <summary>
		/// Creates a new Block based on a RichTextBox.
		/// </summary>
		/// <param name="control">The control for this
		/// Block instance.</param>
		public Block(Control control) 
		{
			this.control = control; 
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Block"/> class from a RTF fragment.
		/// </summary>
		/// <param name="text">The RichText fragment.</param>
		public Block(string text) 
		{
			this.text = text;
			if(text.StartsWith(@"{\rtf")) {
				rtb = new RichTextBox();
				try {
					rtb.Rtf = text;
				}
				catch {
					rtb.Text = text;
				}
				control = rtb;
			}
		}

		/// <summary>
		/// Gets the decoded RTF fragment.
		/// </summary>
		public string Text
		{
			get { return this.text; }
		}

		public override string ToString()
		{
			return this.Text;
		}

		#region Events
		/// <summary>
		/// Fired when the block is completely processed.
		/// </summary>
		public event EventHandler Completed;

		private void OnCompleted()
		{
			if(this.Completed != null)
				this.Completed(this, new EventArgs());
		}

		/// <summary>
		/// Fired when the current context should be shown.
		/// </summary>
		public event EventHandler ShowContext;

		private void OnShowContext()
		{
			if(this.ShowContext != null)
				this.ShowContext(this, new EventArgs());
		}

		/// <summary>
		/// Fired when the block text has been changed.
		/// </summary>
		public event EventHandler Changed;

		private void OnChanged()
		{
			if(this.Changed != null)
				this.Changed(this, new EventArgs());
		}
		#endregion

		/// <summary>
		/// Suppresses all events on the underlying control. Must be invoked
		/// when changing the value of the underlying control.
		/// </summary>
		public void SuppressEvents()
		{
			if(this.control == null)
				return;

			// Calls nest. Only the outermost call saves and clears the mask, and RestoreEvents
			// puts it back when the count returns to zero, so every call must be paired.
			this.eventcount++;

			if(this.eventcount == 1) 
			{
				this.eventmask = (int)user32.SendMessage(
					this.control.Handle, Messages.EM_GETEVENTMASK, 0, 0);
				user32.SendMessage(this.control.Handle, Messages.EM_SETEVENTMASK, 0, 0);
			}
		}
	
		/// <summary>
		/// Restores underlying control events.
		/// </summary>
		public void RestoreEvents()
		{
			if(this.control == null)
				return;

			eventcount--;

			if(eventcount == 0)
				user32.SendMessage(this.control.Handle, Messages.EM_SETEVENTMASK, 0, eventmask);
		}

		/// <summary>
		/// Gets the tokenization guid that relates tokens back to this block.
		/// </summary>
		public Guid BlockGuid
		{
			get{return this.blockGuid;}
		}

		/// <summary>
		/// Gets the fragment of text to add to the SpellingTokens. 
		/// </summary>
		public string TextToSpellCheck
		{
			get
			{
				if(this.control is RichTextBox)
					return (this.control as RichTextBox).Rtf;

				if(this.control == null)
					return this.text;

				int length = (int)user32.SendMessage(this.control.Handle, Messages.WM_GETTEXTLENGTH, IntPtr.Zero, IntPtr.Zero);
				if(length > 0) {
					// The +1 leaves room for the terminating null that WM_GETTEXT writes.
					StringBuilder sb = new StringBuilder(length + 1);
					user32.SendMessage(this.control.Handle, Messages.WM_GETTEXT, sb.Capacity, sb);
					return sb.ToString();
				}
				return string.Empty;
			}

            set {
                this.text = value;
                // Reloading the control resets the selection and scroll position, so both are read
                // first and reapplied after. Redraw is off and events are suppressed so the reload
                // neither flickers nor raises change notifications.
                if (this.control is RichTextBox) {
                    // get the selection range
                    int start = 0, len = 0;
                    this.GetRange(ref start, ref len);
                    // get the scrolling position
                    int scrollpos = user32.GetScrollPos(this.control.Handle, SB_VERT);
                    // turn off layout
                    user32.SendMessage(this.control.Handle, Messages.WM_SETREDRAW, 0, 0);
                    // suppress events
                    this.SuppressEvents();
                    // insert the rtf
                    (this.control as RichTextBox).Rtf = this.text;
                    // update the range
                    CHARRANGE cr = new CHARRANGE(start, len);
                    user32.SendMessage(this.control.Handle, Messages.EM_EXSETSEL, 0, ref cr);
                    // update the scroll position
                    user32.SendMessage(this.control.Handle, Messages.WM_VSCROLL, SB_THUMBPOSITION + (65536 * scrollpos), 0);
                    // restore events
                    this.RestoreEvents();
                    // update the layout
                    user32.SendMessage(this.control.Handle, Messages.WM_SETREDRAW, 1, 0);
                    // Turning redraw back on does not repaint, so the control is invalidated
                    // explicitly.
                    this.control.Invalidate();
                    return;
                }

                if (this.control == null)
                    return;

                // get the selection range
                int textStart = 0, textLen = 0;
                this.GetRange(ref textStart, ref textLen);
                // get the scrolling position
                int textScrollpos = user32.GetScrollPos(this.control.Handle, SB_VERT);
                // turn off layout
                user32.SendMessage(this.control.Handle, Messages.WM_SETREDRAW, 0, 0);
                // suppress events
                this.SuppressEvents();
                // insert the text
                this.control.Text = this.text;
                // update the range
                CHARRANGE textRange = new CHARRANGE(textStart, textLen);
                user32.SendMessage(this.control.Handle, Messages.EM_EXSETSEL, 0, ref textRange);
                // update the scroll position
                user32.SendMessage(this.control.Handle, Messages.WM_VSCROLL, SB_THUMBPOSITION + (65536 * textScrollpos), 0);
                // restore events
                this.RestoreEvents();
                // update the layout
                user32.SendMessage(this.control.Handle, Messages.WM_SETREDRAW, 1, 0);
                this.control.Invalidate();
            }
		}

		/// <summary>
		/// Gets the fragment of text to add to the SpellingTokens. 
		/// </summary>
		public void GetRange(ref int start, ref int end)
		{
			// The second value is the end position (cpMax), not a length, both here and where
			// callers store it in a variable named len.
			if(this.control == null) {
				start = this.textstart;
				end = this.textend;
				return;
			}

			CHARRANGE cr = new CHARRANGE(start, end);
			user32.SendMessage(this.control.Handle, Messages.EM_EXGETSEL, 0, ref cr);
			start = cr.cpMin;
			end = cr.cpMax;
		}

		/// <summary>
		/// Gets or sets the range for this spelling block.
		/// </summary>
		/// <param name="start">The start of the range.</param>
		/// <param name="end">The end of the range.</param>
		public void SetRange(int start, int end)
		{
			if(this.control == null) {
				this.textstart = start;
				this.textend = end;
				return;
			}

			// Redraw stays off while the selection moves and the caret scrolls into view, so the
			// intermediate states are not painted.
			user32.SendMessage(this.control.Handle, Messages.WM_SETREDRAW, 0, 0);			
			CHARRANGE cr = new CHARRANGE(start, end);
			user32.SendMessage(this.control.Handle, Messages.EM_EXSETSEL, 0, ref cr);
			user32.SendMessage(this.control.Handle, Messages.EM_SCROLLCARET, 0, 0);
			user32.SendMessage(this.control.Handle, Messages.WM_SETREDRAW, 1, 0);
			this.control.Invalidate();
		}

		/// <summary>
		/// Replaces the current selection with the given text.
		/// </summary>
		/// <param name="text">The text to replace the selection
		/// with.</param>
		/// <remarks>The underlying control is supposed to push newly inserted
		/// text into this block. However, some controls, I'm looking at you 
		/// RichTextBoxEx have bugs that cause this not to work.</remarks>
		public void Replace(string text)
		{
			// replace the range in the local var
			if(this.control == null) {
				// Fragment blocks edit the stored string. The range is left unchanged and must lie
				// within the text, or Remove throws.
				this.text = this.text.Remove(this.textstart, this.textend - this.textstart);
				this.text = this.text.Insert(this.textstart, text);
				return;
			}

			if(this.control is RichTextBox) 
			{
				// get the control and the current selection
				CHARRANGE cr;
				cr = new CHARRANGE();
				user32.SendMessage(control.Handle, Messages.EM_EXGETSEL, 0, ref cr);

				// mark the pasted text to be spellchecked
				RichTextBox rtb = this.control as RichTextBox;
				// Clears the spelling underline on the range before it is replaced.
				RichTextBoxEx.MarkSelection(rtb, UnderlineStyle.None, UnderlineColor.Black);

				// get character formats for the line we're going to insert into
				// so we can maintain formatting
				CharFormatTable cft = RichTextBoxEx.GetCharFormats(rtb, cr);

				// insert and format the text
				rtb.SelectedText = text;
				RichTextBoxEx.SetCharFormats(rtb, 
					new CHARRANGE(cr.cpMin, cr.cpMin + text.Length), 
					cft);

				// reset the selection
				user32.SendMessage(this.control.Handle, Messages.EM_EXSETSEL, 0, ref cr);

			} else {
				// wParam 1 lets the user undo the replacement.
				user32.SendMessage(control.Handle, Messages.EM_REPLACESEL, 1, text);
			}
		}

		/// <summary>
		/// Called when the BlockManager starts processing this block.
		/// </summary>
		public void Starting()
		{
			// Starting suppresses events and Completed or Aborted restores them, which keeps one
			// pair per run.
			this.SuppressEvents();
		}

		void IBlock.ShowContext()
		{
			this.OnShowContext();
		}

		void IBlock.Completed()
		{
			this.RestoreEvents();
			this.OnCompleted();
		}

		/// <summary>
		/// Called when the BlockManager Aborts.
		/// </summary>
		public void Aborted()
		{
			this.RestoreEvents();
		}

		void IBlock.Changed()
		{
			this.OnChanged();
		}

		/// <summary>
		/// Gets a value indicating whether a link is shown in the RBDB window.
		/// </summary>
		public bool ShowLink
		{
			get{return false;}
		}

		/// <summary>
		/// Gets a link to show in the RBDB window (can be a web-based link,
		/// the class can also be called directly.)
		/// </summary>
		public string Link
		{
			get{return string.Empty;}
		}

		/// <summary>
		/// Responds to the user clicking the Link.
		/// </summary>
		/// <param name="e">Implementation-specific info on the link.</param>
		public void LinkClicked(SpellingLinkClickedEventArgs e) {}

		#region IDisposable Members
		/// <summary>
		/// Disposes of the object.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool disposed = false;
		/// <summary>
		/// Disposes of the object.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Only the RichTextBox this block created is disposed, because a control passed in
			// belongs to the caller. The finalizer passes false so it never touches it.
			if(!this.disposed) 
			{
				if(disposing) 
				{
					// Dispose of any disposable objects created by the class here
					if(this.rtb != null) 
					{
						this.rtb.Dispose();
						this.rtb = null;
					}
				}
			}		
			this.disposed = true;
		}

		/// <summary>
		/// Disposes of the object.
		/// </summary>
		~Block() 
		{
			this.Dispose(false);
		}
		#endregion

	}
}
