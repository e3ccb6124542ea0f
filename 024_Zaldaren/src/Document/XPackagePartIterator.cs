/*
 * Lists every part reachable from a package, breadth-first: the package's own parts are queued
 * first, then each visited part's children are queued in turn. The whole list is built when
 * GetEnumerator is called, so an enumerator reflects the package as it was at that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaldaren.Package;

namespace Zaldaren.Document;

internal class XPackagePartIterator : IEnumerable<IPart>
{
    private IPackage _package;

    public XPackagePartIterator(IPackage package)
    {
        _package = package;
    }

    public IEnumerator<IPart> GetEnumerator()
    {
        return GetPartsByBreadthFirstTraversal();
    }

    private IEnumerator<IPart> GetPartsByBreadthFirstTraversal()
    {
        var reachableParts = new List<IPart>();
        var partsQueue = new Queue<IPart>();
        foreach (var currentPair in _package.Parts)
        {
            partsQueue.Enqueue(currentPair.Part);
        }

        while (partsQueue.Count > 0)
        {
            var currentPart = partsQueue.Dequeue();
            reachableParts.Add(currentPart);
            foreach (var currentPair in currentPart.Parts)
            {
                // Checking both the pending queue and the visited list keeps a shared or
                // cyclically referenced part from being listed twice. Both checks are linear
                // scans.
                if (!partsQueue.Contains(currentPair.Part) && !reachableParts.Contains(currentPair.Part))
                {
                    partsQueue.Enqueue(currentPair.Part);
                }
            }
        }

        return reachableParts.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
