/*
 * Holds the serial-port settings with their defaults, plus the option lists used to fill the combo
 * boxes for choosing each one. The constructor sets COM1 at 38400 baud, 8 data bits, no parity and
 * 1 stop bit, a receive timeout of 5000 and 5 retries, and then fills the lists. AppSetting.Load
 * overwrites the scalar values from the RS232C section, and AppSetting.Write saves them back.
 */
using System;
using System.Collections.Generic;

namespace ControllerSetting
{
    /// <summary>
    /// 接続数値
    /// </summary>
    public class Connection : ICloneable
    {
        #region Public Enums
        /// <summary>
        /// Members are saved and parsed by name in the settings file, so renaming one stops older
        /// files from loading.
        /// </summary>
        public enum PARITY
        {
            NONE,
            ODD,
            EVEN,
        }
        #endregion

        #region Public Property
        public string ComNo { get; set; }

        public int BaudRate { get; set; }

        public int DataLength { get; set; }

        public PARITY Parity { get; set; }

        public int StopBit { get; set; }

        public int RecvTimeOut { get; set; }

        public int RetryCount { get; set; }

        /// <summary> COM番号リスト </summary>
        public List<ComboData> ComNoList { get; private set; }

        /// <summary> ボーレートリスト </summary>
        public List<ComboData> BaudRateList { get; private set; }

        /// <summary> データ長リスト </summary>
        public List<ComboData> DataLengthList { get; private set; }

        /// <summary> ストップビットリスト </summary>
        public List<ComboData> StopBitList { get; private set; }

        /// <summary> パリティリスト </summary>
        public List<ComboData> ParityList { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Connection()
        {
            // 接続機器パラメータの初期値
            ComNo = "COM1";
            BaudRate = 38400;
            DataLength = 8;
            Parity = PARITY.NONE;
            StopBit = 1;
            RecvTimeOut = 5000;
            RetryCount = 5;

            // 各コンボボックスのリスト作成
            ComNoList = new List<ComboData>();
            // Sixteen entries, COM1 to COM16, each using the same string as its value and its
            // label.
            for (int i = 0; i < 16; i++)
            {
                string com = string.Format("COM{0}", i + 1);
                ComNoList.Add(new ComboData(com, com));
            }

            BaudRateList = new List<ComboData>();
            // Eleven rates. Each entry's value is the parsed integer and its label adds ' bps';
            // for example, 9600 is labelled '9600 bps'.
            string[] bauds = new String[] { "75", "110", "300", "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
            for (int i = 0; i < bauds.Length; i++)
            {
                BaudRateList.Add(new ComboData(int.Parse(bauds[i]), bauds[i] + " bps"));
            }

            DataLengthList = new List<ComboData>();
            DataLengthList.Add(new ComboData(7, "7 bit"));
            DataLengthList.Add(new ComboData(8, "8 bit"));

            StopBitList = new List<ComboData>();
            StopBitList.Add(new ComboData(1, "1 bit"));
            StopBitList.Add(new ComboData(2, "2 bit"));

            ParityList = new List<ComboData>();
            ParityList.Add(new ComboData(PARITY.NONE, "なし"));
            ParityList.Add(new ComboData(PARITY.ODD, "奇数"));
            ParityList.Add(new ComboData(PARITY.EVEN, "偶数"));

        }
        #endregion

        public object Clone()
        {
            // Shallow copy: the option lists are shared between the copy and the original.
            return this.MemberwiseClone();
        }

    }
}
