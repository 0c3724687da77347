using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ControllerSetting
{
	public partial class SettingTextBox : UserControl
	{
		#region event
		public event EventHandler<TextChangedEventArgs> TextChanged;
		#endregion

		#region field
		private bool setFlag;
		private bool imeFlag;
		private bool imeEnter;
		private string preText;
		#endregion

		#region constructor
		public SettingTextBox()
		{
			this.InitializeComponent();
			this.setFlag = false;
			this.imeFlag = false;
			this.imeEnter = false;
			this.preText = "";
			
			TextCompositionManager.AddPreviewTextInputHandler(TextBox, OnPreviewTextInput);
			TextCompositionManager.AddPreviewTextInputStartHandler(TextBox, OnPreviewTextInputStart);
			TextCompositionManager.AddPreviewTextInputUpdateHandler(TextBox, OnPreviewTextInputUpdate);
		}
		#endregion

		#region property
		public int MaxByteLength
		{
			get;
			set;
		}
		
		public string Text
		{
			get { return TextBox.Text; }
			set
			{
				// Text set in code skips the byte-length limit and raises no TextChanged; the next
				// edit is compared with it.
				this.setFlag = true;
				TextBox.Text = value;
				this.preText = TextBox.Text;
				this.setFlag = false;
			}
		}
		#endregion

		#region method
		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (this.setFlag)
			{
				return;
			}
			
			// While an IME composition is open the text is provisional, so trimming and
			// notification wait until it is committed.
			if (this.imeFlag)
			{
				return;
			}
			
			// Removes characters before the caret until the text fits, so one keystroke over the
			// limit is undone where it was typed and a paste or IME commit is cut from its end; the
			// text is set once and the caret left at the cut.
			if (Global.GetStringByte(TextBox.Text) > MaxByteLength)
			{
				int caret = TextBox.CaretIndex;
				string text = TextBox.Text;
				while (Global.GetStringByte(text) > MaxByteLength)
				{
					text = text.Remove(--caret, 1);
				}
				TextBox.Text = text;
				TextBox.CaretIndex = caret;
			}
			
			// Trimming re-enters this handler; comparing with the last reported or set text keeps the
			// event from firing twice.
			if (this.preText == TextBox.Text)
			{
				return;
			}
			this.preText = TextBox.Text;
			
			OnTextChanged(e);
		}

		protected virtual void OnTextChanged(TextChangedEventArgs e)
		{
			EventHandler<TextChangedEventArgs> handler = TextChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		
		private void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				// The Enter that commits an IME composition is swallowed so it does not also drop
				// focus.
				if (this.imeEnter)
				{
					this.imeEnter = false;
					return;
				}
				
				Keyboard.ClearFocus();
			}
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
			// An empty composition means the input was cancelled, so the IME state ends here.
			if (e.TextComposition.CompositionText.Length == 0)
			{
				this.imeFlag = false;
			}
			
			if (this.imeFlag)
			{
				this.imeEnter = true;
			}
			else
			{
				this.imeEnter = false;
			}
		}
		#endregion
	}
}
