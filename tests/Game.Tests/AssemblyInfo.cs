// The tests share static state (Host, Save, View.binder, EventDispatcher.global...), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
