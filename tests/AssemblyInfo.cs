using Xunit;

// The tests open forms and modal dialogs, and the program joins its worker threads through its window; under Mono
// one test's dialogs and message loop must not run beside another's, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
