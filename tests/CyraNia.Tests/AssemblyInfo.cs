using Xunit;

// The tests share one process's registry (Settings), environment (CYRANIA_DEVICE) and Windows Forms
// state, and Mono's registry fails when two threads open and close the same key at once, so the test
// classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
