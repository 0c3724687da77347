/*
 * Tests for CtrlSetting: the initial numbering of channels and patterns, reading a .dat file built
 * by DatFile, the errors Read reports, and the independence of Clone. Each test builds fresh
 * instances through NewSetting, so state left by Read, such as ErrorText and FilePath, does not
 * carry over.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

namespace ControllerSetting.Tests
{
    public class CtrlSettingTests
    {
        private static CtrlSetting NewSetting()
        {
            // Each test in this file uses the three languages from Languages.Load and an empty
            // parameter list.
            return new CtrlSetting(Languages.Load(), new List<SettingParam>());
        }

        [Fact]
        public void NewSettingNumbersChannelsAndStartsEachPatternWithItsChannel()
        {
            CtrlSetting setting = NewSetting();

            // Both arrays hold 30 items and count from 0: index 4 holds ChNo 5 and PatternNo 5,
            // and that pattern's first step is channel 5 while its second step is 0.
            Assert.Equal(30, setting.ChannelSetting.Channel.Length);
            for (int i = 0; i < 30; i++)
            {
                Assert.Equal(i + 1, setting.ChannelSetting.Channel[i].ChNo);
                Assert.Equal(i + 1, setting.PatternSetting.Pattern[i].PatternNo);
                Assert.Equal(i + 1, setting.PatternSetting.Pattern[i].ChItem[0].Value);
                Assert.Equal(0, setting.PatternSetting.Pattern[i].ChItem[1].Value);
            }
        }

        [Fact]
        public void ReadPutsEachValueIntoItsChannelAndPattern()
        {
            // Every element in the file holds 1 except those set below, which is why channel 4's
            // torque is expected to read back as 1.
            string path = DatFile.Write(xml =>
            {
                DatFile.Set(xml, "COMMON_SETTING/BUZZER_VOLUME", "4");
                DatFile.Set(xml, "CHANNEL_SETTING/CH_3/CH_NAME", "ねじA");
                DatFile.Set(xml, "CHANNEL_SETTING/CH_3/TORQUE", "55");
                DatFile.Set(xml, "CHANNEL_SETTING/CH_30/COUNT", "12");
                DatFile.Set(xml, "PATTERN_SETTING/PATTERN_2/PATTERN_NAME", "組立");
                DatFile.Set(xml, "PATTERN_SETTING/PATTERN_2/NO2_CH", "7");
                DatFile.Set(xml, "PATTERN_SETTING/PATTERN_30/END_MOVE", "5");
            });
            CtrlSetting setting = NewSetting();

            Assert.True(setting.Read(path), setting.ErrorText);

            Assert.Equal(4, setting.CommonSetting.BuzzerVolume.Value);
            // Names in the file count from 1 and the arrays from 0: CH_3 lands in Channel[2],
            // PATTERN_2/NO2_CH lands in Pattern[1].ChItem[1], and PATTERN_30 lands in Pattern[29].
            Assert.Equal("ねじA", setting.ChannelSetting.Channel[2].ChName);
            Assert.Equal(55, setting.ChannelSetting.Channel[2].Torque.Value);
            Assert.Equal(1, setting.ChannelSetting.Channel[3].Torque.Value);
            Assert.Equal(12, setting.ChannelSetting.Channel[29].Count.Value);
            Assert.Equal("組立", setting.PatternSetting.Pattern[1].PatternName);
            Assert.Equal(7, setting.PatternSetting.Pattern[1].ChItem[1].Value);
            Assert.Equal(5, setting.PatternSetting.Pattern[29].EndMove.Value);
            Assert.Equal(Path.GetFileNameWithoutExtension(path), setting.FileName);
            Assert.Equal(path, setting.FilePath);
        }

        [Fact]
        public void ReadRefusesBadFilesAndAcceptsFilesOfOlderControllers()
        {
            CtrlSetting setting = NewSetting();
            // TORQUE accepts 1 to 100, so 101 makes Read fail, and ErrorText names the rejected
            // key.
            Assert.False(setting.Read(DatFile.Write(xml => DatFile.Set(xml, "CHANNEL_SETTING/CH_2/TORQUE", "101"))));
            Assert.Equal("Invalid value. \"TORQUE\"", setting.ErrorText);

            setting = NewSetting();
            // A missing channel key is a format error, unlike the two common keys removed below.
            Assert.False(setting.Read(DatFile.Write(xml => DatFile.Remove(xml, "CHANNEL_SETTING/CH_5/COUNT"))));
            Assert.Equal("Format error. \"COUNT\"", setting.ErrorText);

            // Ver1.20より前のコントローラ用のファイル
            setting = NewSetting();
            // These values are set before reading so the test can show that Read keeps them,
            // instead of failing, when IDLE_NG_TIME and FORCED_STOP are absent.
            setting.CommonSetting.IdleNgTime.Value = 30;
            setting.CommonSetting.ForcedStop.Value = 2;
            Assert.True(setting.Read(DatFile.Write(xml =>
            {
                DatFile.Remove(xml, "COMMON_SETTING/IDLE_NG_TIME");
                DatFile.Remove(xml, "COMMON_SETTING/FORCED_STOP");
            })), setting.ErrorText);
            Assert.Equal(30, setting.CommonSetting.IdleNgTime.Value);
            Assert.Equal(2, setting.CommonSetting.ForcedStop.Value);

            // 51文字でもShift_JISでは102バイト
            setting = NewSetting();
            Assert.False(setting.Read(DatFile.Write(xml => DatFile.Set(xml, "CHANNEL_SETTING/CH_1/CH_NAME", new string('あ', 51)))));
            // A failed read leaves FilePath empty.
            Assert.Equal("", setting.FilePath);

            string notXml = Path.GetTempFileName();
            File.WriteAllText(notXml, "not a settings file");
            setting = NewSetting();
            Assert.False(setting.Read(notXml));
            // For a file that is not XML, ErrorText holds the parser's own exception message
            // unchanged.
            Assert.Equal(Record.Exception(() => new XmlDocument().Load(notXml)).Message, setting.ErrorText);
        }

        [Fact]
        public void CloneGivesTheScreensACopyTheyCanEditAlone()
        {
            CtrlSetting original = NewSetting();
            CtrlSetting copy = original.Clone();

            copy.CommonSetting.BuzzerVolume.Value = 2;
            copy.ChannelSetting.Channel[0].Torque.Value = 77;
            copy.PatternSetting.Pattern[0].ChItem[0].Value = 9;

            // 5, 30 and 1 are the defaults of a new setting, and the edits made to the copy leave
            // them as they are.
            Assert.Equal(5, original.CommonSetting.BuzzerVolume.Value);
            Assert.Equal(30, original.ChannelSetting.Channel[0].Torque.Value);
            Assert.Equal(1, original.PatternSetting.Pattern[0].ChItem[0].Value);
        }
    }
}
