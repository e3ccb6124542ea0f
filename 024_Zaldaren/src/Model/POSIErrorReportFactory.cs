/*
 * A delegate that builds an IErrorReport from a given Exception.
 */
using System;

namespace Zaldaren.Model;

public delegate IErrorReport ErrorReportFactory(Exception exception);
