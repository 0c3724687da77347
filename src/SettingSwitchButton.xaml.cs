/*
 * Presents an ON/OFF setting as a pair of buttons, or as a label with placeholder text when input
 * is not allowed. Clicking the unselected button flips value, restyles through SetButton and
 * raises ValueChanged, while assigning Value restyles without raising the event. SetButton fills
 * the selected button with a theme colour and the other with white, and with IsInitCheck it bolds
 * the selected button when it differs from InitValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControllerSetting
{
	public partial class SettingSwitchButton : UserControl
	{
		#region event
		public event EventHandler<RoutedEventArgs> ValueChanged;
		#endregion

		#region field
		private SwitchValue value;
		/// <summary>
		/// Baseline for bolding; changing it alone does not restyle the buttons until Value is set
		/// or a button is clicked.
		/// </summary>
		private SwitchValue initValue;
		private bool notInput;
		#endregion

		#region constructor
		public SettingSwitchButton()
		{
			this.InitializeComponent();
			this.value = SwitchValue.OFF;
			this.initValue = SwitchValue.OFF;
			this.notInput = false;
		}
		#endregion

		#region property
		public static readonly DependencyProperty ContentOffProperty = DependencyProperty.Register("ContentOff", typeof(string), typeof(SettingSwitchButton), new PropertyMetadata("", OnContentOff));

		public string ContentOff
		{
			get { return (string)GetValue(ContentOffProperty); }
			set { SetValue(ContentOffProperty, value); }
		}
		
		/// <summary>
		/// Copies the text onto the OFF button whenever ContentOff changes, including when it is
		/// set from XAML.
		/// </summary>
		private static void OnContentOff(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			SettingSwitchButton obj2 = obj as SettingSwitchButton;
			if (obj2 != null)
			{
				obj2.ButtonOff.Content = obj2.ContentOff;
			}
		}

		
		public static readonly DependencyProperty ContentOnProperty = DependencyProperty.Register("ContentOn", typeof(string), typeof(SettingSwitchButton), new PropertyMetadata("", OnContentOn));

		public string ContentOn
		{
			get { return (string)GetValue(ContentOnProperty); }
			set { SetValue(ContentOnProperty, value); }
		}

		private static void OnContentOn(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			SettingSwitchButton obj2 = obj as SettingSwitchButton;
			if (obj2 != null)
			{
				obj2.ButtonOn.Content = obj2.ContentOn;
			}
		}

		
		public static readonly DependencyProperty IsInitCheckProperty = DependencyProperty.Register("IsInitCheck", typeof(bool), typeof(SettingSwitchButton), new PropertyMetadata(false));

		public bool IsInitCheck
		{
			get { return (bool)GetValue(IsInitCheckProperty); }
			set { SetValue(IsInitCheckProperty, value); }
		}

		
		public static readonly DependencyProperty NotInputStrProperty = DependencyProperty.Register("NotInputStr", typeof(string), typeof(SettingSwitchButton), new PropertyMetadata("---"));

		public string NotInputStr
		{
			get { return (string)GetValue(NotInputStrProperty); }
			set { SetValue(NotInputStrProperty, value); }
		}
		
		
		public bool IsNotInput
		{
			get { return this.notInput; }
			set
			{
				this.notInput = value;
				if (value)
				{
					this.ButtonOff.Visibility = Visibility.Hidden;
					this.ButtonOn.Visibility = Visibility.Hidden;
					this.Label.Visibility = Visibility.Visible;
					// The placeholder is read only here, so later changes to NotInputStr are not
					// shown until this property is set again.
					this.Label.Content = NotInputStr;
				}
				else
				{
					this.ButtonOff.Visibility = Visibility.Visible;
					this.ButtonOn.Visibility = Visibility.Visible;
					this.Label.Visibility = Visibility.Hidden;
					this.Label.Content = "";
				}
			}
		}
		
		public SwitchValue InitValue
		{
			get { return this.initValue; }
			set { this.initValue = value; }
		}

		public SwitchValue Value
		{
			get { return this.value; }
			set
			{
				// Assigning Value never raises ValueChanged, so code can load a setting without
				// listeners seeing a change.
				this.value = value;
				SetButton(value);
			}
		}
		#endregion

		#region method
		private void ButtonOff_Click(object sender, RoutedEventArgs e)
		{
			// Clicking the button that is already selected does nothing, so ValueChanged fires
			// only on an actual change.
			if (this.value == SwitchValue.ON)
			{
				this.value = SwitchValue.OFF;
				SetButton(this.value);
				OnValueChanged(e);
			}
		}

		private void ButtonOn_Click(object sender, RoutedEventArgs e)
		{
			if (this.value == SwitchValue.OFF)
			{
				this.value = SwitchValue.ON;
				SetButton(this.value);
				OnValueChanged(e);
			}
		}

		protected virtual void OnValueChanged(RoutedEventArgs e)
		{
			EventHandler<RoutedEventArgs> handler = ValueChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		
		private void SetButton(SwitchValue value)
		{
			// New brushes are built on every call, and the theme colour comes from the Define
			// check colour components.
			SolidColorBrush themeColor = new SolidColorBrush(Color.FromRgb(Define.COLOR_CHECK_R, Define.COLOR_CHECK_G, Define.COLOR_CHECK_B));
			SolidColorBrush white = new SolidColorBrush(Colors.White);

			if (value == SwitchValue.OFF)
			{
				this.ButtonOff.Background = themeColor;
				this.ButtonOn.Background = white;
				// Example: with InitValue ON and value OFF, the OFF button turns SemiBold to flag
				// the change, and when both are OFF both buttons stay Normal. With IsInitCheck
				// false, font weights are left as they are.
				if (IsInitCheck)
				{
					if (this.initValue == SwitchValue.OFF)
					{
						this.ButtonOff.FontWeight = FontWeights.Normal;
						this.ButtonOn.FontWeight = FontWeights.Normal;
					}
					else
					{
						this.ButtonOff.FontWeight = FontWeights.SemiBold;
						this.ButtonOn.FontWeight = FontWeights.Normal;
					}
				}
			}
			else
			{
				this.ButtonOff.Background = white;
				this.ButtonOn.Background = themeColor;
				if (IsInitCheck)
				{
					if (this.initValue == SwitchValue.OFF)
					{
						this.ButtonOff.FontWeight = FontWeights.Normal;
						this.ButtonOn.FontWeight = FontWeights.SemiBold;
					}
					else
					{
						this.ButtonOff.FontWeight = FontWeights.Normal;
						this.ButtonOn.FontWeight = FontWeights.Normal;
					}
				}
			}
		}
		#endregion
	}
}
