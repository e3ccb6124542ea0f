/*
 * Exposes a Progress event for reporting project save progress.
 */
namespace ElbeLia.TeamSlides;

using System;
using Zaldaren.ComponentModel;

internal interface IProjectSaveProgress
{
    event ProgressEventHandler Progress;
}
