/*
 * The menu screen that routes to the other setting screens and handles new, open, save and reading
 * settings from the controller. Before new, open or receive replaces the shared App.CtrlSetting,
 * pending changes trigger a Yes/No/Cancel prompt. Cancel aborts, Yes saves through
 * ControllerFileSave, and No continues without saving. The title, button captions and tooltips are
 * reapplied from the language table on each show.
 */
using System.Windows;
using System.Windows.Controls;
using SysCommon.Error;

namespace ControllerSetting
{
    /// <summary>
    /// FormMenu.xaml の相互作用ロジック
    /// </summary>
    public partial class FormMenu : UserControl
    {
        /// <summary>
        /// Owning window; LangSetup and every button handler use it, so it must be set before the
        /// menu is shown.
        /// </summary>
        public MainWindow ParentWindow;

        public FormMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs only when the menu becomes visible, so a language change is picked up on the next
        /// return to the menu.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                //画面表示制御
                App.Lang.Target = LANGUAGEID.MENU_FORM;
                LangSetup();
            }
        }

        private void ButtonCreate_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "新規作成ボタン押下");
            if (App.CtrlChangeFlag == true)
            {
                // Yes saves and then continues with creation, and No continues without saving.
                MessageBoxResult rslt = ParentWindow.MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE, "FIN_SAVE_QUESTION"), App.Lang.GetMessageCaption(MessageBoxImage.Question), MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel);
                if (rslt == MessageBoxResult.Cancel)
                {
                    return;
                }
                if (rslt == MessageBoxResult.Yes)
                {
                    ParentWindow.ControllerFileSave();
                }
            }

            // A second OK/Cancel confirmation, with Cancel as the default, guards against
            // replacing the current settings.
            if (ParentWindow.MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE, "CREATE_QUESTION"), App.Lang.GetMessageCaption(MessageBoxImage.Question), MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
            {
                return;
            }
            // Replaces the shared settings with a new default object and clears the file name
            // shown in the title.
            App.CtrlSetting = new CtrlSetting(App.LangData, App.SettingParam);
            ParentWindow.SetAppTitle("");
        }

        private void ButtonOpen_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "ファイル開くボタン押下");
            if (App.CtrlChangeFlag == true)
            {
                MessageBoxResult rslt = ParentWindow.MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE, "FIN_SAVE_QUESTION"), App.Lang.GetMessageCaption(MessageBoxImage.Question), MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel);
                if (rslt == MessageBoxResult.Cancel)
                {
                    return;
                }
                if (rslt == MessageBoxResult.Yes)
                {
                    ParentWindow.ControllerFileSave();
                }
            }

            // The load runs after the unsaved-changes prompt has been answered with Yes or No.
            ParentWindow.ControllerFileLoad();
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "ファイル保存ボタン押下");
            // Saves straight away, without a prompt.
            ParentWindow.ControllerFileSave();
        }

        private void ButtonApp_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "アプリケーション設定ボタン押下");
            //アプリケーション設定ボタン
            ParentWindow.UpdateType(SCREENID.APP_SETTING);
        }

        private void ButtonChannel_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "CH設定画面ボタン押下");
            //CH設定画面ボタン
            ParentWindow.UpdateType(SCREENID.CHANNEL_SETTING);
        }

        private void ButtonPattern_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "CHパターン設定画面ボタン押下");
            //CHパターン設定画面ボタン
            ParentWindow.UpdateType(SCREENID.PATTERN_SETTING);
        }

        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "共通設定画面ボタン押下");
            //コントローラバージョン読込
            CtrlSetting ctrlSetting = new CtrlSetting(App.LangData, App.SettingParam);
            // The new CtrlSetting serves only as the target of the version read and is discarded.
            // The read runs before UpdateType, so the common screen's SettingLoad, which compares
            // Ctrl_Version, runs after it.
            ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.ReadVersion, ctrlSetting, 0);

            //共通設定画面ボタン
            ParentWindow.UpdateType(SCREENID.COMMON_SETTING);
        }

        private void ButtonRecv_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "設定取得ボタン押下");
            if (App.CtrlChangeFlag == true)
            {
                MessageBoxResult rslt = ParentWindow.MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE, "FIN_SAVE_QUESTION"), App.Lang.GetMessageCaption(MessageBoxImage.Question), MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel);
                if (rslt == MessageBoxResult.Cancel)
                {
                    return;
                }
                if (rslt == MessageBoxResult.Yes)
                {
                    ParentWindow.ControllerFileSave();
                }
            }

            //コントローラバージョン読込
            CtrlSetting ctrlSetting = new CtrlSetting(App.LangData, App.SettingParam);
            // The controller version is read into a throwaway object before the settings are
            // fetched.
            ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.ReadVersion, ctrlSetting, 0);

            // Reset to defaults before the read, so a failed read leaves default settings rather
            // than the previous ones.
            App.CtrlSetting = new CtrlSetting(App.LangData, App.SettingParam);
            ParentWindow.SetAppTitle("");

            CtrlSetting rtnCtrlSetting = new CtrlSetting(App.LangData, App.SettingParam);
            // The received settings replace App.CtrlSetting only when the popup reports success,
            // and a clone is installed rather than the object used for the read.
            if (ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.ReadSetting, rtnCtrlSetting, 0))
            {
                App.CtrlSetting = rtnCtrlSetting.Clone();
            }
        }

        /// <summary>
        /// Only the title and the button texts and tooltips are set here; single-key lookups are
        /// used because the target is set to MENU_FORM just before.
        /// </summary>
        private void LangSetup()
        {
            this.ParentWindow.PageTitle.Content = App.Lang.GetWindowText("TITLE");
            this.ButtonChannel.Content = App.Lang.GetWindowText("CH_SETTING_BUTTON");
            this.ButtonPattern.Content = App.Lang.GetWindowText("PATTERN_SETTING_BUTTON");
            this.ButtonCommon.Content = App.Lang.GetWindowText("COMMON_SETTING_BUTTON");
            this.TextBlockRecv.Text = App.Lang.GetWindowText("SETTING_RECV_BUTTON");
            this.ButtonCreate.ToolTip = App.Lang.GetTooltipText("CREATE_BUTTON");
            this.ButtonOpen.ToolTip = App.Lang.GetTooltipText("FILE_OPEN_BUTTON");
            this.ButtonSave.ToolTip = App.Lang.GetTooltipText("FILE_SAVE_BUTTON");
            this.ButtonApp.ToolTip = App.Lang.GetTooltipText("APP_SETTING_BUTTON");
        }
    }
}
