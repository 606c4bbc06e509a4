using Xunit;

// The queue, host and server tests start threads and pipes of their own; run one class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
