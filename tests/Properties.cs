using Xunit;

// The game keeps static state (the engine stand-in, the data container), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
