/*
 * Immutable value holding the project, localization project and publish instance ids.
 */
using System;

namespace Zaldaren.Design.Localization;
public readonly record struct PublishOperationContext(string ProjectId, string LocalizationProjectId, Guid PublishInstanceId);
