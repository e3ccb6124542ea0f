/*
 * Global access to the rendering engine, null until the module sets it.
 */
using Autofac;

namespace Zaldaren.Text.Forms
{
    public static class Instances
    {
        public static IEditableTextRenderingEngine TextRenderingEngine { get; internal set; } = null;
    }
}
