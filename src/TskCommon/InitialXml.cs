/*
 * Base class for settings readers. Init loads an XML file named after the assembly that defines
 * this class, with the extension changed to .xml, and passes the document to the subclass's Load.
 * Load reads its values through GetText, which looks under the SYSTEM root.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace TskCommon
{
    /// <summary>
    /// XML設定ファイル読込の基底クラス
    /// </summary>
    public abstract class InitialXml
    {
        /// <summary>ルートノード名</summary>
        private const string ROOT_NODE_NAME = "SYSTEM";

        /// <summary>
        /// 異常時にメッセージを表示するか（ファイルなし・XML異常はtrueのまま）
        /// </summary>
        public bool ErrMsg { get; set; }

        /// <summary>
        /// 初期化（実行ファイルと同じ場所の同名.xmlを読込む）
        /// </summary>
        /// <returns>bool型　true：成功　false：失敗</returns>
        public bool Init()
        {
            ErrMsg = true;

            try
            {
                // 拡張子をxmlに変更
                string fileName = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, ".xml");

                XmlDocument xml = new XmlDocument();
                xml.Load(fileName);

                return Load(xml);
            }
            catch (Exception)
            {
                // A missing file, malformed XML or an exception from Load all end here as false,
                // and no detail is kept.
                return false;
            }
        }

        /// <summary>
        /// パラメータ読み込み
        /// </summary>
        /// <param name="xml">設定データ</param>
        protected abstract bool Load(XmlDocument xml);

        /// <summary>
        /// SYSTEM/node/keyの文字列を取得（なければ空文字）
        /// </summary>
        /// <param name="xml">設定データ</param>
        /// <param name="node">ノード</param>
        /// <param name="key">キー</param>
        /// <returns>ノード文字列</returns>
        protected string GetText(XmlDocument xml, string node, string key)
        {
            // Example: node COMMON and key LANG select SYSTEM/COMMON/LANG; the first match is
            // used, and a missing element reads as an empty string, like an empty one.
            XmlNode item = xml.SelectSingleNode(ROOT_NODE_NAME + "/" + node + "/" + key);
            if (item == null)
            {
                return "";
            }
            return item.InnerText;
        }
    }
}
