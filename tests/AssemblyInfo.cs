using Xunit;

// The tests open forms and modal dialogs and look for them among the application's open forms:
// run one at a time so that no test answers another's dialog.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
