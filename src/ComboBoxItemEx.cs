/*
 * A combo box item that keeps an arbitrary Value beside its displayed text, so a selection maps
 * back to data without parsing the text; every item gets a white background, black text and the
 * caller's content alignment.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace ControllerSetting
{
    /// <summary>
    /// コンボボックス値項目
    /// </summary>
    public class ComboBoxItemEx : ComboBoxItem
    {
        /// <summary>
        /// 値
        /// </summary>
        public object Value { get; set; }

        public ComboBoxItemEx(object value, string text, HorizontalAlignment horizontalContentAlignment)
        {
            this.Value = value;
            this.Background = new SolidColorBrush(Colors.White);
            this.Foreground = new SolidColorBrush(Colors.Black);
            this.HorizontalContentAlignment = horizontalContentAlignment;
            this.Content = text;
        }
    }
}
