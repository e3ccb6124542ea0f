/*
 * Immutable message types that carry product events: an update that records the product's earlier
 * state, and a completed operation.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public static class ProductMessages
    {
        /// <summary>
        /// Carries the state and failed operation from before the update, so receivers can compare
        /// them with the product's current values.
        /// </summary>
        public sealed class ProductUpdated
        {
            public IProduct Product { get; }
            public ProductState PreviousState { get; }
            public ProductOperation PreviousFailedOperation { get; }

            public ProductUpdated(IProduct product, ProductState previousState, ProductOperation previousFailedOperation)
            {
                Product = product;
                PreviousState = previousState;
                PreviousFailedOperation = previousFailedOperation;
            }
        }

        /// <summary>
        /// Wraps the result of a finished product operation.
        /// </summary>
        public sealed class ProductOperationCompleted
        {
            public ProductOperationResult ProductOperationResult { get; }

            public ProductOperationCompleted(ProductOperationResult productOperationResult)
            {
                ProductOperationResult = productOperationResult;
            }
        }
    }
}
