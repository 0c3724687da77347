/*
 * Runs one serial exchange with a controller inside a small progress window, and the CommunMode
 * passed to the constructor picks which one: writing common, channel or pattern settings, reading
 * every setting back, or reading version information. Once the window has rendered,
 * Window_ContentRendered opens the port, CommandSend dispatches to the matching send or read
 * method, and the port is closed before the window shuts. Writes send one checksummed command per
 * item and need an exact SOK reply. Reads start with a request command, answer each item with SOK,
 * and end by answering the controller's RST. Results go back through Setting, ErrorText, PopResult
 * and fields on App.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using WinForms = System.Windows.Forms;
using System.Threading;

using SysCommon.Error;
using static SysCommon.Log;


namespace ControllerSetting
{
    public partial class PopCommunication : Window
    {
        /// <summary>
        /// Selects which exchange CommandSend runs; any value outside these five makes CommandSend
        /// return false.
        /// </summary>
        public enum CommunMode
        {
            Common, // 共通設定
            Channel, // CH設定
            Pattern, // CHパターン設定
            ReadSetting, //コントローラより設定読込
            ReadVersion  // バージョン情報取得
        }

        const byte CR = 0x0d;
        const byte LF = 0x0a;
        /// <summary>
        /// CR LF ends every frame built in this class and is handed to Serial.Intit as the receive
        /// delimiter.
        /// </summary>
        readonly byte[] DELIMITER = new byte[] { CR, LF };
        /// <summary>
        /// Exact reply that SendSerial requires after each write; during reads the same bytes are
        /// sent back as the acknowledgement that asks for the next item.
        /// </summary>
        readonly byte[] SOK = System.Text.Encoding.ASCII.GetBytes("SOK\r\n");
        /// <summary>
        /// A version request answered with exactly these bytes is not parsed; CheckRecv_Version
        /// stores the older version defaults instead.
        /// </summary>
        readonly byte[] CER = System.Text.Encoding.ASCII.GetBytes("CER\r\n");
        /// <summary>
        /// Exact reply ReadSerial expects on the final exchange of a read sequence when rst is
        /// true; MakeCommandRST builds the same bytes to end each write sequence.
        /// </summary>
        readonly byte[] RST = System.Text.Encoding.ASCII.GetBytes("RST\r\n");
        /// <summary>
        /// Counter shown in LabelProgress as "progLblMsg progLblVal/progLblMax"; SetProgressLabel
        /// resets it per phase and StepProgress advances it, separately from the ProgComm bar
        /// value.
        /// </summary>
        int progLblMax = 0;
        int progLblVal = 0;
        string progLblMsg;
        CommunMode Mode { get; set; }
        /// <summary>
        /// Supplies the port parameters and RetryCount, which bounds the number of attempts in both
        /// SendSerial and ReadSerial.
        /// </summary>
        Connection Connection { get; set; }
        /// <summary>
        /// Public so the caller can pick up values filled in by a read; the send methods only read
        /// from it, and the read methods write into its existing SettingData objects.
        /// </summary>
        public CtrlSetting Setting { get; private set; }
        /// <summary>
        /// -1 means every channel or pattern in SendChannel and SendPattern; any other value is the
        /// zero-based index of the single one to send. The read methods ignore it.
        /// </summary>
        int SettingIndex { get; set; }
        /// <summary>
        /// Holds the last failure reason; each failed attempt overwrites it, so after retries it
        /// holds the final attempt's error.
        /// </summary>
        public string ErrorText { get; set; }
        /// <summary>
        /// Read after the window closes: false on any failure and also after a successful
        /// ReadVersion, true after the other modes succeed.
        /// </summary>
        public bool PopResult { get; set; }

        /// <summary>
        /// Only prepares the window; no port is touched until ContentRendered. The setting object
        /// is the one the send methods read from and the read methods fill in place.
        /// </summary>
        public PopCommunication(double Height, double Width, Connection conn, CommunMode mode, CtrlSetting setting, int settingIndex)
        {
            InitializeComponent();

            // Min and max get the same values, which fixes the window at 30% of the given height
            // and 50% of the given width; for example 800 by 1200 gives 240 by 600.
            this.MinHeight = Height * 0.3;
            this.MaxHeight = Height * 0.3;
            this.MinWidth = Width * 0.5;
            this.MaxWidth = Width * 0.5;
            // These are defaults only; each send or read method sets Maximum to its own step
            // count.
            this.ProgComm.IsIndeterminate = false;
            this.ProgComm.Maximum = 100;
            this.ProgComm.Minimum = 0;
            this.ProgComm.Value = 0;

            Mode = mode;
            Connection = conn;
            Setting = setting;
            SettingIndex = settingIndex;
            ErrorText = "";
            // Starts as true and is cleared by Window_ContentRendered on failure, so it reflects
            // the outcome only after that handler has run.
            this.PopResult = true;

            if (Mode == CommunMode.ReadSetting)
            {// コントローラより設定読込
                this.LabelMessage.Content = App.Lang.GetWindowText(LANGUAGEID.COMMUNCATION_POP, "RECV_MESSAGE");
            }
            else if (Mode == CommunMode.ReadVersion)
            {// バージョン情報取得
                this.LabelMessage.Content = App.Lang.GetWindowText(LANGUAGEID.COMMUNCATION_POP, "VERSION_CHECKING_MESSAGE");
                // The version exchange is a single request, so there is no step count to show.
                this.ProgComm.Visibility = Visibility.Hidden;
            }
            else
            { // 共通設定、CH設定、CHパターン設定
                this.LabelMessage.Content = App.Lang.GetWindowText(LANGUAGEID.COMMUNCATION_POP, "SEND_MESSAGE");
            }
            this.LabelProgress.Content = "";
        }

        /// <summary>
        /// Runs the whole exchange synchronously on the UI thread once the window is visible;
        /// DoEvents and the sleeps let the window paint before the blocking serial work begins.
        /// Every path ends in Close, with PopResult and ErrorText set for the caller.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // シリアル設定
            Serial mySerial = new Serial();
            // Processes pending window messages so the popup is drawn before the thread blocks in
            // Sleep and serial I/O.
            WinForms.Application.DoEvents();
            if (Mode == CommunMode.ReadVersion)
            {
                // 処理は高速なので、画面が表示されない状態で感じてしまうのを防ぐため0.1秒停止
                Thread.Sleep(100);
            }
            else
            {
                // A longer pause before the setting transfers keeps the popup on screen for a
                // visible moment before the UI thread blocks.
                Thread.Sleep(500);
            }
            // 伝送条件設定
            mySerial.Intit(
                    Connection.ComNo,	// COMポート番号
                    Connection.BaudRate,	// 伝送レート
                    (Parity)Connection.Parity,	// パリティ
                    Connection.DataLength,		// データ長
                    (StopBits)Connection.StopBit,	// ストップビット長
                    Connection.RecvTimeOut,	// 受信タイムアウト時間（標準使用値500ms）
                    Connection.RetryCount,	// リトライ回数
                    DELIMITER		// デリミタ(byte配列で指定：CR or LF etc)
                    );

            // Built only for the trace log; the casts turn the stored integers into Parity and
            // StopBits names.
            string portData = string.Format("COM:{0} BaudRate:{1} DataBit:{2} Parity:{3} StopBit:{4}"
                , Connection.ComNo
                , Connection.BaudRate
                , (Parity)Connection.Parity
                , Connection.DataLength
                , (StopBits)Connection.StopBit);
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "ポートオープン " + portData);

            // シリアルオープン
            if (!mySerial.Open())
            {
                // 失敗
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "ポートオープン失敗 ErroeMessage:" + mySerial.ErrorText);
                // An Open failure returns before CommandSend, so this path has no port to close.
                this.ErrorText = mySerial.ErrorText;
                PopResult = false;
                Close();
                return;
            }

            // CommandSend returns false at the first failed item and leaves its reason in
            // ErrorText; the port is still closed before the window goes away.
            if (!CommandSend(mySerial))
            {
                mySerial.Close();
                App.log.LogWrite(EM_LOGLEVEL.TRACE, "ポートクローズ");
                PopResult = false;
                Close();
                return;
            }

            // シリアルクローズ
            mySerial.Close();
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "ポートクローズ");

            // Lets the final progress state paint before the pause and Close.
            WinForms.Application.DoEvents();
            if (Mode == CommunMode.ReadVersion)
            {
                // 画面を使用しないため、バージョン取得中の画面ポップアップ表示を防ぐため0.1秒停止
                Thread.Sleep(100);
                // A successful version read still sets false, the same value a failure gives, so
                // PopResult alone does not tell success from failure in this mode.
                PopResult = false;
            }
            else
            {
                Thread.Sleep(500);
                PopResult = true;
            }
            Close();
        }

        /// <summary>
        /// Dispatches on Mode to exactly one transfer method and passes its result through; the
        /// port is already open and the caller closes it.
        /// </summary>
        private bool CommandSend(Serial serial)
        {
            if (Mode == CommunMode.Common)
            {// 共通設定
                if (!SendCommon(serial)) { return false; }
            }
            else if (Mode == CommunMode.Channel)
            {// CH設定
                if (!SendChannel(serial)) { return false; }
            }
            else if (Mode == CommunMode.Pattern)
            {// CHパターン設定
                if (!SendPattern(serial)) { return false; }
            }
            else if (Mode == CommunMode.ReadSetting)
            {//  コントローラより設定読込
                if (!ReadSetting(serial)) { return false; }
            }
            else if (Mode == CommunMode.ReadVersion)
            {//  バージョン情報取得
                if (!ReadVersion(serial)) { return false; }
            }
            else
            {
                // An unknown mode fails without setting ErrorText.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends each common item as COM:n:value, with n the list index plus 1, then sends RST;
        /// SetCommonList picks 12 or 13 items from the stored controller version.
        /// </summary>
        private bool SendCommon(Serial serial)
        {
            CommonSetting set = this.Setting.CommonSetting;
            string opCommon = "共通設定:{0} 送信";

            App.log.LogWrite(EM_LOGLEVEL.TRACE, "共通設定送信開始");

            string[] itemName = null;
            SettingData[] data = null;
            SetCommonList(out itemName, out data, set);
            // The label maximum is one less than the list length because index 6 is never sent;
            // for example 13 items give 12 steps.
            this.SetProgressLabel(App.Lang.GetWindowText(LANGUAGEID.COMMUNCATION_POP, "PROGMSG_COMMON_SEND"), data.Length - 1);

            this.ProgComm.Maximum = data.Length - 1;
            for (int i = 0; i < data.Length; i++)
            {
                // Index 6, the setting-lock item, is skipped, but the other items keep numbers
                // tied to their list position, so index 7 is still sent as item 8.
                if (i != 6)
                {
                    App.log.LogWrite(EM_LOGLEVEL.TRACE, string.Format(opCommon, itemName[i]));
                    // i + 1 turns the zero-based list index into the one-based item number the COM
                    // frame carries.
                    if (!SendSerial(serial, MakeCommandCOM(i + 1, data[i].Value)))
                    {
                        return false;
                    }

                    // The 100 ms pause after each acknowledged item paces the writes; StepProgress
                    // also pumps messages so the label updates.
                    StepProgress(100);
                }
            }
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "リセットコマンド送信");
            // RST closes the write sequence and, like every item, must be answered with SOK.
            if (!SendSerial(serial, MakeCommandRST()))
            {
                return false;
            }

            App.log.LogWrite(EM_LOGLEVEL.TRACE, "共通設定送信完了");

            return true;
        }

        /// <summary>
        /// Sends the measurement method first, then each item of SetChannelList as a CST frame for
        /// every selected channel, and finishes with RST; the first failed frame stops the
        /// transfer.
        /// </summary>
        private bool SendChannel(Serial serial)
        {
            ChannelSetting settingCh = Setting.ChannelSetting;
            CommonSetting settingCommon = Setting.CommonSetting;
            string[] itemName = null;
            SettingData[] data = null;
            int maxChCount = 0;
            int loopCount = 0;
            int maxLoop = 0;
            int settingSleep = 0;
            string opCh = "CH設定:CH[{0}] {1} 送信";
            // -1 selects all channels. The step counts are fixed totals: 27 for one channel is the
            // measurement-method frame plus the 26 channel items.
            if (SettingIndex == -1)
            {// 全CH設定
                loopCount = 0;
                maxLoop = ChannelSetting.CHANNEL_MAX;
                // Fixed progress maximum for a full transfer; StepProgress caps the bar value at
                // Maximum but not the label counter.
                maxChCount = 781;
                // The full transfer pauses 10 ms per item and a single channel 100 ms, which keeps
                // the long run shorter.
                settingSleep = 10;
            }
            else
            {// 単一CH設定
                loopCount = SettingIndex;
                maxLoop = SettingIndex + 1;
                maxChCount = 27;
                settingSleep = 100;
            }
            this.SetProgressLabel(App.Lang.GetWindowText(LANGUAGEID.COMMUNCATION_POP, "PROGMSG_CHANNEL_SEND"), maxChCount);
            this.ProgComm.Maximum = maxChCount;

            App.log.LogWrite(EM_LOGLEVEL.TRACE, "CH設定送信開始");

            // 計測方法を分けるパラメータ送信
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "共通設定:計測方法 送信");
            // Item 2 of the common settings goes out before any channel data, since the same
            // measurement method value decides in SetChannelList which variant of five time and
            // limit items is sent.
            if (!SendSerial(serial, MakeCommandCOM(2, settingCommon.MeasurementMethod.Value)))
            {
                return false;
            }
            StepProgress(settingSleep);

            for (int i = loopCount; i < maxLoop; i++)
            {
                // The list is rebuilt for each channel because its entries are that channel's own
                // SettingData objects.
                SetChannelList(out itemName, out data, settingCh.Channel[i], settingCommon.MeasurementMethod.Value);
                for (int j = 0; j < data.Length; j++)
                {
                    App.log.LogWrite(EM_LOGLEVEL.TRACE, string.Format(opCh, i + 1, itemName[j]));
                    // MakeCommandCST adds 1 to the channel index and j + 1 gives the item number;
                    // for example i = 0 and j = 3 sends CST:1:4:value, the torque item.
                    if (!SendSerial(serial, MakeCommandCST(i, j + 1, data[j].Value)))
                    {
                        return false;
                    }
                    StepProgress(settingSleep);
                }
            }
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "リセットコマンド送信");
            if (!SendSerial(serial, MakeCommandRST()))
            {
                return false;
            }

            App.log.LogWrite(EM_LOGLEVEL.TRACE, "CH設定送信完了");
            return true;
        }

        /// <summary>
        /// Sends one PST frame per selected pattern, each carrying all of that pattern's items in a
        /// single frame, then RST.
        /// </summary>
        private bool SendPattern(Serial serial)
        {
            PatternSetting setting = Setting.PatternSetting;
            int maxPtnCount = 0;
            int loopCount = 0;
            int maxLoop = 0;
            string opPtn = "CHパターン設定:CHパターン[{0}] 送信";

            // -1 sends all PATTERN_MAX patterns; otherwise only the pattern at SettingIndex is
            // sent, so the step count is 1.
            if (SettingIndex == -1)
            {// 全CHパターン設定
                loopCount = 0;
                maxLoop = PatternSetting.PATTERN_MAX;
                maxPtnCount = PatternSetting.PATTERN_MAX;
            }
            else
            {// 単一CHパターン設定
                loopCount = SettingIndex;
                maxLoop = SettingIndex + 1;
                maxPtnCount = 1;
            }
            this.SetProgressLabel(App.Lang.GetWindowText(LANGUAGEID.COMMUNCATION_POP, "PROGMSG_PATTERN_SEND"), maxPtnCount);
            // The bar and the label both count one step per PST frame.
            this.ProgComm.Maximum = maxPtnCount;

            App.log.LogWrite(EM_LOGLEVEL.TRACE, "CHパターン設定送信開始");

            for (int i = loopCount; i < maxLoop; i++)
            {
                App.log.LogWrite(EM_LOGLEVEL.TRACE, string.Format(opPtn, i + 1));
                if (!SendSerial(serial, MakeCommandPST(i, setting.Pattern[i])))
                {
                    return false;
                }

                StepProgress(100);
            }
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "リセットコマンド送信");
            if (!SendSerial(serial, MakeCommandRST()))
            {
                return false;
            }
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "CHパターン設定送信完了");

            return true;
        }

        /// <summary>
        /// Sends one frame and waits for its reply, retrying with the same bytes up to
        /// Connection.RetryCount times. An attempt succeeds only when the reply is exactly SOK CR
        /// LF; I/O failures and other replies are both retried.
        /// </summary>
        private bool SendSerial(Serial serial, byte[] send)
        {
            byte[] recv = null;
            int retry = 0;
            //データ送信->データ受信->チェック を指定数分実施
            for (retry = 0; retry < Connection.RetryCount; retry++)
            {
                // データ送受信
                if (!serial.SendRecv(send, out recv))
                {//送受信失敗
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "データ送受信異常 ErroeMessage:" + serial.ErrorText);
                    this.ErrorText = serial.ErrorText;
                    continue;
                }

                // チェック
                if (!SOK.SequenceEqual(recv))
                {//異常応答
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "応答異常");
                    this.ErrorText = "Response Error.";
                    continue;
                }
                App.log.LogWrite(EM_LOGLEVEL.TRACE, "データ送受信正常");
                return true;
            }

            // retry equals RetryCount here; with a RetryCount of zero or less the loop never runs
            // and the method fails without sending anything.
            App.log.LogWrite(EM_LOGLEVEL.ERROR, "リトライオーバー リトライ数:" + retry.ToString());
            return false;
        }

        /// <summary>
        /// Reads the three setting groups in a fixed order, each as its own request and acknowledge
        /// sequence ending in RST. The first failure stops the rest, and values read before it stay
        /// in Setting.
        /// </summary>
        private bool ReadSetting(Serial serial)
        {
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "共通設定 取得開始");
            // Set once for all three phases: SetProgressLabel resets only the label counter, so
            // the bar keeps climbing across the common, channel and pattern reads until it is
            // capped here.
            this.ProgComm.Maximum = 823;
            // 共通設定取得
            if (!ReadCommon(serial))
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "共通設定 取得失敗");
                return false;
            }

            App.log.LogWrite(EM_LOGLEVEL.TRACE, "CH設定 取得開始");
            // CH設定取得
            if (!ReadChannel(serial))
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "CH設定 取得失敗");
                return false;
            }

            App.log.LogWrite(EM_LOGLEVEL.TRACE, "CHパターン設定 取得開始");
            // CHパターン設定取得
            if (!ReadPattern(serial))
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "CHパターン設定 取得失敗");
                return false;
            }

            App.log.LogWrite(EM_LOGLEVEL.TRACE, "コントローラ設定取得完了");
            return true;
        }

        /// <summary>
        /// The first exchange sends COS; every later one sends SOK, which acknowledges the previous
        /// item and asks for the next. Each reply must be COM:n:value, with n matching the list
        /// position plus 1.
        /// </summary>
        private bool ReadCommon(Serial serial)
        {
            CommonSetting set = this.Setting.CommonSetting;
            string opCommon = "共通設定:{0} 取得";
            byte[] send = null;
            byte[] recv = null;
            string[] itemName = null;
            SettingData[] data = null;
            string[] array;
            // The list length must match what the controller sends, and it comes from the stored
            // Ctrl_Version, so this relies on that field already holding the connected
            // controller's version.
            SetCommonList(out itemName, out data, set);
            this.SetProgressLabel(App.Lang.GetWindowText(LANGUAGEID.COMMUNCATION_POP, "PROGMSG_COMMON_RECV"), data.Length);
            send = MakeCommandCOS();
            for (int i = 0; i < data.Length; i++)
            {
                App.log.LogWrite(EM_LOGLEVEL.TRACE, string.Format(opCommon, itemName[i]));
                // データ送受信
                if (!ReadSerial(serial, send, out recv, false))
                {
                    return false;
                }

                // チェック
                if (!CheckRecv(recv, "COM", out array))
                {
                    return false;
                }

                // 格納
                if (!SetDataCommon(array, i + 1, data[i])) { return false; }

                // Reads pause 10 ms per item, much less than the 100 ms used for common writes.
                StepProgress(10);
                // From here on SOK is the request; after the last item it is sent once more below
                // to receive the closing RST.
                send = SOK;
            }
            // 最終データ送受信
            if (!ReadSerial(serial, send, out recv, true))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends VER once. App.VerGetFlag stays raised for the exchange so ReadSerial makes only
        /// one attempt, and every exit path lowers it again.
        /// </summary>
        private bool ReadVersion(Serial serial)
        {
            byte[] send = null;
            byte[] recv = null;
            string[] data = null;
            send = MakeCommandVER();

            App.VerGetFlag = true;
            // データ送受信
            if (!ReadSerial(serial, send, out recv, false))
            {
                App.VerGetFlag = false;
                return false;
            }

            // チェック
            if (!CheckRecv_Version(recv, "_Ver", out data))
            {
                App.VerGetFlag = false;
                return false;
            }

            App.VerGetFlag = false;
            return true;
        }

        /// <summary>
        /// Sends CHS and expects a COM reply carrying item 2, the measurement method, which is
        /// stored before the channel loop because SetChannelList uses it to choose which
        /// SettingData objects receive the values. Each channel item then arrives as
        /// CST:ch:item:value in reply to an SOK.
        /// </summary>
        private bool ReadChannel(Serial serial)
        {
            ChannelSetting set = this.Setting.ChannelSetting;
            CommonSetting settingCommon = Setting.CommonSetting;
            string[] itemName = null;
            SettingData[] data = null;
            byte[] recv = null;
            string[] array = null;
            string opCh = "CH設定:CH[{0}] {1} 取得";
            // The same fixed label maximum SendChannel uses for a full channel transfer.
            this.SetProgressLabel(App.Lang.GetWindowText(LANGUAGEID.COMMUNCATION_POP, "PROGMSG_CHANNEL_RECV"), 781);

            // 計測方法を分けるパラメータ取得
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "共通設定:計測方法 取得");
            if (!ReadSerial(serial, MakeCommandCHS(), out recv, false))
            {
                return false;
            }
            if (!CheckRecv(recv, "COM", out array))
            {
                return false;
            }
            // This reply overwrites the MeasurementMethod value that ReadCommon stored earlier.
            if (!SetDataCommon(array, 
                2, 
                settingCommon.MeasurementMethod)
                ) { return false; }
            this.StepProgress(10);

            // CH設定取得（現CH）
            for (int i = 0; i < ChannelSetting.CHANNEL_MAX; i++)
            {
                // Every channel is read, whatever SettingIndex holds; the list is rebuilt per
                // channel so values land in that channel's objects, with the method read above
                // selecting variant 0 or 1.
                SetChannelList(out itemName, out data, set.Channel[i], settingCommon.MeasurementMethod.Value);
                for (int j = 0; j < data.Length; j++)
                {
                    App.log.LogWrite(EM_LOGLEVEL.TRACE, string.Format(opCh, i + 1, itemName[j]));
                    // データ送受信
                    if (!ReadSerial(serial, SOK, out recv, false))
                    {
                        return false;
                    }
                    // チェック
                    if (!CheckRecv(recv, "CST", out array)) { return false; }

                    // 格納
                    if (!SetDataChannel(array, i + 1, j + 1, data[j])) { return false; }
                    // One step per channel item, with the label counting toward the same total as
                    // the full channel send.
                    StepProgress(10);
                }
            }
            // 最終データ送受信
            if (!ReadSerial(serial, SOK, out recv, true))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends PTS first and then SOK before each following pattern; each reply is one whole
        /// pattern as a PST frame, and a final SOK fetches the closing RST.
        /// </summary>
        private bool ReadPattern(Serial serial)
        {
            PatternSetting setting = Setting.PatternSetting;
            byte[] send = null;
            byte[] recv = null;
            string[] array = null;
            string opPtn = "CHパターン設定:CHパターン[{0}] 取得";
            this.SetProgressLabel(App.Lang.GetWindowText(LANGUAGEID.COMMUNCATION_POP, "PROGMSG_PATTERN_RECV"), PatternSetting.PATTERN_MAX);

            // CHパターン設定取得
            send = MakeCommandPTS();
            for (int i = 0; i < PatternSetting.PATTERN_MAX; i++)
            {
                App.log.LogWrite(EM_LOGLEVEL.TRACE, string.Format(opPtn, i + 1));

                // データ送受信
                if (!ReadSerial(serial, send, out recv, false))
                {
                    return false;
                }

                // チェック
                if (!CheckRecv(recv, "PST", out array))
                {
                    return false;
                }

                // 格納
                if (!SetDataPattern(array, i + 1, setting.Pattern[i]))
                {
                    return false;
                }

                StepProgress(10);
                // SOK now acknowledges the pattern just stored and requests the next one.
                send = SOK;
            }

            // 最終データ送受信
            if (!ReadSerial(serial, send, out recv, true))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends one frame and returns whatever reply arrives, retrying only on I/O failure; the
        /// caller checks the content. When rst is true, the reply must be exactly RST and SOK is
        /// then sent without waiting for an answer. A wrong reply in that case fails at once
        /// instead of being retried.
        /// </summary>
        private bool ReadSerial(Serial serial, byte[] send, out byte[] recv, bool rst)
        {
            recv = null;
            int retry = 0;
            //データ送信->データ受信->チェック を指定数分実施
            for (retry = 0; retry < Connection.RetryCount; retry++)
            {
                // バージョン取得で失敗した場合は抜ける
                if (App.VerGetFlag && 0 < retry)
                {
                    // During a version request no second attempt is made: the first I/O failure
                    // ends the read.
                    return false;
                }

                // データ送受信
                if (!serial.SendRecv(send, out recv))
                {//送受信失敗
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "データ送受信異常 ErroeMessage:" + serial.ErrorText);
                    this.ErrorText = serial.ErrorText;
                    continue;
                }

                // rstがtrueのときはSOKを送信
                if (rst)
                {
                    // 受信データチェック
                    if (!RST.SequenceEqual(recv))
                    {//異常応答
                        App.log.LogWrite(EM_LOGLEVEL.ERROR, "データ受信異常 ");
                        this.ErrorText = "RecvData Error.";
                        return false;
                    }

                    // 送信
                    if (!serial.Send(SOK))
                    {
                        App.log.LogWrite(EM_LOGLEVEL.ERROR, "データ送信異常 ErroeMessage:" + serial.ErrorText);
                        this.ErrorText = serial.ErrorText;
                        return false;
                    }
                }
                // Reached after the first successful exchange; with rst false the reply is
                // returned unchecked.
                return true;
            }

            App.log.LogWrite(EM_LOGLEVEL.ERROR, "リトライオーバー リトライ数:" + retry.ToString());
            return false;
        }

        /// <summary>
        /// Validates a reply laid out as body, '@', checksum byte, CR, LF, then splits the body on
        /// ':' and requires the first field to equal rcvComm; for example COM:2:1@ followed by the
        /// sum byte and CR LF yields COM, 2 and 1.
        /// </summary>
        private bool CheckRecv(byte[] recv, string rcvComm, out string[] dataArray)
        {
            dataArray = null;

            // サイズチェック
            if (recv.Length <= 4)
            {
                // The four trailer bytes are '@', checksum, CR and LF, so a frame needs at least
                // one body byte to pass.
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ長異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }

            // 終端チェック
            if (recv[recv.Length - 2] != CR || recv[recv.Length - 1] != LF)
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "終端異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }

            // アットマークチェック
            if (recv[recv.Length - 4] != '@')
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データアットマークなし");
                this.ErrorText = "RecvData Error.";
                return false;
            }

            // チェックサム
            byte sum = GetSumValue(recv);
            // The checksum covers every byte before the '@' and must equal the byte right after
            // it.
            if (recv[recv.Length - 3] != sum)
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "チェックサム異常");
                this.ErrorText = "CheckSum Error.";
                return false;
            }

            // 格納
            byte[] parseDataArray = new byte[recv.Length - 4];
            // Copies only the body, dropping the four trailer bytes, before decoding it as ASCII.
            Array.Copy(recv, 0, parseDataArray, 0, recv.Length - 4);
            string str = System.Text.Encoding.ASCII.GetString(parseDataArray);
            dataArray = str.Split(':');
            if (dataArray == null || dataArray.Length == 0)
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データフォーマット異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }

            // コマンド
            if (dataArray[0] != rcvComm)
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データコマンド異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles the reply to VER. An exact CER reply stores the older version defaults; any
        /// other reply is parsed as two checksummed lines into controller and driver model and
        /// version. Either way the new version is compared with the last one read, the forced-stop
        /// default is decided, settings are saved, and LastGetCtrlVer is updated last.
        /// </summary>
        private bool CheckRecv_Version(byte[] recv, string rcvComm, out string[] data)
        {
            data = null;
            if (CER.SequenceEqual(recv))
            {
                //バージョン情報を1.10とする
                App.AppSetting.Syspara.Ctrl_Model = Define.CTRL_MODEL_PRE;
                App.AppSetting.Syspara.Ctrl_Version = Define.CTRL_VER_PRE;
                // The driver fields are cleared because a CER reply carries no driver data.
                App.AppSetting.Syspara.Drv_Model = "";
                App.AppSetting.Syspara.Drv_Version = "";
            }
            else
            {
                // サイズチェック
                if (recv.Length <= 4)
                {
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ長異常");
                    this.ErrorText = "RecvData Error.";
                    return false;
                }

                // 終端チェック
                if (recv[recv.Length - 2] != CR || recv[recv.Length - 1] != LF)
                {
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "終端異常");
                    this.ErrorText = "RecvData Error.";
                    return false;
                }

                //　改行位置探索
                int kaigyouPos = 0;
                int endPos = 0;
                int kaigyouCnt = 0;
                for (int i = 0; i < recv.Length; i++)
                {
                    if (recv[i] == ',')
                    {
                        kaigyouCnt++;
                        if (1 < kaigyouCnt)
                        {
                            endPos = i;
                            break;
                        }
                        // Only the first comma's index is kept in kaigyouPos; the loop stops at
                        // the second.
                        kaigyouPos = i;
                    }
                }

                // 無ければエラー
                if (kaigyouPos == 0 || endPos == 0)
                {
                    // A first comma at index 0 also ends up here, since 0 doubles as "not found".
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データカンマなし");
                    this.ErrorText = "RecvData Error.";
                    return false;
                }

                // チェックサム(1行目）
                if (!SplitByteData(recv, kaigyouPos + 4, 0))
                {
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "1行目チェックサム異常");
                    this.ErrorText = "CheckSum Error.";
                    return false;
                }

                // チェックサム(2行目）
                if (!SplitByteData(recv, recv.Length - (kaigyouPos + 4), kaigyouPos + 4))
                {
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "2行目チェックサム異常");
                    this.ErrorText = "CheckSum Error.";
                    return false;
                }

                // 格納
                byte[] parseDataArray = new byte[recv.Length - 4];
                Array.Copy(recv, 0, parseDataArray, 0, recv.Length - 4);
                string str = System.Text.Encoding.ASCII.GetString(parseDataArray);
                string[] separator = { "\r\n", "_Ver" };
                data = str.Split(separator, System.StringSplitOptions.None);
                // Four parts and a comma in data[1] are required because that comma and the
                // checksum byte after it are removed from data[1] below, turning "1,s" into 1.
                if (data == null || data.Length < 4 || data[1].IndexOf(",") < 0)
                {
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データフォーマット異常");
                    this.ErrorText = "RecvData Error.";
                    return false;
                }

                // ","の部分を削除
                data[1] = data[1].Remove(data[1].IndexOf(","), 2);
                //App.AppSettingに格納
                App.AppSetting.Syspara.Ctrl_Model = data[0];
                App.AppSetting.Syspara.Ctrl_Version = data[1];
                App.AppSetting.Syspara.Drv_Model = data[2];
                App.AppSetting.Syspara.Drv_Version = data[3];
            }

            // バージョン判定
            string ctrlVer = App.AppSetting.Syspara.Ctrl_Version;
            // Compares the new version with the one read last time, before LastGetCtrlVer is
            // overwritten at the end of this method.
            App.CompVerResult = Global.VerCompare(ctrlVer, App.LastGetCtrlVer);
            // バージョンが1.20のとき強制停止のデフォルト値　0に変更
            if (ctrlVer == Define.CTRL_VER_SUPPORTED)
            {
                // The forced-stop default flag is raised only on a change from the older version
                // to the supported one; reading the supported version again, or reading any other
                // version, clears it.
                if (App.LastGetCtrlVer == Define.CTRL_VER_PRE)
                {
                    App.ForcedStopDefalut = true;
                }
                else
                {
                    App.ForcedStopDefalut = false;
                }
            }
            else
            {
                App.ForcedStopDefalut = false;
            }
            // 取得したバージョンと機種を保存
            SaveVersionInfo();

            // 最新バージョン取得
            App.LastGetCtrlVer = App.AppSetting.Syspara.Ctrl_Version;
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "データ送受信正常");
            return true;

        }

        /// <summary>
        /// Copies splitPos bytes starting at recvPos and checks that the byte three from the end of
        /// that slice equals the sum of all bytes before its last four.
        /// </summary>
        private bool SplitByteData(byte[] recv, int splitPos, int recvPos)
        {
            byte[] parseData = new byte[splitPos];
            Array.Copy(recv, recvPos, parseData, 0, splitPos);
            byte sum = GetSumValue(parseData);
            if (parseData[splitPos - 3] != sum)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Validates a split COM reply of exactly three fields, requires its item number to equal
        /// itemNo and its value to lie within data.Param, and only then writes data.Value; on
        /// failure data keeps its previous value.
        /// </summary>
        private bool SetDataCommon(string[] dataArray, int itemNo, SettingData data)
        {
            int recvNo = 0;
            int recvVal = 0;
            if (dataArray.Length != 3) // 受信データフォーマット異常
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データフォーマット異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            // 項目チェック
            if (!int.TryParse(dataArray[1], out recvNo))
            {
                // 受信データ項目No異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ項目値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            if (recvNo != itemNo)
            {
                // 受信データ項目No異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ項目値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }

            // パラメータチェック
            if (!int.TryParse(dataArray[2], out recvVal))
            {
                // パラメータ値異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ設定値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            // Both bounds are inclusive; for example with From 0 and To 3, a received 4 is
            // rejected and 3 is accepted.
            if (recvVal < data.Param.From || data.Param.To < recvVal)
            {
                // パラメータ値異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ設定値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            data.Value = recvVal;
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "データ送受信正常");
            return true;
        }

        /// <summary>
        /// Applies the checks of SetDataCommon to a four-field CST reply, comparing the channel
        /// number before the item number.
        /// </summary>
        private bool SetDataChannel(string[] dataArray, int chNo, int itemNo, SettingData data)
        {
            int recvNo = 0;
            int recvVal = 0;
            if (dataArray.Length != 4) // 受信データフォーマット異常
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データフォーマット異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            // CHNoチェック
            if (!int.TryParse(dataArray[1], out recvNo))
            {
                // 受信データCHNo異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データCH値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            if (recvNo != chNo)
            {
                // 受信データCHNo異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データCH値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            // 項目チェック
            if (!int.TryParse(dataArray[2], out recvNo))
            {
                // 受信データ項目No異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ項目値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            if (recvNo != itemNo)
            {
                // 受信データ項目No異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ項目値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }

            // パラメータチェック
            if (!int.TryParse(dataArray[3], out recvVal))
            {
                // パラメータ値異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ設定値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            if (recvVal < data.Param.From || data.Param.To < recvVal)
            {
                // パラメータ値異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ設定値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            data.Value = recvVal;
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "データ送受信正常");
            return true;
        }

        /// <summary>
        /// Parses a ten-field PST reply whose second field joins the pattern number and the first
        /// value with '-'; for example PST:3-a:b:c:d:e:f:g:h:z gives pattern 3 plus nine values,
        /// eight channel items and the end move.
        /// </summary>
        private bool SetDataPattern(string[] dataArray, int ptnNo, PatternItem ptnItem)
        {
            int recvNo = 0;
            int recvVal = 0;
            if (dataArray.Length != 10) // 受信データフォーマット異常
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データフォーマット異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }

            // パターンNoチェック
            string[] dataNo = dataArray[1].Split('-');
            if (dataNo.Length != 2)
            {
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データフォーマット異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            if (!int.TryParse(dataNo[0], out recvNo))
            {
                // 受信データCHパターンNo異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データパターン値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }
            if (recvNo != ptnNo)
            {
                // 受信データCHパターンNo異常
                App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データCH値異常");
                this.ErrorText = "RecvData Error.";
                return false;
            }

            // パラメータチェック
            string[] chArray = new string[] {
                    dataNo[1],dataArray[2],dataArray[3],
                    dataArray[4],dataArray[5],dataArray[6],
                    dataArray[7],dataArray[8],dataArray[9]
                };

            // Values are written one by one as they pass, so an invalid value stops the loop with
            // the earlier items of this pattern already updated.
            SettingData[] data = new SettingData[] {
                ptnItem.ChItem[0], ptnItem.ChItem[1], ptnItem.ChItem[2],
                ptnItem.ChItem[3], ptnItem.ChItem[4], ptnItem.ChItem[5],
                ptnItem.ChItem[6], ptnItem.ChItem[7], ptnItem.EndMove };

            for (int i = 0; i < data.Length; i++)
            {
                if (!int.TryParse(chArray[i], out recvVal))
                {
                    // パラメータ値異常
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ設定値異常");
                    this.ErrorText = "RecvData Error.";
                    return false;
                }
                if (recvVal < data[i].Param.From || data[i].Param.To < recvVal)
                {
                    // パラメータ値異常
                    App.log.LogWrite(EM_LOGLEVEL.ERROR, "受信データ設定値異常");
                    this.ErrorText = "RecvData Error.";
                    return false;
                }
                data[i].Value = recvVal;
            }
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "データ送受信正常");
            return true;
        }

        /// <summary>
        /// Builds parallel arrays of log labels and SettingData objects in protocol order, where
        /// index + 1 is the item number. Controllers older than CTRL_VER_SUPPORTED get 12 items;
        /// others get forced stop added as item 13.
        /// </summary>
        private void SetCommonList(out string[] itemName, out SettingData[] data, CommonSetting common)
        {
            // バージョン判定
            if (Global.VerCompare(App.AppSetting.Syspara.Ctrl_Version, Define.CTRL_VER_SUPPORTED) < 0)
            {
                itemName = new string[]
                {
                    "CH変更タイプ",
                    "計測方法",
                    "確認ブザー音",
                    "ブザー音量",
                    "ねじ締めNG確認",
                    "LCDバックライト",
                    "設定ロック",
                    "マニュアルモード",
                    "リセット",
                    "注意喚起モード",
                    "トルクチェックモード",
                    "空回しNG時間"
                };
                data = new SettingData[]
                {

                common.ChannelChangeType,
                common.MeasurementMethod,
                common.ConfirmationBuzzer,
                common.BuzzerVolume,
                common.FasteningNgConfirmation,
                common.LcdBackLight,
                common.SettingLock,
                common.ManualMode,
                common.Reset,
                common.AlertMode,
                common.TorqueCheckMode,
                common.IdleNgTime
                };
            }
            else
            {
                itemName = new string[]
                {
                    "CH変更タイプ",
                    "計測方法",
                    "確認ブザー音",
                    "ブザー音量",
                    "ねじ締めNG確認",
                    "LCDバックライト",
                    "設定ロック",
                    "マニュアルモード",
                    "リセット",
                    "注意喚起モード",
                    "トルクチェックモード",
                    "空回しNG時間",
                    "強制停止"
                };
                data = new SettingData[]
                {
                common.ChannelChangeType,
                common.MeasurementMethod,
                common.ConfirmationBuzzer,
                common.BuzzerVolume,
                common.FasteningNgConfirmation,
                common.LcdBackLight,
                common.SettingLock,
                common.ManualMode,
                common.Reset,
                common.AlertMode,
                common.TorqueCheckMode,
                common.IdleNgTime,
                common.ForcedStop
                };
            }
        }

        /// <summary>
        /// Returns the 26 channel items in protocol order, with index + 1 as the item number; for
        /// five time and limit items, method 0 selects the object ending in 0 and any other value
        /// the one ending in 1.
        /// </summary>
        private void SetChannelList(out string[] itemName, out SettingData[] data, ChannelItem ch, int method)
        {
            itemName = new string[]
            {
                "ねじ締めタイプ",
                "カウント",
                "締結スピード",
                "トルク",
                "初期速度",
                "初期速度時間",
                "中期速度",
                "中期速度時間",
                "逆転速度",
                "ねじ締め計測下限",
                "ねじ締め計測上限",
                "ワーク設定",
                "ワーク設置時間",
                "ねじ締めOK信号",
                "OKタイミング",
                "ねじ締めチェック時間",
                "OK音",
                "NG音",
                "カウントアップ音",
                "オートリバース",
                "逆転時間",
                "カウントリターン",
                "ビットブレーキ",
                "増し締め禁止時間",
                "ドライバLED",
                "ねじ締め方向"
            };
            data = new SettingData[]
            {
                ch.FasteningType,
                ch.Count,
                ch.FasteningSpeed,
                ch.Torque,
                ch.FirstSpeed,
                method == 0 ? ch.FirstSpeedTime0 : ch.FirstSpeedTime1,
                ch.MiddleSpeed,
                method == 0 ? ch.MiddleSpeedTime0 : ch.MiddleSpeedTime1,
                ch.ReverseSpeed,
                method == 0 ? ch.FasteningLowerLimit0 : ch.FasteningLowerLimit1,
                method == 0 ? ch.FasteningUpperLimit0 : ch.FasteningUpperLimit1,
                ch.WorkSetting,
                ch.WorkSettingTime,
                ch.FasteningOkSignal,
                ch.OkTiming,
                ch.FasteningCheckTime,
                ch.OkSound,
                ch.NgSound,
                ch.CountUpSound,
                ch.AutoReverse,
                method == 0 ? ch.ReverseSpeedTime0 : ch.ReverseSpeedTime1,
                ch.CountReturn,
                ch.BitBreake,
                ch.FasteningProhibitedTime,
                ch.DriverLed,
                ch.FasteningDirection
            };
        }

        /// <summary>
        /// A plain reset frame with no '@' or checksum, unlike the COM, CST and PST frames.
        /// </summary>
        private byte[] MakeCommandRST()
        {
            string command = "RST\r\n";
            return System.Text.Encoding.ASCII.GetBytes(command);
        }

        /// <summary>
        /// The space before CR LF reserves the checksum slot, which is then overwritten; for
        /// example COM:1:5 sums to 441, stored as 185 (0xB9) because byte addition wraps.
        /// </summary>
        private byte[] MakeCommandCOM(int no, int val)
        {
            string command = string.Format("COM:{0}:{1}@ \r\n", no, val);
            var commandData = System.Text.Encoding.ASCII.GetBytes(command);
            commandData[commandData.Length - 3] = GetSumValue(commandData);
            return commandData;
        }

        private byte[] MakeCommandCST(int ch, int no, int val)
        {
            string command = string.Format("CST:{0}:{1}:{2}@ \r\n", ch + 1, no, val);
            var commandData = System.Text.Encoding.ASCII.GetBytes(command);
            commandData[commandData.Length - 3] = GetSumValue(commandData);
            return commandData;
        }

        /// <summary>
        /// Lists the PATTERNITEM_MAX channel values, each followed by ':', then the end move; for
        /// example pattern index 2 with values v1 to vk and end move e gives PST:3-v1:...:vk:e
        /// before the trailer.
        /// </summary>
        private byte[] MakeCommandPST(int ptn, PatternItem item)
        {
            string chArray = "";
            for (int i = 0; i < PatternSetting.PATTERNITEM_MAX; i++)
            {
                chArray += string.Format("{0}:", item.ChItem[i].Value);
            }
            string command = string.Format("PST:{0}-{1}{2}@ \r\n", ptn + 1, chArray, item.EndMove.Value);
            var commandData = System.Text.Encoding.ASCII.GetBytes(command);
            commandData[commandData.Length - 3] = GetSumValue(commandData);
            return commandData;
        }

        /// <summary>
        /// Starts a common-settings read; like RST and VER it carries no checksum.
        /// </summary>
        private byte[] MakeCommandCOS()
        {
            string command = "COS\r\n";
            return System.Text.Encoding.ASCII.GetBytes(command);
        }

        /// <summary>
        /// Starts the channel read; the checksum of this fixed frame is computed at run time like
        /// any other.
        /// </summary>
        private byte[] MakeCommandCHS()
        {
            string command = "CHS:0@ \r\n";
            var commandData = System.Text.Encoding.ASCII.GetBytes(command);
            commandData[commandData.Length - 3] = GetSumValue(commandData);
            return commandData;
        }

        /// <summary>
        /// Starts the pattern read; the reply holds the first pattern, and each later one follows
        /// an SOK.
        /// </summary>
        private byte[] MakeCommandPTS()
        {
            string command = "PTS:0@ \r\n";
            var commandData = System.Text.Encoding.ASCII.GetBytes(command);
            commandData[commandData.Length - 3] = GetSumValue(commandData);
            return commandData;
        }

        /// <summary>
        /// Answered either by CER or by two version lines, both handled in CheckRecv_Version.
        /// </summary>
        private byte[] MakeCommandVER()
        {
            string command = "VER\r\n";
            return System.Text.Encoding.ASCII.GetBytes(command);
        }

        /// <summary>
        /// Sums every byte except the last four (the '@', the checksum slot, CR and LF), with byte
        /// arithmetic wrapping modulo 256; it fills outgoing checksums and checks incoming ones.
        /// </summary>
        private byte GetSumValue(byte[] cmd)
        {
            byte sum = 0;
            for (int i = 0; i < cmd.Length - 4; i++)
                sum += cmd[i];
            return sum;
        }

        /// <summary>
        /// Starts a new progress phase: resets only the label counter, not ProgComm.Value, and
        /// pumps messages so the new text shows at once.
        /// </summary>
        private void SetProgressLabel(string lblMsg, int lblMax)
        {
            this.progLblMsg = lblMsg;
            this.progLblMax = lblMax;
            this.progLblVal = 0;
            this.LabelProgress.Content = string.Format("{0} {1}/{2}", this.progLblMsg, this.progLblVal, this.progLblMax);

            WinForms.Application.DoEvents();
        }
        /// <summary>
        /// Advances the label counter without limit but the bar only while it stays within Maximum,
        /// then pumps messages so both repaint and pauses for sleep milliseconds, blocking the UI
        /// thread.
        /// </summary>
        private void StepProgress(int sleep)
        {
            this.progLblVal += 1;
            this.LabelProgress.Content = string.Format("{0} {1}/{2}", this.progLblMsg, this.progLblVal, this.progLblMax);
            double setVal = this.ProgComm.Value + 1;
            if (this.ProgComm.Maximum >= setVal)
            {
                this.ProgComm.Value = setVal;
            }

            WinForms.Application.DoEvents();
            Thread.Sleep(sleep);
        }

        /// <summary>
        /// Takes a Clone of App.AppSetting and writes the current settings. On success
        /// App.AppSetting is replaced with a Clone of that snapshot; a failed write leaves
        /// App.AppSetting as it is and drops the error message.
        /// </summary>
        private void SaveVersionInfo()
        {
            string errMsg;
            AppSetting appset = (AppSetting)App.AppSetting.Clone();
            if (App.AppSetting.Write(out errMsg))
            {
                App.AppSetting = (AppSetting)appset.Clone();
            }
        }
    }
}
