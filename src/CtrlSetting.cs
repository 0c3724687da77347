/*
 * Holds one controller's full configuration, made up of common settings, 30 channels and 30
 * patterns. It moves this configuration to and from an XML file with a SYSTEM root and
 * COMMON_SETTING, CHANNEL_SETTING and PATTERN_SETTING sections. The constructor builds every
 * SettingData with its default value and a SettingParam that gives its range, decimals, unit and
 * labels, appending each SettingParam to the caller's list. Read loads a document and lets
 * ReadSetting overwrite the values in place, range-checking each one through ReadValue. Write
 * builds a new document through WriteSetting and saves it. Both record the file name on success
 * and leave a message in ErrorText on failure. Clone gives an independent copy of the values,
 * while the SettingParam objects stay shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

namespace ControllerSetting
{
    /// <summary>
    /// 設定データクラス
    /// </summary>
    public class CtrlSetting
    {
        /// <summary>ファイルルートノード名</summary>
        public const string ROOT_NODE_NAME = "SYSTEM";
        /// <summary>共通設定ノード名</summary>
        public const string COMMON_NODE_NAME = "COMMON_SETTING";
        /// <summary>チャネル設定ノード名</summary>
        public const string CHANNEL_NODE_NAME = "CHANNEL_SETTING";
        /// <summary>パターン設定ノード名</summary>
        public const string PATTERN_NODE_NAME = "PATTERN_SETTING";

        /// <summary>ファイル名</summary>
        public string FileName { get; set; }
        /// <summary>ファイルパス</summary>
        public string FilePath { get; set; }
        /// <summary>共通設定</summary>
        public CommonSetting CommonSetting { get; set; }
        /// <summary>チャネル設定</summary>
        public ChannelSetting ChannelSetting { get; set; }
        /// <summary>パターン設定</summary>
        public PatternSetting PatternSetting { get; set; }

        /// <summary>エラーテキスト</summary>
        public string ErrorText { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="lang">言語リソース</param>
        /// <param name="settingParam">設定パラメータ</param>
        public CtrlSetting(LanguageSetting[] lang, List<SettingParam> settingParam)
        {
            int ch;

            // These stay empty until a Read or Write succeeds.
            FileName = "";
            FilePath = "";

            // Empty containers are created first so the object still exists when the constructor
            // returns early at the null check below.
            CommonSetting = new CommonSetting();
            ChannelSetting = new ChannelSetting();
            PatternSetting = new PatternSetting();

            // With no language resources, no SettingData is created. The CommonSetting properties
            // stay null and the channel and pattern arrays hold only null entries. ReadSetting,
            // WriteSetting and Clone all dereference those entries.
            if (lang == null)
            {
                return;
            }

            // 共通設定
            var commonSetting = CommonSetting;
            // Every setting follows the same steps. Build a SettingParam (From, To, Dot, Unit,
            // OffFlag, OffStr), add its labels, and append it to settingParam. Then wrap
            // settingParam.Last(), the one just added, in a SettingData with the default value.
            // Last() must come right after Add, or the wrong parameter is attached. Each
            // construction appends a new full set to the caller's list.
            var param = new SettingParam(0, 1, 0, "", false, "OFF");
            // LangString supplies one label per language, so the list text follows the chosen
            // language. Labels given as a plain string, such as 'OFF' or 'ON', are copied into all
            // three language slots.
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.COMMON_SETTING, "CHANNEL_CHANGE_TYPE_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.COMMON_SETTING, "CHANNEL_CHANGE_TYPE_VALUE1"));
            settingParam.Add(param);
            commonSetting.ChannelChangeType = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.COMMON_SETTING, "MEASUREMENT_METHOD_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.COMMON_SETTING, "MEASUREMENT_METHOD_VALUE1"));
            settingParam.Add(param);
            commonSetting.MeasurementMethod = new SettingData(1, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "ON");
            settingParam.Add(param);
            commonSetting.ConfirmationBuzzer = new SettingData(1, settingParam.Last());
            // Steps 0 to 5 map to 'OFF' and five volume labels. The default of 5 shows as '100%'.
            param = new SettingParam(0, 5, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "10%");
            param.DataTbleAdd(2, "30%");
            param.DataTbleAdd(3, "50%");
            param.DataTbleAdd(4, "80%");
            param.DataTbleAdd(5, "100%");
            settingParam.Add(param);
            // BuzzerVolume defaults to the top step, 5.
            commonSetting.BuzzerVolume = new SettingData(5, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "ON");
            settingParam.Add(param);
            commonSetting.FasteningNgConfirmation = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "ON");
            settingParam.Add(param);
            commonSetting.LcdBackLight = new SettingData(1, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "ON");
            settingParam.Add(param);
            commonSetting.SettingLock = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "ON");
            settingParam.Add(param);
            commonSetting.ManualMode = new SettingData(1, settingParam.Last());
            // Four labelled choices, 0 to 3, with the last one as the default.
            param = new SettingParam(0, 3, 0, "", false, "OFF");
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.COMMON_SETTING, "RESET_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.COMMON_SETTING, "RESET_VALUE1"));
            param.DataTbleAdd(2, LangString(lang, LANGUAGEID.COMMON_SETTING, "RESET_VALUE2"));
            param.DataTbleAdd(3, LangString(lang, LANGUAGEID.COMMON_SETTING, "RESET_VALUE3"));
            settingParam.Add(param);
            commonSetting.Reset = new SettingData(3, settingParam.Last());
            // A plain number from 0 to 99 with unit '%' and no labels. OffFlag makes GetNumberText
            // show 0 as 'OFF' and a value such as 40 as '40 %'.
            param = new SettingParam(0, 99, 0, "%", true, "OFF");
            settingParam.Add(param);
            commonSetting.AlertMode = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "ON");
            settingParam.Add(param);
            commonSetting.TorqueCheckMode = new SettingData(1, settingParam.Last());
            // Dot 1 stores tenths: a value of 25 displays as '2.5 sec', and 0 displays as 'OFF'.
            param = new SettingParam(0, 99, 1, "sec", true, "OFF");
            settingParam.Add(param);
            commonSetting.IdleNgTime = new SettingData(0, settingParam.Last());
            // Three labelled choices, 0 to 2. ReadSetting treats this key as optional, and
            // WriteSetting only saves it for supported controller versions.
            param = new SettingParam(0, 2, 0, "", false, "OFF");
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.COMMON_SETTING, "FORCED_STOP_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.COMMON_SETTING, "FORCED_STOP_VALUE1"));
            param.DataTbleAdd(2, LangString(lang, LANGUAGEID.COMMON_SETTING, "FORCED_STOP_VALUE2"));
            settingParam.Add(param);
            commonSetting.ForcedStop = new SettingData(0, settingParam.Last());

            // チャネル設定
            var channelItem = new ChannelItem();
            // The template's ChNo 0 and empty name are placeholders. Each clone gets its own
            // number in the loop below.
            channelItem.ChNo = 0;
            channelItem.ChName = "";
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "FASTENING_TYPE_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "FASTENING_TYPE_VALUE1"));
            settingParam.Add(param);
            channelItem.FasteningType = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 99, 0, "", true, "OFF");
            settingParam.Add(param);
            // Count ranges from 0 to 99 with a default of 4. OffFlag makes 0 display as 'OFF'.
            channelItem.Count = new SettingData(4, settingParam.Last());
            // The range starts at 1, so a file value of 0 for FASTENING_SPEED fails the range
            // check in ReadValue. Labels exist for 1 to 9, and the default of 5 shows as 'Lv5'.
            param = new SettingParam(1, 9, 0, "", false, "OFF");
            param.DataTbleAdd(1, "Lv1");
            param.DataTbleAdd(2, "Lv2");
            param.DataTbleAdd(3, "Lv3");
            param.DataTbleAdd(4, "Lv4");
            param.DataTbleAdd(5, "Lv5");
            param.DataTbleAdd(6, "Lv6");
            param.DataTbleAdd(7, "Lv7");
            param.DataTbleAdd(8, "Lv8");
            param.DataTbleAdd(9, "Lv9");
            settingParam.Add(param);
            channelItem.FasteningSpeed = new SettingData(5, settingParam.Last());
            // Torque ranges from 1 to 100 % with a default of 30, so a value of 0 is rejected when
            // read.
            param = new SettingParam(1, 100, 0, "%", false, "OFF");
            settingParam.Add(param);
            channelItem.Torque = new SettingData(30, settingParam.Last());
            // Unlike FasteningSpeed, this range includes 0, which is labelled 'OFF'.
            param = new SettingParam(0, 9, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "Lv1");
            param.DataTbleAdd(2, "Lv2");
            param.DataTbleAdd(3, "Lv3");
            param.DataTbleAdd(4, "Lv4");
            param.DataTbleAdd(5, "Lv5");
            param.DataTbleAdd(6, "Lv6");
            param.DataTbleAdd(7, "Lv7");
            param.DataTbleAdd(8, "Lv8");
            param.DataTbleAdd(9, "Lv9");
            settingParam.Add(param);
            channelItem.FirstSpeed = new SettingData(0, settingParam.Last());
            // Values from 0 to 999 in hundredths of a second: 150 displays as '1.50 sec'.
            param = new SettingParam(0, 999, 2, "sec", false, "OFF");
            settingParam.Add(param);
            channelItem.FirstSpeedTime0 = new SettingData(0, settingParam.Last());
            // The plain 0 to 60000 value paired with the hundredths value above, saved under the
            // *_TIME1 key next to *_TIME0.
            param = new SettingParam(0, 60000, 0, "", false, "OFF");
            settingParam.Add(param);
            channelItem.FirstSpeedTime1 = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 9, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "Lv1");
            param.DataTbleAdd(2, "Lv2");
            param.DataTbleAdd(3, "Lv3");
            param.DataTbleAdd(4, "Lv4");
            param.DataTbleAdd(5, "Lv5");
            param.DataTbleAdd(6, "Lv6");
            param.DataTbleAdd(7, "Lv7");
            param.DataTbleAdd(8, "Lv8");
            param.DataTbleAdd(9, "Lv9");
            settingParam.Add(param);
            channelItem.MiddleSpeed = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 999, 2, "sec", false, "OFF");
            settingParam.Add(param);
            channelItem.MiddleSpeedTime0 = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 60000, 0, "", false, "OFF");
            settingParam.Add(param);
            channelItem.MiddleSpeedTime1 = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 9, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "Lv1");
            param.DataTbleAdd(2, "Lv2");
            param.DataTbleAdd(3, "Lv3");
            param.DataTbleAdd(4, "Lv4");
            param.DataTbleAdd(5, "Lv5");
            param.DataTbleAdd(6, "Lv6");
            param.DataTbleAdd(7, "Lv7");
            param.DataTbleAdd(8, "Lv8");
            param.DataTbleAdd(9, "Lv9");
            settingParam.Add(param);
            // ReverseSpeed defaults to the highest level, 9.
            channelItem.ReverseSpeed = new SettingData(9, settingParam.Last());
            // OffFlag with OffStr 'DISABLE': a lower limit of 0 displays as 'DISABLE' rather than
            // '0.00 sec'.
            param = new SettingParam(0, 999, 2, "sec", true, "DISABLE");
            settingParam.Add(param);
            channelItem.FasteningLowerLimit0 = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 60000, 0, "", true, "DISABLE");
            settingParam.Add(param);
            channelItem.FasteningLowerLimit1 = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 999, 2, "sec", true, "DISABLE");
            settingParam.Add(param);
            channelItem.FasteningUpperLimit0 = new SettingData(0, settingParam.Last());
            // The upper limits mirror the lower limits: a hundredths-of-a-second value and a plain
            // 0 to 60000 value, each showing 0 as 'DISABLE'.
            param = new SettingParam(0, 60000, 0, "", true, "DISABLE");
            settingParam.Add(param);
            channelItem.FasteningUpperLimit1 = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "ON");
            settingParam.Add(param);
            channelItem.WorkSetting = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 99, 1, "sec", true, "OFF");
            settingParam.Add(param);
            channelItem.WorkSettingTime = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "ON");
            settingParam.Add(param);
            channelItem.FasteningOkSignal = new SettingData(1, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "OK_TIMING_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "OK_TIMING_VALUE1"));
            settingParam.Add(param);
            channelItem.OkTiming = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 99, 1, "sec", true, "OFF");
            settingParam.Add(param);
            channelItem.FasteningCheckTime = new SettingData(0, settingParam.Last());
            // Ten choices: 0 is 'OFF' and 1 to 9 are 'TYPE1' to 'TYPE9'. The OK, NG and count-up
            // sounds all default to 1.
            param = new SettingParam(0, 9, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "TYPE1");
            param.DataTbleAdd(2, "TYPE2");
            param.DataTbleAdd(3, "TYPE3");
            param.DataTbleAdd(4, "TYPE4");
            param.DataTbleAdd(5, "TYPE5");
            param.DataTbleAdd(6, "TYPE6");
            param.DataTbleAdd(7, "TYPE7");
            param.DataTbleAdd(8, "TYPE8");
            param.DataTbleAdd(9, "TYPE9");
            settingParam.Add(param);
            channelItem.OkSound = new SettingData(1, settingParam.Last());
            param = new SettingParam(0, 9, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "TYPE1");
            param.DataTbleAdd(2, "TYPE2");
            param.DataTbleAdd(3, "TYPE3");
            param.DataTbleAdd(4, "TYPE4");
            param.DataTbleAdd(5, "TYPE5");
            param.DataTbleAdd(6, "TYPE6");
            param.DataTbleAdd(7, "TYPE7");
            param.DataTbleAdd(8, "TYPE8");
            param.DataTbleAdd(9, "TYPE9");
            settingParam.Add(param);
            channelItem.NgSound = new SettingData(1, settingParam.Last());
            param = new SettingParam(0, 9, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "TYPE1");
            param.DataTbleAdd(2, "TYPE2");
            param.DataTbleAdd(3, "TYPE3");
            param.DataTbleAdd(4, "TYPE4");
            param.DataTbleAdd(5, "TYPE5");
            param.DataTbleAdd(6, "TYPE6");
            param.DataTbleAdd(7, "TYPE7");
            param.DataTbleAdd(8, "TYPE8");
            param.DataTbleAdd(9, "TYPE9");
            settingParam.Add(param);
            channelItem.CountUpSound = new SettingData(1, settingParam.Last());
            param = new SettingParam(0, 2, 0, "", false, "OFF");
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "AUTO_REVERSE_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "AUTO_REVERSE_VALUE1"));
            param.DataTbleAdd(2, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "AUTO_REVERSE_VALUE2"));
            settingParam.Add(param);
            channelItem.AutoReverse = new SettingData(0, settingParam.Last());
            // Same shape as the other speed-time pairs, except that OffFlag is set, so 0 shows as
            // 'OFF'.
            param = new SettingParam(0, 999, 2, "sec", true, "OFF");
            settingParam.Add(param);
            channelItem.ReverseSpeedTime0 = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 60000, 0, "", true, "OFF");
            settingParam.Add(param);
            channelItem.ReverseSpeedTime1 = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 2, 0, "", false, "OFF");
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "COUNT_RETURN_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "COUNT_RETURN_VALUE1"));
            param.DataTbleAdd(2, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "COUNT_RETURN_VALUE2"));
            settingParam.Add(param);
            channelItem.CountReturn = new SettingData(1, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, "OFF");
            param.DataTbleAdd(1, "ON");
            settingParam.Add(param);
            channelItem.BitBreake = new SettingData(1, settingParam.Last());
            // The default of 10 with Dot 1 displays as '1.0 sec'.
            param = new SettingParam(0, 99, 1, "sec", true, "OFF");
            settingParam.Add(param);
            channelItem.FasteningProhibitedTime = new SettingData(10, settingParam.Last());
            // Eight labelled choices, 0 to 7, all from the channel-setting language resources.
            param = new SettingParam(0, 7, 0, "", false, "OFF");
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "DRIVER_LED_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "DRIVER_LED_VALUE1"));
            param.DataTbleAdd(2, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "DRIVER_LED_VALUE2"));
            param.DataTbleAdd(3, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "DRIVER_LED_VALUE3"));
            param.DataTbleAdd(4, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "DRIVER_LED_VALUE4"));
            param.DataTbleAdd(5, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "DRIVER_LED_VALUE5"));
            param.DataTbleAdd(6, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "DRIVER_LED_VALUE6"));
            param.DataTbleAdd(7, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "DRIVER_LED_VALUE7"));
            settingParam.Add(param);
            channelItem.DriverLed = new SettingData(0, settingParam.Last());
            param = new SettingParam(0, 1, 0, "", false, "OFF");
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "FASTENING_DIRECTION_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.CHANNEL_SETTING, "FASTENING_DIRECTION_VALUE1"));
            settingParam.Add(param);
            channelItem.FasteningDirection = new SettingData(0, settingParam.Last());
            // 個別
            ChannelSetting = new ChannelSetting();
            // Each slot gets its own ChannelItem and SettingData copies, so values can differ per
            // channel. Those copies still point at the template's SettingParam objects, so
            // settingParam gains one entry per field rather than one per channel. ChNo becomes 1
            // to 30, and WriteSetting uses it to name CH_1 to CH_30.
            for (ch = 0; ch < ChannelSetting.Channel.Length; ch++)
            {
                ChannelSetting.Channel[ch] = channelItem.Clone();
                ChannelSetting.Channel[ch].ChNo = ch + 1;
            }

            // パターン設定
            var patternItem = new PatternItem();
            // As with channels, the template's number and name are placeholders replaced in the
            // loop below.
            patternItem.PatternNo = 0;
            patternItem.PatternName = "";
            // PATTERNITEM_MAX (8) matches the NO1_CH to NO8_CH keys read and written below. Each
            // slot gets its own 0 to 30 parameter.
            for (ch = 0; ch < PatternSetting.PATTERNITEM_MAX; ch++)
            {
                param = new SettingParam(0, 30, 0, "", false, "OFF");
                settingParam.Add(param);
                patternItem.ChItem[ch] = new SettingData(0, settingParam.Last());
            }
            // EndMove ranges from 0 to 30 and has 31 labels, one for each value.
            param = new SettingParam(0, 30, 0, "", false, "OFF");
            param.DataTbleAdd(0, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE0"));
            param.DataTbleAdd(1, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE1"));
            param.DataTbleAdd(2, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE2"));
            param.DataTbleAdd(3, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE3"));
            param.DataTbleAdd(4, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE4"));
            param.DataTbleAdd(5, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE5"));
            param.DataTbleAdd(6, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE6"));
            param.DataTbleAdd(7, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE7"));
            param.DataTbleAdd(8, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE8"));
            param.DataTbleAdd(9, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE9"));
            param.DataTbleAdd(10, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE10"));
            param.DataTbleAdd(11, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE11"));
            param.DataTbleAdd(12, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE12"));
            param.DataTbleAdd(13, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE13"));
            param.DataTbleAdd(14, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE14"));
            param.DataTbleAdd(15, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE15"));
            param.DataTbleAdd(16, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE16"));
            param.DataTbleAdd(17, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE17"));
            param.DataTbleAdd(18, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE18"));
            param.DataTbleAdd(19, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE19"));
            param.DataTbleAdd(20, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE20"));
            param.DataTbleAdd(21, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE21"));
            param.DataTbleAdd(22, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE22"));
            param.DataTbleAdd(23, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE23"));
            param.DataTbleAdd(24, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE24"));
            param.DataTbleAdd(25, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE25"));
            param.DataTbleAdd(26, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE26"));
            param.DataTbleAdd(27, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE27"));
            param.DataTbleAdd(28, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE28"));
            param.DataTbleAdd(29, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE29"));
            param.DataTbleAdd(30, LangString(lang, LANGUAGEID.PATTERN_SETTING, "END_MOVE_VALUE30"));
            settingParam.Add(param);
            patternItem.EndMove = new SettingData(0, settingParam.Last());
            // 個別
            PatternSetting = new PatternSetting();
            // The array is sized to PATTERN_MAX, and every slot is filled below.
            PatternSetting.Pattern = new PatternItem[PatternSetting.PATTERN_MAX];
            for (ch = 0; ch < PatternSetting.Pattern.Length; ch++)
            {
                // Each pattern gets its own SettingData copies, but all patterns share the nine
                // SettingParam objects created above.
                PatternSetting.Pattern[ch] = patternItem.Clone();
                PatternSetting.Pattern[ch].PatternNo = ch + 1;
                // Pattern n starts with its first slot set to n: pattern 3 gets NO1_CH = 3, and
                // its other seven slots stay 0. PatternNo names PATTERN_1 to PATTERN_30 on write.
                PatternSetting.Pattern[ch].ChItem[0].Value = ch + 1;
            }
        }

        /// <summary>
        /// 設定内容の読み込み
        /// </summary>
        /// <param name="xml">xml設定データ</param>
        private bool ReadSetting(XmlDocument xml)
        {
            int ch;
            string val;

            // 共通設定
            var commonSetting = CommonSetting;
            // Reading stops at the first missing or invalid key and returns false, with ErrorText
            // naming that key. Values read before that point have already replaced the earlier
            // ones, because ReadValue writes straight into the existing SettingData objects.
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "CHANNEL_CHANGE_TYPE", commonSetting.ChannelChangeType))
            {
                return false;
            }
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "MEASUREMENT_METHOD", commonSetting.MeasurementMethod))
            {
                return false;
            }
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "CONFIRMATION_BUZZER", commonSetting.ConfirmationBuzzer))
            {
                return false;
            }
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "BUZZER_VOLUME", commonSetting.BuzzerVolume))
            {
                return false;
            }
            // The key is spelled FASTENING_NG_COFIRMATION here and in WriteSetting. Both spellings
            // must stay identical for a saved file to load.
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "FASTENING_NG_COFIRMATION", commonSetting.FasteningNgConfirmation))
            {
                return false;
            }
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "LCD_BACKLIGHT", commonSetting.LcdBackLight))
            {
                return false;
            }
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "MANUAL_MODE", commonSetting.ManualMode))
            {
                return false;
            }
            // RESET must be an integer from 0 to 3 to pass the range check.
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "RESET", commonSetting.Reset))
            {
                return false;
            }
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "ALERT_MODE", commonSetting.AlertMode))
            {
                return false;
            }
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "TORQUE_CHECK_MODE", commonSetting.TorqueCheckMode))
            {
                return false;
            }
            // IDLE_NG_TIME and FORCED_STOP pass nonKeyFlg as true. An absent or empty element is
            // accepted and the current value is kept, so files without these keys still load.
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "IDLE_NG_TIME", commonSetting.IdleNgTime, true))
            {
                return false;
            }
            // WriteSetting leaves FORCED_STOP out for controller versions below the supported one,
            // which is why this key has to be optional here.
            if (!ReadValue(xml, COMMON_NODE_NAME, "", "FORCED_STOP", commonSetting.ForcedStop, true))
            {
                return false;
            }

            // チャネル設定
            for (ch = 0; ch < ChannelSetting.Channel.Length; ch++)
            {
                // cItem is the live channel object, so every successful read below changes this
                // CtrlSetting directly.
                var cItem = ChannelSetting.Channel[ch];
                // Section names come from the array index, so index 0 reads CH_1. WriteSetting
                // names them from ChNo instead, which the constructor sets to index + 1, so both
                // sides agree.
                var subNode = string.Format("CH_{0}", ch + 1);

                // An absent CH_NAME gives an empty name and succeeds. A name larger than
                // CHNAME_MAX (100), as measured by Global.GetStringByte, makes the whole read
                // return false.
                if (!ReadString(xml, CHANNEL_NODE_NAME, subNode, "CH_NAME", ChannelSetting.CHNAME_MAX, out val))
                {
                    return false;
                }
                cItem.ChName = val;

                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FASTENING_TYPE", cItem.FasteningType))
                {
                    return false;
                }
                // COUNT is mandatory: an empty or absent element fails with "Format error." and
                // the key name.
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "COUNT", cItem.Count))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FASTENING_SPEED", cItem.FasteningSpeed))
                {
                    return false;
                }
                // TORQUE must lie between 1 and 100, so '0', '101' or '30.5' fail with "Invalid
                // value.".
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "TORQUE", cItem.Torque))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FIRST_SPEED", cItem.FirstSpeed))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FIRST_SPEED_TIME0", cItem.FirstSpeedTime0))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FIRST_SPEED_TIME1", cItem.FirstSpeedTime1))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "MIDDLE_SPEED", cItem.MiddleSpeed))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "MIDDLE_SPEED_TIME0", cItem.MiddleSpeedTime0))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "MIDDLE_SPEED_TIME1", cItem.MiddleSpeedTime1))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "REVERSE_SPEED", cItem.ReverseSpeed))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FASTENING_LOWER_LIMIT0", cItem.FasteningLowerLimit0))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FASTENING_LOWER_LIMIT1", cItem.FasteningLowerLimit1))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FASTENING_UPPER_LIMIT0", cItem.FasteningUpperLimit0))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FASTENING_UPPER_LIMIT1", cItem.FasteningUpperLimit1))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "WORK_SETTING", cItem.WorkSetting))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "WORK_SETTING_TIME", cItem.WorkSettingTime))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FASTENING_OK_SIGNAL", cItem.FasteningOkSignal))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "OK_TIMING", cItem.OkTiming))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FASTENING_CHECK_TIME", cItem.FasteningCheckTime))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "OK_SOUND", cItem.OkSound))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "NG_SOUND", cItem.NgSound))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "COUNT_UP_SOUND", cItem.CountUpSound))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "AUTO_REVERSE", cItem.AutoReverse))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "REVERSE_SPEED_TIME0", cItem.ReverseSpeedTime0))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "REVERSE_SPEED_TIME1", cItem.ReverseSpeedTime1))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "COUNT_RETURN", cItem.CountReturn))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "BIT_BREAKE", cItem.BitBreake))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FASTENING_PROHIBITED_TIME", cItem.FasteningProhibitedTime))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "DRIVER_LED", cItem.DriverLed))
                {
                    return false;
                }
                if (!ReadValue(xml, CHANNEL_NODE_NAME, subNode, "FASTENING_DIRECTION", cItem.FasteningDirection))
                {
                    return false;
                }
            }

            // パターン設定
            for (ch = 0; ch < PatternSetting.Pattern.Length; ch++)
            {
                // patItem is the live pattern object, and its name and values are overwritten in
                // place.
                var patItem = PatternSetting.Pattern[ch];
                // Pattern sections follow the same index + 1 naming as channels: index 0 reads
                // PATTERN_1.
                var subNode = string.Format("PATTERN_{0}", ch + 1);

                // PATTERN_NAME follows the same rules as CH_NAME, with the limit PATTERNNAME_MAX
                // (100).
                if (!ReadString(xml, PATTERN_NODE_NAME, subNode, "PATTERN_NAME", PatternSetting.PATTERNNAME_MAX, out val))
                {
                    return false;
                }
                patItem.PatternName = val;

                // Each slot value must be an integer from 0 to 30.
                if (!ReadValue(xml, PATTERN_NODE_NAME, subNode, "NO1_CH", patItem.ChItem[0]))
                {
                    return false;
                }
                if (!ReadValue(xml, PATTERN_NODE_NAME, subNode, "NO2_CH", patItem.ChItem[1]))
                {
                    return false;
                }
                if (!ReadValue(xml, PATTERN_NODE_NAME, subNode, "NO3_CH", patItem.ChItem[2]))
                {
                    return false;
                }
                if (!ReadValue(xml, PATTERN_NODE_NAME, subNode, "NO4_CH", patItem.ChItem[3]))
                {
                    return false;
                }
                if (!ReadValue(xml, PATTERN_NODE_NAME, subNode, "NO5_CH", patItem.ChItem[4]))
                {
                    return false;
                }
                if (!ReadValue(xml, PATTERN_NODE_NAME, subNode, "NO6_CH", patItem.ChItem[5]))
                {
                    return false;
                }
                if (!ReadValue(xml, PATTERN_NODE_NAME, subNode, "NO7_CH", patItem.ChItem[6]))
                {
                    return false;
                }
                if (!ReadValue(xml, PATTERN_NODE_NAME, subNode, "NO8_CH", patItem.ChItem[7]))
                {
                    return false;
                }
                // END_MOVE must be an integer from 0 to 30, the same range as its 31 labels.
                if (!ReadValue(xml, PATTERN_NODE_NAME, subNode, "END_MOVE", patItem.EndMove))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 設定内容の書き込み
        /// </summary>
        /// <param name="xml">xml設定データ</param>
        private void WriteSetting(XmlDocument xml, XmlElement root)
        {
            // 共通設定
            var commonSetting = CommonSetting;
            // Elements are written in the same order ReadSetting reads them. ReadSetting finds
            // each one by path, so the order itself is not required for loading.
            var nodeCommon = xml.CreateElement(COMMON_NODE_NAME);
            // Only Value is saved, as a plain integer. Labels, units and decimals stay in
            // SettingParam, so a Dot 2 value of 150 is saved as '150', not '1.50'.
            AddItem(xml, nodeCommon, "CHANNEL_CHANGE_TYPE", commonSetting.ChannelChangeType.Value);
            AddItem(xml, nodeCommon, "MEASUREMENT_METHOD", commonSetting.MeasurementMethod.Value);
            AddItem(xml, nodeCommon, "CONFIRMATION_BUZZER", commonSetting.ConfirmationBuzzer.Value);
            AddItem(xml, nodeCommon, "BUZZER_VOLUME", commonSetting.BuzzerVolume.Value);
            AddItem(xml, nodeCommon, "FASTENING_NG_COFIRMATION", commonSetting.FasteningNgConfirmation.Value);
            AddItem(xml, nodeCommon, "LCD_BACKLIGHT", commonSetting.LcdBackLight.Value);
            AddItem(xml, nodeCommon, "MANUAL_MODE", commonSetting.ManualMode.Value);
            AddItem(xml, nodeCommon, "RESET", commonSetting.Reset.Value);
            AddItem(xml, nodeCommon, "ALERT_MODE", commonSetting.AlertMode.Value);
            AddItem(xml, nodeCommon, "TORQUE_CHECK_MODE", commonSetting.TorqueCheckMode.Value);
            AddItem(xml, nodeCommon, "IDLE_NG_TIME", commonSetting.IdleNgTime.Value);
            // FORCED_STOP is written only when Global.VerCompare of the configured controller
            // version against Define.CTRL_VER_SUPPORTED returns zero or more. The version comes
            // from App.AppSetting, which must already be set. Otherwise the key is left out, and
            // ReadSetting's optional flag accepts the gap on reload.
            if (Global.VerCompare(App.AppSetting.Syspara.Ctrl_Version, Define.CTRL_VER_SUPPORTED) >= 0)
            {
                AddItem(xml, nodeCommon, "FORCED_STOP", commonSetting.ForcedStop.Value);
            }

            // チャネル設定
            var nodeChannel = xml.CreateElement(CHANNEL_NODE_NAME);
            foreach (var cItem in ChannelSetting.Channel)
            {
                // CH_n comes from ChNo. With the constructor's numbering, this matches the
                // index-based name that ReadSetting looks for.
                var subNode = string.Format("CH_{0}", cItem.ChNo);
                var xNode = xml.CreateElement(subNode);

                // The name is not length-checked when written. ReadString checks it against
                // CHNAME_MAX when the file is loaded.
                AddItem(xml, xNode, "CH_NAME", cItem.ChName);
                AddItem(xml, xNode, "FASTENING_TYPE", cItem.FasteningType.Value);
                AddItem(xml, xNode, "COUNT", cItem.Count.Value);
                AddItem(xml, xNode, "FASTENING_SPEED", cItem.FasteningSpeed.Value);
                AddItem(xml, xNode, "TORQUE", cItem.Torque.Value);
                AddItem(xml, xNode, "FIRST_SPEED", cItem.FirstSpeed.Value);
                AddItem(xml, xNode, "FIRST_SPEED_TIME0", cItem.FirstSpeedTime0.Value);
                AddItem(xml, xNode, "FIRST_SPEED_TIME1", cItem.FirstSpeedTime1.Value);
                AddItem(xml, xNode, "MIDDLE_SPEED", cItem.MiddleSpeed.Value);
                AddItem(xml, xNode, "MIDDLE_SPEED_TIME0", cItem.MiddleSpeedTime0.Value);
                AddItem(xml, xNode, "MIDDLE_SPEED_TIME1", cItem.MiddleSpeedTime1.Value);
                AddItem(xml, xNode, "REVERSE_SPEED", cItem.ReverseSpeed.Value);
                AddItem(xml, xNode, "FASTENING_LOWER_LIMIT0", cItem.FasteningLowerLimit0.Value);
                AddItem(xml, xNode, "FASTENING_LOWER_LIMIT1", cItem.FasteningLowerLimit1.Value);
                AddItem(xml, xNode, "FASTENING_UPPER_LIMIT0", cItem.FasteningUpperLimit0.Value);
                AddItem(xml, xNode, "FASTENING_UPPER_LIMIT1", cItem.FasteningUpperLimit1.Value);
                AddItem(xml, xNode, "WORK_SETTING", cItem.WorkSetting.Value);
                AddItem(xml, xNode, "WORK_SETTING_TIME", cItem.WorkSettingTime.Value);
                AddItem(xml, xNode, "FASTENING_OK_SIGNAL", cItem.FasteningOkSignal.Value);
                AddItem(xml, xNode, "OK_TIMING", cItem.OkTiming.Value);
                AddItem(xml, xNode, "FASTENING_CHECK_TIME", cItem.FasteningCheckTime.Value);
                AddItem(xml, xNode, "OK_SOUND", cItem.OkSound.Value);
                AddItem(xml, xNode, "NG_SOUND", cItem.NgSound.Value);
                AddItem(xml, xNode, "COUNT_UP_SOUND", cItem.CountUpSound.Value);
                AddItem(xml, xNode, "AUTO_REVERSE", cItem.AutoReverse.Value);
                AddItem(xml, xNode, "REVERSE_SPEED_TIME0", cItem.ReverseSpeedTime0.Value);
                AddItem(xml, xNode, "REVERSE_SPEED_TIME1", cItem.ReverseSpeedTime1.Value);
                AddItem(xml, xNode, "COUNT_RETURN", cItem.CountReturn.Value);
                AddItem(xml, xNode, "BIT_BREAKE", cItem.BitBreake.Value);
                AddItem(xml, xNode, "FASTENING_PROHIBITED_TIME", cItem.FasteningProhibitedTime.Value);
                AddItem(xml, xNode, "DRIVER_LED", cItem.DriverLed.Value);
                AddItem(xml, xNode, "FASTENING_DIRECTION", cItem.FasteningDirection.Value);

                nodeChannel.AppendChild(xNode);
            }

            // パターン設定
            var nodePattern = xml.CreateElement(PATTERN_NODE_NAME);
            foreach (var pItem in PatternSetting.Pattern)
            {
                // PATTERN_n comes from PatternNo, which the constructor sets to index + 1 to match
                // ReadSetting.
                var subNode = string.Format("PATTERN_{0}", pItem.PatternNo);
                var xNode = xml.CreateElement(subNode);

                AddItem(xml, xNode, "PATTERN_NAME", pItem.PatternName);
                // The eight NOx_CH keys map in order to ChItem[0] through ChItem[7].
                AddItem(xml, xNode, "NO1_CH", pItem.ChItem[0].Value);
                AddItem(xml, xNode, "NO2_CH", pItem.ChItem[1].Value);
                AddItem(xml, xNode, "NO3_CH", pItem.ChItem[2].Value);
                AddItem(xml, xNode, "NO4_CH", pItem.ChItem[3].Value);
                AddItem(xml, xNode, "NO5_CH", pItem.ChItem[4].Value);
                AddItem(xml, xNode, "NO6_CH", pItem.ChItem[5].Value);
                AddItem(xml, xNode, "NO7_CH", pItem.ChItem[6].Value);
                AddItem(xml, xNode, "NO8_CH", pItem.ChItem[7].Value);
                AddItem(xml, xNode, "END_MOVE", pItem.EndMove.Value);

                nodePattern.AppendChild(xNode);
            }

            // The sections are attached only after all three are built, in COMMON, CHANNEL,
            // PATTERN order. An exception part-way through therefore leaves root untouched.
            root.AppendChild(nodeCommon);
            root.AppendChild(nodeChannel);
            root.AppendChild(nodePattern);
        }

        /// <summary>
        /// 設定を読込み
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>OK or NG</returns>
        public bool Read(string fileName)
        {
            // Cleared first so that a message from an earlier call does not remain after a
            // successful read.
            ErrorText = "";

            try
            {
                XmlDocument xml = new XmlDocument();
                // XmlDocument.Load throws on a missing file or malformed XML. The catch below
                // turns that into false with the exception message.
                xml.Load(fileName);

                // When ReadSetting fails, FileName and FilePath keep their earlier values,
                // although some settings may already have been replaced.
                if (ReadSetting(xml) == false)
                {
                    return false;
                }

                // FileName holds only the name, without folder or extension; for example, a path
                // ending in 'line1.xml' gives 'line1'. FilePath keeps the full path exactly as
                // given.
                FileName = Path.GetFileNameWithoutExtension(fileName);
                FilePath = fileName;
            }
            catch (Exception ex)
            {
                ErrorText = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 設定を保存
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>OK or NG</returns>
        public bool Write(string fileName)
        {
            // Cleared first so that a stale message does not survive a successful save.
            ErrorText = "";

            try
            {
                XmlDocument xml = new XmlDocument();
                XmlDeclaration xmlDecl = xml.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlElement root = xml.CreateElement(ROOT_NODE_NAME);

                // WriteSetting fills the detached root first. The declaration is appended before
                // the root so that it becomes the document's first node.
                WriteSetting(xml, root);
                xml.AppendChild(xmlDecl);
                xml.AppendChild(root);
                // Save overwrites any existing file. FileName and FilePath are updated only after
                // the save succeeds.
                xml.Save(fileName);
                FileName = Path.GetFileNameWithoutExtension(fileName);
                FilePath = fileName;
            }
            catch (Exception ex)
            {
                ErrorText = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// ノードの要素を取得
        /// </summary>
        /// <param name="xml">設定データ</param>
        /// <param name="noude">ルートノード</param>
        /// <param name="subNode">ルートノードサブ</param>
        /// <param name="key">キー</param>
        /// <returns>ノード文字列</returns>
        private string GetText(XmlDocument xml, string noude, string subNode, string key)
        {
            // SelectSingleNode returns null when the path does not exist, and reading InnerText
            // then throws. The empty catch turns that into '', so a missing element and an empty
            // element look the same to callers.
            try
            {
                // Without a subNode the path is SYSTEM/section/key, such as
                // SYSTEM/COMMON_SETTING/RESET. With one, it is SYSTEM/section/subNode/key, such as
                // SYSTEM/CHANNEL_SETTING/CH_3/TORQUE.
                if (subNode == "")
                {
                    return xml.SelectSingleNode(ROOT_NODE_NAME + "/" + noude + "/" + key).InnerText;
                }
                else
                {
                    return xml.SelectSingleNode(ROOT_NODE_NAME + "/" + noude + "/" + subNode + "/" + key).InnerText;
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// ノードの要素を生成と追加
        /// </summary>
        /// <param name="xml">設定データ</param>
        /// <param name="node">親noude</param>
        /// <param name="key">キー</param>
        /// <param name="value">値</param>
        private void AddItem(XmlDocument xml, XmlElement node, string key, object value)
        {
            var it = xml.CreateElement(key);
            // ToString gives the integer or string form of the value. A null value throws, and
            // Write's catch reports it.
            it.InnerText = value.ToString();
            node.AppendChild(it);
        }

        /// <summary>
        /// 設定データから必要な設定データを取得
        /// </summary>
        /// <param name="xml">設定データ</param>
        /// <param name="node">ノード</param>
        /// <param name="subNode">ノードサブ</param>
        /// <param name="key">キー</param>
        /// <param name="data">読込み先設定データ</param>
        /// <param name="nonKeyFlg">キーのないノードにあるか</param>
        /// <returns>OK or NG</returns>
        private bool ReadValue(XmlDocument xml, string node, string subNode, string key, SettingData data, bool nonKeyFlg = false)
        {
            string str;
            int val = 0;

            // ノードをテキストに設定
            str = GetText(xml, node, subNode, key);

            // ノードテキストのチェック
            if (str == "")
            {
                // Empty text fails only for mandatory keys. With nonKeyFlg set, the method
                // succeeds and leaves data.Value unchanged.
                if (!nonKeyFlg)
                {
                    ErrorText = "Format error. \"" + key + "\"";
                    return false;
                }
                return true;
            }

            // ノードテキストを数値に変換して確認
            if (!data.Param.TryParse(str, out val))
            {
                // SettingParam.TryParse requires an integer within From..To inclusive. For
                // IDLE_NG_TIME (0 to 99), the text '100' or '2.5' fails here.
                ErrorText = "Invalid value. \"" + key + "\"";
                return false;
            }
            // Only a value that passed both checks is stored. On any failure, data.Value keeps its
            // previous content.
            data.Value = val;

            return true;
        }

        /// <summary>
        /// ノードの文字列を取得
        /// </summary>
        /// <param name="xml">設定データ</param>
        /// <param name="node">親ノード</param>
        /// <param name="subNode">親ノードサブ</param>
        /// <param name="key">キー</param>
        /// <param name="size">文字数サイズ</param>
        /// <param name="retStr">取得文字列</param>
        /// <returns>OK or NG</returns>
        protected bool ReadString(XmlDocument xml, string node, string subNode, string key, int size, out string retStr)
        {
            retStr = "";

            // An absent element yields an empty string.
            retStr = GetText(xml, node, subNode, key);

            // The limit is compared with the size that Global.GetStringByte reports, not with
            // string.Length. retStr still holds the text when this check fails.
            if (Global.GetStringByte(retStr) > size)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 言語の取得
        /// </summary>
        /// <param name="lang">言語リソース</param>
        /// <param name="langId">言語種類</param>
        /// <param name="strId">文字列ID</param>
        /// <returns>取得文字列</returns>
        private string[] LangString(LanguageSetting[] lang, LANGUAGEID langId, string strId)
        {
            // Entries 0, 1 and 2 of lang are read, so lang needs at least three filled entries.
            // The resulting array keeps lang's order, and SettingParam.GetText picks an entry by
            // (int)LANGUAGE, so lang must follow that order.
            return new string[] {
                lang[0].GetWindowText(langId, strId),
                lang[1].GetWindowText(langId, strId),
                lang[2].GetWindowText(langId, strId)
            };
        }

        /// <summary>
        /// 複製データの作成
        /// </summary>
        /// <returns>複製データ</returns>
        public CtrlSetting Clone()
        {
            // MemberwiseClone copies ErrorText and the name strings. The three setting groups are
            // then replaced by deep copies, so edits to the copy's values do not reach this
            // object. SettingParam objects stay shared, because SettingData.Clone is memberwise.
            var other = (CtrlSetting)this.MemberwiseClone();

            other.FileName = this.FileName;
            other.FilePath = this.FilePath;
            other.CommonSetting = this.CommonSetting.Clone();
            other.ChannelSetting = this.ChannelSetting.Clone();
            other.PatternSetting = this.PatternSetting.Clone();
            return other;
        }
    }
}
