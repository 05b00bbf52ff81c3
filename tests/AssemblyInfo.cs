// libgdiplus measures and draws text through pango, which is not safe to use from two threads at
// once under Mono: test collections that touch WinForms or GDI+ text would crash the test host
// when run side by side, so the collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
