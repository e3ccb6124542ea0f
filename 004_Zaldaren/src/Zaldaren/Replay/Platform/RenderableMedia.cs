/*
 * A renderable pump that keeps a MediaInfoHandle and disposes it when the renderable is disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model;

namespace Zaldaren.Replay.Platform
{
    internal class RenderableMedia : RenderablePump
    {
		readonly MediaInfoHandle p_OriginalPump;
		int? p_WidthFromFirstPump;

		private void f_HandleFrameEvent()
		{
		}

		protected override void Dispose(bool disposing)
		{
		    if (!disposing)
		    {
		        base.Dispose(false);
		    }
		    else
		    {
		        try
		        {
		            // Base disposal runs first, and the finally still disposes p_OriginalPump if
		            // it throws.
		            base.Dispose(true);
		        }
		        finally
		        {
		            ((IDisposable)p_OriginalPump).Dispose();
		        }
		    }
		}
	}
}
