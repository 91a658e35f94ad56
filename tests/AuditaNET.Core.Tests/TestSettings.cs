using Xunit;

// Mono has been seen to crash (SIGSEGV while decoding metadata) when these test classes load
// their assemblies (ClosedXML, XmlSerializer) on parallel threads; they run one class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
