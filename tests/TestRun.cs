using Xunit;

// Mono's WinForms driver serves one UI at a time: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
