namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// Needed for shapes that should recalculate their autotextbox sizes during a change shape event. 
    /// </summary>
    internal interface INeedChangeShapeReset
    {
        /// <summary>
        /// Typically recalculate auto textbox sizes
        /// </summary>
        void ChangeShapeReset();
    }
}
