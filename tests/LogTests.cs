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
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            string file = Path.Combine(dir, "log.txt");
            Log log = new Log();

            log.Enable = false;
            log.LogWrite(Log.EM_LOGLEVEL.TRACE, "出力なし");
            Assert.False(File.Exists(file));

            log.Enable = true;
            log.LogWrite(Log.EM_LOGLEVEL.TRACE, "アプリケーション起動");
            log.LogWrite(Log.EM_LOGLEVEL.DEBUG, "デバッグ");

            string text = File.ReadAllText(file, Encoding.GetEncoding("shift_jis"));
            Assert.Contains("【TRACE】", text);
            Assert.Contains("アプリケーション起動", text);
            Assert.DoesNotContain("デバッグ", text);
        }
    }
}
