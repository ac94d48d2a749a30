using Xunit;

namespace Game.Tests
{
    /// <summary>Shared helpers that no screen reaches with these inputs, called as the game calls them.</summary>
    public class HelperTests
    {
        /// <summary>
        /// Backed by byte, so the conversion is checked for an underlying type other than int.
        /// </summary>
        enum eSmall : byte { None, One, Two }

        [Fact]
        public void ANumberBecomesAnEnumStoredInAByte()
        {
            Assert.Equal(eSmall.Two, EnumUtil.IntToEnum<eSmall>(2));
        }
    }
}
