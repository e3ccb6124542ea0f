/*
 * Immutable license data: a request token plus its start and expiration dates.
 */
using System;

namespace ElbeLia.OfflineLicense
{
    internal record StorylineLicense(string RequestToken, DateTime StartDate, DateTime ExpirationDate)
    {
    }
}
