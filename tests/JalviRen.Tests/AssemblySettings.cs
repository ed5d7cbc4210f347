// WinForms under Mono crashes when test classes run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
