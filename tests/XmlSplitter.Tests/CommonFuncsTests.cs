/*
 * Checks CommonFuncs.IsValidEmailAddress with three addresses, expecting only the one with both an
 * @ and a dotted domain to pass.
 */
using Wpf.Utility;
using Xunit;

namespace XmlSplitter.Tests
{
    public class CommonFuncsTests
    {
        [Theory]
        [InlineData("user@example.com", true)]
        [InlineData("user.example.com", false)]
        [InlineData("user@example", false)]
        public void ActivationChecksTheEmailAddress(string email, bool valid)
        {
            Assert.Equal(valid, CommonFuncs.IsValidEmailAddress(email));
        }
    }
}
