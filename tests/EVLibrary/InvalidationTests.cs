/*
 * Checks the invalidation flag sets. Union adds flags, and clearing removes only the flags named.
 * Testing or clearing never alters the shared static masks.
 */
using Galmevo.EVLibrary;
using Xunit;

namespace Tests.EVLibrary
{
	public class InvalidationTests
	{
		[Fact]
		public void MasksUnionTestAndClearOnlyTheirOwnFlags()
		{
			var state = new SPInvalidationSet();
			Assert.True(state.IsValid());
			state.Union(SPInvalidationSet.INVLD_TIMING, SPInvalidationSet.INVLD_LAYERS);
			Assert.True(state.IsInvalid(SPInvalidationSet.INVLD_TIMING));
			Assert.False(state.IsInvalid(SPInvalidationSet.INVLD_COORDS));
			// True because LAYERS was set even though COORDS was not: a test against several masks
			// passes if any one of them is set.
			Assert.True(state.IsInvalid(SPInvalidationSet.INVLD_COORDS, SPInvalidationSet.INVLD_LAYERS));
			state.Clear(SPInvalidationSet.INVLD_TIMING);
			Assert.False(state.IsInvalid(SPInvalidationSet.INVLD_TIMING));
			Assert.True(state.IsInvalid(SPInvalidationSet.INVLD_ALL));
			state.ClearAll();
			Assert.True(state.IsValid());
			// The shared masks are not changed by testing or clearing a set against them.
			Assert.True(SPInvalidationSet.INVLD_ALL.IsInvalid(SPInvalidationSet.INVLD_HOOKUP));
		}
	}
}
