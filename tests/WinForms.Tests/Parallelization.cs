using Xunit;

// Windows Forms under Mono takes one screen thread at a time: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
