/*
 * Drives the settings editor's main window: startup, screen switching, file load and save,
 * controller communication and shutdown. On load it initializes the application settings and three
 * language tables, and aborts with a bilingual dialog and an error log entry if any of them fails.
 * It then builds an empty CtrlSetting and replaces it with the file named on the command line if
 * that file reads. Sub-forms hosted in the window are shown one at a time by UpdateType, which
 * records App.ScreenId for Window_Closing to read. Static App members hold the shared state:
 * CtrlSetting is the working data, and CtrlChangeFlag marks unsaved edits and is cleared by a
 * successful load or save.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using SysCommon.Error;
using static SysCommon.Log;

namespace ControllerSetting
{
  public partial class MainWindow : Window
  {
    #region Public メソッド
    public MainWindow()
    {
      // No settings or language files are read here; all initialization waits for Window_Loaded.
      InitializeComponent();
    }
    #endregion
    #region Private メソッド

    /// <summary>
    /// Window_Loaded イベントハンドラ
    /// </summary>
    /// <param name="sender">イベント発生元</param>
    /// <param name="e">イベントデータ</param>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // Skips all file reading and dialogs when the XAML designer creates the window, so the
      // designer never tries to read setting files.
      if (!DesignerProperties.GetIsInDesignMode(this))
      {
        // Startup aborts only when Init fails and ErrMsg is also true; if Init returns false with
        // ErrMsg false, loading continues with whatever state Init left.
        if 
        (App.AppSetting.Init() == false && App.AppSetting.ErrMsg == true)
        {
          System.Windows.MessageBox.Show(
                "システム設定ファイル読み込み異常\nアプリケーションの起動を中止します。\nError reading system setting file.\nAborting application startup.",
                  "異常/Error",
                   System.Windows.MessageBoxButton.OK,
                   System.Windows.MessageBoxImage.Hand);

          // ErrorText is appended so the log records why the system setting file failed, which the
          // dialog above does not show.
          string sSysErr = "システムファイル読み込み異常:" + App.AppSetting.ErrorText;
          App.log.LogWrite(EM_LOGLEVEL.ERROR, sSysErr);

          // Close is requested from inside Loaded, and the return keeps the remaining setup from
          // running on a closing window.
          this.Close();
          return;
        }

        //ログ出力
        App.log.Enable = App.AppSetting.Syspara.Log_Output;

        // Each language table is created and initialized in turn, indexed by casting LANGUAGE to
        // int, so those enum values must be valid indexes into App.LangData; the first failure
        // stops startup and later languages are never loaded.
        App.LangData[(int)LANGUAGE.JAPANESE] = new LanguageSetting();
        if (App.LangData[(int)LANGUAGE.JAPANESE].Init(LANGUAGE.JAPANESE) == false)
        {
          System.Windows.MessageBox.Show(
                "言語設定ファイル読み込み異常\nアプリケーションの起動を中止します。\nError reading language setting file.\nAborting application startup.",
                  "異常/Error",
                   System.Windows.MessageBoxButton.OK,
                   System.Windows.MessageBoxImage.Hand);

          string sLangErr = "言語ファイル読み込み異常:" + App.LangData[(int)LANGUAGE.JAPANESE].ErrorText;
          App.log.LogWrite(EM_LOGLEVEL.ERROR, sLangErr);

          this.Close();
          return;
        }
        App.LangData[(int)LANGUAGE.ENGLISH] = new LanguageSetting();
        if (App.LangData[(int)LANGUAGE.ENGLISH].Init(LANGUAGE.ENGLISH) == false)
        {
          System.Windows.MessageBox.Show(
                "言語設定ファイル読み込み異常\nアプリケーションの起動を中止します。\nError reading language setting file.\nAborting application startup.",
                  "異常/Error",
                   System.Windows.MessageBoxButton.OK,
                   System.Windows.MessageBoxImage.Hand);

          string sLangErr = "言語ファイル読み込み異常:" + App.LangData[(int)LANGUAGE.ENGLISH].ErrorText;
          App.log.LogWrite(EM_LOGLEVEL.ERROR, sLangErr);

          this.Close();
          return;
        }
        App.LangData[(int)LANGUAGE.CHINESE] = new LanguageSetting();
        if (App.LangData[(int)LANGUAGE.CHINESE].Init(LANGUAGE.CHINESE) == false)
        {
          System.Windows.MessageBox.Show(
                "言語設定ファイル読み込み異常\nアプリケーションの起動を中止します。\nError reading language setting file.\nAborting application startup.",
                  "異常/Error",
                   System.Windows.MessageBoxButton.OK,
                   System.Windows.MessageBoxImage.Hand);

          string sLangErr = "言語ファイル読み込み異常:" + App.LangData[(int)LANGUAGE.CHINESE].ErrorText;
          App.log.LogWrite(EM_LOGLEVEL.ERROR, sLangErr);

          this.Close();
          return;
        }

        //設定ファイルで初期化
        App.LangType = App.AppSetting.Syspara.Language;
        // A fresh CtrlSetting becomes the working data before any file is read, so App.CtrlSetting
        // is set even if the command-line read below fails.
        App.CtrlSetting = new CtrlSetting(App.LangData, App.SettingParam);

        //コマンドラインでファイル指定があれば読み込む
        if (App.LoadFileName != "")
        {
          App.log.LogWrite(EM_LOGLEVEL.TRACE, "コマンドライン有り ファイル名:" + App.LoadFileName);
          // Reading into a separate instance means a failed read leaves the default
          // App.CtrlSetting untouched; only a successful read installs a Clone of it.
          CtrlSetting ctrl = new CtrlSetting(App.LangData, App.SettingParam);
          if (ctrl.Read(App.LoadFileName) == false)
          {
            string sMsg = App.Lang.GetMessageText(LANGUAGEID.MESSAGE, DefaultMessageKey.OPEN_ERROR.ToString());
            sMsg += ctrl.ErrorText;

            // A command-line read failure shows an error but does not stop startup; the editor
            // continues with the empty data.
            MsgBox(sMsg, App.Lang.GetMessageCaption(MessageBoxImage.Error), MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
          }
          else
          {
            //読み込み成功したら 送信Staticにしておく
            App.CtrlSetting = ctrl.Clone();
          }
          //同じファイルだとダメなので・・
          App.LoadFileName = "";
        }

        // The title shows the loaded file, or the localized new-file text when FileName is empty.
        SetAppTitle(App.CtrlSetting.FileName);
        App.log.LogWrite(EM_LOGLEVEL.TRACE, "アプリケーション起動");
        // UpdateType logs the previous App.ScreenId as the source of the transition, so the first
        // trace line shows whatever value ScreenId started with.
        UpdateType(SCREENID.MENU);
      }
    }

    /// <summary>
    /// Window_Cloing イベントハンドラ
    /// </summary>
    /// <param name="sender">イベント発生元</param>
    /// <param name="e">イベントデータ</param>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
      // bRet starts true, so answering Yes on a screen without a SaveProc case in the switch below
      // lets the window close.
      MessageBoxResult msgButton = MessageBoxResult.Cancel;
      bool bRet = true;

      App.log.LogWrite(EM_LOGLEVEL.TRACE, "アプリケーション終了ボタン押下");
      //終了前の保存
      if (App.ScreenId == SCREENID.APP_SETTING)   //アプリケーション設定
      {
        // On the application settings screen only the form's own check decides; a true result
        // cancels closing, and CtrlChangeFlag is not consulted.
        if (this.FormApplication.CheckChangeFlag())
        {
          e.Cancel = true;
          return;
        }
      }
      else if (App.CtrlChangeFlag == true)
      {
        // Yes saves through the current screen, No closes without saving, and Cancel (the default)
        // keeps the window open.
        msgButton = MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE, DefaultMessageKey.FIN_SAVE_QUESTION.ToString()),
                           App.Lang.GetMessageCaption(MessageBoxImage.Question),
                           MessageBoxButton.YesNoCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel);

        if (msgButton == MessageBoxResult.Yes)
        { 
          //画面毎に保存
          switch (App.ScreenId)
          {
            case SCREENID.CHANNEL_SETTING:
              // Each settings screen saves its own data, so the save depends on which form
              // App.ScreenId says is showing.
              bRet = this.FormChannel.SaveProc();
              break;
            case SCREENID.PATTERN_SETTING:
              bRet = this.FormPattern.SaveProc();
              break;
            case SCREENID.COMMON_SETTING:
              bRet = this.FormCommon.SaveProc();
              break;
          }

          // A failed save cancels closing so the unsaved edits are not lost.
          if (bRet == false)  //保存失敗 終了させない
          {
            e.Cancel = true;
            return;
          }
        }
        else if (msgButton == MessageBoxResult.No)
        {
        }
        else //キャンセル
        {
          e.Cancel = true;
          return;
        }
      }

      // Reached only when closing goes ahead: no prompt was needed, No was chosen, or the save
      // succeeded.
      App.log.LogWrite(EM_LOGLEVEL.TRACE, "アプリケーション終了");
    }

    /// <summary>
    /// 画面移動処理
    /// </summary>
    /// <param name="screenid">遷移する画面ID</param>
    public void UpdateType(SCREENID screenid)
    {
      //全画面非表示
      FormMenu.Visibility         = Visibility.Collapsed;
      // All forms are collapsed first so that only the target form is visible afterwards; an
      // unmatched screenid leaves every form hidden but still updates ScreenId.
      FormChannel.Visibility      = Visibility.Collapsed;
      FormPattern.Visibility      = Visibility.Collapsed;
      FormCommon.Visibility       = Visibility.Collapsed;
      FormApplication.Visibility  = Visibility.Collapsed;

      // Logged before ScreenId is overwritten at the end, so the line reads old -> new, e.g. MENU
      // -> CHANNEL_SETTING.
      App.log.LogWrite(EM_LOGLEVEL.TRACE, "画面移動:" + App.ScreenId.ToString() + " -> " + screenid.ToString());

      switch (screenid)
      {
        case SCREENID.MENU:
          // ParentWindow is reassigned on every switch so the shown form can call back into this
          // window.
          FormMenu.ParentWindow = this;
          FormMenu.Visibility = Visibility.Visible;
          PageLogo.Source = Global.GetImage("/Resources/ctrl_mini.png");
          break;
        case SCREENID.CHANNEL_SETTING:
          FormChannel.ParentWindow = this;
          FormChannel.Visibility = Visibility.Visible;
          PageLogo.Source = Global.GetImage("/Resources/ctrl_mini.png");
          break;
        case SCREENID.PATTERN_SETTING:
          FormPattern.ParentWindow = this;
          FormPattern.Visibility = Visibility.Visible;
          PageLogo.Source = Global.GetImage("/Resources/ctrl_mini.png");
          break;
        case SCREENID.COMMON_SETTING:
          FormCommon.ParentWindow = this;
          FormCommon.Visibility = Visibility.Visible;
          PageLogo.Source = Global.GetImage("/Resources/ctrl_mini.png");

          // When the configured controller version compares below CTRL_VER_SUPPORTED, the
          // forced-stop combo box is disabled; otherwise it is re-enabled, because the form is
          // reused across visits.
          if (Global.VerCompare(App.AppSetting.Syspara.Ctrl_Version, Define.CTRL_VER_SUPPORTED) < 0)
          {
            FormCommon.ComboBoxForcedStop.IsEnabled = false;
          }
          else
          {
            FormCommon.ComboBoxForcedStop.IsEnabled = true;
          }
          break;
        case SCREENID.APP_SETTING:
          FormApplication.ParentWindow = this;
          FormApplication.Visibility = Visibility.Visible;
          // Only the application settings screen uses a different logo image.
          PageLogo.Source = Global.GetImage("/Resources/setting_mini2.png");

          break;
      }

      // Updated last; Window_Closing and the transition log both depend on this value.
      App.ScreenId = screenid;
    }

    /// <summary>
    /// アプリケーションのタイトルをセットする
    /// </summary>
    /// <param name="fileName">編集中のファイル名</param>
    public void SetAppTitle(string fileName)
    {
      string appName = App.Lang.GetWindowText(LANGUAGEID.MAIN_FORM, "TITLE");  //アプリケーション名
      string textName = "";  //ファイル名
      if (fileName == "")
      {
        textName = App.Lang.GetWindowText(LANGUAGEID.MAIN_FORM, "NEW_FILE_NAME");
      }
      else
      {
        textName = fileName;
      }

      this.Title = string.Format("{0} {1}", appName, textName);  //アプリケーションをセットする
    }

    /// <summary>
    /// コントローラーデータ読み込み
    /// </summary>
    public bool ControllerFileLoad()
    {
      // The filter pairs two localized labels with patterns, listing .dat first so it is the
      // initial selection, e.g. "<data label>(*.dat)|*.dat|<all label>(*.*)|*.*".
      string sFilter = string.Format("{0}(*.dat)|*.dat|{1}(*.*)|*.*",
                                      App.Lang.GetWindowText(LANGUAGEID.MAIN_FORM, "FILTER_FILE_DATA"),
                                      App.Lang.GetWindowText(LANGUAGEID.MAIN_FORM, "FILTER_FILE_ALL"));
      string sErrMsg = App.Lang.GetMessageText(LANGUAGEID.MESSAGE, DefaultMessageKey.OPEN_ERROR.ToString());

      //ファイル選択ダイアログ
      System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
      dlg.Filter = sFilter;
      // Cancelling returns false without touching the current data or the change flag.
      if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
      {
        return false;
      }

      //ファイル読込
      CtrlSetting ctrl = new CtrlSetting(App.LangData, App.SettingParam);
      App.log.LogWrite(EM_LOGLEVEL.TRACE, "設定データファイル読み込み ファイル名:" + dlg.FileName);
      if (ctrl.Read(dlg.FileName) == false)
      {
        sErrMsg += ctrl.ErrorText;
        
        //エラーメッセージボックス
        MsgBox(sErrMsg, App.Lang.GetMessageCaption(MessageBoxImage.Error), MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
        
        return false;
      }
      // Only a successful read replaces the working data, with a clone of the instance that was
      // read.
      App.CtrlSetting = ctrl.Clone();

      SetAppTitle(App.CtrlSetting.FileName);
      // Cleared so that closing right after a load does not prompt to save.
      App.CtrlChangeFlag = false;

      return true;
    }

    /// <summary>
    /// コントローラーデータ保存
    /// </summary>
    public bool ControllerFileSave()
    {
      // An empty FilePath means the data has never been saved, so a save dialog asks for a path;
      // otherwise the existing file is overwritten without a dialog.
      string sPath = App.CtrlSetting.FilePath;
      string sFilter = string.Format("{0}(*.dat)|*.dat|{1}(*.*)|*.*",
                                      App.Lang.GetWindowText(LANGUAGEID.MAIN_FORM, "FILTER_FILE_DATA"),
                                      App.Lang.GetWindowText(LANGUAGEID.MAIN_FORM, "FILTER_FILE_ALL"));
      string sErrMsg = App.Lang.GetMessageText(LANGUAGEID.MESSAGE, DefaultMessageKey.SAVE_ERROR.ToString());

      if (sPath == "")
      {
        //ファイル選択ダイアログ
        System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
        dlg.Filter = sFilter;
        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
        {
          return false;
        }

        sPath = dlg.FileName;
      }

      //ファイル書込
      App.log.LogWrite(EM_LOGLEVEL.TRACE, "設定データファイル書き込み ファイル名:" + sPath);
      // On failure CtrlChangeFlag stays set, so the save prompt still appears on close.
      if (App.CtrlSetting.Write(sPath) == false)
      {
        sErrMsg += App.CtrlSetting.ErrorText;
        
        //エラーメッセージボックス
        MsgBox(sErrMsg, App.Lang.GetMessageCaption(MessageBoxImage.Error), MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
        
        return false;
      }

      SetAppTitle(App.CtrlSetting.FileName);
      App.CtrlChangeFlag = false;

      return true;
    }

    /// <summary>
    /// コントローラへのアクセス処理
    /// </summary>
    /// <param name="communMode">動作モード</param>
    /// <param name="ctrlSetting">送信時は設定ファイル、受信時はnull</param>
    /// <param name="settingIndex">送信時は-1以外なら選択している台数</param>
    /// <returns>bool型　true：成功　false：失敗</returns>
    public bool ShowPopCommunication( PopCommunication.CommunMode communMode, CtrlSetting ctrlSetting, int settingIndex = 0)
    {
      //メインウィンドウの後ろサイド
      MainWindowBack.Visibility = Visibility.Visible;


      string sMsgLabel;
      string sErrLabel;

      // The popup receives this window's current size, the connection settings, the mode, the data
      // to send and the selected index.
      PopCommunication popCommun = new PopCommunication(this.ActualHeight, this.ActualWidth, App.AppSetting.Connect, communMode, ctrlSetting, settingIndex);
      popCommun.Owner = this;

      MainWindowBack.Visibility = Visibility.Visible;
      // ShowDialog blocks until the popup closes, and MainWindowBack stays visible as a backdrop
      // the whole time.
      popCommun.ShowDialog();
      MainWindowBack.Visibility = Visibility.Collapsed;

      //コントローラーバージョン読込みの場合
      if (communMode == PopCommunication.CommunMode.ReadVersion)
      {
        // A version read returns its result without any message box, leaving feedback to the
        // caller.
        return popCommun.PopResult;
      }

      //メッセージ処理
      if (App.CompVerResult != 0)
      {
        //コントローラーモードの不一致メッセージを表示する
        ShowMsgVersionUnMatch();
        // Any nonzero App.CompVerResult replaces the success or failure message with the version
        // mismatch warning, but PopResult is still returned.
        return popCommun.PopResult;  
      }

      // ReadSetting uses the receive message keys; every other mode reaching this point uses the
      // send keys.
      if (communMode == PopCommunication.CommunMode.ReadSetting)
      {
        sMsgLabel = DefaultMessageKey.RECV_INFOMATION.ToString();
        sErrLabel = DefaultMessageKey.RECV_ERROR.ToString();
      }
      else
      {
        sMsgLabel = DefaultMessageKey.SEND_INFOMATION.ToString();
        sErrLabel = DefaultMessageKey.SEND_ERROR.ToString();
      }

      //結果を判定及びメッセージボックス表示
      if (popCommun.PopResult == false)   //失敗
      {
        string sErrMsg = App.Lang.GetMessageText(LANGUAGEID.MESSAGE, sErrLabel);

        // The popup's ErrorText is appended to the localized error message so the user sees the
        // cause.
        sErrMsg += popCommun.ErrorText;

        //エラーメッセージボックス
        MsgBox(sErrMsg, App.Lang.GetMessageCaption(MessageBoxImage.Error), MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
      }
      else
      {
        //成功メッセージボックス
        MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE, sMsgLabel), App.Lang.GetMessageCaption(MessageBoxImage.Information), MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
      }

      return popCommun.PopResult;
    }

    /// <summary>
    /// アプリケーションメッセージボックス
    /// </summary>
    /// <param name="messageBoxText">メッセージ本文</param>
    /// <param name="caption">キャプション</param>
    /// <param name="button">表示ボタン</param>
    /// <param name="icon">アイコン</param>
    public MessageBoxResult MsgBox(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult = MessageBoxResult.OK)
    {
      // Callers pass MessageBoxImage.Hand, which in WPF has the same value as Error, so those
      // messages are logged at ERROR level; everything else goes to TRACE.
      if (icon == MessageBoxImage.Error)
      {
        App.log.LogWrite(EM_LOGLEVEL.ERROR, messageBoxText);
      }
      else
      {
        App.log.LogWrite(EM_LOGLEVEL.TRACE, messageBoxText);
      }

      // Passing this as owner keeps the box modal to and centred on the main window.
      MessageBoxResult ret = MessageBox.Show(this, messageBoxText, caption, button, icon, defaultResult);

      // The user's choice is logged only when there was more than an OK button, e.g. "[Yes]選択"
      // after a Yes/No/Cancel prompt.
      if (button != MessageBoxButton.OK)
      {
        string sTmp = string.Format("[{0}]選択", ret);
        App.log.LogWrite(EM_LOGLEVEL.TRACE, sTmp);
      }

      return ret;
    }

    /// <summary>
    /// コントローラーモード不一致メッセージを表示する
    /// </summary>
    private void ShowMsgVersionUnMatch()
    {
      string sTmp = string.Empty;
      
      // The localized warning contains a {0} placeholder that is filled with one of two texts
      // below.
      sTmp = App.Lang.GetMessageText(LANGUAGEID.MESSAGE, "VERSION_UNMATCH_WARRNING");

      // An older configured controller version shows the localized previous-version label;
      // otherwise VER_LABEL followed by Ctrl_Version is shown.
      if (Global.VerCompare(App.AppSetting.Syspara.Ctrl_Version, Define.CTRL_VER_SUPPORTED) < 0)
      {
        sTmp = string.Format(sTmp, App.Lang.GetWindowText(LANGUAGEID.APP_FORM, "PREVIOUS_VERSION"));
      }
      else
      {
        sTmp = string.Format(sTmp, Define.VER_LABEL + App.AppSetting.Syspara.Ctrl_Version);
      }

      //ワーニング
      MsgBox(sTmp, App.Lang.GetMessageCaption(MessageBoxImage.Warning), MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
    }
    #endregion


    /// <summary>
    /// ゴーストの移動中イベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
      // Mouse moves anywhere on the window go to the pattern form whatever screen is shown, so a
      // drag ghost can follow the cursor outside its own control.
      FormPattern.MoveGhost(e);
    }

    /// <summary>
    /// ゴースト配置イベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      // The drop is handled before the ghost is released, so the pattern form handles the button
      // release before its drag state ends.
      FormPattern.OnMouseLeftUp(e);

      FormPattern.ReleaseGhost();
    }

    /// <summary>
    /// マウスウインドウからの移動でゴーストを中止する
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Window_MouseLeave(object sender, MouseEventArgs e)
    {
      // Leaving the window releases the ghost without the drop handling that
      // Window_MouseLeftButtonUp runs first.
      FormPattern.ReleaseGhost();
    }
  }
}
