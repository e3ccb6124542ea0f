/*
 * Settable fields of one xAPI statement: verb, statement type, target by type and Guid or custom
 * text, plus advanced JSON.
 */
using System;
using Zaldaren.Enums;
using Zaldaren.Model;
namespace Zaldaren.Design.Triggers;

public interface IXApiStatementData
{
    XApiVerb Verb { get; set; }
    XApiStatementType StatementType { get; set; }
    XApiTargetType TargetType { get; set; }
    Guid TargetGuid { get; set; }
    string CustomTarget { get; set; }
    string AdvancedJson { get; set; }
    string AdvancedDisplayName { get; set; }
}
