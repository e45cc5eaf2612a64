// The tests open the reports' windows, which Mono's WinForms can't do from two threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
