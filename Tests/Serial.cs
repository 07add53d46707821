using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The tests share the registry and WinForms' one message loop, so they run one at a time.
	/// </summary>
	[CollectionDefinition("Serial")]
	public class SerialCollection
	{
	}
}
