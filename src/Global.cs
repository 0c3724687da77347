/*
 * Provides static helpers and two lookup key types. Global loads WPF images from relative paths,
 * counts a string's Shift_JIS byte length, and compares dotted version strings. TextKey and
 * MessageKey each pair a LANGUAGEID and a string ID with a target enum, and use value equality so
 * that keys with equal fields match in hashed collections.
 */
using System;
using System.Windows.Media.Imaging;
using System.Text;

namespace ControllerSetting
{
    public class Global
    {
        public static BitmapImage GetImage(string FileName)
        {
            BitmapImage image = new BitmapImage();

            image.BeginInit();
            // With UriKind.Relative, an absolute path or absolute URI string makes the Uri
            // constructor throw UriFormatException.
            image.UriSource = new Uri(FileName, UriKind.Relative);
            image.EndInit();

            return image;
        }

        public static int GetStringByte(string str)
        {
            // Counts encoded bytes, not characters: "aあ" gives 1 + 2 = 3 under Shift_JIS.
            return Encoding.GetEncoding("Shift_JIS").GetByteCount(str);
        }

        /// <summary>
        /// バージョン比較
        /// </summary>
        /// <param name="targetVersion">対象バージョン</param>
        /// <param name="baseVersion">基準バージョン</param>
        /// <returns>戻り値：　0＝同一, -1＝対象が下, 1＝対象が上</returns>
        public static int VerCompare(string targetVersion, string baseVersion)
        {
            // A null or empty argument counts as equal rather than raising an error.
            if (string.IsNullOrEmpty(targetVersion) || (string.IsNullOrEmpty(baseVersion)))
                return 0;
            // Version needs two to four numeric parts, so "1" or "1.a" throws and the catch
            // reports 0, the same as a match.
            try
            {
                Version tv = new Version(targetVersion);
                Version bv = new Version(baseVersion);
                // Parts are compared as numbers, so "1.10" against "1.9" is positive because 10 >
                // 9, unlike ordinary string ordering.
                return tv.CompareTo(bv);
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }

    public class TextKey
    {
        public enum TEXT
        {
            TEXT,                                   // 文言
            TOOLTIP                                 // ツールチップ
        }
        public LANGUAGEID LanguageID { get; set; }
        public string ContlorID { get; set; }
        public TEXT Target { get; set; }

        public TextKey()
        {
            // The defaults give a usable key with an empty control ID.
            this.LanguageID = LANGUAGEID.MESSAGE;
            this.ContlorID = "";
            this.Target = TEXT.TEXT;
        }

        public TextKey(LANGUAGEID languageid, string controlid, TEXT target = TEXT.TEXT, string mode = "")
        {
            this.LanguageID = languageid;
            this.ContlorID = controlid;
            this.Target = target;
        }

        public override int GetHashCode()
        {
            // XORs the hashes of exactly the three fields that Equals compares, so equal keys
            // always hash equally, as Dictionary and HashSet require.
            return (LanguageID.GetHashCode() ^ ContlorID.GetHashCode() ^ Target.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            TextKey key = obj as TextKey;
            if (key == null)
            {
                return false;
            }
            else
            {
                // The string IDs are compared ordinally and case-sensitively.
                return (LanguageID == key.LanguageID && ContlorID == key.ContlorID && Target == key.Target);
            }
        }
    }

    public class MessageKey
    {
        public enum BOX
        {
            TEXT,                                   // 文言
            CAPTION                                 // キャプション
        }
        public LANGUAGEID LanguageID { get; set; }
        public string MessageID { get; set; }
        public BOX Target { get; set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public MessageKey()
        {
            this.LanguageID = LANGUAGEID.MESSAGE;
            this.MessageID = "";
            this.Target = BOX.TEXT;
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public MessageKey(LANGUAGEID languageid, string messageid, BOX target = BOX.TEXT)
        {
            this.LanguageID = languageid;
            this.MessageID = messageid;
            this.Target = target;
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Uses the same combination as TextKey, over the fields that Equals checks.
            return LanguageID.GetHashCode() ^ MessageID.GetHashCode() ^ Target.GetHashCode();
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            MessageKey key = obj as MessageKey;
            if (key == null)
            {
                return false;
            }
            else
            {
                return (LanguageID == key.LanguageID && MessageID == key.MessageID && Target == key.Target);
            }
        }
    }
}
