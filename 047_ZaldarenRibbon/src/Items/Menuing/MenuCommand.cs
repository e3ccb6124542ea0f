/*
 * Value objects describing a menu action: run an item (Execute), show a popup (Show, noting
 * whether the keyboard triggered it), or cancel. Each constructor sets Type to match the fields it
 * fills, and the rest keep their defaults. CancelMenuCommand adds whether the cancelling input
 * should be dispatched, and optionally to which control and point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Ribbon.Items.Menuing
{
	internal class CancelMenuCommand : MenuCommand
	{
		private bool shouldDispatch;
		private Control dispatchControl;
		private Point dispatchPoint;

		public CancelMenuCommand() : base(MenuCommandType.Cancel)
		{ }

		public CancelMenuCommand(bool shouldDispatch) : this()
		{ this.shouldDispatch = shouldDispatch; }

		/// <summary>
		/// Giving a control and point also sets ShouldDispatch to true.
		/// </summary>
		public CancelMenuCommand(Control dispatchControl, Point dispatchPoint) : this(true)
		{
			this.dispatchControl = dispatchControl;
			this.dispatchPoint = dispatchPoint;
		}

		public Point DispatchPoint
		{ get { return this.dispatchPoint; } }

		public Control DispatchControl
		{ get { return this.dispatchControl; } }

		public bool ShouldDispatch
		{
			get { return this.shouldDispatch; }
			set { this.shouldDispatch = value; }
		}
	}

	internal class MenuCommand
	{
		private MenuCommandType type;
		private Popup popup;
		private bool keyboard;
		private WidgetBase item;
		
		
		/// <summary>
		/// Protected, so only subclasses such as CancelMenuCommand can pick a type other than
		/// Execute or Show.
		/// </summary>
		protected MenuCommand(MenuCommandType type)
		{
			this.type = type;
		}

		public MenuCommand(WidgetBase item)
		{
			this.item = item;
			this.type = MenuCommandType.Execute;
		}

		public MenuCommand(Popup popup, bool keyboard)
		{
			this.popup = popup;
			this.keyboard = keyboard;
			this.type = MenuCommandType.Show;
		}

		public WidgetBase Item
		{
			get { return this.item; }
		}
		
		public MenuCommandType Type
		{
			get { return this.type; }
		}
		
		public Popup Popup
		{
			get { return this.popup; }
		}
		
		public bool Keyboard
		{
			get { return this.keyboard; }
		}
	}
}
