/*
 * Keeps the system and RS-232C connection parameters and maps them to an XML file whose SYSTEM
 * root holds a PARAM section and an RS232C section. Load overrides the InitialXml base. It reads
 * each key with the base's GetText, converts it, and also copies the controller version into
 * App.LastGetCtrlVer. Write rebuilds the whole document from the current values through CreateRoot
 * and AddItem and saves it beside the executable. Clone gives a copy with its own Syspara and
 * Connection objects.
 */
using System;
using System.Reflection;
using System.Xml;
using TskCommon;

namespace ControllerSetting
{
    /// <summary>
    /// アプリケーション設定
    /// </summary>
    public class AppSetting : InitialXml, ICloneable
    {
        /// <summary>システムパラメータ</summary>
        public Syspara Syspara { get; set; }
        /// <summary>接続パラメータ</summary>
        public Connection Connect { get; set; }

        /// <summary>エラー内容</summary>
        public string ErrorText { get; private set; }

        /// <summary>コンストラクタ</summary>
        public AppSetting()
        {
            // Both start with their constructor defaults, which stay in place for any key that
            // Load does not reach.
            Syspara = new Syspara();
            Connect = new Connection();
        }

        /// <summary>
        /// パラメータ読み込み
        /// </summary>
        /// <param name="xml"></param>
        protected override bool Load(XmlDocument xml)
        {
            bool result = true;

            try
            {
                // PARAMパラメータ
                Syspara.Log_Output = Convert.ToBoolean(GetText(xml, "PARAM", "LOG"));
                // Enum names are matched after upper-casing, so 'english' in the file parses to
                // ENGLISH. A name that is not in the enum throws and ends Load at this key.
                Syspara.Language = (LANGUAGE)Enum.Parse(typeof(LANGUAGE), GetText(xml, "PARAM", "LANGUAGE").ToUpperInvariant());
                Syspara.Ctrl_Model = GetText(xml, "PARAM", "CTRL_MODEL");
                Syspara.Ctrl_Version = GetText(xml, "PARAM", "CTRL_VERSION");
                Syspara.Drv_Model = GetText(xml, "PARAM", "DRV_MODEL");
                Syspara.Drv_Version = GetText(xml, "PARAM", "DRV_VERSION");

                // The version read from the file becomes the last known controller version.
                App.LastGetCtrlVer = Syspara.Ctrl_Version;

                Connect.ComNo     = GetText(xml, "RS232C", "COM_NO");
                // Convert.ToInt32 throws on non-numeric text, which sends control to the catch
                // below.
                Connect.BaudRate  = Convert.ToInt32(GetText(xml, "RS232C", "BAUD_RATE"));
                Connect.DataLength = Convert.ToInt32(GetText(xml, "RS232C", "DATA_LENGTH"));
                // Upper-casing lets 'odd' or 'Even' parse to ODD or EVEN.
                Connect.Parity     = (Connection.PARITY)Enum.Parse(typeof(Connection.PARITY), GetText(xml, "RS232C", "PARITY").ToUpperInvariant());
                Connect.StopBit    = Convert.ToInt32(GetText(xml, "RS232C", "STOP_BIT"));
                Connect.RecvTimeOut = Convert.ToInt32(GetText(xml, "RS232C", "RECV_TIME_OUT"));
                Connect.RetryCount  = Convert.ToInt32(GetText(xml, "RS232C", "RETRY_COUNT"));
            }
            catch (Exception ex)
            {
                // Load stops at the first bad key. Fields assigned before it keep their new
                // values, and the exception message is left in ErrorText for the caller.
                ErrMsg = false;
                ErrorText = ex.Message;
                result = false;
            }

            return result;
        }

        public bool Write(out string Errortext)
        {
            bool result = true;
            Errortext = "";

            try
            {
                XmlDocument file = new XmlDocument();
                // XML宣言
                XmlDeclaration Declaration = file.CreateXmlDeclaration("1.0", "UTF-8", null);
                // The section and key names match the ones Load reads, so a written file loads
                // back.
                XmlElement Root = file.CreateElement("SYSTEM");
                Root.AppendChild(CreateRoot(file, "PARAM"));
                Root.AppendChild(CreateRoot(file, "RS232C"));
                file.AppendChild(Declaration);
                file.AppendChild(Root);

                // パスを除いたアプリケーション名
                string FileName = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                // 拡張子をxmlに変更
                FileName = FileName.Replace(System.IO.Path.GetExtension(FileName), ".xml");

                // Save overwrites any existing file. IO errors are caught below and returned as
                // false with their message.
                file.Save(FileName);
            }
            catch (Exception ex)
            {
                Errortext = ex.Message;
                result = false;
            }

            return result;
        }

        private XmlElement CreateRoot(XmlDocument file, string NodeName, int i = 0)
        {
            XmlElement Node = file.CreateElement(NodeName);

            // Any other node name returns an empty element.
            switch (NodeName)
            {
                case "PARAM":
                    // Values are written with ToString: booleans as 'True' or 'False' and enums by
                    // name, such as 'JAPANESE'. Convert.ToBoolean and Enum.Parse in Load read
                    // these forms back.
                    AddItem(file, Node, "LOG", Syspara.Log_Output);
                    AddItem(file, Node, "LANGUAGE", Syspara.Language);
                    AddItem(file, Node, "CTRL_MODEL", Syspara.Ctrl_Model);
                    AddItem(file, Node, "CTRL_VERSION", Syspara.Ctrl_Version);
                    AddItem(file, Node, "DRV_MODEL", Syspara.Drv_Model);
                    AddItem(file, Node, "DRV_VERSION", Syspara.Drv_Version);

                    break;

                case "RS232C":  // 通信パラメータが変更されたらここに追加する
                    AddItem(file, Node, "COM_NO",       Connect.ComNo);
                    AddItem(file, Node, "BAUD_RATE",    Connect.BaudRate);
                    AddItem(file, Node, "DATA_LENGTH",  Connect.DataLength);
                    AddItem(file, Node, "PARITY",       Connect.Parity);
                    AddItem(file, Node, "STOP_BIT",     Connect.StopBit);
                    AddItem(file, Node, "RECV_TIME_OUT",Connect.RecvTimeOut);
                    AddItem(file, Node, "RETRY_COUNT",  Connect.RetryCount);
                    break;
            }

            return Node;
        }

        private void AddItem(XmlDocument file, XmlElement Node, string Key, object Value)
        {
            XmlElement Element = file.CreateElement(Key);
            // A null Value throws here, and Write's catch reports it.
            Element.InnerText = Value.ToString();
            Node.AppendChild(Element);
        }

        public object Clone()
        {
            // Syspara and Connect each get their own copy below, so a rollback to the copy
            // restores both.
            AppSetting copy = (AppSetting)this.MemberwiseClone();

            // Syspara.Clone and Connection.Clone are memberwise, so the combo lists inside the
            // copies are the same objects as in this instance.
            copy.Syspara = (Syspara)this.Syspara.Clone();
            copy.Connect = (Connection)this.Connect.Clone();

            return copy;
        }
    }

}
