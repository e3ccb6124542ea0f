/*
 * Outcome of the offline-license dialog: the entered license and a success flag.
 */
namespace ElbeLia.OfflineLicense.ViewModel;

public sealed record OfflineLicenseDialogResult(string License, bool Success);
