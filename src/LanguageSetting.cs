/*
 * Loads one language's screen and message-box strings from LanguageSetting.xml into two
 * dictionaries and serves them by key. Init parses the file and passes the document to Load. For
 * each fixed key, Load calls SetCaption, SetMessage or SetText and adds the returned string to
 * MessageBox or WindowText. Those three lookups clear ErrMsg and overwrite ErrorText when an entry
 * is missing, so after Init the pair tells whether every entry was found and which failure came
 * last. The Get methods then read only the dictionaries and return a placeholder for keys Load
 * never added. Clone gives a copy that shares both dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.IO;

namespace ControllerSetting
{
    /// <summary>
    /// Load only adds entries and never replaces or removes them, so one Init call fills an
    /// instance. Clone is what meets ICloneable.
    /// </summary>
    public class LanguageSetting : ICloneable
    {
        /// <summary>
        /// True until any lookup in SetText, SetMessage or SetCaption fails or Load stops on an
        /// exception; Load returns it as its result.
        /// </summary>
        public bool ErrMsg
        {
            get { return errMsg; }
            // The public setter is the only way to put the flag back to true after a failure.
            // Within this class, only the constructor writes true.
            set { errMsg = value; }
        }
        /// <summary>
        /// The constructor writes this field directly and the lookup methods write it through the
        /// property, with the same effect.
        /// </summary>
        private bool errMsg;


        /// <summary>
        /// Message-box strings keyed by MessageKey. Load adds captions with BOX.CAPTION and bodies
        /// with BOX.TEXT, all under LANGUAGEID.MESSAGE. Inside this class the simple name
        /// MessageBox resolves to this property, so the WPF MessageBox class would have to be
        /// written with its namespace here.
        /// </summary>
        public Dictionary<MessageKey, string> MessageBox { get; set; }

        /// <summary>
        /// Window labels, tooltips and numbered item texts for every screen Load covers. An entry
        /// whose XML lookup failed is still present, holding an empty string. GetWindowText and
        /// GetTooltipText return that empty string as it is, not their placeholder.
        /// </summary>
        public Dictionary<TextKey, string> WindowText { get; set; }

        /// <summary>
        /// Screen used by the one-argument GetWindowText and GetTooltipText overloads. Nothing in
        /// this class assigns it, so until a caller sets it those overloads look under the enum's
        /// default value.
        /// </summary>
        public LANGUAGEID Target { get; set; }

        //エラーメッセージ
        public string ErrorText { get; private set; }


        #region 初期化
        /// <summary>
        /// Builds an instance with ErrMsg true and two empty dictionaries. ErrorText has no
        /// initializer and stays null until something fails.
        /// </summary>
        public LanguageSetting()
        {
            // The flag has to start true because the lookups can only clear it. If nothing fails,
            // Load returns this starting value.
            errMsg = true;

            // Both dictionaries use the default equality of their key types, so whether two keys
            // match is decided by MessageKey and TextKey.
            MessageBox = new Dictionary<MessageKey, string>();
            // This class creates each dictionary only here and never swaps it for a new one, so a
            // clone keeps sharing these same instances.
            WindowText = new Dictionary<TextKey, string>();

        }

        /// <summary>
        /// XMLファイル読込
        /// </summary>
        public bool Init(LANGUAGE language)
        {

            //XML出力ファイルパス
            // The path is built from the executable's folder, so the working directory at start
            // does not change which file is read.
            string sfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LanguageSetting.xml");

            //XML
            XmlDocument xml = new XmlDocument();
            // With no resolver, XmlDocument.Load does not fetch external DTDs or entities that the
            // file refers to. Parsing then depends on the local file alone.
            xml.XmlResolver = null;

            // A missing file goes straight to return false and leaves ErrorText alone. On a fresh
            // instance ErrorText is still null at that point, and ErrMsg still reads true.
            if (File.Exists(sfile))
            {
                // This try exists mainly for the parse. Load catches its own exceptions, so
                // malformed XML or an I/O error while reading the file is what usually arrives at
                // the catch below.
                try
                {
                    // The whole file is parsed into memory here, and every lookup in Load runs
                    // against this one tree. Edits to the file after this call have no effect
                    // until a new instance is initialised.
                    xml.Load(sfile);

                    // When Load reports a failed lookup, control falls through to return false,
                    // with ErrorText naming the last missing entry. The dictionaries are not
                    // cleared, so the entries read before and after the failure stay in place.
                    // Calling Init again on the same instance adds the same keys a second time,
                    // which throws at the first Add inside Load and so returns false.
                    if (Load(xml, language)) return true;
                }
                catch (Exception e)
                {
                    // Only the message text is kept, and ErrMsg is not changed on this path. After
                    // a parse error, Init returns false while ErrMsg can still read true.
                    ErrorText = e.Message;
                }

            }

            //対象言語ファイルリードが失敗した場合は
            //エラー情報を格納し、初期化処理を終了する。


            return false;
        }

        /// <summary>
        /// Reads one window string by building a relative XPath from the key and the language and
        /// returning the text of the first match. It does not throw on a missing entry. Instead it
        /// returns an empty string, records the failure in ErrMsg and ErrorText, and lets Load add
        /// the entry anyway and carry on.
        /// </summary>
        public string SetText(XmlDocument xml, LANGUAGE language, TextKey key)
        {
            //要素の取得
            string Schema = "";
            // SelectSingleNode returns null when nothing matches, and reading InnerText then
            // throws NullReferenceException. An ID that does not form a valid path raises
            // XPathException. Both land in the catch below.
            try
            {
                // The path has the shape LANGUAGE/screen/ID/kind/language. Suppose the key parts
                // format as their enum names. A key made from LANGUAGEID.MAIN_FORM, "TITLE" and
                // TextKey.TEXT.TOOLTIP with language X then reads LANGUAGE/MAIN_FORM/TITLE/TOOLTIP/X.
                // In that layout the TEXT and TOOLTIP entries for one ID sit side by side under
                // the ID's element.
                Schema = String.Format(
                "LANGUAGE/{0}/{1}/{2}/{3}"
                , key.LanguageID
                , key.ContlorID
                , key.Target
                , language);

                // The path is relative to the document node, so the file's root element has to be
                // LANGUAGE. InnerText joins the text of every descendant of the matched element,
                // and if the file repeats a path only the first match counts.
                return xml.SelectSingleNode(Schema).InnerText;


            }
            catch (Exception)
            {
                // Clearing is one-way: a later successful lookup leaves the flag false, so one
                // missing entry anywhere makes Load, and therefore Init, return false.
                ErrMsg = false;
                // The Japanese text names the screen and the control ID but not key.Target. A
                // missing TOOLTIP element therefore reads the same as a missing TEXT element for
                // that ID. Each failure overwrites the message left by the previous one.
                ErrorText = string.Format(
                "スクリーンID:<{0}> メッセージキー:<{1}>が存在しません。"
                , key.LanguageID
                , key.ContlorID);
            }

            // Reached only after a failure, and this empty string becomes the stored value for the
            // key.
            return "";
        }
        /// <summary>
        /// Works like SetText for message-box bodies, with MESSAGE_BOX fixed between the screen and
        /// the message ID. Assuming the screen formats as its enum name, MESSAGE with
        /// FIN_SAVE_QUESTION and language X reads LANGUAGE/MESSAGE/MESSAGE_BOX/FIN_SAVE_QUESTION/X.
        /// </summary>
        public string SetMessage(XmlDocument xml, LANGUAGE language, MessageKey key)
        {
            //要素の取得
            string Schema = "";
            try
            {
                // The key's BOX kind is not part of the path. Which branch of the file is read
                // depends only on whether SetMessage or SetCaption is called.
                Schema = String.Format(
                "LANGUAGE/{0}/MESSAGE_BOX/{1}/{2}"
                , key.LanguageID
                , key.MessageID
                , language);

                // As in SetText, a missing element makes this line throw, and the catch turns that
                // into an empty result.
                return xml.SelectSingleNode(Schema).InnerText;


            }
            catch (Exception)
            {
                // Same one-way clearing as in SetText. Message and caption failures count toward
                // Load's result just as window texts do.
                ErrMsg = false;
                // Same Japanese text as the other lookups, with the message ID in the key slot. A
                // missing caption and a missing body with the same ID give identical messages.
                ErrorText = string.Format(
                "スクリーンID:<{0}> メッセージキー:<{1}>が存在しません。"
                , key.LanguageID
                , key.MessageID);
            }

            return "";
        }
        /// <summary>
        /// Reads a message-box caption one level shallower than SetMessage, with no kind segment in
        /// the path. MESSAGE, ASTERISK and language X give LANGUAGE/MESSAGE/ASTERISK/X. Captions
        /// therefore sit directly under the MESSAGE element, beside its MESSAGE_BOX child.
        /// </summary>
        public string SetCaption(XmlDocument xml, LANGUAGE language, MessageKey key)
        {
            //要素の取得
            string Schema = "";
            try
            {
                // Only LanguageID and MessageID from the key go into the path. The same MessageKey
                // passed to SetMessage would read a different element, one level deeper.
                Schema = String.Format(
                "LANGUAGE/{0}/{1}/{2}"
                , key.LanguageID
                , key.MessageID
                , language);

                // A failed match throws here and is handled below, the same way as in the other
                // two lookups.
                return xml.SelectSingleNode(Schema).InnerText;


            }
            catch (Exception)
            {
                // A missing caption clears the flag like any other entry, so Init reports failure
                // even when every window text was found.
                ErrMsg = false;
                ErrorText = string.Format(
                "スクリーンID:<{0}> メッセージキー:<{1}>が存在しません。"
                , key.LanguageID
                , key.MessageID);
            }

            // The empty caption is stored, so GetMessageCaption returns an empty string for it
            // rather than the placeholder.
            return "";
        }
        #endregion

        #region XML読込
        /// <summary>
        /// XML読込
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        protected bool Load(XmlDocument xml, LANGUAGE language)
        {
            // Init is the only caller shown, and the document it passes must already be parsed,
            // because every lookup reads from it. This try mostly matters for Dictionary.Add,
            // since the lookups swallow their own errors.
            try
            {
                #region Messageタイトル
                // Every message entry uses LANGUAGEID.MESSAGE. GetMessageCaption hard-codes that
                // same screen, and callers of GetMessageText must pass it as the target to reach
                // these bodies.
                LANGUAGEID languageid = LANGUAGEID.MESSAGE;

                // Caption IDs are matched against the upper-cased MessageBoxImage name built in
                // GetMessageCaption. A new caption is found there only if its ID here equals that
                // upper-cased name.
                MessageKey key = new MessageKey(
                    languageid,
                    "ASTERISK",
                    MessageKey.BOX.CAPTION);

                // The lookup runs before Add, so a missing caption is recorded even if the Add
                // that follows were to throw.
                MessageBox.Add(key, SetCaption(xml, language, key));


                key = new MessageKey(
                languageid,
                    "HAND",
                    MessageKey.BOX.CAPTION);

                // The key variable is reassigned for each entry, and a new MessageKey is built
                // each time rather than the previous one being changed. The dictionary holds on to
                // every key it was given.
                MessageBox.Add(key, SetCaption(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "WARNING",
                    MessageKey.BOX.CAPTION);

                MessageBox.Add(key, SetCaption(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "QUESTION",
                    MessageKey.BOX.CAPTION);

                // Last of the caption entries. Any MessageBoxImage name not among these IDs falls
                // back to the placeholder in GetMessageCaption.
                MessageBox.Add(key, SetCaption(xml, language, key));

                #endregion

                #region Messageテキスト
                // Bodies switch to BOX.TEXT and to SetMessage, which reads them from the
                // MESSAGE_BOX branch. The screen value carries over from the caption block.
                key = new MessageKey(
                    languageid,
                    "FIN_SAVE_QUESTION",
                    MessageKey.BOX.TEXT);

                MessageBox.Add(key, SetMessage(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "CREATE_QUESTION",
                    MessageKey.BOX.TEXT);

                // Message IDs are plain strings matched exactly against element names. A caller of
                // GetMessageText must pass CREATE_QUESTION spelled the same way, with the same
                // case.
                MessageBox.Add(key, SetMessage(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "UPDATE_QUESTION_CONTROLLER",
                    MessageKey.BOX.TEXT);

                // UPDATE_QUESTION_CONTROLLER and UPDATE_QUESTION_APP are separate elements and
                // separate keys, so each needs its own text in the file.
                MessageBox.Add(key, SetMessage(xml, language, key));


                key = new MessageKey(
                    languageid,
                    "UPDATE_QUESTION_APP",
                    MessageKey.BOX.TEXT);

                MessageBox.Add(key, SetMessage(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "OPEN_ERROR",
                    MessageKey.BOX.TEXT);

                // OPEN_ERROR and SAVE_ERROR are bodies only. Their caption comes from
                // GetMessageCaption, keyed by the icon, not by the message.
                MessageBox.Add(key, SetMessage(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "SAVE_ERROR",
                    MessageKey.BOX.TEXT);

                MessageBox.Add(key, SetMessage(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "RECV_INFOMATION",
                    MessageKey.BOX.TEXT);

                // Receive and send results come as INFOMATION/ERROR pairs, loaded receive first
                // and then send. IDs are used exactly as written here.
                MessageBox.Add(key, SetMessage(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "RECV_ERROR",
                    MessageKey.BOX.TEXT);

                MessageBox.Add(key, SetMessage(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "SEND_INFOMATION",
                    MessageKey.BOX.TEXT);

                MessageBox.Add(key, SetMessage(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "SEND_ERROR",
                    MessageKey.BOX.TEXT);

                MessageBox.Add(key, SetMessage(xml, language, key));
                
                key = new MessageKey(
                    languageid,
                    "PATTERN_NO_ITEM",
                    MessageKey.BOX.TEXT);

                // PATTERN_NO_ITEM follows the same rule as every body: it must exist under
                // MESSAGE_BOX for the language being loaded, or Load returns false.
                MessageBox.Add(key, SetMessage(xml, language, key));

                key = new MessageKey(
                    languageid,
                    "VERSION_UNMATCH_WARRNING",
                    MessageKey.BOX.TEXT);

                // Last message body. A body added after it needs both a new Add here and an
                // element under MESSAGE_BOX. Otherwise GetMessageText returns the placeholder, or
                // an empty string if only the element is missing.
                MessageBox.Add(key, SetMessage(xml, language, key));

                #endregion


                #region 共通スクリーン

                // Texts shared by several windows live under the MAIN_FORM screen. Callers must pass
                // LANGUAGEID.MAIN_FORM explicitly, because the one-argument getters use Target.
                LANGUAGEID screen = LANGUAGEID.MAIN_FORM;

                // A new TextKey is built for every entry instead of changing the previous one,
                // because the dictionary holds on to each key passed to Add.
                TextKey textkey = new TextKey(
                    screen,
                    "TITLE",
                    TextKey.TEXT.TEXT);

                // A screen element in the file needs one child per ID, and under it one element
                // per kind. Each kind element then holds one element per language.
                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                   screen,
                   "NEW_FILE_NAME",
                   TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FILTER_FILE_DATA",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FILTER_FILE_ALL",
                    TextKey.TEXT.TEXT);

                // The two FILTER_FILE entries are read from MAIN_FORM only. A window that needs
                // them passes MAIN_FORM explicitly rather than relying on Target.
                WindowText.Add(textkey, SetText(xml, language, textkey));

                #endregion

                #region メイン

                // MENU_FORM has two groups. The setting buttons are loaded as TEXT, and the
                // create, open, save and app buttons as TOOLTIP only. Load builds no TEXT key for
                // the second group.
                screen = LANGUAGEID.MENU_FORM;

                textkey = new TextKey(
                    screen,
                    "TITLE",
                    TextKey.TEXT.TEXT);

                // Every screen block loads a TITLE of its own. The same ID under two screens is
                // read from two different paths, such as LANGUAGE/MENU_FORM/TITLE/... and
                // LANGUAGE/MAIN_FORM/TITLE/....
                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "CH_SETTING_BUTTON",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "PATTERN_SETTING_BUTTON",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "COMMON_SETTING_BUTTON",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "SETTING_RECV_BUTTON",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                // From here the kind segment of the path is TOOLTIP, so these are read from
                // LANGUAGE/MENU_FORM/<ID>/TOOLTIP/<language>.
                textkey = new TextKey(
                    screen,
                    "CREATE_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FILE_OPEN_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FILE_SAVE_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "APP_SETTING_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                // APP_SETTING_BUTTON closes the MENU_FORM block. A tooltip for another menu button
                // needs its own entry here and in the file.
                WindowText.Add(textkey, SetText(xml, language, textkey));

                #endregion

                #region チャンネル設定

                // CHANNEL_FORM loads IDs such as TITLE, SEND_ALL_BUTTON and SEND_BUTTON that
                // PATTERN_FORM also loads. The screen segment of the path keeps them apart, so
                // each screen's XML needs its own copy.
                screen = LANGUAGEID.CHANNEL_FORM;

                textkey = new TextKey(
                    screen,
                    "TITLE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "CHANNEL_SELECT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "CHANNEL_SET",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "CHANNEL_NAME",
                    TextKey.TEXT.TEXT);

                // CHANNEL_NAME here belongs to CHANNEL_FORM, separate from the CHANNEL_SETTING
                // labels loaded further down.
                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "SEND_ALL_BUTTON",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "SEND_BUTTON",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "BACK_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                // FILE_SAVE_BUTTON and BACK_BUTTON are loaded once per screen. The XML needs a
                // separate element under each screen that uses them, and there is no fallback to
                // another screen or to MAIN_FORM.
                textkey = new TextKey(
                    screen,
                    "FILE_SAVE_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                #endregion

                #region パターン設定

                // PATTERN_FORM loads its labels first, then the CH_*_TEXT column headings, then
                // the button tooltips, all from LANGUAGE/PATTERN_FORM/....
                screen = LANGUAGEID.PATTERN_FORM;

                textkey = new TextKey(
                    screen,
                    "TITLE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "PATTERN_LBL",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PATTERN_SELECT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PATTERN_SET",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PATTERN_NAME",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_PATTERN",
                    TextKey.TEXT.TEXT);

                // END_PATTERN is a single label here. The numbered END_MOVE item texts are under
                // PATTERN_SETTING, a different screen value.
                WindowText.Add(textkey, SetText(xml, language, textkey));



                textkey = new TextKey(
                    screen,
                    "SEND_ALL_BUTTON",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "SEND_BUTTON",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                // The CH_*_TEXT headings live under PATTERN_FORM and are a separate set of entries
                // from the CHANNEL_SETTING labels with similar IDs.
                textkey = new TextKey(
                    screen,
                    "CH_COUNT_TEXT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "CH_SPEED_TEXT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "CH_TORQUE_TEXT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "CH_AUTO_REVERSE_TEXT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "CH_DRIVER_LED_TEXT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "CH_FASTENING_DIRECTION_TEXT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "BACK_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FILE_SAVE_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                // ADD_BUTTON, UP_BUTTON, DOWN_BUTTON and DEL_BUTTON are loaded for PATTERN_FORM
                // only. No other screen block here reads them.
                textkey = new TextKey(
                    screen,
                    "ADD_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "UP_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DOWN_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DEL_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                #endregion

                #region 共通設定画面

                // COMMON_FORM holds only a title, one send button and two tooltips. Its setting
                // labels come from the COMMON_SETTING block below, under a different screen value.
                screen = LANGUAGEID.COMMON_FORM;

                textkey = new TextKey(
                    screen,
                    "TITLE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "SEND_BUTTON",
                    TextKey.TEXT.TEXT);

                // Unlike CHANNEL_FORM and PATTERN_FORM, this screen loads no SEND_ALL_BUTTON.
                // Asking for it here finds no key.
                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "BACK_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FILE_SAVE_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                #endregion

                #region アプリ設定

                // APP_FORM covers the communication, language and version labels. All of them are
                // TEXT except the two button tooltips at the end of the block.
                screen = LANGUAGEID.APP_FORM;

                textkey = new TextKey(
                    screen,
                    "TITLE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "COMM_SETTING",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PORT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "BAUD_RATE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DATA_BIT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PARITY",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                // The parity choices are separate named IDs, not numbered VALUE entries, so
                // callers ask for PARITY_NONE, PARITY_ODD and PARITY_EVEN by name.
                textkey = new TextKey(
                    screen,
                    "PARITY_NONE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PARITY_ODD",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PARITY_EVEN",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "STOP_BIT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "LANGUAGE_SETTING",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DISPLAY_LANGUAGE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "VERSION_INFO",
                    TextKey.TEXT.TEXT);

                // The version labels follow one after another. Each one is its own element under
                // LANGUAGE/APP_FORM, so missing any one of them makes Load return false.
                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "SOFT_VERSION",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "CONTROL_VERSION",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DRIVER_VERSION",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "MODEL",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "VERSION",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "UNIDENTIFIED_VERSION_INFO",
                    TextKey.TEXT.TEXT);

                // UNIDENTIFIED_VERSION_INFO and PREVIOUS_VERSION are plain TEXT entries like the
                // rest of this block.
                WindowText.Add(textkey, SetText(xml, language, textkey));

                
                textkey = new TextKey(
                    screen,
                    "PREVIOUS_VERSION",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "BACK_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                // REGISTER_BUTTON is loaded as a tooltip only, and only for APP_FORM.
                textkey = new TextKey(
                    screen,
                    "REGISTER_BUTTON",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                #endregion

                #region プログレス

                // Progress pop-up texts for sending, receiving and version checking, all TEXT,
                // with no tooltips.
                screen = LANGUAGEID.COMMUNCATION_POP;

                textkey = new TextKey(
                    screen,
                    "SEND_MESSAGE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "RECV_MESSAGE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                // The PROGMSG entries come in SEND/RECV pairs for the common, channel and pattern
                // settings. Each half of a pair is its own element and key.
                textkey = new TextKey(
                    screen,
                    "PROGMSG_COMMON_SEND",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PROGMSG_COMMON_RECV",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PROGMSG_CHANNEL_SEND",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PROGMSG_CHANNEL_RECV",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PROGMSG_PATTERN_SEND",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "PROGMSG_PATTERN_RECV",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                
                textkey = new TextKey(
                    screen,
                    "VERSION_CHECKING_MESSAGE",
                    TextKey.TEXT.TEXT);

                // VERSION_CHECKING_MESSAGE is the last pop-up text. A new progress text needs its
                // own entry added here.
                WindowText.Add(textkey, SetText(xml, language, textkey));


                #endregion

                #region 共通設定

                // COMMON_SETTING loads each of its twelve setting IDs twice, first as TEXT and
                // then as TOOLTIP. Numbered item texts follow for four of those settings.
                screen = LANGUAGEID.COMMON_SETTING;

                textkey = new TextKey(
                    screen,
                    "CHANNEL_CHANGE_TYPE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "MEASUREMENT_METHOD",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                
                textkey = new TextKey(
                    screen,
                    "CONFIRMATION_BUZZER",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "BUZZER_VOLUME",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FASTENING_NG_CONFIRMATION",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "LCD_BACKLIGHT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "MANUAL_MODE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "RESET",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "ALERT_MODE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "TORQUE_CHECK_MODE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "IDLE_NG_TIME",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FORCED_STOP",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));



                // The same twelve IDs again as TOOLTIP. In the shown layout, the path differs from
                // the label's only in the kind segment, for example
                // .../COMMON_SETTING/RESET/TOOLTIP/X against .../RESET/TEXT/X.
                textkey = new TextKey(
                    screen,
                    "CHANNEL_CHANGE_TYPE",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "MEASUREMENT_METHOD",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "CONFIRMATION_BUZZER",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "BUZZER_VOLUME",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FASTENING_NG_CONFIRMATION",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "LCD_BACKLIGHT",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "MANUAL_MODE",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "RESET",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "ALERT_MODE",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "TORQUE_CHECK_MODE",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "IDLE_NG_TIME",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FORCED_STOP",
                    TextKey.TEXT.TOOLTIP);

                // FORCED_STOP closes the tooltip run. The order of this run matches the label run
                // above, which makes a missing pair easy to spot.
                WindowText.Add(textkey, SetText(xml, language, textkey));



                // Numbered item texts counting from 0: CHANNEL_CHANGE_TYPE and MEASUREMENT_METHOD
                // get two each, RESET four and FORCED_STOP three. RESET_VALUE4, for example, finds
                // no key and returns the placeholder.
                textkey = new TextKey(
                    screen,
                    "CHANNEL_CHANGE_TYPE_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "CHANNEL_CHANGE_TYPE_VALUE1",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "MEASUREMENT_METHOD_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "MEASUREMENT_METHOD_VALUE1",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                // RESET has four items, VALUE0 to VALUE3, each loaded with its own Add.
                textkey = new TextKey(
                    screen,
                    "RESET_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "RESET_VALUE1",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "RESET_VALUE2",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "RESET_VALUE3",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                

                // FORCED_STOP items stop at VALUE2, three entries in all.
                textkey = new TextKey(
                    screen,
                    "FORCED_STOP_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FORCED_STOP_VALUE1",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FORCED_STOP_VALUE2",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));



                #endregion

                #region 緩締設定
                // Label texts, then tooltips, then item texts, all under CHANNEL_SETTING.
                screen = LANGUAGEID.CHANNEL_SETTING;

                // The label run holds twenty-six IDs. The tooltip run below repeats the same
                // twenty-six in the same order.
                textkey = new TextKey(
                    screen,
                    "FASTENING_TYPE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "COUNT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FASTENING_SPEED",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "TORQUE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FIRST_SPEED",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FIRST_SPEED_TIME",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "MIDDLE_SPEED",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "MIDDLE_SPEED_TIME",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "REVERSE_SPEED",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FASTENING_LOWER_LIMIT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FASTENING_UPPER_LIMIT",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "WORK_SETTING",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "WORK_SETTING_TIME",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                   screen,
                   "FASTENING_OK_SIGNAL",
                   TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "OK_TIMING",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                // IDs are matched to element names exactly, so FASTEINIG_CHECK_TIME must be
                // written the same way in the file and by callers.
                textkey = new TextKey(
                    screen,
                    "FASTEINIG_CHECK_TIME",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "OK_SOUND",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "NG_SOUND",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "COUNT_UP_SOUND",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "AUTO_REVERSE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "REVERSE_SPEED_TIME",
                    TextKey.TEXT.TEXT);

                // REVERSE_SPEED_TIME comes after AUTO_REVERSE here, not next to REVERSE_SPEED. The
                // tooltip run keeps the same order.
                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "COUNT_RETURN",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "BIT_BREAKE",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FASTENING_PROHIBITED_TIME",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DRIVER_LED",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FASTENING_DIRECTION",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                #region 説明文設定

                // Tooltip run for CHANNEL_SETTING, read from
                // .../CHANNEL_SETTING/<ID>/TOOLTIP/<language>.
                textkey = new TextKey(
                    screen,
                    "FASTENING_TYPE",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "COUNT",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FASTENING_SPEED",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "TORQUE",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FIRST_SPEED",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FIRST_SPEED_TIME",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "MIDDLE_SPEED",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "MIDDLE_SPEED_TIME",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "REVERSE_SPEED",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FASTENING_LOWER_LIMIT",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FASTENING_UPPER_LIMIT",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "WORK_SETTING",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "WORK_SETTING_TIME",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FASTENING_OK_SIGNAL",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "OK_TIMING",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FASTEINIG_CHECK_TIME",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "OK_SOUND",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "NG_SOUND",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "COUNT_UP_SOUND",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "AUTO_REVERSE",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "REVERSE_SPEED_TIME",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "COUNT_RETURN",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "BIT_BREAKE",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FASTENING_PROHIBITED_TIME",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "DRIVER_LED",
                    TextKey.TEXT.TOOLTIP);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "FASTENING_DIRECTION",
                    TextKey.TEXT.TOOLTIP);

                // FASTENING_DIRECTION ends the tooltip run, so both runs hold the same twenty-six
                // IDs.
                WindowText.Add(textkey, SetText(xml, language, textkey));


                #endregion

                #region コンボボックス用
                // Item texts counting from 0: FASTENING_TYPE 2, OK_TIMING 2, AUTO_REVERSE 3,
                // COUNT_RETURN 3, DRIVER_LED 8 and FASTENING_DIRECTION 2. An index past the last
                // one finds no key.
                textkey = new TextKey(
                    screen,
                    "FASTENING_TYPE_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                   screen,
                   "FASTENING_TYPE_VALUE1",
                   TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "OK_TIMING_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "OK_TIMING_VALUE1",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));
               

                textkey = new TextKey(
                    screen,
                    "AUTO_REVERSE_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "AUTO_REVERSE_VALUE1",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "AUTO_REVERSE_VALUE2",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "COUNT_RETURN_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "COUNT_RETURN_VALUE1",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "COUNT_RETURN_VALUE2",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                // DRIVER_LED runs from VALUE0 to VALUE7, eight entries. VALUE8 is not loaded.
                textkey = new TextKey(
                    screen,
                    "DRIVER_LED_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DRIVER_LED_VALUE1",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DRIVER_LED_VALUE2",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DRIVER_LED_VALUE3",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DRIVER_LED_VALUE4",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DRIVER_LED_VALUE5",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DRIVER_LED_VALUE6",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "DRIVER_LED_VALUE7",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                // FASTENING_DIRECTION has two items, VALUE0 and VALUE1. These are the last
                // CHANNEL_SETTING entries.
                textkey = new TextKey(
                    screen,
                    "FASTENING_DIRECTION_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "FASTENING_DIRECTION_VALUE1",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));



                #endregion

                #endregion

                #region パターン設定項目

                // PATTERN_SETTING gets only numbered END_MOVE item texts from VALUE0 to VALUE30,
                // thirty-one entries, with no labels or tooltips. END_MOVE_VALUE31 finds no key.
                screen = LANGUAGEID.PATTERN_SETTING;

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE0",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE1",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE2",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE3",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE4",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE5",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE6",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE7",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE8",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE9",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE10",
                    TextKey.TEXT.TEXT);

                // The numbering is continuous, and each value is added separately. Adding
                // END_MOVE_VALUE31 means one more Add here and one more element in the file.
                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE11",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE12",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE13",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE14",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE15",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE16",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE17",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE18",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE19",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE20",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE21",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE22",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE23",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE24",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE25",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE26",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE27",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE28",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));


                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE29",
                    TextKey.TEXT.TEXT);

                WindowText.Add(textkey, SetText(xml, language, textkey));

                textkey = new TextKey(
                    screen,
                    "END_MOVE_VALUE30",
                    TextKey.TEXT.TEXT);

                // Last entry Load adds. When no lookup failed and nothing threw, every key listed
                // above is now in the two dictionaries.
                WindowText.Add(textkey, SetText(xml, language, textkey));
                #endregion

            }
            catch (Exception e)
            {
                // The exception text here does not name the entry that was being added, unlike the
                // messages the lookups write.
                ErrorText = e.Message;
                ErrMsg = false;
            }


            // The result is ErrMsg alone. An exception caught above stops loading at that entry,
            // sets ErrorText and makes the result false. One example is the ArgumentException
            // that Dictionary.Add throws for a key already present.
            return ErrMsg;
        }
        #endregion

        #region 各種メッセージ取得

        /// <summary>
        /// ウィンドウテキスト取得
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetWindowText(string ID)
        {
            // Reads Target at call time. Changing it switches the screen for every later
            // one-argument call on this instance. A clone has its own copy of Target.
            return GetWindowText(Target, ID);
        }

        /// <summary>
        /// ウィンドウテキスト取得
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetWindowText(LANGUAGEID target, string ID)
        {
            // The key is always the TEXT kind, so tooltips for the same ID have to be read through
            // GetTooltipText.
            TextKey key = new TextKey(target, ID, TextKey.TEXT.TEXT);
            // The Japanese placeholder marks a key that Load never added. A key whose XML lookup
            // failed was added with an empty string, and that empty string is returned instead.
            string outtxt = "テキスト未設定";

            // Checking first keeps the indexer from throwing KeyNotFoundException for a key that
            // is not present.
            if (WindowText.ContainsKey(key))
            {
                outtxt = WindowText[key];
            }
           
            return outtxt;
        }

        /// <summary>
        /// ツールチップテキスト取得
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetTooltipText(string ID, string Mode = "")
        {
            // Passes Mode through unchanged, so the empty default leads to the three-part key.
            return GetTooltipText(Target, ID, Mode);
        }

        /// <summary>
        /// ツールチップテキスト取得
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetTooltipText(LANGUAGEID languageid, string ID, string Mode =""
            )
        {
             TextKey kay = new TextKey();
             string outtxt = "テキスト未設定";

            // An empty Mode builds the three-argument key, the only form Load creates.
            if (Mode == "")
            {
                kay = new TextKey(languageid, ID, TextKey.TEXT.TOOLTIP);
            }
            else
            {
                // A non-empty Mode builds a four-argument key. Load adds no keys of this form, so
                // a match depends on entries added elsewhere or on how TextKey compares them.
                kay = new TextKey(languageid, ID, TextKey.TEXT.TOOLTIP, Mode);
            }

            // A missing key returns the placeholder. A tooltip whose element was missing returns
            // the empty string Load stored for it.
            if (WindowText.ContainsKey(kay))
            {
                outtxt = WindowText[kay];
            }
           
            return outtxt;
        }

       

        /// <summary>
        /// メッセージテキスト取得
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetMessageText(LANGUAGEID target, string ID)
        {
            // The key is always BOX.TEXT with the given target. Load added bodies only with
            // LANGUAGEID.MESSAGE, so that is the target that reaches them.
            MessageKey key = new MessageKey(
                target, ID, MessageKey.BOX.TEXT);

            // Same placeholder as the window lookups, used when the key is absent.
            string outtxt = "テキスト未設定";

            if (MessageBox.ContainsKey(key))
            {
                outtxt = MessageBox[key];
            }
           
            return outtxt;
        }

        /// <summary>
        /// メッセージキャプション取得
        /// </summary>
        /// <returns></returns>
        public string GetMessageCaption(MessageBoxImage Image)
        {

            // The caption ID is the enum name in upper case. MessageBoxImage.Question gives
            // QUESTION, one of the IDs Load adds. MessageBoxImage.None gives NONE, which Load
            // never adds, so the placeholder comes back.
            string key = Image.ToString().ToUpper();

            // The screen is fixed to MESSAGE here, unlike GetMessageText, which takes it as an
            // argument.
            MessageKey kay = new MessageKey(LANGUAGEID.MESSAGE, key, MessageKey.BOX.CAPTION);

             string outtxt = "テキスト未設定";

             // A caption whose XML element was missing is present with an empty string and is
             // returned as is.
             if (MessageBox.ContainsKey(kay))
             {
                 outtxt = MessageBox[kay];
             }

             return outtxt;
         }

        #endregion

        /// <summary>
        /// Returns a shallow copy made by MemberwiseClone. The clone shares the MessageBox and
        /// WindowText dictionaries, so entries added through either object appear in both. Target,
        /// ErrMsg and ErrorText are copied and change independently after that.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        

    }
}
