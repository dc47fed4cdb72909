// The app keeps its state in statics (SolderaApp), as on a device: one app test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
