/*
 * Holds the system parameters kept in the PARAM section: the log flag, the language, and the
 * controller and driver models and versions. Defaults are Japanese and empty strings, and a
 * three-entry language choice list is included.
 */
using System;
using System.Collections.Generic;

namespace ControllerSetting
{
    /// <summary>
    /// システムパラメータ
    /// </summary>
    public class Syspara : ICloneable
    {
        /// <summary>ログ出力区分</summary>
        public bool Log_Output { get; set; }
        /// <summary>言語区分</summary>
        public LANGUAGE Language { get; set; }

        /// <summary>言語区分一覧</summary>
        public List<ComboData> LanguageList { get; private set; }

        /// <summary>コントローラ機種</summary>
        public string Ctrl_Model { get; set; }

        /// <summary>コントローラバージョン</summary>
        public string Ctrl_Version { get; set; }

        /// <summary>ドライバ機種</summary>
        public string Drv_Model { get; set; }

        /// <summary>ドライババージョン</summary>
        public string Drv_Version { get; set; }


        /// <summary>コンストラクタ</summary>
        public Syspara()
        {
            Log_Output = false;
            Language = LANGUAGE.JAPANESE;
            LanguageList = new List<ComboData>();
            LanguageList.Add(new ComboData(LANGUAGE.JAPANESE, "Japanese"));
            LanguageList.Add(new ComboData(LANGUAGE.ENGLISH, "English"));
            LanguageList.Add(new ComboData(LANGUAGE.CHINESE, "Chinese"));
            Ctrl_Model = "";
            Ctrl_Version = "";
            Drv_Model = "";
            Drv_Version = "";
        }

        public object Clone()
        {
            // Memberwise copy: the scalar and string values are independent afterwards, but
            // LanguageList is the same list object as in the original.
            return this.MemberwiseClone();
        }
    }
}
