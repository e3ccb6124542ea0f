namespace Zaldaren.Design
{
    /// <summary>
    /// A delegate for scene events.
    /// </summary>
    public delegate void SceneEventHandler(object sender, SceneEventArgs e);
}
