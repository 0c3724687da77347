/*
 * Wraps a SerialPort for request and reply exchanges with a controller. Intit must run first
 * because it creates the port, then Open. SendRecv clears both buffers, writes, waits 30 ms and
 * reads until a two-byte delimiter ends the frame or the line stays idle for TimeOut milliseconds.
 * Each operation catches exceptions, stores the message in ErrorText and returns false instead of
 * throwing. Sent and received bytes are logged as hex through App.log.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;

namespace ControllerSetting
{
    public class Serial
    {
        /// <summary>タイムアウト時間</summary>
        public int TimeOut{ get; set; }

        /// <summary>リトライ回数</summary>
        public int RetryCnt { get; set; }

        /// <summary>終端</summary>
        public byte[] Delimiter { get; set; }

        /// <summary>
        /// Stays null until Intit runs; calling another method before that throws a null reference
        /// inside its try block, so the method returns false with that message in ErrorText.
        /// </summary>
        private System.IO.Ports.SerialPort port;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="portName">使用するポート</param>
        /// <param name="baudRate">ボーレート</param>
        /// <param name="parity">パリティ</param>
        /// <param name="dataBits">データサイズ</param>
        /// <param name="stopBits">ストップビット</param>
        /// <param name="timeOut">タイムアウト</param>
        /// <param name="retryCnt">リトライ回数</param>
        /// <param name="delimiter">終端</param>
        public void Intit(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits, int timeOut, int retryCnt, byte[] delimiter)
        {
            TimeOut = timeOut;
            RetryCnt = retryCnt;
            // Recv reads Delimiter[0] and Delimiter[1], so the array needs at least two bytes; a
            // shorter one makes Recv fail with a caught index error.
            Delimiter = delimiter;

            port = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
            port.DtrEnable = true;
            port.RtsEnable = true;

        }
        /// <summary>
        /// ポートをオープンする
        /// </summary>
        /// <returns>結果</returns>
        public bool Open()
        {
            try
            {
                port.Open();
            }
            catch (System.Exception ex)
            {
                //エラー文格納
                ErrorText = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// ポートをクローズする
        /// </summary>
        /// <returns>結果</returns>
        public bool Close()
        {
            try
            {
                port.Close();
            }
            catch (System.Exception ex)
            {
                //エラー文格納
                ErrorText = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// データを送信する
        /// </summary>
        /// <param name="SDt">送信データ</param>
        /// <returns>結果</returns>
        public bool Send(byte[] SDt)
        {
            try
            {
                if (SDt != null) { App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "送信:" + BitConverter.ToString(SDt)); }
                // With null SDt the log line is skipped and GetLength then throws, so Send returns
                // false.
                port.Write(SDt, 0, SDt.GetLength(0));
            }
            catch (System.Exception ex)
            {
                //エラー文格納
                ErrorText = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// データを受信する
        /// </summary>
        /// <param name="RDt">受信データ</param>
        /// <returns>結果</returns>
        public bool Recv(out byte[] RDt)
        {
            int startTime;
            // A reply longer than 4096 bytes without a delimiter overruns this buffer; the index
            // error is caught and Recv returns false.
            byte[] RBuf = new byte[4096];
            int bufCnt = 0;
            RDt = null;
            int RcvCnt = 0;

            try
            {
                //タイムアウト開始時間
                startTime = Environment.TickCount;

                while (true)
                {
                    //指定時間以上受信しない場合タイムアウト値を返す
                    if (port.BytesToRead <= 0)
                    {

                        // startTime is reset after every byte, so TimeOut limits the idle gap
                        // between bytes rather than the whole reply.
                        if ((Environment.TickCount - startTime) >= TimeOut)
                        {
                            // On timeout any partial bytes are still handed back in RDt, although
                            // the result is false.
                            if (bufCnt > 0)
                            {
                                RDt = new byte[bufCnt];
                                Array.Copy(RBuf, 0, RDt, 0, bufCnt);
                                App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "受信:" + BitConverter.ToString(RDt));

                            }
                            ErrorText = "Receive timeout.";
                            return false;
                        }
                        Thread.Sleep(20);
                        // Pumps the Windows message loop while waiting so the form keeps
                        // responding, which means other UI event handlers can run in the middle of
                        // a receive.
                        Application.DoEvents();
                    }
                    else
                    {
                        int r = port.ReadByte();
                        RBuf[bufCnt] = (byte)r;
                        if (bufCnt > 0)
                        {
                            if (RBuf[bufCnt - 1] == Delimiter[0] && RBuf[bufCnt] == Delimiter[1])
                            {
                                RcvCnt++;
                                // Without VerGetFlag the first delimiter ends the frame. With it
                                // set, the frame ends at the second delimiter, or at the first one
                                // if it sits at indexes 3 and 4. For example, bytes a,b,c,D0,D1
                                // end there with five bytes, but a longer reply keeps reading
                                // until a second delimiter arrives. && binds tighter than ||, so
                                // the three cases are ORed.
                                if ((App.VerGetFlag) && (RcvCnt == 2) || (!App.VerGetFlag) || (App.VerGetFlag && (bufCnt == 4)))
                                {
                                    //受信データの作成
                                    RDt = new byte[bufCnt + 1];
                                    // bufCnt is still the index of the last byte read, so the
                                    // length is bufCnt + 1 and the delimiter stays in RDt.
                                    Array.Copy(RBuf, 0, RDt, 0, bufCnt + 1);
                                    App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "受信:" + BitConverter.ToString(RDt));

                                    //受信終了
                                    break;
                                }
                            }
                        }
                        bufCnt++;

                        //次の受信まで時間計測開始
                        startTime = Environment.TickCount;
                    }
                }
            }
            catch (System.Exception ex)
            {
                //エラー文格納
                ErrorText = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// データを送受信する
        /// </summary>
        /// <param name="SDt">送信データ</param>
        /// <param name="RDt">受信データ</param>
        /// <returns>結果</returns>
        public bool SendRecv(byte[] SDt, out byte[] RDt)
        {
            RDt = null;

            //受信バッファクリア
            if (!BufferClear())
            {
                return false;
            }

            // 送信
            if (!Send(SDt))
            {
                return false;
            }
            // Gives the controller time to start replying before Recv begins polling.
            Thread.Sleep(30);

            //受信
            if (!Recv(out RDt))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 送受信バッファをクリアする
        /// </summary>
        /// <returns>結果</returns>
        public bool BufferClear()
        {
            try
            {
                port.DiscardOutBuffer();
                port.DiscardInBuffer();
            }
            catch (System.Exception ex)
            {
                //エラー文格納
                ErrorText = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>エラーメッセージ</summary>
        public string ErrorText { get; private set; }
    }
}
