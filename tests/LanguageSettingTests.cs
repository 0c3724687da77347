using System;
using System.IO;
using Xunit;

namespace ControllerSetting.Tests
{
    public class LanguageSettingTests
    {
        [Fact]
        public void ShippedFileHoldsEveryTextOfEachLanguage()
        {
            // 利用者と同じく実行フォルダから起動した状態
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            foreach (LANGUAGE language in new[] { LANGUAGE.JAPANESE, LANGUAGE.ENGLISH, LANGUAGE.CHINESE })
            {
                LanguageSetting lang = new LanguageSetting();

                Assert.True(lang.Init(language), language + ": " + lang.ErrorText);

                string title = lang.GetWindowText(LANGUAGEID.MAIN_FORM, "TITLE");
                Assert.NotEqual("", title);
                Assert.NotEqual("テキスト未設定", title);
                Assert.Contains("{0}", lang.GetMessageText(LANGUAGEID.MESSAGE, "VERSION_UNMATCH_WARRNING"));
                Assert.EndsWith("\n", lang.GetMessageText(LANGUAGEID.MESSAGE, "OPEN_ERROR"));
            }
        }
    }
}
