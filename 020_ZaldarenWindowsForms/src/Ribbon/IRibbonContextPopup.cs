/*
 * Disposable context popup shown standalone for a control at a given point.
 */
using System;
using System.Drawing;
using Zaldaren.Doubles.Windows.Forms;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public interface IRibbonContextPopup: IDisposable
    {
        void ShowStandalone(IControl control, Point position);
    }
}
