/*
 * Shows and saves the application's serial connection and display language settings, and shows
 * software, controller and driver version information. Each time the control becomes visible, it
 * fills the labels and resets both change flags. It then applies localized text through LangSetup
 * and loads the stored values into the combo boxes through LaodAppSetting. Changing a
 * communication combo box or the language combo box sets that section's flag, which switches the
 * matching save button icon. Each save button copies the selections into App.AppSetting, writes
 * it, and restores a snapshot if the write fails, while CheckChangeFlag lets leaving the screen be
 * cancelled while either flag is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControllerSetting
{
    /// <summary>
    /// FormApplication.xaml の相互作用ロジック
    /// </summary>
    public partial class FormApplication : UserControl
    {
        /// <summary>
        /// Owning window; it must be set before the control is shown, because the visibility
        /// handler, LangSetup, the save handlers and the message boxes all call through it.
        /// </summary>
        public MainWindow ParentWindow;             //親Window
        /// <summary>
        /// Set in the constructor; while true, the visibility handler fills the software version
        /// label, clears the model and version labels and binds every combo box to its list.
        /// </summary>
        private bool IsInit;                        //初期表示フラグ
        /// <summary>
        /// True from any communication combo box change until a successful communication save or
        /// the next showing of the control; it drives the communication save icon and the
        /// unsaved-changes prompt.
        /// </summary>
        private bool CommChangeFlag;                //通信設定変更フラグ
        /// <summary>
        /// Same role as CommChangeFlag, but for the language combo box and its save button.
        /// </summary>
        private bool LangChangeFlag;                //言語設定変更フラグ

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        public FormApplication()
        {
            InitializeComponent();

            IsInit = true;
        }

        /// <summary>
        /// "UserControl_IsVisibleChanged" event process
        /// </summary>
        /// <remarks>
        /// A screen display process
        /// </remarks>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Checks the Visibility property rather than the event's new value, so hiding the
            // control does nothing and every showing runs the refresh below.
            if (Visibility == Visibility.Visible)
            {
                //初期処理
                if (IsInit)
                {
                    //ソフトウェアバージョンの表示
                    System.Diagnostics.FileVersionInfo fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    LabelSoftVer.Content = Define.VER_LABEL + fileInfo.FileVersion;

                    //コントローラーモデルの表示を空に設定
                    LabelCtrlModel.Content = "";
                    //コントローラーバージョンの表示を空に設定
                    LabelCtrlVer.Content = "";
                    //ドライバーモデルの表示を空に設定
                    LabelDrvModel.Content = "";
                    //ドライバーバージョンの表示を空に設定
                    LabelDrvVer.Content = "";

                    //設定項目の設定
                    ComboBoxPort.SetDataSource(App.AppSetting.Connect.ComNoList);
                    // Each list comes from App.AppSetting, and LaodAppSetting later selects items
                    // by value, so a stored setting only shows as selected when its value is in
                    // the bound list.
                    ComboBoxBaudRate.SetDataSource(App.AppSetting.Connect.BaudRateList);
                    ComboBoxDataLength.SetDataSource(App.AppSetting.Connect.DataLengthList);
                    ComboBoxStopBit.SetDataSource(App.AppSetting.Connect.StopBitList);
                    ComboBoxParity.SetDataSource(App.AppSetting.Connect.ParityList);
                    ComboBoxLang.SetDataSource(App.AppSetting.Syspara.LanguageList);
                }
                // Both flags are cleared on every showing, so selections left unsaved on an
                // earlier visit are not reported as changes.
                CommChangeFlag = false;
                LangChangeFlag = false;
                // Selects the language group used by the GetWindowText calls that take only a key,
                // as most calls in LangSetup do.
                App.Lang.Target = LANGUAGEID.APP_FORM;   //言語対象グループ設定

                //画面表示文言の多言語化
                LangSetup();

                //アプリケーション設定の表示
                LaodAppSetting();
                
                //ボタンの画像を変更
                SetButtonImage();
            }

            return;
        }

        /// <summary>
        /// "ButtonBack_Click" event process
        /// </summary>
        /// <remarks>
        /// A back button process.
        /// </remarks>
        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            // Logs the press, then stays on this screen if the user cancels the unsaved-changes
            // prompt; otherwise it switches to the menu screen.
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "戻るボタン押下");

            //未保存チェック
            if (CheckChangeFlag())
            {
                return;
            }

            //コントローラ設定に戻る
            ParentWindow.UpdateType(SCREENID.MENU);
        }

        /// <summary>
        /// "ButtonComSave_Click" event process
        /// </summary>
        /// <remarks>
        /// A communication setting save button process.
        /// </remarks>
        private void ButtonComSave_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "通信設定保存ボタン押下");

            // Does nothing when no communication combo box changed, so pressing save while the
            // icon shows no change writes nothing.
            if (CommChangeFlag)
            {
                // On failure, the snapshot replaces App.AppSetting while the combo boxes keep the
                // new choices and CommChangeFlag stays true, so the icon still marks the changes
                // as unsaved.
                App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "通信設定保存実行");

                //ロールバック用保持
                AppSetting SaveData = (AppSetting)App.AppSetting.Clone();

                // Each combo box needs a selection here, because the casts unbox SelectedValue
                // into string, int and PARITY values; the snapshot is taken first so a failed
                // write can undo these assignments.
                App.AppSetting.Connect.ComNo = (string)ComboBoxPort.SelectedValue;
                App.AppSetting.Connect.BaudRate = (int)ComboBoxBaudRate.SelectedValue;
                App.AppSetting.Connect.DataLength = (int)ComboBoxDataLength.SelectedValue;
                App.AppSetting.Connect.Parity = (Connection.PARITY)ComboBoxParity.SelectedValue;
                App.AppSetting.Connect.StopBit = (int)ComboBoxStopBit.SelectedValue;

                //書込
                if (WriteAppSetting())
                {
                    //変更フラグを未変更に設定
                    CommChangeFlag = false;
                    //保存ボタンの画像を変更
                    SetButtonImage();
                }
                else
                {
                    //ロールバック
                    App.AppSetting = (AppSetting)SaveData.Clone();
                }
            }
        }

        /// <summary>
        /// "ButtonLangSave_Click" event process
        /// </summary>
        /// <remarks>
        /// A language setting save button process.
        /// </remarks>
        private void ButtonLangSave_Click(object sender, RoutedEventArgs e)
        {
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "言語設定保存ボタン押下");

            // Mirrors the communication save and runs only after a language selection change.
            if (LangChangeFlag)
            {
                // On success the order matters: App.LangType is switched before LangSetup so every
                // label is read in the new language, and then the window title is rebuilt. On
                // failure, the snapshot is restored and LangChangeFlag stays set, keeping the
                // changed icon.
                App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "言語設定保存実行");

                //ロールバック用保持
                AppSetting SaveData = (AppSetting)App.AppSetting.Clone();

                // Only the language is copied; the communication values in App.AppSetting stay as
                // stored even if their combo boxes were changed, and CommChangeFlag keeps its
                // value.
                App.AppSetting.Syspara.Language = (LANGUAGE)ComboBoxLang.SelectedValue;
                
                //書込
                if (WriteAppSetting())
                {
                    //変更フラグを未変更に設定
                    LangChangeFlag = false;
                    //保存ボタンの画像を変更
                    SetButtonImage();

                    //言語種切替
                    App.LangType = App.AppSetting.Syspara.Language;

                    //多言語化対象のControlを全て変更するのでSetup行う前にターゲットを全てにします
                    App.Lang.Target = LANGUAGEID.APP_FORM;

                    //多言語化
                    LangSetup();

                    //タイトル再設定（多言語化のため）
                    ParentWindow.SetAppTitle(App.CtrlSetting.FileName);
                }
                else
                {
                    //ロールバック
                    App.AppSetting = (AppSetting)SaveData.Clone();
                }
            }
        }

        /// <summary>
        /// Communication settings changed event process
        /// </summary>
        private void ComboBoxComm_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Shared by the communication combo boxes; it only marks the change and updates the
            // icon, and nothing is stored until the save button is pressed.
            CommChangeFlag = true;
            SetButtonImage();
        }

        /// <summary>
        /// Language setting changed event process
        /// </summary>
        private void ComboBoxLang_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marks a language change; the new language is applied only after a successful save.
            LangChangeFlag = true;
            SetButtonImage();
        }

        /// <summary>
        ///  多言語化セットアップ
        /// </summary>
        private void LangSetup()
        {
            //表題
            ParentWindow.PageTitle.Content = App.Lang.GetWindowText("TITLE");

            //通信設定
            LabelCommSetting.Content = App.Lang.GetWindowText("COMM_SETTING");
            LabelCommPort.Content = App.Lang.GetWindowText("PORT");
            LabelCommBaudrate.Content = App.Lang.GetWindowText("BAUD_RATE");
            LabelCommDataLength.Content = App.Lang.GetWindowText("DATA_BIT");
            LabelCommParity.Content = App.Lang.GetWindowText("PARITY");
            LabelCommStopBit.Content = App.Lang.GetWindowText("STOP_BIT");

            //言語設定
            LabelLangSetting.Content = App.Lang.GetWindowText("LANGUAGE_SETTING");
            LabelDispLang.Content = App.Lang.GetWindowText("DISPLAY_LANGUAGE");

            //ツールチップ
            ButtonBack.ToolTip = App.Lang.GetTooltipText("BACK_BUTTON");
            ButtonComSave.ToolTip = App.Lang.GetTooltipText("REGISTER_BUTTON");
            ButtonLangSave.ToolTip = App.Lang.GetTooltipText("REGISTER_BUTTON");

            //バージョン情報
            LabelVersionInf.Content = App.Lang.GetWindowText("VERSION_INFO");
            // The three VERSION labels reuse one key, and the two MODEL labels share another.
            LabelSoft.Content = App.Lang.GetWindowText("SOFT_VERSION");
            LabelSoftVersion.Content = App.Lang.GetWindowText("VERSION");
            LabelControl.Content = App.Lang.GetWindowText("CONTROL_VERSION");
            LabelControlVersion.Content = App.Lang.GetWindowText("VERSION");
            LabelControlModel.Content = App.Lang.GetWindowText("MODEL");
            LabelDriver.Content = App.Lang.GetWindowText("DRIVER_VERSION");
            LabelDriverVersion.Content = App.Lang.GetWindowText("VERSION");
            LabelDriverModel.Content = App.Lang.GetWindowText("MODEL");

            //コントローラバージョンチェック
            CtrlVersionCheck();

            //パリティは言語外建てのため、一度リストを紐づけ、再度言語化をして紐づける。

            //選択中のデータを取得
            object Data = ComboBoxParity.SelectedValue;

            //言語のセットアップ
            App.AppSetting.Connect.ParityList[0].Text = App.Lang.GetWindowText("PARITY_NONE");
            // The texts are written by position into the shared list in App.AppSetting, so the
            // list must hold at least three entries ordered none, odd, even.
            App.AppSetting.Connect.ParityList[1].Text = App.Lang.GetWindowText("PARITY_ODD");
            App.AppSetting.Connect.ParityList[2].Text = App.Lang.GetWindowText("PARITY_EVEN");

            //再度データソースで紐付け
            ComboBoxParity.SetDataSource(App.AppSetting.Connect.ParityList);
            // Rebinding can drop the current item, so the value saved before rebinding is selected
            // again. For example, with odd parity selected, odd stays selected under its new text;
            // when nothing was selected, nothing is restored.
            if (Data != null)
            {
                ComboBoxParity.SelectedValue = Data;
            }
        }

        /// <summary>
        /// コントローラー情報（モデル、バージョン）の多言語化
        /// </summary>
        private void CtrlVersionCheck()
        {
            // Chooses labels by the stored controller version: the CTRL_VER_PRE value marks a
            // previous version whose driver information is unknown, and an empty string means
            // nothing is known. Any other version leaves the labels untouched; on showing,
            // LaodAppSetting runs after LangSetup and fills them from the stored values.
            if (Define.CTRL_VER_PRE == App.AppSetting.Syspara.Ctrl_Version)
            {
                //コントローラーバージョンの表示を旧バージョンに設定
                LabelCtrlVer.Content = App.Lang.GetWindowText("PREVIOUS_VERSION");
                //ドライバーモデルの表示を不明に設定
                LabelDrvModel.Content = App.Lang.GetWindowText("UNIDENTIFIED_VERSION_INFO");
                //ドライバーバージョンの表示を不明に設定
                LabelDrvVer.Content = App.Lang.GetWindowText("UNIDENTIFIED_VERSION_INFO");
            }
            else if ("" == App.AppSetting.Syspara.Ctrl_Version)
            {
                //コントローラーモデルの表示を不明に設定
                LabelCtrlModel.Content = App.Lang.GetWindowText("UNIDENTIFIED_VERSION_INFO");
                //コントローラーバージョンの表示を不明に設定
                LabelCtrlVer.Content = App.Lang.GetWindowText("UNIDENTIFIED_VERSION_INFO");
                //ドライバーモデルの表示を不明に設定
                LabelDrvModel.Content = App.Lang.GetWindowText("UNIDENTIFIED_VERSION_INFO");
                //ドライバーバージョンの表示を不明に設定
                LabelDrvVer.Content = App.Lang.GetWindowText("UNIDENTIFIED_VERSION_INFO");
            }
        }

        /// <summary>
        /// アプリケーション設定情報の書込
        /// </summary>
        private bool WriteAppSetting()
        {
            string message;

            // Returns false after showing the localized save-error text with the writer's message
            // appended; both save handlers restore their snapshot when this returns false.
            if (!App.AppSetting.Write(out message))
            {
                //保存失敗時は、一つ前の設定値に戻す

                string str = App.Lang.GetMessageText(LANGUAGEID.MESSAGE, "SAVE_ERROR");
                str = str + message;
                ParentWindow.MsgBox(str
                                  , App.Lang.GetMessageCaption(MessageBoxImage.Error)
                                  , MessageBoxButton.OK
                                  , MessageBoxImage.Error
                                  , MessageBoxResult.OK
                                  );
                return false;
            }
            return true;
        }

        /// <summary>
        /// アプリケーション設定情報表示
        /// </summary>
        private void LaodAppSetting()
        {
            //以下、表示する構成マネージャ設定項目を追加
            ComboBoxPort.SelectedValue = App.AppSetting.Connect.ComNo;                  //COMポート番号
            ComboBoxBaudRate.SelectedValue = App.AppSetting.Connect.BaudRate;           //ボーレート
            ComboBoxDataLength.SelectedValue = App.AppSetting.Connect.DataLength;       //データ長
            ComboBoxParity.SelectedValue = App.AppSetting.Connect.Parity;               //パリティ
            ComboBoxStopBit.SelectedValue = App.AppSetting.Connect.StopBit;             //ストップビット
            ComboBoxLang.SelectedValue = App.AppSetting.Syspara.Language;               //言語

            //コントローラーモデルの表示
            if ("" == App.AppSetting.Syspara.Ctrl_Version)
            {
                // Empty version: all four labels show the unknown text, read with the APP_FORM
                // group given explicitly.
                LabelCtrlModel.Content = App.Lang.GetWindowText(LANGUAGEID.APP_FORM, "UNIDENTIFIED_VERSION_INFO");
                LabelCtrlVer.Content = App.Lang.GetWindowText(LANGUAGEID.APP_FORM, "UNIDENTIFIED_VERSION_INFO");
                LabelDrvModel.Content = App.Lang.GetWindowText(LANGUAGEID.APP_FORM, "UNIDENTIFIED_VERSION_INFO");
                LabelDrvVer.Content = App.Lang.GetWindowText(LANGUAGEID.APP_FORM, "UNIDENTIFIED_VERSION_INFO");
            }
            else if (Define.CTRL_VER_PRE == App.AppSetting.Syspara.Ctrl_Version)
            {
                // Previous version: the stored model is shown, the version label shows the
                // previous-version text, and both driver fields show as unknown.
                LabelCtrlModel.Content = App.AppSetting.Syspara.Ctrl_Model;
                LabelCtrlVer.Content = App.Lang.GetWindowText("PREVIOUS_VERSION");
                LabelDrvModel.Content = App.Lang.GetWindowText(LANGUAGEID.APP_FORM, "UNIDENTIFIED_VERSION_INFO");
                LabelDrvVer.Content = App.Lang.GetWindowText(LANGUAGEID.APP_FORM, "UNIDENTIFIED_VERSION_INFO");
            }
            else
            {
                LabelCtrlModel.Content = App.AppSetting.Syspara.Ctrl_Model;
                // Any other version: the model and version strings come from Syspara, with
                // VER_LABEL placed before both version numbers.
                LabelCtrlVer.Content = Define.VER_LABEL + App.AppSetting.Syspara.Ctrl_Version;
                LabelDrvModel.Content = App.AppSetting.Syspara.Drv_Model;
                LabelDrvVer.Content = Define.VER_LABEL + App.AppSetting.Syspara.Drv_Version;
            }
        }

        /// <summary>
        /// 保存ボタンの画像を変更
        /// </summary>
        private void SetButtonImage()
        {
            // The two icons are set independently, so one section can show pending changes while
            // the other does not.
            if (CommChangeFlag)
            {
                ImageComSave.Source = Global.GetImage("/Resources/comp_mini_change.png");
            }
            else
            {
                ImageComSave.Source = Global.GetImage("/Resources/comp_mini.png");
            }
            
            if (LangChangeFlag)
            {
                ImageLangSave.Source = Global.GetImage("/Resources/comp_mini_change.png");
            }
            else
            {
                ImageLangSave.Source = Global.GetImage("/Resources/comp_mini.png");
            }
        }

        /// <summary>
        /// 未反映分がないかチェック
        /// </summary>
        /// <remarks>
        /// 未保存の変更がある場合は確認メッセージを表示
        /// </remarks>
        /// <returns>キャンセルされた場合はtrue</returns>
        public bool CheckChangeFlag()
        {
            // With no pending change it returns false without asking. Otherwise it returns true
            // only when the user picks Cancel, which is also the dialog's default result. Choosing
            // OK returns false, and the pending selections are left unsaved.
            if (CommChangeFlag || LangChangeFlag)
            {
                if (ParentWindow.MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE, "UPDATE_QUESTION_APP"),
                    App.Lang.GetMessageCaption(MessageBoxImage.Question),
                    MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
                {
                    //保存確認ボタンの「キャンセル」を押すとtrueを返す
                    return true;
                }
            }
            return false;
        }
    }
}
