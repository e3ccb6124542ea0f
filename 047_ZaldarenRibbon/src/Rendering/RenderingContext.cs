/*
 * Bundles the Graphics target, renderer, font, text direction and colors used while painting a
 * ribbon, and builds three text formats (near, centered, far) from the direction and mnemonic flag
 * at construction. A lazily created stack lets callers override the text color for a while:
 * DefaultTextColor returns the most recently pushed color, or the constructor color when nothing
 * is pushed. Dispose releases only the three formats, not the Graphics or font.
 */
using System;
using System.Drawing;
using System.Collections;

namespace Zaldaren.Ribbon.Rendering {
	public class RenderingContext: IDisposable {
		
		Graphics graphics;
		Font controlFont;
		RibbonRenderer renderer;
		bool rtl;
		TextFormattingInformation standardNearsideText;
		TextFormattingInformation standardCenteredText;
		TextFormattingInformation standardFarsideText;
		Color defaultTextColor;
		Color disabledTextColor;
		/// <summary>
		/// Created on the first push; null means no override has ever been pushed.
		/// </summary>
		private Stack foreColorStack;

		internal RenderingContext(Graphics graphics, RibbonRenderer renderer, Font controlFont, bool rtl, bool showMnemonics,
		                          Color defaultTextColor, Color disabledTextColor) {
			this.graphics = graphics;
			this.renderer = renderer;
			this.controlFont = controlFont;
			this.rtl = rtl;
			this.defaultTextColor = defaultTextColor;
			this.disabledTextColor = disabledTextColor;
			// All three formats pass true as the second argument; only the alignment differs.
			standardNearsideText = TextFormattingInformation.CreateFormattingInformation(rtl, true, StringAlignment.Near, showMnemonics);
			standardCenteredText = TextFormattingInformation.CreateFormattingInformation(rtl, true, StringAlignment.Center, showMnemonics);
			standardFarsideText = TextFormattingInformation.CreateFormattingInformation(rtl, true, StringAlignment.Far, showMnemonics);
		}

		public void Dispose() {
			standardNearsideText.Dispose();
			standardCenteredText.Dispose();
			standardFarsideText.Dispose();
		}

		/// <summary>
		/// Pair each push with PopForeColor so that later drawing goes back to the previous color.
		/// </summary>
		internal void PushForeColor(Color color) {
			if(foreColorStack == null) {
				foreColorStack = new Stack();
			}
			foreColorStack.Push(color);
		}

		/// <summary>
		/// Before any push this does nothing; after that, popping an empty stack throws from
		/// Stack.Pop.
		/// </summary>
		internal void PopForeColor() {
			if(foreColorStack != null) {
				foreColorStack.Pop();
			}
		}
		
		public Color DisabledTextColor {
			get { return disabledTextColor; }
		}

		/// <summary>
		/// For example, after pushing red then blue this returns blue; after one pop it returns
		/// red, and after both pops the constructor color.
		/// </summary>
		public Color DefaultTextColor {
			get {
				if(foreColorStack != null && foreColorStack.Count > 0) {
					return (Color)foreColorStack.Peek();
				}
				return defaultTextColor;
			}
		}
		
		public bool RightToLeft {
			get { return rtl; }
		}
	
		public TextFormattingInformation StandardFarsideText {
			get { return standardFarsideText; }
		}

		public TextFormattingInformation StandardNearsideText {
			get { return standardNearsideText; }
		}

		public TextFormattingInformation StandardCenteredText {
			get { return standardCenteredText; }
		}

		public RibbonRenderer Renderer {
			get { return renderer; }
		}

		public Graphics Graphics {
			get { return graphics; }
		}

		public Font ControlFont {
			get { return controlFont; }
		}
	}
}
