/*
 * Declares a handler delegate that takes a sender and continuation cancel args.
 */
namespace ElbeLia.Import.Common;

public delegate void ImportContentContinuationEventHandler(object sender,
    ImportContentContinuationCancelEventArgs args);
