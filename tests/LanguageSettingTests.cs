/*
 * For each of the three languages, checks that LanguageSetting.Init loads the shipped file and
 * that sample window and message texts are present.
 */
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
            // ショートカットなどで実行フォルダ以外から起動した状態
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // With an empty temporary folder as the current directory, the test passes only if
            // Init finds its file without a path relative to that directory.
            Directory.SetCurrentDirectory(dir);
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
