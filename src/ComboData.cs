using System;

namespace ControllerSetting
{
    /// <summary>
    /// コンボボックス項目
    /// </summary>
    public class ComboData
    {
        /// <summary>
        /// 値
        /// </summary>
        public Object Value { get; set; }

        /// <summary>
        /// 文章
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// This pairs any value, including null, with the text shown for it.
        /// </summary>
        public ComboData(Object value, string text)
        {
            Value = value;
            Text = text;
        }
    }
}
