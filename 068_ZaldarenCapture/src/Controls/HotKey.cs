/*
 * A text box that records the key and modifiers the user presses and shows them as a readable
 * label such as "Control + A". Key-down stores both values and calls UpdateText, which builds the
 * label or blanks it for Windows keys, lone modifier keys and blocked keys. Typed characters are
 * swallowed so only the label appears, and Backspace or Delete clears the binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Capture.Controls
{
	public sealed class HotKey : MetroTextBox
	{
		private Keys hotkey = Keys.None;
		private Keys modifiers = Keys.None;
		public List<int> ignoreList = new List<int>();
		private readonly List<int> invalidWithShift;
		private readonly List<int> invalidWithAlt;
		/// <summary>
		/// Key codes rejected by UpdateText when pressed with no modifiers; the Shift and Alt lists
		/// are checked only where UpdateText refers to them.
		/// </summary>
		private readonly List<int> invalid;
		private IContainer components;

		public List<int> IgnoreList => ignoreList;

		public Keys Hotkey => hotkey;
		public Keys Modifiers => modifiers;

		public HotKey()
		{
			InitializeComponent();
			invalidWithShift = new List<int>();
			invalidWithAlt = new List<int>();
			invalid = new List<int>();
		}

		public void SetHotkey(Keys hotkey, Keys modifiers)
		{
			this.hotkey = hotkey;
			this.modifiers = modifiers;
			this.UpdateText();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Backspace and Delete clear the binding and are never recorded as the hotkey.
			if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
			{
				Reset();
				return;
			}
			this.modifiers = e.Modifiers;
			this.hotkey = e.KeyCode;
			this.UpdateText();
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			// A lone modifier leaves hotkey at None, because UpdateText drops modifier keys.
			// Releasing the last modifier then resets and blanks the box.
			if (hotkey == Keys.None && Control.ModifierKeys == Keys.None)
			{
				Reset();
				return;
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Delete reaches here as a command key, so it is reset here as well as in OnKeyDown.
			// Shift+Insert is swallowed so it cannot paste text.
			if (keyData == Keys.Delete || keyData == (Keys.Control | Keys.Delete))
			{
				Reset();
				return true;
			}
			if (keyData == (Keys.Shift | Keys.Insert))
			{
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void WndProc(ref Message message)
		{
			// Message 516 only moves focus to the box; the base handler never sees it.
			if (message.Msg == 516)
			{
				this.Focus();
				return;
			}
			base.WndProc(ref message);
		}

		/// <summary>
		/// Unlike Reset, this leaves Text showing its previous value.
		/// </summary>
		public void Clear()
		{
			hotkey = Keys.None;
			modifiers = Keys.None;
		}

		public void Reset()
		{
			hotkey = Keys.None;
			modifiers = Keys.None;
			this.UpdateText();
		}

		public string GetFriendlyName(string s)
		{
			string result = s;
			Regex regex = new Regex("\\bOem(?<KeyName>\\w*)\\b");
			Dictionary<string, string> replacements = new Dictionary<string, string>
			{
				{ "Oem1", "Semicolon" },
				{ "Oem2", "Question" },
				{ "Oem3", "Tilde" },
				{ "Oem4", "Open Brackets" },
				{ "Oem5", "Pipe" },
				{ "Oem6", "Close Brackets" },
				{ "Oem7", "Quotes" },
				{ "Oem102", "Backslash" },
				{ "Oemtilde", "Tilde" },
				{ "Oemplus", "Plus" },
				{ "Oemminus", "Minus" },
				{ "PageUp", "Page Up" },
				{ "Next", "Page Down" }
			};
			for (int i = 0; i <= 9; i++)
			{
				replacements.Add("D" + i, i.ToString());
			}
			// Exact names are checked first, so "D5" becomes "5". Other names starting with "Oem"
			// lose that prefix: "OemPeriod" becomes "Period". Any other name is returned
			// unchanged.
			if (replacements.ContainsKey(s))
			{
				return replacements[s];
			}
			Regex[] array = new Regex[1] { regex };
			foreach (Regex regex2 in array)
			{
				Match m = regex2.Match(s);
				if (m.Success)
				{
					result = m.Groups["KeyName"].Value;
					break;
				}
			}
			return result;
		}

		private void UpdateText()
		{
			if (hotkey == Keys.None)
			{
				base.Text = "";
				return;
			}
			if (hotkey == Keys.LWin || hotkey == Keys.RWin)
			{
				base.Text = "";
				return;
			}
			// A Ctrl+Alt combination with a key on the Alt list is rejected and blanked.
			if (modifiers == (Keys.Control | Keys.Alt) && invalidWithAlt.Contains((int)hotkey))
			{
				hotkey = Keys.None;
				base.Text = "";
				return;
			}
			if (modifiers == Keys.None)
			{
				if (hotkey == Keys.None)
				{
					base.Text = "";
					return;
				}
				if (invalid.Contains((int)hotkey))
				{
					Clear();
					return;
				}
				base.Text = GetFriendlyName(hotkey.ToString());
				return;
			}
			// When a modifier key is the pressed key, it is cleared. The label then reads "Control
			// + None" and is blanked by the "none" check below.
			if (hotkey == Keys.Menu || hotkey == Keys.ShiftKey || hotkey == Keys.ControlKey)
			{
				hotkey = Keys.None;
			}
			string text = $"{modifiers} + {GetFriendlyName(hotkey.ToString())}";
			if (text.Contains("none", StringComparison.InvariantCultureIgnoreCase))
			{
				text = "";
			}
			base.Text = text;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
