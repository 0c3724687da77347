/*
 * Checks that Clone of AppSetting returns a copy that later edits to the original's Syspara and
 * Connect do not reach.
 */
using Xunit;

namespace ControllerSetting.Tests
{
    public class AppSettingTests
    {
        [Fact]
        public void CloneKeepsTheSettingForARollback()
        {
            AppSetting original = new AppSetting();
            original.Connect.ComNo = "COM1";
            AppSetting saveData = (AppSetting)original.Clone();

            // 保存失敗時はこの控えに戻す
            original.Syspara.Language = LANGUAGE.ENGLISH;
            original.Connect.ComNo = "COM2";

            // JAPANESE is the default of a new AppSetting, because the language was changed only
            // after cloning.
            Assert.Equal(LANGUAGE.JAPANESE, saveData.Syspara.Language);
            Assert.Equal("COM1", saveData.Connect.ComNo);
        }
    }
}
