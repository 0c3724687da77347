/*
 * Builds temporary .dat settings files for the tests. Write lays out a SYSTEM root with
 * COMMON_SETTING, 30 CH_n channels and 30 PATTERN_n patterns, sets every value to 1 and every name
 * to an empty string, lets the caller's edit change the document, and then saves it. Set and
 * Remove are the edits tests pass in, and each addresses an element by a path below SYSTEM.
 */
using System;
using System.IO;
using System.Xml;

namespace ControllerSetting.Tests
{
    /// <summary>
    /// CtrlSetting.WriteSetting と同じ構成の.datを作る（全項目の値は1）
    /// </summary>
    internal static class DatFile
    {
        /// <summary>
        /// Element names are used exactly as spelled here, so the paths given to Set and Remove
        /// must match them.
        /// </summary>
        private static readonly string[] CommonKeys =
        {
            "CHANNEL_CHANGE_TYPE", "MEASUREMENT_METHOD", "CONFIRMATION_BUZZER", "BUZZER_VOLUME",
            "FASTENING_NG_COFIRMATION", "LCD_BACKLIGHT", "MANUAL_MODE", "RESET", "ALERT_MODE",
            "TORQUE_CHECK_MODE", "IDLE_NG_TIME", "FORCED_STOP"
        };

        private static readonly string[] ChannelKeys =
        {
            "FASTENING_TYPE", "COUNT", "FASTENING_SPEED", "TORQUE", "FIRST_SPEED", "FIRST_SPEED_TIME0",
            "FIRST_SPEED_TIME1", "MIDDLE_SPEED", "MIDDLE_SPEED_TIME0", "MIDDLE_SPEED_TIME1", "REVERSE_SPEED",
            "FASTENING_LOWER_LIMIT0", "FASTENING_LOWER_LIMIT1", "FASTENING_UPPER_LIMIT0", "FASTENING_UPPER_LIMIT1",
            "WORK_SETTING", "WORK_SETTING_TIME", "FASTENING_OK_SIGNAL", "OK_TIMING", "FASTENING_CHECK_TIME",
            "OK_SOUND", "NG_SOUND", "COUNT_UP_SOUND", "AUTO_REVERSE", "REVERSE_SPEED_TIME0",
            "REVERSE_SPEED_TIME1", "COUNT_RETURN", "BIT_BREAKE", "FASTENING_PROHIBITED_TIME", "DRIVER_LED",
            "FASTENING_DIRECTION"
        };

        private static readonly string[] PatternKeys =
        {
            "NO1_CH", "NO2_CH", "NO3_CH", "NO4_CH", "NO5_CH", "NO6_CH", "NO7_CH", "NO8_CH", "END_MOVE"
        };

        /// <summary>
        /// ファイルを作成し、edit で書き換えてから保存する
        /// </summary>
        /// <returns>作成したファイルのパス</returns>
        internal static string Write(Action<XmlDocument> edit)
        {
            XmlDocument xml = new XmlDocument();
            XmlElement root = (XmlElement)xml.AppendChild(xml.CreateElement("SYSTEM"));

            XmlElement common = Add(root, "COMMON_SETTING", null);
            foreach (string key in CommonKeys) Add(common, key, "1");

            XmlElement channel = Add(root, "CHANNEL_SETTING", null);
            XmlElement pattern = Add(root, "PATTERN_SETTING", null);
            // Channels and patterns share one loop, so CH_i and PATTERN_i are created together for
            // i from 1 to 30.
            for (int i = 1; i <= 30; i++)
            {
                XmlElement ch = Add(channel, "CH_" + i, null);
                Add(ch, "CH_NAME", "");
                foreach (string key in ChannelKeys) Add(ch, key, "1");

                XmlElement ptn = Add(pattern, "PATTERN_" + i, null);
                Add(ptn, "PATTERN_NAME", "");
                foreach (string key in PatternKeys) Add(ptn, key, "1");
            }

            // The edit runs before Save, so the file on disk already holds the changes, and a GUID
            // file name gives each call its own file.
            edit(xml);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dat");
            xml.Save(path);
            return path;
        }

        /// <summary>SYSTEM/path の値を書き換える</summary>
        internal static void Set(XmlDocument xml, string path, string value)
        {
            // If no element matches the path, SelectSingleNode returns null and this line throws
            // NullReferenceException; Remove behaves the same way.
            xml.SelectSingleNode("SYSTEM/" + path).InnerText = value;
        }

        /// <summary>SYSTEM/path の要素を削除する</summary>
        internal static void Remove(XmlDocument xml, string path)
        {
            XmlNode node = xml.SelectSingleNode("SYSTEM/" + path);
            node.ParentNode.RemoveChild(node);
        }

        private static XmlElement Add(XmlElement parent, string name, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            // Containers pass null and get no text, so their children can be appended.
            if (text != null) element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }
    }
}
