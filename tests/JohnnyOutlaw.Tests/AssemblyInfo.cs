using Xunit;

// one display, one pointer: the games the tests start run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]
