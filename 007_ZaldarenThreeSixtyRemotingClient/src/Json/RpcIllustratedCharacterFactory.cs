namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
    using System.Collections.Generic;
    using Zaldaren.ThreeSixty.Model;
    using Remoting.Model.Json;

    /// <summary>
    /// Represents an illustrated character factory and file name parser that forwards its calls over RPC.
    /// </summary>
    /// <seealso cref="IIllustratedCharacterFactory" />
    /// <seealso cref="IIllustratedCharacterFileNameParser" />
    internal sealed class RpcIllustratedCharacterFactory : IIllustratedCharacterFactory, IIllustratedCharacterFileNameParser
    {
        /// <summary>
        /// Used to block synchronously on the async RPC calls, because the implemented interfaces
        /// expose synchronous members.
        /// </summary>
        private readonly Microsoft.VisualStudio.Threading.JoinableTaskFactory jtf;
        private readonly IRpcIllustratedCharacterFactoryHelper helper;

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid => this.jtf.Run(() => this.helper.GetIsValidAsync());

        /// <summary>
        /// Gets the file name parser.
        /// </summary>
        public IIllustratedCharacterFileNameParser FileNameParser => this;

        /// <summary>
        /// Initializes a new instance of the <see cref="RpcIllustratedCharacterFactory" /> class.
        /// </summary>
        /// <param name="jtf">The joinable task factory instance.</param>
        /// <param name="client">The client.</param>
        public RpcIllustratedCharacterFactory(Microsoft.VisualStudio.Threading.JoinableTaskFactory jtf, RpcClient client)
        {
            // This instance should belong to the application's joinable task context;
            // JoinableTaskFactory.Run then blocks without deadlocking when it is called on the
            // main thread.
            this.jtf = jtf;
            // The Json-namespace helper interface sets the wire contract; it must be kept in step
            // with the host-side implementation.
            this.helper = client.GetRpcImplementation<Remoting.Model.Json.IRpcIllustratedCharacterFactoryHelper>();
        }

        /// <summary>
        /// Gets a list of 360.Expressions.
        /// </summary>
        /// <returns>A list of 360.Expressions</returns>
        public IEnumerable<IllustratedCharacterExpression> GetExpressions() => this.jtf.Run(() => this.helper.GetExpressionsAsync());

        /// <summary>
        /// Gets a list of 360.Poses by perspective.
        /// </summary>
        /// <param name="perspective">The perspective.</param>
        /// <returns>A list of 360.Poses</returns>
        public IEnumerable<IllustratedCharacterPose> GetPoses(IllustratedCharacterPerspective perspective) => this.jtf.Run(() => this.helper.GetPosesAsync(perspective));

        /// <summary>
        /// Gets the name of an illustrated character.
        /// </summary>
        /// <param name="characterId">The character identifier.</param>
        /// <returns>
        /// The name of the illustrated character.
        /// </returns>
        public string GetName(string characterId) => this.jtf.Run(() => this.helper.GetNameAsync(characterId));

        /// <summary>
        /// Gets the name of the character 360 by the pose and crop types
        /// </summary>
        /// <param name="illustratedCharacterConfiguration">The illustrated character configuration.</param>
        /// <param name="cropType">Type of the crop.</param>
        /// <returns>
        /// User-friendly name
        /// </returns>
        public string GetName(IIllustratedCharacterConfiguration illustratedCharacterConfiguration, CropType cropType) => this.jtf.Run(() => this.helper.GetNameAsync(illustratedCharacterConfiguration, cropType));

        /// <summary>
        /// Gets the name of the expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns>User-friendly name</returns>
        public string GetName(IllustratedCharacterExpression expression) => this.jtf.Run(() => this.helper.GetNameByExpressionAsync(expression));

        /// <summary>
        /// Gets the name of the pose.
        /// </summary>
        /// <param name="pose">The pose.</param>
        /// <param name="cropType">Type of the crop.</param>
        /// <returns>
        /// User-friendly name
        /// </returns>
        public string GetName(IllustratedCharacterPose pose, CropType cropType) => this.jtf.Run(() => this.helper.GetNameByPoseAndCropTypeAsync(pose, cropType));

        /// <summary>
        /// Gets the name of the perspective.
        /// </summary>
        /// <param name="perspective">The perspective.</param>
        /// <returns>
        /// User-friendly name
        /// </returns>
        public string GetName(IllustratedCharacterPerspective perspective) => this.jtf.Run(() => this.helper.GetNameByPerspectiveAsync(perspective));

        /// <summary>
        /// Gets the name of the crop.
        /// </summary>
        /// <param name="cropType">Type of the crop.</param>
        /// <returns>
        /// User-friendly name
        /// </returns>
        public string GetName(CropType cropType) => this.jtf.Run(() => this.helper.GetNameByCropTypeAsync(cropType));

        /// <summary>
        /// Parses the type.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Parsed enumeration.</returns>
        public IllustratedCharacterPartType ParseType(string fileName) => this.jtf.Run(() => this.helper.ParseTypeAsync(fileName));

        /// <summary>
        /// Parses the body.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Parsed enumeration.</returns>
        public System.Tuple<IllustratedCharacterPose, IllustratedCharacterPerspective>
            ParseBody(string fileName) => this.jtf.Run(() => this.helper.ParseBodyAsync(fileName));

        /// <summary>
        /// Parses the head.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Parsed enumeration.</returns>
        public System.Tuple<IllustratedCharacterExpression, IllustratedCharacterPerspective, IllustratedCharacterStance> ParseHead(string fileName) => this.jtf.Run(() => this.helper.ParseHeadAsync(fileName));
    }
}
