namespace ElbeLia.AI.Chat.Tools.Scenes
{
    /// <summary>
    /// Represents the outcome of one scene create/update/delete/duplicate operation.
    /// </summary>
    internal sealed class SceneOperationOutcome
    {
        /// <summary>
        /// Gets a value indicating whether the operation succeeded.
        /// </summary>
        public bool IsSuccess { get; init; }

        /// <summary>
        /// Gets the scene unique key.
        /// </summary>
        public string SceneId { get; init; }

        /// <summary>
        /// Gets the scene name.
        /// </summary>
        public string Title { get; init; }

        /// <summary>
        /// Gets the result description.
        /// </summary>
        public string Description { get; init; }

        /// <summary>
        /// Gets the failure message when the operation failed.
        /// </summary>
        public string ErrorMessage { get; init; }

        /// <summary>
        /// Creates a successful outcome.
        /// </summary>
        public static SceneOperationOutcome Success(
            string sceneId,
            string title,
            string description)
        {
            return new SceneOperationOutcome
            {
                IsSuccess = true,
                SceneId = sceneId,
                Title = title,
                Description = description,
            };
        }

        /// <summary>
        /// Creates a failure outcome.
        /// </summary>
        public static SceneOperationOutcome Failure(
            string sceneId,
            string title,
            string errorMessage)
        {
            // Description is set to the error text as well, so readers of Description still get a
            // message for failed outcomes.
            return new SceneOperationOutcome
            {
                IsSuccess = false,
                SceneId = sceneId,
                Title = title,
                ErrorMessage = errorMessage,
                Description = errorMessage,
            };
        }
    }
}
