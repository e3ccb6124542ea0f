/*
 * Exposes the object to notify around applying translations.
 */
namespace Zaldaren.Globalization
{
    public interface ITranslationUnitWithNotificationProvider
    {
        ITranslationUnitWithNotification TranslationUnitWithNotifications { get; }
    }
}
