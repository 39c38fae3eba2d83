using Xunit;

// The program keeps process-wide state (the database file, the messenger, the service locator),
// so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
