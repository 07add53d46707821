/*
 * Checks how CCustomException finds an error number: on the exception itself, or as a leading
 * number before "| " in another exception's Source. Rethrow turns that number into ErrorID and
 * strips it from Source. A missing wizard resource fails with its own number.
 */
using System;
using custom_exception;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The error-number rules every part's error paths rest on.
	/// </summary>
	[Collection("Serial")]
	public class CommonTests
	{
		[Fact]
		public void ErrorNumbers_AreFoundAndThrownOn()
		{
			Assert.True(CCustomException.CheckErrorIDExsists(new CCustomException(1370, "s", "l", "t")));
			Assert.True(CCustomException.CheckErrorIDExsists(new InvalidOperationException { Source = "3616| mscorlib" }));
			Assert.False(CCustomException.CheckErrorIDExsists(new InvalidOperationException { Source = "mscorlib" }));
			// A Source whose text before the separator isn't a number counts as having no number.
			Assert.False(CCustomException.CheckErrorIDExsists(new InvalidOperationException { Source = "x| mscorlib" }));

			CCustomException rethrown = Assert.Throws<CCustomException>(
				() => CCustomException.Rethrow(new InvalidOperationException("failed") { Source = "3616| mscorlib" }));
			Assert.Equal(3616u, rethrown.ErrorID);
			Assert.Equal("mscorlib", rethrown.Source);
		}

		[Fact]
		public void MissingResource_Fails1628()
		{
			using (Wizard wizard = new Wizard())
			{
				Assert.Equal("Continue >", wizard.Form.GetResource("BUTTON_CONTINUE"));
				Assert.Equal(1628u, Assert.Throws<CCustomException>(() => wizard.Form.GetResource("NO_SUCH_TEXT")).ErrorID);
			}
		}
	}
}
