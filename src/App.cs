/*
 * Holds the application-wide state as static fields and resets it when the WPF application starts.
 * Startup takes the first command-line argument as the file to load, or an empty name when none is
 * given. It then sets up the log with output turned off and creates fresh AppSetting and
 * SettingParam objects. Other classes read and write these statics directly; for example,
 * AppSetting.Load sets LastGetCtrlVer and CtrlSetting.WriteSetting reads AppSetting.
 */
using System.Collections.Generic;
using System.Windows;
using TskCommon;
using SysCommon;

namespace ControllerSetting
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        #region メンバー変数
        public static LANGUAGE LangType;            // 言語区分
        /// <summary>
        /// Three entries, one per language. Lang indexes this array by (int)LangType, so LangType
        /// must convert to 0, 1 or 2, and that entry must be filled before Lang is read.
        /// </summary>
        public static LanguageSetting[] LangData = new LanguageSetting[3];

        /// <summary>言語設定</summary>
        public static LanguageSetting Lang { get { return LangData[(int)LangType]; } }


        public static SCREENID ScreenId;             // 画面ID

        public static Log log = new Log();              // ログクラス

        public static bool CtrlChangeFlag;          // コントローラ接続切替えフラグ

        public static string LoadFileName;  // ロードファイル名
        public static AppSetting AppSetting;        // アプリケーション設定

        public static CtrlSetting CtrlSetting;      // コントローラ設定

        public static List<SettingParam> SettingParam;          // 設定値パラメータ

        public static int CompVerResult;            // 対象か否かの比較結果
        public static bool VerGetFlag;              // バージョンを取得したかどうか(falseの場合はバージョンが分からないのでではなく、Client I/Fからバージョンが読めなかった)
        public static bool ForcedStopDefalut;       // 一時停止が使用可能な時の初期値をENABLEにするか。(Trueの場合はENABLEが初期値)
        public static string LastGetCtrlVer;        // 最後に取得したコントローラのバージョン
        #endregion

        #region 入力アプリケーションスタートアップ
        /// <summary>
        /// 入力アプリケーションスタートアップ
        /// </summary>
        /// <param name="sender">イベントオブジェクト</param>
        /// <param name="e">イベント</param>
        private void Application_Startup(object sender, StartupEventArgs e)
        {

            // 開くファイル名
            if (e.Args.Length == 0) LoadFileName = "";
            else LoadFileName = e.Args[0];


            log.AppName = "ControllerSetting";
            log.LogDir = "Log";
            log.ThreadName = "Monitor";
            log.Enable = false;

            ScreenId = SCREENID.MENU;

            CtrlChangeFlag = false;


            CompVerResult = 0;
            VerGetFlag = false;
            ForcedStopDefalut = false;

            // アプリケーション設定
            AppSetting = new AppSetting();
            SettingParam = new List<SettingParam>();

            // Starts empty here; AppSetting.Load later copies the file's CTRL_VERSION into it.
            LastGetCtrlVer = string.Empty;

        }
        #endregion

    }
}
