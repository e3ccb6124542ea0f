/*
 * Turns the current set of failed products into one user-facing error message, and raises
 * MessageChanged only when that text actually changes. The message is computed once in the
 * constructor and again on every Updated event from the failed-product collection. ClearMessage
 * blanks it until the next update. Retry is passed straight to the collection and is offered only
 * while no reboot is required.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;
	internal sealed class ProductErrorMessage : IProductError
	{
		private string message;

		private readonly IFailedProducts failedProducts;

		public event EventHandler MessageChanged;

		public string Message
		{
			get
			{
				return message;
			}
			private set
			{
				// Ordinal comparison means assigning identical text, including a repeated empty
				// string, raises no event.
				if (string.Equals(message, value, StringComparison.Ordinal))
				{
					return;
				}

				message = value;
				NotifyMessageChanged();
			}
		}

		public ProductErrorMessage(IFailedProducts failedProducts)
		{
			this.failedProducts = failedProducts;

			failedProducts.Updated += (sender, args) => { Message = GetFormattedErrorMessage(); };
			Message = GetFormattedErrorMessage();
		}

		public Task RetryAsync()
		{
			return failedProducts.RetryAsync();
		}

		public void ClearMessage()
		{
			Message = string.Empty;
		}

		public bool CanRetry
		{
			get { return !failedProducts.RebootRequired; }
		}

		private string GetFormattedErrorMessage()
		{
			// The checks run in priority order: no failures gives empty text, and a required
			// reboot overrides everything else. One product gets its operation's single-product
			// text. Several products sharing one operation get that operation's plural text with
			// the count. Mixed operations, such as three products split across two operations, get
			// the generic format with 3.
			if (!failedProducts.Any())
			{
				return string.Empty;
			}
			if (failedProducts.RebootRequired)
			{
				return Resources.RebootRequired;
			}
			if (failedProducts.Count() == 1)
			{
				return failedProducts.Single().FailedOperation.GetSingleProductFailedDescription(failedProducts.Single().Name);
			}
			if (failedProducts.Select(product => product.FailedOperation).Distinct().Count() == 1)
			{
				return failedProducts.First().FailedOperation.GetMultipleProductFailedDescription(failedProducts.Count());
			}
			return string.Format(Resources.MultipleProductFailedToDownloadOrInstallFormat, failedProducts.Count());
		}

		private void NotifyMessageChanged()
		{
			MessageChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
