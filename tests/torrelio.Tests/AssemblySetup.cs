using Xunit;

// The library keeps process-wide session strings and opens windows: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
