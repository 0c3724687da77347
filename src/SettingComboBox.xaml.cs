/*
 * Wraps a ComboBox of ComboBoxItemEx entries, each carrying a Value, and can swap the combo for a
 * bordered label that shows placeholder text. SetDataSource loads the item list, SelectedValue
 * reads and writes the selection by value, and user picks are forwarded as SelectionChanged. The
 * shared setFlag is raised around every programmatic change, so the inner combo's selection events
 * are not forwarded then. Each selection copies the item's colours onto the combo and, with
 * IsInitCheck, bolds the combo when the value differs from InitValue.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ControllerSetting
{
	public partial class SettingComboBox : UserControl
	{
		#region event
		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
		#endregion

		#region field
		/// <summary>
		/// Value the selection is compared against for bolding; while it is null, InitCheck applies
		/// no font weight.
		/// </summary>
		private object initValue;
		/// <summary>
		/// True while code changes the items or selection, which makes ComboBox_SelectionChanged
		/// ignore the events that result.
		/// </summary>
		private bool setFlag;
		private bool notInput;
		#endregion

		#region constructor
		public SettingComboBox()
		{
			this.InitializeComponent();
			this.setFlag = false;
			this.notInput = false;
		}
		#endregion

		#region property
		public static readonly DependencyProperty HorizontalContentAlignmentProperty = DependencyProperty.Register("HorizontalContentAlignment", typeof(HorizontalAlignment), typeof(SettingComboBox), new PropertyMetadata(HorizontalAlignment.Left, OnHorizontalContentAlignment));

		public HorizontalAlignment HorizontalContentAlignment
		{
		  get { return (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); }
		  set { SetValue(HorizontalContentAlignmentProperty, value); }
		}
		
		/// <summary>
		/// Forwards the alignment to the inner combo and the label; SetDataSource copies the
		/// combo's alignment into items when it creates them, so items already loaded keep their
		/// old alignment.
		/// </summary>
		private static void OnHorizontalContentAlignment(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			SettingComboBox obj2 = obj as SettingComboBox;
			if (obj2 != null)
			{
				obj2.ComboBox.HorizontalContentAlignment = obj2.HorizontalContentAlignment;
				obj2.Label.HorizontalContentAlignment = obj2.HorizontalContentAlignment;
			}
		}

		
		public static readonly DependencyProperty IsInitCheckProperty = DependencyProperty.Register("IsInitCheck", typeof(bool), typeof(SettingComboBox), new PropertyMetadata(false));

		public bool IsInitCheck
		{
			get { return (bool)GetValue(IsInitCheckProperty); }
			set { SetValue(IsInitCheckProperty, value); }
		}

		
		public static readonly DependencyProperty NotInputStrProperty = DependencyProperty.Register("NotInputStr", typeof(string), typeof(SettingComboBox), new PropertyMetadata("---"));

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
					this.ComboBox.Visibility = Visibility.Hidden;
					this.LblBorder.Visibility = Visibility.Visible;
					// The placeholder text is read only here, so a later change to NotInputStr
					// does not update a label that is already shown.
					this.Label.Content = NotInputStr;
				}
				else
				{
					this.ComboBox.Visibility = Visibility.Visible;
					this.LblBorder.Visibility = Visibility.Hidden;
					this.Label.Content = "";
				}
			}
		}
		
		public object InitValue
		{
			get { return this.initValue; }
			set { this.initValue = value; }
		}

		public object SelectedValue
		{
			get
			{
				// An empty selection reads as null, for example right after SetDataSource clears
				// the selection.
				if (this.ComboBox.SelectedIndex == -1)
				{
					return null;
				}
				return ((ComboBoxItemEx)this.ComboBox.Items[this.ComboBox.SelectedIndex]).Value;
			}
			set
			{
				// Matches item values with Equals, so a boxed int 5 selects the item whose Value
				// is 5; if no item matches, the selection and colours stay as they were. Styling
				// is done here because the handler skips events while setFlag is set.
				this.setFlag = true;
				for (int i = 0; i < ComboBox.Items.Count; i++)
				{
					ComboBoxItemEx item = (ComboBoxItemEx)ComboBox.Items[i];
					if (value.Equals(item.Value))
					{
						ComboBox.SelectedIndex = i;
						ComboBox.Background = item.Background;
						ComboBox.Foreground = item.Foreground;
						InitCheck(value);
						break;
					}
				}
				this.setFlag = false;
			}
		}
		#endregion

		#region method
		public void SetDataSource(List<int> valueList)
		{
			this.setFlag = true;
			this.ComboBox.Items.Clear();
			this.ComboBox.SelectedIndex = -1;

			foreach (int value in valueList)
			{
				// Items built from plain integers get empty text, which SetItemText can fill in
				// later by position.
				ComboBoxItemEx item = new ComboBoxItemEx(value, "", this.ComboBox.HorizontalContentAlignment);
				this.ComboBox.Items.Add(item);
			}
			this.setFlag = false;
		}

		public void SetDataSource(List<ComboData> list)
		{
			this.setFlag = true;
			this.ComboBox.Items.Clear();
			this.ComboBox.SelectedIndex = -1;

			foreach (ComboData data in list)
			{
				ComboBoxItemEx item = new ComboBoxItemEx(data.Value, data.Text, this.ComboBox.HorizontalContentAlignment);
				this.ComboBox.Items.Add(item);
			}
			this.setFlag = false;
		}

		public void SetItemText(List<string> textList)
		{
			for (int i = 0; i < ComboBox.Items.Count; i++)
			{
				// A shorter list leaves the remaining items' text unchanged, and extra strings are
				// ignored.
				if (textList.Count > i)
				{
					((ComboBoxItemEx)ComboBox.Items[i]).Content = textList[i];
				}
			}

			ComboBox.Items.Refresh();

			this.setFlag = true;
			// Deselecting and then reselecting the same index makes the closed combo redraw the
			// new text of the chosen item, and listeners are not notified.
			int index = ComboBox.SelectedIndex;
			ComboBox.SelectedIndex = -1;
			ComboBox.SelectedIndex = index;
			this.setFlag = false;
		}

		public ComboBoxItemEx GetItem(int index)
		{
			// Out-of-range indexes, including negative ones, return null instead of throwing.
			if (index < 0 || ComboBox.Items.Count <= index)
			{
				return null;
			}

			return ((ComboBoxItemEx)ComboBox.Items[index]);
		}


		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!this.setFlag)
			{
				if (ComboBox.SelectedIndex >= 0)
				{
					ComboBoxItemEx item = (ComboBoxItemEx)ComboBox.Items[ComboBox.SelectedIndex];
					ComboBox.Background = item.Background;
					ComboBox.Foreground = item.Foreground;
					InitCheck(item.Value);
				}
				// Listeners are notified even when the selection has become empty.
				OnSelectionChanged(e);
			}
		}

		protected virtual void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			EventHandler<SelectionChangedEventArgs> handler = SelectionChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private void InitCheck(object value)
		{
			if (this.initValue == null) return;

			if (IsInitCheck)
			{
				// Example: with InitValue 3, selecting 5 makes the combo SemiBold, and selecting 3
				// again sets it back to Normal. Setting each item to Normal keeps the list entries
				// at normal weight.
				if (!this.initValue.Equals(value))
				{
					this.ComboBox.FontWeight = FontWeights.SemiBold;
					foreach (ComboBoxItemEx item in this.ComboBox.Items)
					{
						item.FontWeight = FontWeights.Normal;
					}
				}
				else
				{
					this.ComboBox.FontWeight = FontWeights.Normal;
				}
			}
		}
		#endregion
	}
}
