using System.Collections.Generic;
using Xunit;

namespace ControllerSetting.Tests
{
    public class CtrlSettingTests
    {
        [Fact]
        public void NewSettingNumbersChannelsAndStartsEachPatternWithItsChannel()
        {
            CtrlSetting setting = new CtrlSetting(Languages.Load(), new List<SettingParam>());

            Assert.Equal(30, setting.ChannelSetting.Channel.Length);
            for (int i = 0; i < 30; i++)
            {
                Assert.Equal(i + 1, setting.ChannelSetting.Channel[i].ChNo);
                Assert.Equal(i + 1, setting.PatternSetting.Pattern[i].PatternNo);
                Assert.Equal(i + 1, setting.PatternSetting.Pattern[i].ChItem[0].Value);
                Assert.Equal(0, setting.PatternSetting.Pattern[i].ChItem[1].Value);
            }
        }
    }
}
