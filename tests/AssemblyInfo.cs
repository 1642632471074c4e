using Xunit;

// Settings folders, the working directory and the pack key are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
