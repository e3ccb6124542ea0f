/*
 * Captures a render target's drawing state when constructed and restores it on Dispose, so a using
 * block undoes state changes made inside it.
 */
using System;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal sealed class DrawingStateSaver : IDisposable
    {
        private readonly SharpDX.Direct2D1.DrawingStateBlock drawingState;
        private readonly SharpDX.Direct2D1.RenderTarget renderTarget;

        public DrawingStateSaver(SharpDX.Direct2D1.RenderTarget renderTarget)
        {
            this.renderTarget = renderTarget;
            // The factory is fetched from the target only to create the state block and is
            // released right after.
            using (var factory = renderTarget.Factory)
            {
                drawingState = new SharpDX.Direct2D1.DrawingStateBlock(factory);
            }

            renderTarget.SaveDrawingState(drawingState);
        }

        public void Dispose()
        {
            renderTarget.RestoreDrawingState(drawingState);
            drawingState.Dispose();
        }
    }
}
