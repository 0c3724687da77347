/*
 * Checks the sign of Global.VerCompare for equal, lower and higher versions, and that unreadable
 * versions compare as equal.
 */
using Xunit;

namespace ControllerSetting.Tests
{
    public class GlobalTests
    {
        [Fact]
        public void VerCompareOrdersVersionsPartByPart()
        {
            Assert.Equal(0, Global.VerCompare("1.20", "1.20"));
            Assert.True(Global.VerCompare("1.10", "1.20") < 0);
            Assert.True(Global.VerCompare("1.21", "1.20") > 0);
            // Parts compare as numbers, so 10 beats 9, even though "2.10" sorts before "2.9" as
            // text.
            Assert.True(Global.VerCompare("2.10", "2.9") > 0);
            // 不明なバージョンは同一扱い
            Assert.Equal(0, Global.VerCompare("", "1.20"));
            Assert.Equal(0, Global.VerCompare("Ver1", "1.20"));
        }
    }
}
