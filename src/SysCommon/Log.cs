/*
 * Appends leveled text lines to one file per application, thread name and id, inside a
 * day-of-month folder under the log directory, and deletes a file last written in a different
 * month so each day folder is reused monthly. Each line carries the time, level, calling method
 * found from the stack trace and the caller's line number, encoded as Shift_JIS. Writes on one
 * instance are serialized by a private lock, while the minimum level is a static shared by every
 * instance. Any failure while writing is swallowed and the line is dropped.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading;
using System.IO;

namespace SysCommon
{
    public class Log
    {
        public static char DEF_SEPARATE = ' ';
        public static string[] LEVEL_STR = { "デバッグ", "トレース", "異常" };

        public enum EM_LOGCOL
        {
            DATETIME = 0,
            LEVEL,
            FUNC,
            MSG
        }

        public enum EM_LOGLEVEL
        {
            DEBUG = 0,
            TRACE,
            ERROR
        }

        /// <summary>
        /// カテゴリ別ログ出力用クラス
        /// </summary>
        public class LogCategory
        {
            public string Title { get; private set; }
            public string Value { get; private set; }

            public LogCategory(string title, string value)
            {
                this.Title = title;
                this.Value = value;
            }
        }

        /// <summary>
        /// Minimum level written, compared with the enum's integer; the default 1 drops DEBUG (0)
        /// and keeps TRACE and ERROR. It is static, so the LogLevel setter on any instance changes
        /// it for all.
        /// </summary>
        public static int logLevel = 1;

        /// <summary>
        /// When false, LogWrite returns before any file work.
        /// </summary>
        protected bool enable = true;
        public bool Enable { set { this.enable = value; } }
        public int LogLevel { set { logLevel = value; } }


        protected string logDir = Path.Combine(Directory.GetCurrentDirectory(), "Log");
        public string LogDir { set { logDir = value; } }

        protected string appName = "app";
        public string AppName { set { appName = value; } }

        protected string threadName = "thread";
        public string ThreadName { set { threadName = value; } }

        protected int id;
        public int Id { set { id = value; } }

        private object syncObj = new object();
        public Log() { }

        /// <summary>
        /// Copies location and naming settings; the clone starts enabled regardless of this
        /// instance and shares the static level.
        /// </summary>
        public virtual Log Clone()
        {
            return new Log { logDir = this.logDir, appName = this.appName, threadName = this.threadName, id = this.id };
        }

        /// <summary>
        /// Resolves the caller name here and passes it on with the caller's line number filled in
        /// by CallerLineNumber at the call site.
        /// </summary>
        public void LogWrite(
            EM_LOGLEVEL level,
            string data,
        [CallerLineNumber] int line = 0)
        {
            LogWrite(appName, threadName, id, level, data, GetCallFunction(), line);
        }

        /// <summary>
        /// 共通のLogWrite
        /// </summary>
        /// <param name="appName">アプリケーション名</param>
        /// <param name="threadName">スレッド名</param>
        /// <param name="id">ID</param>
        /// <param name="level">ログ出力レベル</param>
        /// <param name="data">出力データ</param>
        /// <param name="funcName">コール元クラス/メソッド名</param>
        /// <param name="line">コール元行番号</param>
        /// <returns>なし</returns>
        public void LogWrite(string appName, string threadName, int id, EM_LOGLEVEL level, string data, string funcName = "", [CallerLineNumber] int line = 0)
        {
            StreamWriter sw = null;
            if (!enable)
            {
                return;
            }
            if ((int)level < logLevel)
            {
                return;
            }
            DateTime now = DateTime.Now;
            // An empty name means the caller supplied none, so it is looked up from the current
            // stack.
            if (funcName == "") funcName = GetCallFunction();

            Monitor.Enter(syncObj);
            try
            {
                string df = MakeDirToday(now);
                string filename = GetFileName(appName, threadName, id);
                string logPath = Path.Combine(df, filename);
                UpdateFile(now, logPath);

                string str = FormatLogString(now, level, funcName, line, data);
                // Each call opens the file in append mode and closes it in finally, so no handle
                // is held between lines; ReadWrite sharing lets other readers and writers keep it
                // open meanwhile.
                sw = new StreamWriter(new FileStream(logPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), Encoding.GetEncoding("shift_jis"));
                sw.WriteLine(str);

            }
            catch (Exception)
            {

            }
            finally
            {
                if (sw != null) sw.Close();
                Monitor.Exit(syncObj);
            }
        }

        /// <summary>
        /// コール元クラス/メソッド名取得
        /// </summary>
        /// <returns>コール元クラス/メソッド名</returns>
        public string GetCallFunction()
        {
            string funcStr = "UnKnown";
            int startIndex = 0;

            string stackTrace = Environment.StackTrace;
            string[] stackFrame = stackTrace.Split(new string[] { "\r\n" }, StringSplitOptions.None);

            // Frames whose text contains any of these markers past its first character are
            // skipped, which passes over the Environment.StackTrace frame itself and frames of
            // this Log class.
            string[] invisibleStack = { "System.Environment", "Log.", ".WriteLog"};

            for (int i = 0; i < stackFrame.Length; i++)
            {
                bool isInvisible = false;
                for (int j = 0; j < invisibleStack.Length; j++)
                {
                    if (stackFrame[i].IndexOf(invisibleStack[j]) > 0)
                    {
                        isInvisible = true;
                    }
                }
                if (!isInvisible)
                {
                    // The first remaining frame is cleaned by replacing the 場所 marker, trimming,
                    // and cutting at the first '(' so the parameter list is dropped, e.g. a frame
                    // 場所 App.Form.Run(String s) yields App.Form.Run.
                    funcStr = stackFrame[i];
                    funcStr = funcStr.Replace("場所", " ");
                    funcStr = funcStr.Trim();
                    startIndex = funcStr.IndexOf('(');
                    funcStr = funcStr.Substring(0, startIndex);
                    break;
                }
            }
            return funcStr;
        }


        /// <summary>
        /// 当日ディレクトリ作成
        /// </summary>
        /// <param name="now">現在の日付</param>
        /// <returns>生成したディレクトリ名</returns>
        private string MakeDirToday(DateTime now)
        {
            // Folder is the day of month with two digits, e.g. the 5th gives logDir\05, so each
            // day folder is reused every month.
            string dirName = logDir + "\\" + now.ToString("dd");
            if (!Directory.Exists(dirName))
            {
                try
                {
                    Directory.CreateDirectory(dirName);
                }
                catch
                {
                    // Creation failures propagate to LogWrite, whose catch drops the line.
                    throw;
                }
            }
            return dirName;
        }

        private void UpdateFile(DateTime now, string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    // Only the month is compared, so a file from the same day of an earlier month
                    // is deleted and the day starts fresh; errors here go to the console and the
                    // append still proceeds.
                    if (File.GetLastWriteTime(filePath).Month != now.Month)
                    { File.Delete(filePath); }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// ファイル名生成
        /// </summary>
        /// <param name="appName">アプリケーション名</param>
        /// <param name="threadName">スレッド名</param>
        /// <param name="id">ID</param>
        /// <returns>ファイル名</returns>
        private string GetFileName(string appName, string threadName, int id)
        {
            string fileName = "";

            // An id of 0 leaves it out of the name, giving app_thread.tsv, while id 3 gives
            // app_thread3.tsv.
            if (id != 0)
            {
                fileName = appName + "_" + threadName + id.ToString() + ".tsv";
            }
            else
            {
                fileName = appName + "_" + threadName + ".tsv";
            }
            return fileName;
        }

        /// <summary>
        /// ログ出力用の文字列を生成
        /// </summary>
        /// <param name="now">現在日時</param>
        /// <param name="level">ログ出力レベル</param>
        /// <param name="funcName">関数名</param>
        /// <param name="line">行番号</param>
        /// <param name="data">出力データ</param>
        /// <returns>ログ出力用の文字列</returns>
        private string FormatLogString(DateTime now, EM_LOGLEVEL level, string funcName, int line, string data)
        {
            // Produces the timestamp to seconds, a dot and three-digit milliseconds (7 ms gives
            // 007), then the level name in 【】, the separator, and [Function]:name(line) before the
            // data.
            return now.ToString("yyyy/MM/dd HH:mm:ss.") + now.Millisecond.ToString("000") + "  :  "
                                                            + "【" + level.ToString() + "】" + DEF_SEPARATE.ToString() 
                                                            + "[Function]:" + funcName + "(" + line.ToString() + ")" + DEF_SEPARATE.ToString() + data;

        }
    }
}
