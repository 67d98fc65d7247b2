// The parts' forms and dialogs share one message loop per thread under Mono, and a test that
// answers a modal dialog looks for it among the open forms: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
