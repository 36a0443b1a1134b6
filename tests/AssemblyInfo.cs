// Tests share process-wide state (the config folder variable, the options): run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
