/*
 * Edits the per-channel settings of a controller, plus one controller-wide measurement method
 * switch, through a list of channel labels and a detail panel of switches, combo boxes and numeric
 * inputs. Each time the control becomes visible, it clones App.CtrlSetting into the private
 * ctrlSetting working copy. The panel shows the working copy's values for one selected channel and
 * puts the matching values from App.CtrlSetting into each control's InitValue. On-screen edits
 * reach the working copy only when SettingSave runs: on a channel switch, before saving and before
 * sending. SaveProc makes the working copy the new App.CtrlSetting and writes it through
 * ParentWindow, and the send buttons pass the working copy to ParentWindow's communication popup.
 * App.CtrlChangeFlag is the shared unsaved-changes flag: change handlers set it, the save icon
 * shows it, and CheckSave asks the user before leaving while it is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using SysCommon.Error;
using static SysCommon.Log;

namespace ControllerSetting
{
    /// <summary>
    /// FormChannel.xaml の相互作用ロジック
    /// </summary>
    public partial class FormChannel : System.Windows.Controls.UserControl
    {
        /// <summary>メインフォームを保持する</summary>
        public MainWindow ParentWindow;

        /// <summary>初回表示フラグ</summary>
        private bool IsInit;

        /// <summary>ChannelリストのコントロールのList</summary>
        private CustomLabel[] ChListLabel;

        /// <summary>選択Ch番号</summary>
        private int SelectChIndex;

        /// <summary>コントローラ設定構造体配列</summary>
        private CtrlSetting ctrlSetting;


        /// <summary>
        /// Builds the XAML tree, fixes the order of the channel label array and marks the control
        /// as not yet shown, so that ControlSetup runs on the first show.
        /// </summary>
        public FormChannel()
        {
            // InitializeComponent must run first, or the LabelCh fields below would still be null.
            // The array order maps zero-based index i to LabelCh(i+1), so index 0 is LabelCh1 and
            // index 29 is LabelCh30. Every method here that takes a channel index uses that same
            // zero-based index into ChListLabel.
            InitializeComponent();

            //Controlsの配列一括設定
            ChListLabel = new CustomLabel[] { LabelCh1, LabelCh2, LabelCh3, LabelCh4, LabelCh5,
                LabelCh6, LabelCh7, LabelCh8, LabelCh9, LabelCh10, LabelCh11, LabelCh12, LabelCh13, LabelCh14, LabelCh15,
                LabelCh16, LabelCh17, LabelCh18, LabelCh19, LabelCh20, LabelCh21, LabelCh22, LabelCh23, LabelCh24, LabelCh25,
                LabelCh26, LabelCh27, LabelCh28, LabelCh29, LabelCh30};

            //初回表示フラグ初期化
            IsInit = true;
        }
        /// <summary>
        /// 表示時処理
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged fires when the control is hidden as well as when it is shown, so
            // all of this work is limited to the moment it becomes visible. The check reads
            // this.Visibility rather than the event arguments.
            if (this.Visibility == Visibility.Visible)
            {
                // ControlSetup sets scrollbar ranges, the name length limit, input limits and
                // combo data sources, which do not change between shows. It runs only the first
                // time the control is shown. Later shows skip it and only refresh the language
                // texts and the values.
                if (IsInit == true)
                {
                    //初回表示時
                    IsInit = false;

                    //最初に１回だけOPENされる
                    ControlSetup();
                }
                
                //初回OPEN及び、OPEN時処理
                //変更フラグ初期化
                App.CtrlChangeFlag = false;

                //画面情報再取得
                App.Lang.Target = LANGUAGEID.CHANNEL_FORM;

                //各コントロールの表示設定
                LangSetup();

                //ChNo一覧のスクロール位置初期化
                ScrollViewCh.ScrollToTop();    //一覧Scroll位置をTopへ
                // The scrollbar thumb and the label offsets are reset together, so the thumb
                // position and the visible part of each channel name stay in step.
                ScrollBarCh.Value = 0.0;
                SetChListScroll(0.0);

                //ChNo設定部のスクロール位置初期化
                ScrollViewerChSetting.ScrollToTop();    //一覧Scroll位置をTopへ

                //設定初期設定
                ctrlSetting = App.CtrlSetting.Clone();

                //Chリスト表示色設定
                for (int i = 0; i < ChannelSetting.CHANNEL_MAX; i++)
                {
                    // List names come from App.CtrlSetting, the saved data, while the working copy
                    // cloned just above holds the same values at this point. Every label starts
                    // with the OFF background, and SelectCh then colours only the selected one.
                    SetChName(i, App.CtrlSetting.ChannelSetting.Channel[i].ChName);    //Ch名セット
                    SetChColor(i, SwitchValue.OFF);    //色設定
                }

                //設定СH選択                
                SelectChIndex = -1;
                // Setting SelectChIndex to -1 first gets past SelectCh's same-index guard, so
                // channel 0 is always loaded even if it was selected on the last visit. The -1
                // also stops SelectCh from calling SettingSave for a previous channel into the
                // newly cloned working copy.
                SelectCh(0);                

                //ボタンイメージ設定
                SetButtonImage();

                //各コントロールの表示設定
                SetSettingVisibility();
            }
        }
        /// <summary>
        /// [戻る]ボタン押下時処理
        /// </summary>
        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            // The back button leaves for the menu only if CheckSave allows it.
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "戻るボタン押下");

            //表示中の内容を保存するか確認する
            if (CheckSave() == false)
            {
                // CheckSave returned false because the user cancelled the discard prompt, so the
                // screen and its unsaved edits stay as they are.
                return;
            }

            //メニュー画面へ
            this.ParentWindow.UpdateType(SCREENID.MENU);
            // The working copy is dropped once the menu screen is requested. The next show builds
            // a fresh one from App.CtrlSetting, so nothing from this visit carries over.
            ctrlSetting = null;
        }
        /// <summary>
        /// [保存]ボタン押下時処理
        /// </summary>
        /// <remarks>画面表示内容を保存する</remarks>
        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            // All of the save work, including rollback when the file write fails, is in SaveProc,
            // which is also public for callers outside this control.
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "保存ボタン押下");

            //保存処理
            SaveProc();
        }
        /// <summary>
        /// [送信]ボタン押下時処理
        /// </summary>
        /// <remarks>選択中CHの設定を送信する</remarks>
        private void ButtonSend_Click(object sender, RoutedEventArgs e)
        {
            // The send sequence first shows the version read popup with the working copy, then
            // stores the on-screen values and sends only the selected channel.
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "送信ボタン押下");

            //バージョン取得をして比較を行う
            ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.ReadVersion, ctrlSetting);

            // Edits made since the last channel switch exist only in the controls, so SettingSave
            // must run here. Without it, the values sent would be stale for the selected channel.
            SettingSave();    //設定下保存
            // SelectChIndex is passed zero-based, as stored; for the label CH3 the value passed is
            // 2.
            ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.Channel, ctrlSetting, SelectChIndex);

            return;
        }
        /// <summary>
        /// [全CH送信]ボタン押下時処理
        /// </summary>
        /// <remarks>全CHの設定を送信する</remarks>
        private void ButtonSendAll_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as the single-channel send, except for the channel argument passed to
            // the popup.
            App.log.LogWrite(EM_LOGLEVEL.TRACE, "全CH送信ボタン押下");


            //バージョン取得をして比較を行う
            ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.ReadVersion, ctrlSetting);

            // Even when every channel is sent, only the selected channel can have edits that are
            // not yet stored, so saving it alone brings the working copy fully up to date.
            SettingSave();    //設定下保存
            // -1 is the channel argument for an all-channel send. It is the same marker value that
            // SelectCh uses for "no channel selected".
            ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.Channel, ctrlSetting, -1);

            return;
        }
        /// <summary>
        /// 測定方法切り替えボタン変更時イベント
        /// </summary>
        private void SwitchMeasurementMethod_ValueChanged(object sender, RoutedEventArgs e)
        {
            //変更フラグセット
            App.CtrlChangeFlag = true;

            //ボタンイメージ変更
            SetButtonImage();

            //各コントロールの表示設定
            SetSettingVisibility();
        }
        /// <summary>
        /// スクロールバー移動時処理
        /// </summary>
        private void ScrollBarCh_Scroll(object sender, ScrollEventArgs e)
        {
            // One scrollbar drives the horizontal offset of all channel labels, so long names
            // scroll together and every row shows the same slice of text.
            SetChListScroll(ScrollBarCh.Value);
        }
        /// <summary>
        /// [Channel一覧・Label列]クリック時処理
        /// </summary>
        private void LabelCh_Click(object sender, EventArgs e)
        {
            // ListNo on each CustomLabel is one-based, so ListNo - 1 gives the zero-based channel
            // index used with ChListLabel and SelectCh.
            CustomLabel data = (CustomLabel)sender;

            //Labelクリック処理
            if (SelectChIndex == data.ListNo - 1)    //すでに選択されている場合は、処理を行わない
                return;

            // SelectCh stores the old channel's screen values into the working copy before loading
            // the clicked channel, so switching channels does not lose edits.
            SelectCh(data.ListNo - 1);    //単独設定
        }
        /// <summary>
        /// [Ch名]テキスト変更時イベント
        /// </summary>
        private void TextBoxChName_TextChanged(object sender, TextChangedEventArgs e)
        {
            //変更フラグセット
            App.CtrlChangeFlag = true;

            //ボタンイメージ変更
            SetButtonImage();
        }
        /// <summary>
        /// [Ch名]フォーカスが外れた時イベント
        /// </summary>
        private void TextBoxChName_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            //選択しているChのラベルに、Ch名反映
            SetChName(this.SelectChIndex, this.TextBoxChName.Text);
        }
        /// <summary>
        /// SettingSwitchButton配置コントロールの変更時イベント
        /// </summary>
        private void SettingSwitch_ValueChanged(object sender, RoutedEventArgs e)
        {
            // Any switch change marks the screen as changed and updates the save icon. SetNotInput
            // then runs because the fastening type and work setting switches decide which
            // dependent inputs are locked.
            App.CtrlChangeFlag = true;
            SetButtonImage();

            SetNotInput();
        }
        /// <summary>
        /// SettingComboBox配置コントロールの変更時イベント
        /// </summary>
        private void SettingComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo changes matter to SetNotInput because the first speed, middle speed, auto
            // reverse and count return selections each lock or unlock dependent inputs.
            App.CtrlChangeFlag = true;
            SetButtonImage();

            SetNotInput();
        }
        /// <summary>
        /// SettingInputBox配置コントロールの変更時イベント
        /// </summary>
        private void SettingInputBox_InputChanged(object sender, EventArgs e)
        {
            // Numeric input changes only mark the screen as changed. No numeric value gates
            // another control, so SetNotInput is not called here.
            App.CtrlChangeFlag = true;
            SetButtonImage();
        }
        /// <summary>
        /// スクロール処理
        /// </summary>
        private void ScrollViewerChSetting_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the wheel event as handled stops elements further up the route from handling
            // the same wheel event.
            e.Handled = true;
        }
        /// <summary>
        /// Label上にマウスが入った時イベント
        /// </summary>
        /// <remarks>選択した部分の枠線の色を変化させる。</remarks>
        private void LabelCh_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover outlines the label at 2 px and removes the next label's top border, so the
            // thicker bottom edge of the hovered label is not doubled by the next label's top.
            CustomLabel data = (CustomLabel)sender;
            int idx = data.ListNo - 1;

            // Labels with ListNo at or above CHANNEL_MAX change nothing, so idx + 1 stays inside
            // ChListLabel. For ListNo 5, idx is 4: label 4 gets a 2 px border and label 5 loses
            // its top edge.
            if (data.ListNo < ChannelSetting.CHANNEL_MAX)
            {
                ChListLabel[idx].BorderThickness = new Thickness(2, 2, 2, 2);
                // When the next label is the last in the list, it keeps its 1 px bottom edge so
                // the list still has a closing border.
                if (data.ListNo + 1 < ChannelSetting.CHANNEL_MAX)
                    ChListLabel[idx + 1].BorderThickness = new Thickness(1, 0, 1, 0);
                else
                    ChListLabel[idx + 1].BorderThickness = new Thickness(1, 0, 1, 1);
            }
        }
        /// <summary>
        /// Labelからマウスが離れた時イベント
        /// </summary>
        private void LabelCh_MouseLeave(object sender, MouseEventArgs e)
        {
            // Undoes what MouseEnter changed, on the same two labels and under the same bounds
            // rule.
            CustomLabel data = (CustomLabel)sender;
            int idx = data.ListNo - 1;

            if (data.ListNo < ChannelSetting.CHANNEL_MAX)
            {
                // The normal row border has no bottom edge, because the following label's top edge
                // draws the separator between rows.
                ChListLabel[idx].BorderThickness = new Thickness(1, 1, 1, 0);

                // Only the final label normally carries a bottom edge, so restoring the next label
                // gives it a full border when it is the last one and an open bottom otherwise.
                if ((data.ListNo + 1) < ChannelSetting.CHANNEL_MAX)
                    ChListLabel[idx + 1].BorderThickness = new Thickness(1, 1, 1, 0);
                else
                    ChListLabel[idx + 1].BorderThickness = new Thickness(1, 1, 1, 1);
            }
        }
        /// <summary>
        /// 初回表示時処理
        /// </summary>
        private void ControlSetup()
        {
            //ChListスクロールバーラベル設定
            ScrollBarCh.Minimum = 0d;
            // The scroll range comes from LabelCh1's ScrollableWidth and ViewportWidth, read when
            // the control is first shown. It serves every label because SetChListScroll applies
            // one offset to all of them.
            ScrollBarCh.Maximum = LabelCh1.ScrollableWidth;
            ScrollBarCh.ViewportSize = LabelCh1.ViewportWidth;
            // The arrow step is 10 and the page step is 20, in the same units as the labels'
            // HorizontalOffset.
            ScrollBarCh.SmallChange = 10d;
            ScrollBarCh.LargeChange = 20d;

            //Ch名入力制限設定
            TextBoxChName.MaxByteLength = ChannelSetting.CHNAME_MAX;

            // Limits and option lists are taken from channel 0 and applied once to the shared
            // controls. All channels are edited with those same limits, since ControlSetup does
            // not run again on a channel switch.
            ChannelItem channelItem = App.CtrlSetting.ChannelSetting.Channel[0];
            
            //数値入力項目の制限値セット
            this.TextBoxCount.Param = channelItem.Count.Param;
            // Combo boxes get their value lists here, once, while their display texts are set by
            // LangSetup on every show so they follow the current language. Numeric boxes get their
            // whole Param instead.
            this.ComboBoxFasteningSpeed.SetDataSource(channelItem.FasteningSpeed.Param.DataValList);
            this.TextBoxTorque.Param = channelItem.Torque.Param;
            this.ComboBoxFirstSpeed.SetDataSource(channelItem.FirstSpeed.Param.DataValList);
            this.TextBoxFirstSpeedTime0.Param = channelItem.FirstSpeedTime0.Param;
            this.TextBoxFirstSpeedTime1.Param = channelItem.FirstSpeedTime1.Param;
            this.ComboBoxMiddleSpeed.SetDataSource(channelItem.MiddleSpeed.Param.DataValList);
            this.TextBoxMiddleSpeedTime0.Param = channelItem.MiddleSpeedTime0.Param;
            this.TextBoxMiddleSpeedTime1.Param = channelItem.MiddleSpeedTime1.Param;
            this.ComboBoxReverseSpeed.SetDataSource(channelItem.ReverseSpeed.Param.DataValList);
            this.TextBoxFasteningLowerLimit0.Param = channelItem.FasteningLowerLimit0.Param;
            this.TextBoxFasteningLowerLimit1.Param = channelItem.FasteningLowerLimit1.Param;
            this.TextBoxFasteningUpperLimit0.Param = channelItem.FasteningUpperLimit0.Param;
            this.TextBoxFasteningUpperLimit1.Param = channelItem.FasteningUpperLimit1.Param;
            this.TextBoxWorkSettingTime.Param = channelItem.WorkSettingTime.Param;
            this.TextBoxFasteningCheckTime.Param = channelItem.FasteningCheckTime.Param;
            this.ComboBoxOkSound.SetDataSource(channelItem.OkSound.Param.DataValList);
            this.ComboBoxNgSound.SetDataSource(channelItem.NgSound.Param.DataValList);
            this.ComboBoxCountUpSound.SetDataSource(channelItem.CountUpSound.Param.DataValList);
            this.ComboBoxAutoReverse.SetDataSource(channelItem.AutoReverse.Param.DataValList);
            this.TextBoxReverseSpeedTime0.Param = channelItem.ReverseSpeedTime0.Param;
            this.TextBoxReverseSpeedTime1.Param = channelItem.ReverseSpeedTime1.Param;
            this.ComboBoxCountReturn.SetDataSource(channelItem.CountReturn.Param.DataValList);
            this.TextBoxFasteningProhibitedTime.Param = channelItem.FasteningProhibitedTime.Param;
            this.ComboBoxDriverLed.SetDataSource(channelItem.DriverLed.Param.DataValList);
        }
        /// <summary>
        /// 表示言語設定
        /// </summary>
        private void LangSetup()
        {
            // The calls with a single key run right after App.Lang.Target is set to CHANNEL_FORM
            // in the visibility handler. The calls with an explicit LANGUAGEID name their section
            // directly.
            ParentWindow.PageTitle.Content = App.Lang.GetWindowText("TITLE");
            ButtonBack.ToolTip = App.Lang.GetTooltipText("BACK_BUTTON", "");
            ButtonSave.ToolTip = App.Lang.GetTooltipText("FILE_SAVE_BUTTON", "");
            this.TextBlockSendAll.Text = App.Lang.GetWindowText("SEND_ALL_BUTTON");
            this.TextBlockSend.Text = App.Lang.GetWindowText("SEND_BUTTON");
            this.LabelChSelect.Content = App.Lang.GetWindowText("CHANNEL_SELECT");
            this.LabelChName.Content = App.Lang.GetWindowText("CHANNEL_NAME");

            // The measurement method label uses COMMON_SETTING because the value it describes sits
            // in CommonSetting, not in a channel item.
            LabelMeasurementMethod.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "MEASUREMENT_METHOD");
            LabelFasteningType.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_TYPE");
            LabelCount.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "COUNT");
            LabelFasteningSpeed.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_SPEED");
            LabelTorque.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "TORQUE");
            LabelFirstSpeed.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "FIRST_SPEED");
            LabelFirstSpeedTime.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "FIRST_SPEED_TIME");
            LabelMiddleSpeed.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "MIDDLE_SPEED");
            LabelMiddleSpeedTime.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "MIDDLE_SPEED_TIME");
            LabelReverseSpeed.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "REVERSE_SPEED");
            LabelFasteningLowerLimit.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_LOWER_LIMIT");
            LabelFasteningUpperLimit.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_UPPER_LIMIT");
            LabelWorkSetting.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "WORK_SETTING");
            LabelWorkSettingTime.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "WORK_SETTING_TIME");
            LabelFasteningOkSignal.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_OK_SIGNAL");
            LabelOkTiming.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "OK_TIMING");
            LabelFasteinigCheckTime.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "FASTEINIG_CHECK_TIME");
            LabelOkSound.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "OK_SOUND");
            LabelNgSound.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "NG_SOUND");
            LabelCountUpSound.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "COUNT_UP_SOUND");
            LabelAutoReverse.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "AUTO_REVERSE");
            LabelReverseSpeedTime.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "REVERSE_SPEED_TIME");
            LabelCountReturn.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "COUNT_RETURN");
            LabelBitBreake.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "BIT_BREAKE");
            LabelFasteningProhibitedTime.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_PROHIBITED_TIME");
            LabelDriverLed.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "DRIVER_LED");
            LabelFasteningDirection.Content = App.Lang.GetWindowText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_DIRECTION");

            // Tooltips use the same section and key as each label's text above, so a key renamed
            // in one list must be renamed in the other as well.
            LabelMeasurementMethod.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "MEASUREMENT_METHOD");
            LabelFasteningType.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_TYPE");
            LabelCount.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "COUNT");
            LabelFasteningSpeed.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_SPEED");
            LabelTorque.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "TORQUE");
            LabelFirstSpeed.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "FIRST_SPEED");
            LabelFirstSpeedTime.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "FIRST_SPEED_TIME");
            LabelMiddleSpeed.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "MIDDLE_SPEED");
            LabelMiddleSpeedTime.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "MIDDLE_SPEED_TIME");
            LabelReverseSpeed.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "REVERSE_SPEED");
            LabelFasteningLowerLimit.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_LOWER_LIMIT");
            LabelFasteningUpperLimit.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_UPPER_LIMIT");
            LabelWorkSetting.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "WORK_SETTING");
            LabelWorkSettingTime.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "WORK_SETTING_TIME");
            LabelFasteningOkSignal.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_OK_SIGNAL");
            LabelOkTiming.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "OK_TIMING");
            LabelFasteinigCheckTime.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "FASTEINIG_CHECK_TIME");
            LabelOkSound.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "OK_SOUND");
            LabelNgSound.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "NG_SOUND");
            LabelCountUpSound.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "COUNT_UP_SOUND");
            LabelAutoReverse.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "AUTO_REVERSE");
            LabelReverseSpeedTime.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "REVERSE_SPEED_TIME");
            LabelCountReturn.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "COUNT_RETURN");
            LabelBitBreake.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "BIT_BREAKE");
            LabelFasteningProhibitedTime.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_PROHIBITED_TIME");
            LabelDriverLed.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "DRIVER_LED");
            LabelFasteningDirection.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.CHANNEL_SETTING, "FASTENING_DIRECTION");


            // Switch captions and combo texts are taken from channel 0's Param, the same source
            // ControlSetup used for the combo values, so the texts and values line up. In each
            // DataTble, row 0 is the OFF caption and row 1 the ON caption, and the column comes
            // from (int)App.LangType.
            ChannelItem channelItem = App.CtrlSetting.ChannelSetting.Channel[0];

            //SettingSwitchButtonの値を設定する
            this.SwitchMeasurementMethod.ContentOff = App.CtrlSetting.CommonSetting.MeasurementMethod.Param.DataTble[0][(int)App.LangType];    //OFFのときの表示内容
            this.SwitchMeasurementMethod.ContentOn = App.CtrlSetting.CommonSetting.MeasurementMethod.Param.DataTble[1][(int)App.LangType];     //ONのときの表示内容

            this.SwitchFasteningType.ContentOff = channelItem.FasteningType.Param.DataTble[0][(int)App.LangType];
            this.SwitchFasteningType.ContentOn = channelItem.FasteningType.Param.DataTble[1][(int)App.LangType];
            this.SwitchWorkSetting.ContentOff = channelItem.WorkSetting.Param.DataTble[0][(int)App.LangType];
            this.SwitchWorkSetting.ContentOn = channelItem.WorkSetting.Param.DataTble[1][(int)App.LangType];
            this.SwitchFasteningOkSignal.ContentOff = channelItem.FasteningOkSignal.Param.DataTble[0][(int)App.LangType];
            this.SwitchFasteningOkSignal.ContentOn = channelItem.FasteningOkSignal.Param.DataTble[1][(int)App.LangType];
            this.SwitchOkTiming.ContentOff = channelItem.OkTiming.Param.DataTble[0][(int)App.LangType];
            this.SwitchOkTiming.ContentOn = channelItem.OkTiming.Param.DataTble[1][(int)App.LangType];
            this.SwitchBitBreake.ContentOff = channelItem.BitBreake.Param.DataTble[0][(int)App.LangType];
            this.SwitchBitBreake.ContentOn = channelItem.BitBreake.Param.DataTble[1][(int)App.LangType];
            this.SwitchFasteningDirection.ContentOff = channelItem.FasteningDirection.Param.DataTble[0][(int)App.LangType];
            this.SwitchFasteningDirection.ContentOn = channelItem.FasteningDirection.Param.DataTble[1][(int)App.LangType];

            //SettingComboBoxの項目を設定する
            this.ComboBoxFasteningSpeed.SetItemText(channelItem.FasteningSpeed.Param.GetTextList(App.LangType));
            // GetTextList(App.LangType) gives the item texts for the current language. They are
            // set again on every show, after the data source that ControlSetup loaded once.
            this.ComboBoxFirstSpeed.SetItemText(channelItem.FirstSpeed.Param.GetTextList(App.LangType));
            this.ComboBoxMiddleSpeed.SetItemText(channelItem.MiddleSpeed.Param.GetTextList(App.LangType));
            this.ComboBoxReverseSpeed.SetItemText(channelItem.ReverseSpeed.Param.GetTextList(App.LangType));
            this.ComboBoxOkSound.SetItemText(channelItem.OkSound.Param.GetTextList(App.LangType));
            this.ComboBoxNgSound.SetItemText(channelItem.NgSound.Param.GetTextList(App.LangType));
            this.ComboBoxCountUpSound.SetItemText(channelItem.CountUpSound.Param.GetTextList(App.LangType));
            this.ComboBoxAutoReverse.SetItemText(channelItem.AutoReverse.Param.GetTextList(App.LangType));
            this.ComboBoxCountReturn.SetItemText(channelItem.CountReturn.Param.GetTextList(App.LangType));
            this.ComboBoxDriverLed.SetItemText(channelItem.DriverLed.Param.GetTextList(App.LangType));
        }
        /// <summary>
        /// Ch一覧のラベルに設定しているCh名をスクロール
        /// </summary>
        private void SetChListScroll(double pos)
        {
            // HorizontalOffset on every label receives the same pos value, which ranges from 0 to
            // the maximum set in ControlSetup.
            for (int i = 0; i < ChannelSetting.CHANNEL_MAX; i++)
            {
                ChListLabel[i].HorizontalOffset = pos;
            }
        }
        /// <summary>
        /// 設定Ch選択
        /// </summary>
        /// <remarks>設定Ch選択時処理</remarks>
        private void SelectCh(int selectChIndex)
        {
            // Reselecting the current channel returns at once, so the controls are not reloaded
            // over edits that have not been stored yet.
            if (SelectChIndex == selectChIndex)
                return;    //同じ場合は、処理を行わない

            // SelectChIndex is -1 only before the first selection after a show. In that case there
            // is no previous label to uncolour and no previous channel to store.
            if (SelectChIndex != -1)
            {
                SetChColor(SelectChIndex, SwitchValue.OFF);
                // SettingSave writes into channel SelectChIndex, so it must run while that field
                // still holds the old index. Running it after the assignment below would copy the
                // old screen values over the new channel.
                SettingSave();
            }            

            //設定Chセット
            SelectChIndex = selectChIndex;
            //設定ラベル
            LabelChSet.Content = string.Format("CH{0}{1}", SelectChIndex + 1, App.Lang.GetWindowText("CHANNEL_SET"));

            //ChリストCh色セット
            SetChColor(SelectChIndex, SwitchValue.ON);

            //設定値反映
            SettingLoad();
        }
        /// <summary>
        /// 設定値読込（設定Ch選択時呼出し）
        /// </summary>
        /// <remarks>設定Ch選択時、表示中の設定に対して設定値を反映する</remarks>
        private void SettingLoad()
        {            
            //コントローラ固有情報
            this.SwitchMeasurementMethod.InitValue = (SwitchValue)App.CtrlSetting.CommonSetting.MeasurementMethod.Value;
            // InitValue takes the saved value from App.CtrlSetting and Value takes the working
            // copy's value. Each control can then compare the two, for example after a switch back
            // to a channel edited earlier.
            this.SwitchMeasurementMethod.Value = (SwitchValue)ctrlSetting.CommonSetting.MeasurementMethod.Value;
            
            //Ch固有情報
            ChannelItem chItemInit = App.CtrlSetting.ChannelSetting.Channel[SelectChIndex];
            // chItemInit is the saved baseline from App.CtrlSetting and channelItem is the same
            // channel in the working copy; the pairs below follow the same pattern field by field.
            ChannelItem channelItem = ctrlSetting.ChannelSetting.Channel[SelectChIndex];

            // The channel name has no InitValue, so it is loaded only from the working copy.
            this.TextBoxChName.Text = channelItem.ChName;

            this.SwitchFasteningType.InitValue = (SwitchValue)chItemInit.FasteningType.Value;
            this.SwitchFasteningType.Value = (SwitchValue)channelItem.FasteningType.Value;
            this.TextBoxCount.InitValue = chItemInit.Count.Value;
            this.TextBoxCount.Value = channelItem.Count.Value;
            this.ComboBoxFasteningSpeed.InitValue = chItemInit.FasteningSpeed.Value;
            this.ComboBoxFasteningSpeed.SelectedValue = channelItem.FasteningSpeed.Value;
            this.TextBoxTorque.InitValue = chItemInit.Torque.Value;
            this.TextBoxTorque.Value = channelItem.Torque.Value;
            this.ComboBoxFirstSpeed.InitValue = chItemInit.FirstSpeed.Value;
            this.ComboBoxFirstSpeed.SelectedValue = channelItem.FirstSpeed.Value;
            this.TextBoxFirstSpeedTime0.InitValue = chItemInit.FirstSpeedTime0.Value;
            this.TextBoxFirstSpeedTime1.InitValue = chItemInit.FirstSpeedTime1.Value;
            this.TextBoxFirstSpeedTime0.Value = channelItem.FirstSpeedTime0.Value;
            this.TextBoxFirstSpeedTime1.Value = channelItem.FirstSpeedTime1.Value;                        
            this.ComboBoxMiddleSpeed.InitValue = chItemInit.MiddleSpeed.Value;
            this.ComboBoxMiddleSpeed.SelectedValue = channelItem.MiddleSpeed.Value;

            this.TextBoxMiddleSpeedTime0.InitValue = chItemInit.MiddleSpeedTime0.Value;
            this.TextBoxMiddleSpeedTime1.InitValue = chItemInit.MiddleSpeedTime1.Value;
            this.TextBoxMiddleSpeedTime0.Value = channelItem.MiddleSpeedTime0.Value;
            this.TextBoxMiddleSpeedTime1.Value = channelItem.MiddleSpeedTime1.Value;
            this.ComboBoxReverseSpeed.InitValue = chItemInit.ReverseSpeed.Value;
            this.ComboBoxReverseSpeed.SelectedValue = channelItem.ReverseSpeed.Value;
            this.TextBoxFasteningLowerLimit0.InitValue = chItemInit.FasteningLowerLimit0.Value;
            this.TextBoxFasteningLowerLimit1.InitValue = chItemInit.FasteningLowerLimit1.Value;
            this.TextBoxFasteningLowerLimit0.Value = channelItem.FasteningLowerLimit0.Value;
            this.TextBoxFasteningLowerLimit1.Value = channelItem.FasteningLowerLimit1.Value;
            this.TextBoxFasteningUpperLimit0.InitValue = chItemInit.FasteningUpperLimit0.Value;
            this.TextBoxFasteningUpperLimit1.InitValue = chItemInit.FasteningUpperLimit1.Value;
            this.TextBoxFasteningUpperLimit0.Value = channelItem.FasteningUpperLimit0.Value;
            this.TextBoxFasteningUpperLimit1.Value = channelItem.FasteningUpperLimit1.Value;
            this.SwitchWorkSetting.InitValue = (SwitchValue)chItemInit.WorkSetting.Value;
            this.SwitchWorkSetting.Value = (SwitchValue)channelItem.WorkSetting.Value;
            this.TextBoxWorkSettingTime.InitValue = chItemInit.WorkSettingTime.Value;
            this.TextBoxWorkSettingTime.Value = channelItem.WorkSettingTime.Value;
            this.SwitchFasteningOkSignal.InitValue = (SwitchValue)chItemInit.FasteningOkSignal.Value;
            this.SwitchFasteningOkSignal.Value = (SwitchValue)channelItem.FasteningOkSignal.Value;
            this.SwitchOkTiming.InitValue = (SwitchValue)chItemInit.OkTiming.Value;
            this.SwitchOkTiming.Value = (SwitchValue)channelItem.OkTiming.Value;
            this.TextBoxFasteningCheckTime.InitValue = chItemInit.FasteningCheckTime.Value;
            this.TextBoxFasteningCheckTime.Value = channelItem.FasteningCheckTime.Value;
            this.ComboBoxOkSound.InitValue = chItemInit.OkSound.Value;
            this.ComboBoxOkSound.SelectedValue = channelItem.OkSound.Value;
            this.ComboBoxNgSound.InitValue = chItemInit.NgSound.Value;
            this.ComboBoxNgSound.SelectedValue = channelItem.NgSound.Value;
            this.ComboBoxCountUpSound.InitValue = chItemInit.CountUpSound.Value;
            this.ComboBoxCountUpSound.SelectedValue = channelItem.CountUpSound.Value;
            
            this.ComboBoxAutoReverse.InitValue = chItemInit.AutoReverse.Value;
            this.ComboBoxAutoReverse.SelectedValue = channelItem.AutoReverse.Value;
            this.TextBoxReverseSpeedTime0.InitValue = chItemInit.ReverseSpeedTime0.Value;
            this.TextBoxReverseSpeedTime1.InitValue = chItemInit.ReverseSpeedTime1.Value;
            this.TextBoxReverseSpeedTime0.Value = channelItem.ReverseSpeedTime0.Value;
            this.TextBoxReverseSpeedTime1.Value = channelItem.ReverseSpeedTime1.Value;
            this.ComboBoxCountReturn.InitValue = chItemInit.CountReturn.Value;
            this.ComboBoxCountReturn.SelectedValue = channelItem.CountReturn.Value;
            this.SwitchBitBreake.InitValue = (SwitchValue)chItemInit.BitBreake.Value;
            this.SwitchBitBreake.Value = (SwitchValue)channelItem.BitBreake.Value;
            this.TextBoxFasteningProhibitedTime.InitValue = chItemInit.FasteningProhibitedTime.Value;
            this.TextBoxFasteningProhibitedTime.Value = channelItem.FasteningProhibitedTime.Value;
            this.ComboBoxDriverLed.InitValue = chItemInit.DriverLed.Value;
            this.ComboBoxDriverLed.SelectedValue = channelItem.DriverLed.Value;
            this.SwitchFasteningDirection.InitValue = (SwitchValue)chItemInit.FasteningDirection.Value;
            this.SwitchFasteningDirection.Value = (SwitchValue)channelItem.FasteningDirection.Value;

            // SetNotInput runs only after every value for the new channel is loaded, so the locks
            // follow that channel's switch and combo values and not the previous channel's.
            SetNotInput();
        }
        /// <summary>
        /// 設定値保存（設定Ch変更時呼出し）
        /// </summary>
        /// <remarks>設定Ch変更時、画面の設定値を一旦格納する</remarks>
        private void SettingSave()
        {
            //コントローラ固有情報
            ctrlSetting.CommonSetting.MeasurementMethod.Value = (int)this.SwitchMeasurementMethod.Value;

            //Ch固有情報
            ChannelItem channelItem = ctrlSetting.ChannelSetting.Channel[SelectChIndex];

            // Fields are written into the working copy's item for SelectChIndex, so that index
            // must already be a valid channel and not -1.
            channelItem.ChName = this.TextBoxChName.Text;

            // The (int) casts on the combo rows assume each combo's SelectedValue holds a boxed
            // int, and the switch rows turn SwitchValue back into the stored int.
            channelItem.FasteningType.Value = (int)this.SwitchFasteningType.Value;
            channelItem.Count.Value = this.TextBoxCount.Value;
            channelItem.FasteningSpeed.Value = (int)this.ComboBoxFasteningSpeed.SelectedValue;
            channelItem.Torque.Value = this.TextBoxTorque.Value;
            channelItem.FirstSpeed.Value = (int)this.ComboBoxFirstSpeed.SelectedValue;
            channelItem.FirstSpeedTime0.Value = this.TextBoxFirstSpeedTime0.Value;
            channelItem.FirstSpeedTime1.Value = this.TextBoxFirstSpeedTime1.Value;
            channelItem.MiddleSpeed.Value = (int)this.ComboBoxMiddleSpeed.SelectedValue;
            channelItem.MiddleSpeedTime0.Value = this.TextBoxMiddleSpeedTime0.Value;
            channelItem.MiddleSpeedTime1.Value = this.TextBoxMiddleSpeedTime1.Value;
            channelItem.ReverseSpeed.Value = (int)this.ComboBoxReverseSpeed.SelectedValue;
            channelItem.FasteningLowerLimit0.Value = this.TextBoxFasteningLowerLimit0.Value;
            channelItem.FasteningLowerLimit1.Value = this.TextBoxFasteningLowerLimit1.Value;
            channelItem.FasteningUpperLimit0.Value = this.TextBoxFasteningUpperLimit0.Value;
            channelItem.FasteningUpperLimit1.Value = this.TextBoxFasteningUpperLimit1.Value;
            channelItem.WorkSetting.Value = (int)this.SwitchWorkSetting.Value;
            channelItem.WorkSettingTime.Value = this.TextBoxWorkSettingTime.Value;
            channelItem.FasteningOkSignal.Value = (int)this.SwitchFasteningOkSignal.Value;
            channelItem.OkTiming.Value = (int)this.SwitchOkTiming.Value;
            channelItem.FasteningCheckTime.Value = this.TextBoxFasteningCheckTime.Value;
            channelItem.OkSound.Value = (int)this.ComboBoxOkSound.SelectedValue;
            channelItem.NgSound.Value = (int)this.ComboBoxNgSound.SelectedValue;
            channelItem.CountUpSound.Value = (int)this.ComboBoxCountUpSound.SelectedValue;

            channelItem.AutoReverse.Value = (int)this.ComboBoxAutoReverse.SelectedValue;
            channelItem.ReverseSpeedTime0.Value = this.TextBoxReverseSpeedTime0.Value;
            channelItem.ReverseSpeedTime1.Value = this.TextBoxReverseSpeedTime1.Value;
            channelItem.CountReturn.Value = (int)this.ComboBoxCountReturn.SelectedValue;
            channelItem.BitBreake.Value = (int)this.SwitchBitBreake.Value;
            channelItem.FasteningProhibitedTime.Value = this.TextBoxFasteningProhibitedTime.Value;
            channelItem.DriverLed.Value = (int)this.ComboBoxDriverLed.SelectedValue;
            channelItem.FasteningDirection.Value = (int)this.SwitchFasteningDirection.Value;
        }
        /// <summary>
        /// ボタンの背景画像をセットする
        /// </summary>
        private void SetButtonImage()
        {
            // The save icon shows the plain image when App.CtrlChangeFlag is false and the changed
            // image when it is true. Callers must update the flag before calling this.
            if (App.CtrlChangeFlag == false)
            {
                IamgeSave.Source = Global.GetImage("/Resources/save_mini.png");
            }
            else
            {
                IamgeSave.Source = Global.GetImage("/Resources/save_mini_change.png");
            }
        }
        /// <summary>
        /// データ保存処理
        /// </summary>
        /// <returns>保存成功時true</returns>
        public bool SaveProc()
        {
            //先に情報を格納しておく
            SettingSave();
            //元データ
            CtrlSetting bufCtrlSetting = App.CtrlSetting;
            // The current App.CtrlSetting reference is kept before App.CtrlSetting is replaced by
            // a clone of the working copy. ControllerFileSave then works on the new
            // App.CtrlSetting.
            App.CtrlSetting = ctrlSetting.Clone();

            //設定ファイル保存
            if (ParentWindow.ControllerFileSave() == false)
            {
                //エラーが発生した場合
                App.CtrlSetting = bufCtrlSetting;
                // On a failed write the old reference is put back, so App.CtrlSetting still holds
                // the last saved data. The working copy and the screen keep the user's edits so
                // the save can be tried again.
                return false;
            }

            // After a good write the working copy is cloned again from the new App.CtrlSetting.
            // SettingLoad then resets every control's InitValue to the values just saved.
            ctrlSetting = App.CtrlSetting.Clone();
            SettingLoad();

            //ボタンの背景画像をセットする
            SetButtonImage();
            return true;
        }
        /// <summary>
        /// 画面表示内容変更時、破棄してよいか確認する
        /// </summary>
        private bool CheckSave()
        {
            // The prompt appears only while changes are unsaved. Cancel is the default button, and
            // choosing it returns false so the caller stays on this screen.
            if (App.CtrlChangeFlag == true)
            {
                //表示中の内容を保存するか確認する
                if (ParentWindow.MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE, "UPDATE_QUESTION_CONTROLLER")
                                        , App.Lang.GetMessageCaption(MessageBoxImage.Question)
                                        , MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel)
                                        == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            // Reaching this point means there was nothing to lose or the user chose OK. Nothing is
            // saved here: the flag is cleared and the icon reset, and the caller moves on.
            App.CtrlChangeFlag = false;
            SetButtonImage();
            return true;
        }
        /// <summary>
        /// Ch一覧ラベルのCh名表示設定
        /// </summary>
        private void SetChName(int selectChIndex, string chName)
        {
            // Label text is the one-based channel number plus the name; index 0 with the name ABC
            // gives "CH1 ABC".
            ChListLabel[selectChIndex].Content = string.Format("CH{0} {1}", selectChIndex + 1, chName);
        }
        /// <summary>
        /// 表示色決定処理
        /// </summary>
        /// <param name="selectChIndex">0始まり</param>
        /// <param name="check">表示色</param>
        private void SetChColor(int selectChIndex, SwitchValue check)
        {
            // ON gives the selected channel its highlight colour from the Define RGB values, and
            // any other value gives a white background.
            SolidColorBrush scol = new SolidColorBrush(Color.FromRgb(Define.COLOR_CHECK_R, Define.COLOR_CHECK_G, Define.COLOR_CHECK_B));
            SolidColorBrush wcol = new SolidColorBrush(Colors.White);
                       
            if (check == SwitchValue.ON)
                ChListLabel[selectChIndex].Background = scol;
            else
                ChListLabel[selectChIndex].Background = wcol;
        }
        /// <summary>
        /// 各コントロールの表示設定
        /// </summary>
        private void SetSettingVisibility()
        {
            //[測定方法]によって、表示内容を切り替え
            if (this.SwitchMeasurementMethod.Value == SwitchValue.OFF)
            {
                //「トルク」
                this.TextBoxFirstSpeedTime0.Visibility = Visibility.Visible;
                // With the measurement method switch OFF, the "0" variant of each paired input is
                // shown.
                this.TextBoxMiddleSpeedTime0.Visibility = Visibility.Visible;
                this.TextBoxFasteningLowerLimit0.Visibility = Visibility.Visible;
                this.TextBoxFasteningUpperLimit0.Visibility = Visibility.Visible;
                this.TextBoxReverseSpeedTime0.Visibility = Visibility.Visible;

                // Hidden rather than Collapsed keeps each hidden box's layout space, so the shown
                // partner box stays in the same place whichever variant is active. Only visibility
                // changes; both values in each pair are still loaded and stored.
                this.TextBoxFirstSpeedTime1.Visibility = Visibility.Hidden;
                this.TextBoxMiddleSpeedTime1.Visibility = Visibility.Hidden;
                this.TextBoxFasteningLowerLimit1.Visibility = Visibility.Hidden;
                this.TextBoxFasteningUpperLimit1.Visibility = Visibility.Hidden;
                this.TextBoxReverseSpeedTime1.Visibility = Visibility.Hidden;
            }
            else
            {
                //「角度」
                this.TextBoxFirstSpeedTime0.Visibility = Visibility.Hidden;
                // With the switch ON, the pairs are swapped and the "1" variant of each input is
                // shown.
                this.TextBoxMiddleSpeedTime0.Visibility = Visibility.Hidden;
                this.TextBoxFasteningLowerLimit0.Visibility = Visibility.Hidden;
                this.TextBoxFasteningUpperLimit0.Visibility = Visibility.Hidden;
                this.TextBoxReverseSpeedTime0.Visibility = Visibility.Hidden;

                this.TextBoxFirstSpeedTime1.Visibility = Visibility.Visible;
                this.TextBoxMiddleSpeedTime1.Visibility = Visibility.Visible;
                this.TextBoxFasteningLowerLimit1.Visibility = Visibility.Visible;
                this.TextBoxFasteningUpperLimit1.Visibility = Visibility.Visible;
                this.TextBoxReverseSpeedTime1.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 入力禁止項目にする設定
        /// </summary>
        private void SetNotInput()
        {

            //締結方法
            if (this.SwitchFasteningType.Value == SwitchValue.OFF)
            {
                // With the fastening type switch OFF, the fastening speed combo can be edited.
                this.ComboBoxFasteningSpeed.IsNotInput = false;
            }
            else
            {
                // With the switch ON, the combo is locked and shows "AUTO". NotInputStr is set
                // only in this branch, so the OFF branch leaves whatever text was set last.
                this.ComboBoxFasteningSpeed.NotInputStr = "AUTO";
                this.ComboBoxFasteningSpeed.IsNotInput = true;
            }


            //初速・中速
            if ((int)this.ComboBoxFirstSpeed.SelectedValue == 0)
            {
                // A first speed selection with value 0 locks both time variants, not just the
                // visible one, so a later measurement method switch cannot reveal an editable box.
                this.TextBoxFirstSpeedTime0.IsNotInput = true;
                this.TextBoxFirstSpeedTime1.IsNotInput = true;
            }
            else
            {
                this.TextBoxFirstSpeedTime0.IsNotInput = false;
                this.TextBoxFirstSpeedTime1.IsNotInput = false;
            }

            // The middle speed follows the same rule: value 0 locks both middle speed time boxes,
            // and any other value unlocks them.
            if ((int)this.ComboBoxMiddleSpeed.SelectedValue == 0)
            {
                this.TextBoxMiddleSpeedTime0.IsNotInput = true;
                this.TextBoxMiddleSpeedTime1.IsNotInput = true;
            }
            else
            {
                this.TextBoxMiddleSpeedTime0.IsNotInput = false;
                this.TextBoxMiddleSpeedTime1.IsNotInput = false;
            }


            //本締め設定
            if ((int)this.SwitchWorkSetting.Value == 0)
            {
                // With the work setting value 0, the work setting time box and the OK timing
                // switch are both locked. Any other value unlocks both.
                this.TextBoxWorkSettingTime.IsNotInput = true;
                this.SwitchOkTiming.IsNotInput = true;
            }
            else
            {
                this.TextBoxWorkSettingTime.IsNotInput = false;
                this.SwitchOkTiming.IsNotInput = false;
            }


            //オートリバース
            if ((int)this.ComboBoxAutoReverse.SelectedValue == 0)
            {
                // Auto reverse value 0 locks both reverse speed time variants, and any other value
                // unlocks them.
                this.TextBoxReverseSpeedTime0.IsNotInput = true;
                this.TextBoxReverseSpeedTime1.IsNotInput = true;
            }
            else
            {
                this.TextBoxReverseSpeedTime0.IsNotInput = false;
                this.TextBoxReverseSpeedTime1.IsNotInput = false;
            }


            //カウント復帰
            if ((int)this.ComboBoxCountReturn.SelectedValue == 0)
            {
                // Count return value 0 locks the fastening check time box, and any other value
                // unlocks it.
                this.TextBoxFasteningCheckTime.IsNotInput = true;
            }
            else
            {
                this.TextBoxFasteningCheckTime.IsNotInput = false;
            }
        }
    }
}
