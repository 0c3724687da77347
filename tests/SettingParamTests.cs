/*
 * Tests how a SettingParam parses input and formats values, using parameters of the first channel
 * of a new CtrlSetting.
 */
using System.Collections.Generic;
using Xunit;

namespace ControllerSetting.Tests
{
    public class SettingParamTests
    {
        /// <summary>
        /// Built once and shared by both tests, which only read its parameters.
        /// </summary>
        private static readonly ChannelItem Channel = new CtrlSetting(Languages.Load(), new List<SettingParam>()).ChannelSetting.Channel[0];

        [Fact]
        public void TryParseTakesIntegersFromFromToToInclusive()
        {
            SettingParam torque = Channel.Torque.Param;   // 1～100 %
            int val;

            // Both ends of 1 to 100 are accepted; values outside that range, decimals, letters and
            // the empty string are refused.
            Assert.True(torque.TryParse("1", out val));
            Assert.Equal(1, val);
            Assert.True(torque.TryParse("100", out val));
            Assert.False(torque.TryParse("0", out val));
            Assert.False(torque.TryParse("101", out val));
            Assert.False(torque.TryParse("5.5", out val));
            Assert.False(torque.TryParse("abc", out val));
            Assert.False(torque.TryParse("", out val));
        }

        [Fact]
        public void GetNumberTextScalesAddsTheUnitAndShowsOffForZero()
        {
            SettingParam time = Channel.FirstSpeedTime0.Param;          // 小数2桁 sec
            SettingParam checkTime = Channel.FasteningCheckTime.Param;  // 小数1桁 sec、0はOFF
            SettingParam lowerLimit = Channel.FasteningLowerLimit0.Param;

            // The stored integer is scaled by the parameter's decimal places, so 1234 with two
            // places becomes 12.34, followed by the unit unless false is passed.
            Assert.Equal("12.34 sec", time.GetNumberText(1234));
            Assert.Equal("12.34", time.GetNumberText(1234, false));
            Assert.Equal("0.00 sec", time.GetNumberText(0));
            // A zero with its own word shows that word, but with the unit turned off the check
            // time's zero shows as 0.0.
            Assert.Equal("OFF", checkTime.GetNumberText(0));
            Assert.Equal("0.0", checkTime.GetNumberText(0, false));
            Assert.Equal("DISABLE", lowerLimit.GetNumberText(0));
            Assert.Equal("55 %", Channel.Torque.Param.GetNumberText(55));
        }
    }
}
