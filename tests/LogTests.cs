/*
 * Checks Log output: no file while disabled, TRACE lines but no DEBUG lines while enabled, and
 * replacement of a file last written a month earlier.
 */
using System;
using System.IO;
using System.Text;
using SysCommon;
using Xunit;

namespace ControllerSetting.Tests
{
    public class LogTests
    {
        [Fact]
        public void EnabledLogWritesTraceButNotDebugAndDisabledLogWritesNothing()
        {
            // A fresh temporary folder means no file from an earlier run can satisfy or spoil the
            // checks.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // App と同じくフォルダ・アプリ名・スレッド名を設定
            Log log = new Log();
            log.LogDir = dir;
            log.AppName = "ControllerSetting";
            log.ThreadName = "Monitor";
            // 当日フォルダの「アプリ名_スレッド名.tsv」に出力される
            string file = Path.Combine(dir + "\\" + DateTime.Now.ToString("dd"), "ControllerSetting_Monitor.tsv");

            log.Enable = false;
            log.LogWrite(Log.EM_LOGLEVEL.TRACE, "出力なし");
            Assert.False(File.Exists(file));

            log.Enable = true;
            log.LogWrite(Log.EM_LOGLEVEL.TRACE, "アプリケーション起動");
            log.LogWrite(Log.EM_LOGLEVEL.DEBUG, "デバッグ");

            // The file is read as Shift_JIS so that the Japanese text matches.
            string text = File.ReadAllText(file, Encoding.GetEncoding("shift_jis"));
            Assert.Contains("【TRACE】", text);
            Assert.Contains("アプリケーション起動", text);
            Assert.DoesNotContain("デバッグ", text);

            // 前月に書かれたファイルは消してから書く
            File.SetLastWriteTime(file, DateTime.Now.AddMonths(-1));
            log.LogWrite(Log.EM_LOGLEVEL.TRACE, "アプリケーション終了");

            text = File.ReadAllText(file, Encoding.GetEncoding("shift_jis"));
            Assert.DoesNotContain("アプリケーション起動", text);
            Assert.Contains("アプリケーション終了", text);
        }
    }
}
