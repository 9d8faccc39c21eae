// The engine stand-in is global state (scene, frame clock), so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
