using System;
using System.Collections.Generic;
using System.Linq;

namespace ControllerSetting
{
    /// <summary>
    /// コントローラ設定項目値クラス
    /// </summary>
    public class SettingParam
    {

        /// <summary>
        /// 最小値
        /// </summary>
        public int From { get; private set; }
        /// <summary>
        /// 最大値
        /// </summary>
        public int To { get; private set; }
        /// <summary>
        /// 小数点桁数
        /// </summary>
        public int Dot { get; private set; }
        /// <summary>
        /// 単位
        /// </summary>
        public string Unit { get; private set; }
        /// <summary>
        /// OFF表示フラグ
        /// </summary>
        public bool OffFlag { get; private set; }
        /// <summary>
        /// OFF表示文字
        /// </summary>
        public string OffStr { get; private set; }
        /// <summary>
        /// リスト項目用 Value-Text対応テーブル
        /// </summary>
        public Dictionary<int, string[]> DataTble { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="from">最小値</param>
        /// <param name="to">最大値</param>
        public SettingParam(int from, int to, int dot = 0, string unit = "", bool offFlag = false, string offStr = "OFF")
        {
            // Each key maps to three strings, one per language, indexed by (int)LANGUAGE.
            DataTble = new Dictionary<int, string[]>();
            From = from;
            To = to;
            Dot = dot;
            Unit = unit;
            OffFlag = offFlag;
            OffStr = offStr;
        }

        /// <summary>
        /// 値一覧取得
        /// </summary>
        public List<int> DataValList { get { return new List<int>(DataTble.Keys); } }

        /// <summary>
        /// テキスト一覧取得
        /// </summary>
        public List<string[]> DataTextList { get { return new List<string[]>(DataTble.Values); } }

        /// <summary>
        /// テキストリスト取得
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public List<string> GetTextList(LANGUAGE lang)
        {
            List<string> list = new List<string>();
            foreach (var d in DataTextList)
            {
                // Throws if an entry holds fewer strings than the language index needs.
                list.Add(d[(int)lang]);
            }
            return list;
        }

        /// <summary>
        /// Value-Text対応テーブル追加
        /// </summary>
        /// <param name="val"></param>
        /// <param name="str"></param>
        public void DataTbleAdd(int val, string str)
        {
            // Repeats one text in all three language slots, for labels that do not change with the
            // language.
            string[] stringTable = new string[] { "", "", "" };
            for (int i = 0; i < stringTable.Length; i++)
            {
                stringTable[i] = str;
            }
            // Dictionary.Add throws on a duplicate value key.
            DataTble.Add(val, stringTable);
        }

        /// <summary>
        /// Value-Text対応テーブル追加
        /// </summary>
        /// <param name="val"></param>
        /// <param name="str"></param>
        public void DataTbleAdd(int val, string[] str)
        {
            DataTble.Add(val, str);
        }

        /// <summary>
        /// 数値範囲チェック
        /// </summary>
        /// <param name="str"></param>
        public bool TryParse(string str, out int val)
        {
            val = 0;
            if (!int.TryParse(str, out val))
            {
                return false;
            }
            else
            {
                // Passes only if the text is an integer and From <= val <= To; both ends are
                // inclusive.
                return TryParse(val);
            }
        }

        /// <summary>
        /// 数値範囲チェック
        /// </summary>
        /// <param name="val"></param>
        public bool TryParse(int val)
        {
            // Checks only the range; a value inside it may still have no entry in DataTble.
            if (val < From || To < val)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// テキスト取得
        /// </summary>
        /// <param name="value"></param>
        /// <param name="langType"></param>
        /// <returns></returns>
        public string GetText(int value, LANGUAGE langType)
        {
            if (DataTble.ContainsKey(value))
            {
                return DataTble[value][(int)langType];
            }
            else
            {
                // A value with no entry returns "" rather than throwing.
                return "";
            }
        }

        /// <summary>
        /// 数値表示文字列取得
        /// </summary>
        /// <param name="value"></param>
        /// <param name="unitOn">単位付加区分</param>
        /// <returns></returns>
        public string GetNumberText(int value, bool unitOn = true)
        {
            string fmt;
            double buf = value;
            // Zero shows OffStr only when units are on; with unitOn false, zero prints as a
            // number.
            if (unitOn && OffFlag && value == 0)
            {
                return OffStr;
            }
            // 小数点桁数数に従った数値文字列
            if (Dot > 0)
            {
                // The stored integer is scaled by Dot places; for example 1234 with Dot=2 shows as
                // "12.34".
                buf /= Math.Pow(10, Dot);
                fmt = string.Format("{{0:f{0}}}", Dot);
            }
            else
            {
                // With no decimals the format is just "{0}", so the value prints as a whole
                // number.
                fmt = string.Format("{0}", "{0}");
            }
            string ret1 = string.Format(fmt, buf);

            // 単位付加
            if (unitOn)
            {
                // The unit follows after a space, for example "12.34 Nm"; an empty Unit leaves a
                // trailing space.
                return string.Format("{0} {1}", ret1, Unit);
            }
            else
            {
                return string.Format(fmt, buf);
            }
        }
    }

    /// <summary>
    /// 設定データクラス
    /// </summary>
    public class SettingData
    {
        /// <summary>
        /// 設定項目パラメータ
        /// </summary>
        public SettingParam Param { get; set; }
        /// <summary>
        /// 数値
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="val">設定値</param>
        /// <param name="param">設定項目パラメータ</param>
        public SettingData(int val, SettingParam param)
        {
            // Param is shared rather than copied, so clones point at the same range and label
            // table.
            Value = val;
            Param = param;
        }

        /// <summary>
        /// テキスト取得
        /// </summary>
        /// <param name="langType"></param>
        /// <returns></returns>
        public string GetText(LANGUAGE langType)
        {
            return Param.GetText(Value, langType);
        }

        /// <summary>
        /// 数値表示文字列取得
        /// </summary>
        /// <param name="unitOn">単位付加区分</param>
        /// <returns></returns>
        public string GetNumberText(bool unitOn = true)
        {
            return Param.GetNumberText(Value, unitOn);
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public SettingData Clone()
        {
            // A shallow copy: the Value is separate, but Param is the same object.
            return (SettingData)this.MemberwiseClone();
        }
    }

    /// <summary>
	/// 共通設定
    /// </summary>
    public class CommonSetting
    {
        /// <summary>
        /// 【電動工具】　チャンネル切替方式
        /// </summary>
        public SettingData ChannelChangeType { get; set; }
        /// <summary>
        /// 【電動工具】　角度推定方式
        /// </summary>
        public SettingData MeasurementMethod { get; set; }
        /// <summary>
        /// 【電動工具】　確認ブザー
        /// </summary>
        public SettingData ConfirmationBuzzer { get; set; }
        /// <summary>
        /// 【電動工具】　ブザー音量
        /// </summary>
        public SettingData BuzzerVolume { get; set; }
        /// <summary>
        /// 【電動工具】　締結NG報知
        /// </summary>
        public SettingData FasteningNgConfirmation { get; set; }

        /// <summary>
        /// 【電動工具】　締結完了ＬＥＤ
        /// </summary>
        public SettingData LcdBackLight { get; set; }
        /// <summary>
        /// 【モード切替】　チャンネルモード
        /// </summary>
        public SettingData ManualMode { get; set; }
        /// <summary>
        /// 【モード切替】　パターンモード
        /// </summary>
        public SettingData SettingLock { get; set; }
        /// <summary>
        /// 【モード切替】　外部入力（パターンFM禁止）
        /// </summary>
        public SettingData Reset { get; set; }
        /// <summary>
        /// 【モード切替】　拡張パターンモード
        /// </summary>
        public SettingData AlertMode { get; set; }

        /// <summary>
        /// 【その他】　トルクチェックモード（トルクCHの時に有効
        /// </summary>
        public SettingData TorqueCheckMode { get; set; }
        /// <summary>
        /// 【その他】　IDLE_NG_時間
        /// </summary>
        public SettingData IdleNgTime { get; set; }
        /// <summary>
        /// 【モード切替】　一時停止機能
        /// </summary>
        public SettingData ForcedStop { get; set; }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public CommonSetting Clone()
        {
            // Every property must be non-null before Clone is called, or it throws
            // NullReferenceException.
            return new CommonSetting()
            {
                ChannelChangeType = this.ChannelChangeType.Clone(),
                MeasurementMethod = this.MeasurementMethod.Clone(),
                ConfirmationBuzzer = this.ConfirmationBuzzer.Clone(),
                BuzzerVolume = this.BuzzerVolume.Clone(),
                FasteningNgConfirmation = this.FasteningNgConfirmation.Clone(),
                LcdBackLight = this.LcdBackLight.Clone(),
                ManualMode = this.ManualMode.Clone(),
                SettingLock = this.SettingLock.Clone(),
                Reset = this.Reset.Clone(),
                AlertMode = this.AlertMode.Clone(),
                TorqueCheckMode = this.TorqueCheckMode.Clone(),
                IdleNgTime = this.IdleNgTime.Clone(),
                ForcedStop = this.ForcedStop.Clone(),
            };
        }
    }

    /// <summary>
    /// チャンネル設定
    /// </summary>
    public class ChannelSetting
    {
        #region Public Const
        /// <summary>
        /// チャンネル数上限
        /// </summary>
        public const int CHANNEL_MAX = 30;
        /// <summary>
        /// チャンネル名長さ
        /// </summary>
        public const int CHNAME_MAX = 100;

        #endregion

        #region Public Property
        /// <summary>
        /// The constructor leaves all CHANNEL_MAX slots null, and they must be filled before Clone
        /// is called.
        /// </summary>
        public ChannelItem[] Channel { get; set; }
        #endregion

        #region Constructor
        public ChannelSetting()
        {
            Channel = new ChannelItem[CHANNEL_MAX];
        }

        #endregion

        #region Public Methos

        /// <summary>
        /// オブジェクトの複製
        /// </summary>
        /// <returns>複製済</returns>
        public ChannelSetting Clone()
        {
            // The copy always has CHANNEL_MAX slots, so replacing Channel with a longer array
            // makes the copy loop overrun.
            ChannelSetting cp = new ChannelSetting();
            for (int i = 0; i < Channel.Length; i++)
            {
                cp.Channel[i] = this.Channel[i].Clone();
            }
            return cp;
        }
        #endregion


    }

    public class ChannelItem
    {
        /// <summary>
        /// チャンネル番号
        /// </summary>
        public int ChNo { get; set; }
        /// <summary>
        /// チャンネル名
        /// </summary>
        public string ChName { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締付方式
        /// </summary>
        public SettingData FasteningType { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_設定本数
        /// </summary>
        public SettingData Count { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締結速度
        /// </summary>
        public SettingData FasteningSpeed { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締付けトルク
        /// </summary>
        public SettingData Torque { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_減速制御１速度
        /// </summary>
        public SettingData FirstSpeed { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_減速制御１時間
        /// </summary>
        public SettingData FirstSpeedTime0 { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_減速制御１機能禁止時間
        /// </summary>
        public SettingData FirstSpeedTime1 { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_減速制御２速度
        /// </summary>
        public SettingData MiddleSpeed { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_減速制御２時間
        /// </summary>
        public SettingData MiddleSpeedTime0 { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_減速制御２機能時間
        /// </summary>
        public SettingData MiddleSpeedTime1 { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_反転速度
        /// </summary>
        public SettingData ReverseSpeed { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締結ＯＫ下限値１
        /// </summary>
        public SettingData FasteningLowerLimit0 { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締結ＯＫ下限値２
        /// </summary>
        public SettingData FasteningLowerLimit1 { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締結ＯＫ上限値１
        /// </summary>
        public SettingData FasteningUpperLimit0 { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締結ＯＫ上限値２
        /// </summary>
        public SettingData FasteningUpperLimit1 { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_電源ＯＦＦ時作業設定
        /// </summary>
        public SettingData WorkSetting { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_電源ＯＦＦ時作業時間
        /// </summary>
        public SettingData WorkSettingTime { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_作業ＯＫ下限値
        /// </summary>
        public SettingData FasteningOkSignal { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締結ＯＫ信号出力タイミング
        /// </summary>
        public SettingData OkTiming { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_完了確認時間
        /// </summary>
        public SettingData FasteningCheckTime { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締結ＯＫ確認音
        /// </summary>
        public SettingData OkSound { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締結ＮＧ確認音
        /// </summary>
        public SettingData NgSound { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_カウントアップ音
        /// </summary>
        public SettingData CountUpSound { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_自動逆転
        /// </summary>
        public SettingData AutoReverse { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締結ＯＫ・ＮＧ検出前逆転モード
        /// </summary>
        public SettingData ReverseSpeedTime0 { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_締結ＯＫ・ＮＧ検出後逆転モード
        /// </summary>
        public SettingData ReverseSpeedTime1 { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_プリセット型締付け制御
        /// </summary>
        public SettingData CountReturn { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_ビットブレイク
        /// </summary>
        public SettingData BitBreake { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_反転ＯＮ時間
        /// </summary>
        public SettingData FasteningProhibitedTime { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_ドライバＬＥＤ締結完了表示
        /// </summary>
        public SettingData DriverLed { get; set; }
        /// <summary>
        /// チャンネル設定　【締結】_正逆締結選択
        /// </summary>
        public SettingData FasteningDirection { get; set; }

        /// <summary>
        /// ChannelItemのコピーを作る
        /// </summary>
        /// <returns>コピー品のインスタンス</returns>
        public ChannelItem Clone()
        {
            // Every SettingData property must be set first; a null one throws. ChName is a string
            // and is shared, which is harmless.
            return new ChannelItem()
            {
                ChNo = this.ChNo,
                ChName = this.ChName,
                FasteningType = this.FasteningType.Clone(),
                Count = this.Count.Clone(),
                FasteningSpeed = this.FasteningSpeed.Clone(),
                Torque = this.Torque.Clone(),
                FirstSpeed = this.FirstSpeed.Clone(),
                FirstSpeedTime0 = this.FirstSpeedTime0.Clone(),
                FirstSpeedTime1 = this.FirstSpeedTime1.Clone(),
                MiddleSpeed = this.MiddleSpeed.Clone(),
                MiddleSpeedTime0 = this.MiddleSpeedTime0.Clone(),
                MiddleSpeedTime1 = this.MiddleSpeedTime1.Clone(),
                ReverseSpeed = this.ReverseSpeed.Clone(),
                FasteningLowerLimit0 = this.FasteningLowerLimit0.Clone(),
                FasteningLowerLimit1 = this.FasteningLowerLimit1.Clone(),
                FasteningUpperLimit0 = this.FasteningUpperLimit0.Clone(),
                FasteningUpperLimit1 = this.FasteningUpperLimit1.Clone(),
                WorkSetting = this.WorkSetting.Clone(),
                WorkSettingTime = this.WorkSettingTime.Clone(),
                FasteningOkSignal = this.FasteningOkSignal.Clone(),
                OkTiming = this.OkTiming.Clone(),
                FasteningCheckTime = this.FasteningCheckTime.Clone(),
                OkSound = this.OkSound.Clone(),
                NgSound = this.NgSound.Clone(),
                CountUpSound = this.CountUpSound.Clone(),
                AutoReverse = this.AutoReverse.Clone(),
                ReverseSpeedTime0 = this.ReverseSpeedTime0.Clone(),
                ReverseSpeedTime1 = this.ReverseSpeedTime1.Clone(),
                CountReturn = this.CountReturn.Clone(),
                BitBreake = this.BitBreake.Clone(),
                FasteningProhibitedTime = this.FasteningProhibitedTime.Clone(),
                DriverLed = this.DriverLed.Clone(),
                FasteningDirection = this.FasteningDirection.Clone()
            };
        }

    }

    /// <summary>
    /// パターン設定クラス
    /// </summary>
    public class PatternSetting
    {
        #region Public Const
        public const int PATTERN_MAX = 30;
        public const int PATTERNITEM_MAX = 8;
        public const int PATTERNNAME_MAX = 100;

        #endregion

        #region Public property

        /// <summary>パターン</summary>
        public PatternItem[] Pattern { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PatternSetting()
        {
            // Holds PATTERN_MAX slots, all null until they are filled.
            Pattern = new PatternItem[PATTERN_MAX];
        }

        #endregion

        #region Pulbic Methods
        /// <summary>
        /// オブジェクトの複製
        /// </summary>
        /// <returns>複製済</returns>
        public PatternSetting Clone()
        {
            PatternSetting cp = new PatternSetting();
            for (int i = 0; i < Pattern.Length; i++)
            {
                cp.Pattern[i] = this.Pattern[i].Clone();
            }
            return cp;
        }
        #endregion

    }

    /// <summary>
    /// パターン設定クラス
    /// </summary>
    public class PatternItem
    {
        #region Public property
        /// <summary>パターン番号</summary>
        public int PatternNo { get; set; }

        /// <summary>パターン名</summary>
        public string PatternName { get; set; }

        /// <summary>パターン値</summary>
        public SettingData[] ChItem { get; set; }

        /// <summary>統合進捗終了時の移動</summary>
        public SettingData EndMove { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PatternItem()
        {
            // Each pattern holds PATTERNITEM_MAX entries, starting null.
            ChItem = new SettingData[PatternSetting.PATTERNITEM_MAX];
        }

        /// <summary>
        /// パターン設定のコピーを作る
        /// </summary>
        /// <returns>パターンのコピー品のインスタンス</returns>
        public PatternItem Clone()
        {
            PatternItem pt = new PatternItem();
            pt.PatternNo = this.PatternNo;
            pt.PatternName = this.PatternName;

            // Loops over the new item's length, so a source ChItem shorter than PATTERNITEM_MAX
            // throws IndexOutOfRange.
            for (int i = 0; i < pt.ChItem.Length; i++)
            {
                pt.ChItem[i] = this.ChItem[i].Clone();
            }
            // EndMove must be set before cloning, or this throws.
            pt.EndMove = this.EndMove.Clone();

            return pt;
        }
        #endregion
    }
}
