using System.Runtime.Serialization;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;

namespace Zaldaren.Design
{
    public abstract partial class Project
    {
        /// <summary>
        /// The undo record of a project's text rendering engine: undo and redo put back the engine
        /// the project had when the record was saved.
        /// </summary>
        public sealed class RenderingEngineHistory : IHistoryData
        {
            private const string RenderingEngineTypeKey = "RenderingEngineType";

            private readonly IProject project;

            public RenderingEngineHistory(IProject project)
            {
                this.project = project;
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue(RenderingEngineTypeKey, project.RenderingEngineType);
            }

            public IHistoryState Save()
            {
                return HistoryState.FromISerializable(this, true);
            }

            public void Restore(IHistoryState state)
            {
                project.RenderingEngineType = (RenderingEngineType)state.Info.GetValue(RenderingEngineTypeKey, typeof(RenderingEngineType));
            }
        }
    }
}
