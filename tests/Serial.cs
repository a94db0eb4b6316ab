// The game keeps its scene in statics (Manager.instance, PlayGamesPlatform.Instance): one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
