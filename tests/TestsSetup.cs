// The program keeps its edition and its configuration folder in static state, which some tests set: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
