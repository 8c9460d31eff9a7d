using METV5;
using Xunit;

namespace MILETEC.Tests.METV5Views
{
    public class LicenceTests
    {
        /// <summary>
        /// An unreadable licence.LIC (not hex, hex that is no cipher text, empty) is refused and
        /// leaves the licensed device ID as it was.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("not a licence")]
        [InlineData("414243")]
        public void UnreadableLicenceIsRefused(string code)
        {
            licence.Id = "123";
            Assert.False(licence.checkCode(code));
            Assert.Equal("123", licence.Id);
        }
    }
}
