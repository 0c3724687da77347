/*
 * Loads one LanguageSetting per language, placed at the index of its LANGUAGE value, for the
 * CtrlSetting instances the tests build.
 */
using Xunit;

// カレントフォルダを切り替えるテストがあるため並列実行しない
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ControllerSetting.Tests
{
    /// <summary>
    /// MainWindow.Window_Loaded と同じく、実行フォルダの LanguageSetting.xml から3言語を読込む
    /// </summary>
    internal static class Languages
    {
        internal static LanguageSetting[] Load()
        {
            LanguageSetting[] lang = new LanguageSetting[3];
            for (int i = 0; i < lang.Length; i++)
            {
                lang[i] = new LanguageSetting();
                // The cast takes LANGUAGE values 0 to 2 to be the three languages.
                lang[i].Init((LANGUAGE)i);
            }
            return lang;
        }
    }
}
