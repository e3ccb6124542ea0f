/*
 * Mirrors a view-model button's text and visibility onto a real control, refreshing on each
 * Updated event. A click runs the model's async action, and exceptions are pushed to the
 * foreground.
 */
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Windows.Forms;

namespace Zaldaren.ContentLibrary.View.Internal
{
	internal sealed class LoadMoreButton : MetroButton
	{
		private readonly IUpdateableButton button;

		public LoadMoreButton( IUpdateableButton button )
		{
			this.button = button;

			button.Updated += OnButtonUpdated;
			// Unsubscribing on dispose means the model's event stops calling into a disposed
			// control.
			Disposed += ( sender, args ) => button.Updated -= OnButtonUpdated;

			UpdateProperties();
		}

		public void OnButtonUpdated( object sender, EventArgs args )
		{
			UpdateProperties();
		}

		protected override void OnClick( EventArgs e )
		{
			base.OnClick( e );

			button.ExecuteAsync().ForceExceptionsToForeground();
		}

		private void UpdateProperties()
		{
			Text = button.Text;

			// Focus moves to the parent before hiding, so keyboard focus does not stay on an
			// invisible control.
			if ( !button.Visible && Focused )
			{
				Parent.Focus();
			}

			Visible = button.Visible;

			if ( Parent is ContainerControl )
			{
				( Parent as ContainerControl ).ActiveControl = null;
			}
		}
	}
}
