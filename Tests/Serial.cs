using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// The tests share the registry and WinForms' one message loop, so they run one at a time,
	/// and leave no setting of theirs behind.
	/// </summary>
	[CollectionDefinition("Serial")]
	public class SerialCollection : ICollectionFixture<SerialCollection.Cleanup>
	{
		public class Cleanup : IDisposable
		{
			public void Dispose()
			{
				Installer.Clear();
			}
		}
	}
}
