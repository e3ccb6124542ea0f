using MessagePack;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Design = Zaldaren.Design;
namespace ElbeLia.AI.Chat.Tools.Scenes
{
    using System;
    using System.Runtime.Serialization;
    using Zaldaren.Design;
    using Zaldaren.History;
    using Zaldaren.Model;
    using Zaldaren.Runtime.Serialization;

    /// <summary>
    /// Represents the history data for the primary scene in a project.
    /// </summary>
    internal sealed class PrimarySceneHistoryData : IHistoryData
    {
        /// <summary>
        /// The serialization name for the primary scene GUID.
        /// </summary>
        private const string PrimarySceneGuidSerializationName = "primarySceneGuid";

        /// <summary>
        /// The project reference.
        /// </summary>
        private readonly IProject project;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrimarySceneHistoryData"/> class.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        public PrimarySceneHistoryData(IProject project)
        {
            this.project = project ?? throw new ArgumentNullException(nameof(project));
        }

        /// <inheritdoc />
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Guid.Empty stands for "no primary scene", so a project without one saves a value
            // that Restore turns back into null.
            info.AddValue(
                PrimarySceneGuidSerializationName,
                project.Primary?.Guid ?? Guid.Empty);
        }

        /// <inheritdoc />
        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, false, false);
        }

        /// <inheritdoc />
        public void Restore(IHistoryState state)
        {
            // When the saved state lacks the key, the current primary GUID is the fallback, so the
            // primary stays unchanged instead of being cleared.
            Guid fallback = project.Primary?.Guid ?? Guid.Empty;
            Guid primarySceneGuid = Serialization.TryGetValue(
                state.Info,
                PrimarySceneGuidSerializationName,
                fallback);

            // An empty GUID clears the primary; any other value is looked up in the project's
            // scenes again rather than kept as a reference.
            project.Primary = primarySceneGuid == Guid.Empty
                ? null
                : project.GetScene(primarySceneGuid);
        }
    }
}
