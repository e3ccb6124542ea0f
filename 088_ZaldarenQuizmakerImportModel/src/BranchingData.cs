/*
 * Records a branching setting as its integer type and its BranchGuid, both read by property name
 * from the source object in the constructor.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public class BranchingData : ImportBase
{
    public int BranchingType { get; private set; }

    public Guid BranchGuid { get; private set; }

    public BranchingData(object branchingData)
    {
        this.BranchingType = GetProperty<int>(branchingData, "BranchingType");
        this.BranchGuid = GetProperty<Guid>(branchingData, "BranchGuid");
    }
}
