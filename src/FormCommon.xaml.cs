/*
 * A user control that edits the controller's common settings on a working copy of the shared
 * App.CtrlSetting. Each time it becomes visible, it binds the value lists once, reapplies language
 * texts, clones the shared settings into ctrlSetting and loads the controls, with the shared
 * values as InitValue and the copy's values as the current ones. Any edit sets the global
 * App.CtrlChangeFlag and swaps the save icon. Saving copies the controls into the copy, installs a
 * clone of it as App.CtrlSetting and writes the file, putting the previous object back if the
 * write fails. Sending reads the controller version first and then pushes the copy to the
 * controller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SysCommon.Error;

namespace ControllerSetting
{
    /// <summary>
    /// FormCommon.xaml の相互作用ロジック
    /// </summary>
    public partial class FormCommon : UserControl
    {
        /// <summary>
        /// Owning window, used for the page title, dialogs, screen switching, file saving and
        /// communication popups. LangSetup reads it on every show, so it must be set before the
        /// control first becomes visible.
        /// </summary>
        public MainWindow ParentWindow;
        /// <summary>
        /// True from construction until the first show, so that ControlSetup binds the data sources
        /// only once.
        /// </summary>
        private Boolean IsInit;
        /// <summary>
        /// Working copy cloned from App.CtrlSetting on each show. The controls are written into it,
        /// and it is set to null when leaving through the back button.
        /// </summary>
        private CtrlSetting ctrlSetting;

        public FormCommon()
        {
            InitializeComponent();
            IsInit = true;
        }

        /// <summary>
        /// This handler fires on both show and hide; the Visibility check limits the work to
        /// showing.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                if (IsInit == true)
                {
                    // Cleared before ControlSetup, so later shows skip the binding. ControlSetup
                    // must also run before LangSetup, because the item texts are applied to lists
                    // that ControlSetup binds.
                    IsInit = false;
                    //初期化
                    ControlSetup();
                }

                //画面表示制御
                App.CtrlChangeFlag = false;
                // The change flag was just cleared, so edits left pending from a previous visit do
                // not carry over. The language target is then switched to this form before the
                // texts are looked up.
                App.Lang.Target = LANGUAGEID.COMMON_FORM;
                LangSetup();
                // A fresh clone on every show discards any unsaved edits held in the previous
                // copy. SettingLoad reads both this copy and App.CtrlSetting.
                ctrlSetting = App.CtrlSetting.Clone();
                SettingLoad();
                SetButtonImage();

            }
        }

        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "戻るボタン押下");
            // CheckSave returns false when the user cancels the discard prompt, and the screen
            // stays open.
            if (CheckSave() == false)
            {
                return;
            }
            ParentWindow.UpdateType(SCREENID.MENU);
            // Dropped after the screen switch; the next show clones a new copy.
            ctrlSetting = null;
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "保存ボタン押下");
            SaveProc();
        }

        private void ButtonSend_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "送信ボタン押下");
            // The version read comes first, and the forced-stop check follows it. That check runs
            // before SettingSave, so a combo forced to 0 is what gets copied into ctrlSetting. The
            // send works from ctrlSetting only; App.CtrlSetting and the file are not changed here.
            ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.ReadVersion, ctrlSetting, 0);
            ChangeCtrl_ForcedStopCmb();
            SettingSave();
            ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.Common, ctrlSetting, 0);

        }

        /// <summary>
        /// コントローラVer1.20未満のときパラメータを無効にする
        /// </summary>
        private void ChangeCtrl_ForcedStopCmb()
        {
            // A negative comparison means Ctrl_Version is older than Define.CTRL_VER_SUPPORTED.
            // The combo is locked and reset to 0.
            if (Global.VerCompare(App.AppSetting.Syspara.Ctrl_Version, Define.CTRL_VER_SUPPORTED) < 0)
            {
                this.ComboBoxForcedStop.IsEnabled = false;
                this.ComboBoxForcedStop.SelectedValue = 0;
                return;
            }

            // For a supported version the combo is only re-enabled; its current selection is kept.
            this.ComboBoxForcedStop.IsEnabled = true;
        }

        /// <summary>
        /// This handler and the two below react to any edit on the form. Each one marks the global
        /// change flag and refreshes the save icon.
        /// </summary>
        private void SettingSwitch_ValueChanged(object sender, RoutedEventArgs e)
        {
            App.CtrlChangeFlag = true;
            SetButtonImage();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.CtrlChangeFlag = true;
            SetButtonImage();
        }

        private void SettingInputBox_InputChanged(object sender, EventArgs e)
        {
            App.CtrlChangeFlag = true;
            SetButtonImage();
        }

        /// <summary>
        /// Value lists and text-box parameters come from App.CtrlSetting as it is at the first show
        /// only. If App.CtrlSetting is replaced later, the bindings still point to the first
        /// object's parameters.
        /// </summary>
        private void ControlSetup()
        {
            CommonSetting ps = App.CtrlSetting.CommonSetting;

            ComboBoxBuzzerVolume.SetDataSource(ps.BuzzerVolume.Param.DataValList);
            ComboBoxReset.SetDataSource(ps.Reset.Param.DataValList);
            TextBoxAlertMode.Param = ps.AlertMode.Param;
            TextBoxIdleNgTime.Param = ps.IdleNgTime.Param;
            ComboBoxForcedStop.SetDataSource(ps.ForcedStop.Param.DataValList);
        }

        /// <summary>
        /// Runs on every show, so a change of App.LangType takes effect the next time the form
        /// appears. Labels and tooltips use keys under LANGUAGEID.COMMON_SETTING, while the title
        /// and buttons use the single-key lookups.
        /// </summary>
        private void LangSetup()
        {
            this.ParentWindow.PageTitle.Content = App.Lang.GetWindowText("TITLE");
            this.ButtonBack.ToolTip = App.Lang.GetTooltipText("BACK_BUTTON");
            this.ButtonSave.ToolTip = App.Lang.GetTooltipText("FILE_SAVE_BUTTON");
            this.TextBlockSend.Text = App.Lang.GetWindowText("SEND_BUTTON");
            this.LabelChannelChangeType.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "CHANNEL_CHANGE_TYPE");
            this.LabelConfirmationBuzzer.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "CONFIRMATION_BUZZER");
            this.LabelBuzzerVolume.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "BUZZER_VOLUME");
            this.LabelFasteningNgConfirmation.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "FASTENING_NG_CONFIRMATION");
            this.LabelLcdBackLight.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "LCD_BACKLIGHT");
            this.LabelManualMode.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "MANUAL_MODE");
            this.LabelReset.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "RESET");
            this.LabelAlertMode.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "ALERT_MODE");
            this.LabelTorqueCheckMode.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "TORQUE_CHECK_MODE");
            this.LabelIdleNgTime.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "IDLE_NG_TIME");
            this.LabelForcedStop.Content = App.Lang.GetWindowText(LANGUAGEID.COMMON_SETTING, "FORCED_STOP");
            this.LabelChannelChangeType.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "CHANNEL_CHANGE_TYPE");
            this.LabelConfirmationBuzzer.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "CONFIRMATION_BUZZER");
            this.LabelBuzzerVolume.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "BUZZER_VOLUME");
            this.LabelFasteningNgConfirmation.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "FASTENING_NG_CONFIRMATION");
            this.LabelLcdBackLight.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "LCD_BACKLIGHT");
            this.LabelManualMode.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "MANUAL_MODE");
            this.LabelReset.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "RESET");
            this.LabelAlertMode.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "ALERT_MODE");
            this.LabelTorqueCheckMode.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "TORQUE_CHECK_MODE");
            this.LabelIdleNgTime.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "IDLE_NG_TIME");
            this.LabelForcedStop.ToolTip = App.Lang.GetTooltipText(LANGUAGEID.COMMON_SETTING, "FORCED_STOP");

            CommonSetting ps = App.CtrlSetting.CommonSetting;

            // In DataTble the first index is the switch state and the second is the language. Row
            // 0 holds the off text and row 1 the on text; for example, with (int)App.LangType
            // equal to 1, DataTble[1][1] is the on label in that language.
            this.SwitchChannelChangeType.ContentOff = ps.ChannelChangeType.Param.DataTble[0][(int)App.LangType];
            this.SwitchChannelChangeType.ContentOn = ps.ChannelChangeType.Param.DataTble[1][(int)App.LangType];

            this.SwitchConfirmationBuzzer.ContentOff = ps.ConfirmationBuzzer.Param.DataTble[0][(int)App.LangType];
            this.SwitchConfirmationBuzzer.ContentOn = ps.ConfirmationBuzzer.Param.DataTble[1][(int)App.LangType];

            this.SwitchFasteningNgConfirmation.ContentOff = ps.FasteningNgConfirmation.Param.DataTble[0][(int)App.LangType];
            this.SwitchFasteningNgConfirmation.ContentOn = ps.FasteningNgConfirmation.Param.DataTble[1][(int)App.LangType];

            this.SwitchLcdBackLight.ContentOff = ps.LcdBackLight.Param.DataTble[0][(int)App.LangType];
            this.SwitchLcdBackLight.ContentOn = ps.LcdBackLight.Param.DataTble[1][(int)App.LangType];

            this.SwitchManualMode.ContentOff = ps.ManualMode.Param.DataTble[0][(int)App.LangType];
            this.SwitchManualMode.ContentOn = ps.ManualMode.Param.DataTble[1][(int)App.LangType];

            this.SwitchTorqueCheckMode.ContentOff = ps.TorqueCheckMode.Param.DataTble[0][(int)App.LangType];
            this.SwitchTorqueCheckMode.ContentOn = ps.TorqueCheckMode.Param.DataTble[1][(int)App.LangType];

            // Item texts are applied to the lists that ControlSetup bound, in the current
            // language.
            ComboBoxBuzzerVolume.SetItemText(ps.BuzzerVolume.Param.GetTextList(App.LangType));
            ComboBoxReset.SetItemText(ps.Reset.Param.GetTextList(App.LangType));
            ComboBoxForcedStop.SetItemText(ps.ForcedStop.Param.GetTextList(App.LangType));

        }

        /// <summary>
        /// Each control gets the shared settings' value as InitValue and the working copy's value
        /// as its shown value. Right after a fresh clone the two sets are equal.
        /// </summary>
        private void SettingLoad()
        {
            CommonSetting ps = App.CtrlSetting.CommonSetting;
            CommonSetting ds = ctrlSetting.CommonSetting;

            this.SwitchChannelChangeType.InitValue = (SwitchValue)ps.ChannelChangeType.Value;
            this.SwitchChannelChangeType.Value = (SwitchValue)ds.ChannelChangeType.Value;

            this.SwitchConfirmationBuzzer.InitValue = (SwitchValue)ps.ConfirmationBuzzer.Value;
            this.SwitchConfirmationBuzzer.Value = (SwitchValue)ds.ConfirmationBuzzer.Value;

            this.ComboBoxBuzzerVolume.InitValue = ps.BuzzerVolume.Value;
            this.ComboBoxBuzzerVolume.SelectedValue = ds.BuzzerVolume.Value;

            this.SwitchFasteningNgConfirmation.InitValue = (SwitchValue)ps.FasteningNgConfirmation.Value;
            this.SwitchFasteningNgConfirmation.Value = (SwitchValue)ds.FasteningNgConfirmation.Value;

            this.SwitchLcdBackLight.InitValue = (SwitchValue)ps.LcdBackLight.Value;
            this.SwitchLcdBackLight.Value = (SwitchValue)ds.LcdBackLight.Value;

            this.SwitchManualMode.InitValue = (SwitchValue)ps.ManualMode.Value;
            this.SwitchManualMode.Value = (SwitchValue)ds.ManualMode.Value;

            this.ComboBoxReset.InitValue = ps.Reset.Value;
            this.ComboBoxReset.SelectedValue = ds.Reset.Value;

            this.TextBoxAlertMode.InitValue = ps.AlertMode.Value;
            this.TextBoxAlertMode.Value = ds.AlertMode.Value;

            this.SwitchTorqueCheckMode.InitValue = (SwitchValue)ps.TorqueCheckMode.Value;
            this.SwitchTorqueCheckMode.Value = (SwitchValue)ds.TorqueCheckMode.Value;

            this.TextBoxIdleNgTime.InitValue = ps.IdleNgTime.Value;
            this.TextBoxIdleNgTime.Value = ds.IdleNgTime.Value;

            this.ComboBoxForcedStop.InitValue = ps.ForcedStop.Value;
            // The stored value is hidden, and 0 is shown, when ForcedStopDefalut is set or the
            // controller version is older than supported. InitValue still holds the stored value.
            if (App.ForcedStopDefalut == true || Global.VerCompare(App.AppSetting.Syspara.Ctrl_Version, Define.CTRL_VER_SUPPORTED) < 0)
            {
                this.ComboBoxForcedStop.SelectedValue = 0;
            }
            else
            {
                this.ComboBoxForcedStop.SelectedValue = ds.ForcedStop.Value;
            }
        }

        /// <summary>
        /// Writes the controls only into ctrlSetting; App.CtrlSetting is untouched until SaveProc
        /// installs a copy. Each combo must hold an int selection for the casts to succeed.
        /// </summary>
        private void SettingSave()
        {
            CommonSetting ds = ctrlSetting.CommonSetting;

            ds.ChannelChangeType.Value = (int)SwitchChannelChangeType.Value;
            ds.ConfirmationBuzzer.Value = (int)SwitchConfirmationBuzzer.Value;
            ds.BuzzerVolume.Value = (int)ComboBoxBuzzerVolume.SelectedValue;
            ds.FasteningNgConfirmation.Value = (int)SwitchFasteningNgConfirmation.Value;
            ds.LcdBackLight.Value = (int)SwitchLcdBackLight.Value;
            ds.ManualMode.Value = (int)SwitchManualMode.Value;
            ds.Reset.Value = (int)ComboBoxReset.SelectedValue;
            ds.AlertMode.Value = TextBoxAlertMode.Value;
            ds.TorqueCheckMode.Value = (int)SwitchTorqueCheckMode.Value;
            ds.IdleNgTime.Value = TextBoxIdleNgTime.Value;
            // This uses the same condition as SettingLoad, so in those cases forced stop is always
            // written as 0, whatever the combo shows.
            if (App.ForcedStopDefalut == true || Global.VerCompare(App.AppSetting.Syspara.Ctrl_Version, Define.CTRL_VER_SUPPORTED) < 0)
            {
                ds.ForcedStop.Value = 0;
            }
            else
            {
                ds.ForcedStop.Value = (int)ComboBoxForcedStop.SelectedValue;
            }
        }

        /// <summary>
        /// The icon only mirrors the global change flag, so other screens that set the flag affect
        /// it the next time this runs.
        /// </summary>
        private void SetButtonImage()
        {
            if (App.CtrlChangeFlag == false)
            {
                this.IamgeSave.Source = Global.GetImage("/Resources/save_mini.png");
            }
            else
            {
                this.IamgeSave.Source = Global.GetImage("/Resources/save_mini_change.png");
            }
        }

        /// <summary>
        /// Returns true after a successful file write. On success the working copy is re-cloned
        /// from the new App.CtrlSetting and the controls are reloaded, so their InitValue matches
        /// what was saved.
        /// </summary>
        public Boolean SaveProc()
        {
            //保存処理
            SettingSave();

            //ファイル保存処理
            CtrlSetting bufCtrlSetting = App.CtrlSetting;
            // ControllerFileSave runs while App.CtrlSetting holds the new clone. If it returns
            // false, the earlier object is restored, so the shared settings are the same as before
            // the attempt.
            App.CtrlSetting = ctrlSetting.Clone();
            if (ParentWindow.ControllerFileSave() == false)
            {
                App.CtrlSetting = bufCtrlSetting;
                return false;
            }
            //設定情報更新
            ctrlSetting = App.CtrlSetting.Clone();
            SettingLoad();
            SetButtonImage();
            return true;
        }

        /// <summary>
        /// Returns false only when there are pending changes and the user picks Cancel; Cancel is
        /// also the default button. Choosing OK drops the edits without saving them and clears the
        /// flag.
        /// </summary>
        private Boolean CheckSave()
        {
            if (App.CtrlChangeFlag == true)
            {
                MessageBoxResult rslt = ParentWindow.MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE, "UPDATE_QUESTION_CONTROLLER"), App.Lang.GetMessageCaption(MessageBoxImage.Question), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel);
                if (rslt == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            //変更フラグ初期化
            App.CtrlChangeFlag = false;
            SetButtonImage();
            return true;
        }
    }
}
