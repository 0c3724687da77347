/*
 * Edits an integer setting as text alongside a spin control, taking the range, decimal places and
 * display format from an assigned SettingParam. On each change, typed text is checked for allowed
 * characters, digit counts and the From–To range, and is then accepted into value, kept as
 * unfinished input, or rolled back to preText. Spin scrolls, the mouse wheel and Enter all commit
 * through the same value field and raise InputChanged. Focus changes switch between the two
 * display forms of GetNumberText, and TextChanged ignores writes marked by setFlag and IME
 * compositions marked by imeFlag.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ControllerSetting
{
	public partial class SettingInputBox : UserControl
	{
		#region event
		public event EventHandler<EventArgs> InputChanged;
		#endregion

		#region field
		private int initValue;
		/// <summary>
		/// Stored integer; when there are decimal places it holds the scaled number, for example
		/// 1234 for 12.34 when Dot is 2.
		/// </summary>
		private int value;
		private SettingParam param;
		private bool setFlag;
		/// <summary>
		/// Last accepted text, which is restored when an edit is rejected.
		/// </summary>
		private string preText;
		private bool imeFlag;
		/// <summary>
		/// Set when Enter is pressed during an IME composition, so the KeyUp that confirms the
		/// composition does not also end editing.
		/// </summary>
		private bool imeEnter;
		#endregion

		#region constructor
		public SettingInputBox()
		{
			this.InitializeComponent();
			this.value = 0;
			this.initValue = 0;
			this.preText = "";
			this.setFlag = false;
			this.imeFlag = false;
			this.imeEnter = false;
			this.Step = 1;
			this.SpinBtn.Value = 0;
			this.SpinBtn.Minimum = 0;
			// Placeholder range used until Param supplies From and To.
			this.SpinBtn.Maximum = 1;
			this.SpinBtn.SmallChange = 1;
			this.SpinBtn.LargeChange = 1;
			
			TextCompositionManager.AddPreviewTextInputHandler(TextBox, OnPreviewTextInput);
			TextCompositionManager.AddPreviewTextInputStartHandler(TextBox, OnPreviewTextInputStart);
			TextCompositionManager.AddPreviewTextInputUpdateHandler(TextBox, OnPreviewTextInputUpdate);
		}
		#endregion

		#region property
		public static readonly DependencyProperty IsInitCheckProperty = DependencyProperty.Register("IsInitCheck", typeof(bool), typeof(SettingInputBox), new PropertyMetadata(false));

		public bool IsInitCheck
		{
			get { return (bool)GetValue(IsInitCheckProperty); }
			set { SetValue(IsInitCheckProperty, value); }
		}

		
		public static readonly DependencyProperty NotInputStrProperty = DependencyProperty.Register("NotInputStr", typeof(string), typeof(SettingInputBox), new PropertyMetadata("---"));

		public string NotInputStr
		{
			get { return (string)GetValue(NotInputStrProperty); }
			set { SetValue(NotInputStrProperty, value); }
		}
		
		
		public bool IsNotInput
		{
			get { return this.TextBox.IsReadOnly; }
			set
			{
				this.TextBox.IsReadOnly = value;
				if (value)
				{
					Keyboard.ClearFocus();
					this.TextBox.FontWeight = FontWeights.Normal;
					SetTextBox(NotInputStr);
				}
				else
				{
					// param is dereferenced here, in the Value setter and in the focus handlers,
					// so Param must be assigned before any of them run.
					SetTextBox(param.GetNumberText(this.value, true));
					InitCheck();
				}
			}
		}
		
		public int Step
		{
			get { return (int)this.SpinBtn.SmallChange; }
			private set
			{
				this.SpinBtn.SmallChange = value;
				this.SpinBtn.LargeChange = value;
			}
		}

		public int Minimum
		{
			get { return (int)this.SpinBtn.Minimum; }
		  	private set { this.SpinBtn.Minimum = value; }
		}

		public int Maximum
		{
			get { return (int)this.SpinBtn.Maximum; }
			private set { this.SpinBtn.Maximum = value; }
		}
		
		public int InitValue
		{
			get { return this.initValue; }
			set { this.initValue = value; }
		}
		
		public int Value
		{
			get { return this.value; }
			set
			{
				this.SpinBtn.Value = value;
				this.value = value;
				SetTextBox(param.GetNumberText(this.value, true));
				InitCheck();
			}
		}

		public SettingParam Param
		{
			set
			{
				this.param = value;
				this.SpinBtn.Minimum = param.From;
				this.SpinBtn.Maximum = param.To;
			}
		}
		#endregion

		#region method
		private void SettingInputBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!this.TextBox.IsReadOnly)
			{
				// While the box has focus, the text is shown in GetNumberText's false form and
				// becomes the baseline for rejecting edits; losing focus restores the true form.
				SetTextBox(param.GetNumberText(this.value, false));
				this.preText = this.TextBox.Text;
				this.TextBox.FontWeight = FontWeights.Normal;
			}
		}

		private void SettingInputBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!this.TextBox.IsReadOnly)
			{
				SetTextBox(param.GetNumberText(this.value, true));
				InitCheck();
			}
		}

		private void SettingInputBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (this.setFlag)
			{
				return;
			}
			
			if (this.imeFlag)
			{
				return;
			}
			
			// An empty box is allowed while typing and leaves value unchanged.
			if (this.TextBox.Text == "")
			{
				this.preText = "";
				return;
			}
			
			Regex reg;
			if (param.Dot > 0)
			{
				reg = new Regex("[^0-9.]");
			}else{
				reg = new Regex("[^0-9]");
			}
			if (!reg.IsMatch(this.TextBox.Text))
			{
				int max;
				int to = this.param.To;
				// The digit budget comes from the number of digits in To. Example: To 9999 with
				// Dot 2 gives max 4, allowing two integer and two decimal digits, so "12.34" and
				// "12" pass while "123" and "1.234" are rolled back.
				max = to.ToString().Length;
				
				bool valid;
				if (param.Dot == 0)
				{
					valid = this.TextBox.Text.Length <= max;
				}else{
					int intLen = max - param.Dot;
					int digLen = max - intLen;

					int dotIndex = this.TextBox.Text.IndexOf('.');
					if (dotIndex == -1)
					{
						valid = this.TextBox.Text.Length <= intLen;
					}else{
						// Rejects a second dot, more than intLen digits before the dot, or more
						// than digLen digits after it.
						valid = !(dotIndex != this.TextBox.Text.LastIndexOf('.')) && !(dotIndex > intLen) && !(this.TextBox.Text.Length - 1 - dotIndex > digLen);
					}
				}

				if (valid)
				{
					double d;
					// Text that passes the checks but does not parse, such as a lone ".", counts
					// as 0.
					if (!double.TryParse(this.TextBox.Text, out d))
					{
						d = 0;
					}
					// Scales to the stored integer, e.g. "12.34" with Dot=2 gives 1234; the product
					// is rounded to the nearest integer.
					d *= Math.Pow(10, param.Dot);
					int value = (int)Math.Round(d);
					// When the number is in range, the value and the spin control follow the text
					// and listeners are told at once.
					if (param.From <= value && value <= param.To)
					{
						this.value = value;
						this.SpinBtn.Value = value;
						this.preText = this.TextBox.Text;
						
						OnInputChanged(EventArgs.Empty);
						return;
					}
					// 最小値未満は入力途中とみなし、値は変えずに表示のみ残す
					if (value < param.From)
					{
						this.preText = this.TextBox.Text;
						return;
					}
				}
			}

			// Reached for invalid characters, too many digits, or a value above To: the last
			// accepted text is put back and the caret is moved to its end.
			SetTextBox(this.preText);
			this.TextBox.Select(this.TextBox.Text.Length, 0);
		}
		
		private void SettingInputBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return && !this.TextBox.IsReadOnly)
			{
				if (this.imeEnter)
				{
					this.imeEnter = false;
					return;
				}
				
				// Clearing focus ends editing, and the text is reformatted in its unfocused form.
				Keyboard.ClearFocus();
				SetTextBox(param.GetNumberText(this.value, true));
			}
		}

		private void SettingInputBox_Scroll(object sender, ScrollEventArgs e)
		{
			if (!this.TextBox.IsReadOnly)
			{
				Keyboard.ClearFocus();
				this.value = (int)this.SpinBtn.Value;
				SetTextBox(param.GetNumberText(this.value, true));
				InitCheck();
				OnInputChanged(EventArgs.Empty);
				e.Handled = true;
			}
			else
			{
				// While read-only, the spin control is set back to the stored value, which undoes
				// the scroll.
				this.SpinBtn.Value = this.value;
			}
		}

		private void SettingInputBox_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (!this.TextBox.IsReadOnly)
			{
				// The wheel steps the value only while the text box has focus; otherwise the event
				// is left unhandled and passes on.
				if (!TextBox.IsKeyboardFocused)
				{
					return;
				}
				if (e.Delta > 0)
				{
					this.SpinBtn.Value++;
				}
				else
				{
					this.SpinBtn.Value--;
				}
				// The value is read back from the spin control after stepping one unit, and the
				// focused text form becomes the new baseline; the bolding check waits until focus
				// is lost.
				this.value = (int)this.SpinBtn.Value;
				SetTextBox(param.GetNumberText(this.value, false));
				this.preText = this.TextBox.Text;
				OnInputChanged(EventArgs.Empty);
				e.Handled = true;
			}
		}
		
		protected virtual void OnInputChanged(EventArgs e)
		{
			EventHandler<EventArgs> handler = InputChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		
		private void InitCheck()
		{
			if (IsInitCheck)
			{
				if (this.initValue != this.value)
				{
					this.TextBox.FontWeight = FontWeights.SemiBold;
				}
				else
				{
					this.TextBox.FontWeight = FontWeights.Normal;
				}
			}
		}

		private void SetTextBox(string text)
		{
			// Every programmatic text write goes through here, so TextChanged does not treat it as
			// user input.
			this.setFlag = true;
			TextBox.Text = text;
			this.setFlag = false;
		}
		
		private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			this.imeFlag = false;
		}
		
		//漢字入力開始
		private void OnPreviewTextInputStart(object sender, TextCompositionEventArgs e)
		{
			this.imeFlag = true;
		}
		
		//漢字入力中
		private void OnPreviewTextInputUpdate(object sender, TextCompositionEventArgs e)
		{
			// An empty composition ends the IME state, so the next text change is validated again.
			if (e.TextComposition.CompositionText.Length == 0)
			{
				this.imeFlag = false;
			}
			
			if (this.imeFlag)
			{
				this.imeEnter = true;
			}else{
				this.imeEnter = false;
			}
		}
		#endregion
	}
}
