/*
 * A WPF user control for editing controller "patterns". Each pattern has a name, an end-move
 * choice and up to eight channel numbers, shown in 30 pattern labels, 8 item labels and 30 channel
 * labels. Each time the control becomes visible it clones App.CtrlSetting into a private working
 * copy and selects pattern 0. Edits live in the labels until SettingSave writes them into the
 * working copy, which happens on pattern switch, send and save. SaveProc promotes the working copy
 * into App.CtrlSetting. Channel drag-and-drop starts on mouse down here, and is moved, dropped and
 * released through public methods the hosting window calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Interop;

namespace ControllerSetting
{
    /// <summary>
    /// FormPattern.xaml の相互作用ロジック
    /// </summary>
    public partial class FormPattern : UserControl
    {
        /// <summary>
        /// 親ウィンドウ
        /// </summary>
        public MainWindow ParentWindow;

        /// <summary>
        /// １回目表示初期化フラグ
        /// </summary>
        private bool IsInit;

        //パターンリスト用コントロールリスト
        private CustomLabel[] PtnListLabel;

        //リスト項目リスト用コントロールリスト
        private CustomLabel[] ChListItemLabel;

        //台リスト用コントロールリスト
        private CustomLabel[] ChLabel;

        /// <summary>
        /// 選択中パターンインデックス
        /// </summary>
        private int SelectPtnIndex;
        /// <summary>
        /// 選択リストインデックス
        /// </summary>
        private int SelectItemIndex;
        /// <summary>
        /// 選択台インデックス
        /// </summary>
        private int SelectChIndex;

        /// <summary>
        /// Working copy of the settings that every edit, send and save goes through; it is recloned
        /// from App.CtrlSetting on each show and after a successful save, and set to null when
        /// leaving through the back button.
        /// </summary>
        CtrlSetting ctrlSetting;
        /// <summary>
        /// Drag visual for the channel being dragged; it is null whenever no drag is in progress,
        /// and MoveGhost, OnMouseLeftUp and ReleaseGhost all test for that.
        /// </summary>
        public ChannelGhost ChannelGhost;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FormPattern()
        {
            // Must run before the arrays below are built, because the named labels are only
            // assigned by InitializeComponent; before that the arrays would hold nulls.
            InitializeComponent();

            //パターン選択ボタン設定
            PtnListLabel = new CustomLabel[] {
                //タイトル
                this.LabelPtn1,this.LabelPtn2,this.LabelPtn3,this.LabelPtn4,this.LabelPtn5,
                this.LabelPtn6,this.LabelPtn7,this.LabelPtn8,this.LabelPtn9,this.LabelPtn10,
                this.LabelPtn11,this.LabelPtn12,this.LabelPtn13,this.LabelPtn14,this.LabelPtn15,
                this.LabelPtn16,this.LabelPtn17,this.LabelPtn18,this.LabelPtn19,this.LabelPtn20,
                this.LabelPtn21,this.LabelPtn22,this.LabelPtn23,this.LabelPtn24,this.LabelPtn25,
                this.LabelPtn26,this.LabelPtn27,this.LabelPtn28,this.LabelPtn29,this.LabelPtn30,
            };

            //パターン項目ボタン設定
            ChListItemLabel = new CustomLabel[] {
                //タイトル
                this.LabelListItem1,this.LabelListItem2,this.LabelListItem3,this.LabelListItem4,
                this.LabelListItem5,this.LabelListItem6,this.LabelListItem7,this.LabelListItem8,
            };

            //台ボタン設定
            ChLabel = new CustomLabel[] {
                //表示用ラベル
                this.LabelCh1,this.LabelCh2,this.LabelCh3,this.LabelCh4,this.LabelCh5,
                this.LabelCh6,this.LabelCh7,this.LabelCh8,this.LabelCh9,this.LabelCh10,
                this.LabelCh11,this.LabelCh12,this.LabelCh13,this.LabelCh14,this.LabelCh15,
                this.LabelCh16,this.LabelCh17,this.LabelCh18,this.LabelCh19,this.LabelCh20,
                this.LabelCh21,this.LabelCh22,this.LabelCh23,this.LabelCh24,this.LabelCh25,
                this.LabelCh26,this.LabelCh27,this.LabelCh28,this.LabelCh29,this.LabelCh30,
             };

            //１回目表示初期化フラグ
            this.IsInit = true;

        }

        /// <summary>
        /// Visibility変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //表示が有効な場合(子ウィンドウから戻る時)
            if (this.Visibility == Visibility.Visible)
            {
                //1回目表示
                if (this.IsInit == true)
                {
                    //1回目表示初期化フラグをクリア
                    this.IsInit = false;

                    //画面コントロール初期化
                    ControlSetup();
                }

                //変更フラグをクリア
                App.CtrlChangeFlag = false;

                //多言語始端ID初期値設定
                App.Lang.Target = LANGUAGEID.PATTERN_FORM;

                //画面多言語設定
                LangSetup();

                //ScrollViewer、ScrollBar位置設定
                this.ScrollViewPtn.ScrollToTop();
                // The scrollbar value and the offset of every pattern label are both reset, so the
                // bar and the label text start at the same position.
                this.ScrollBarPtn.Value = 0;
                // SetPtnListScroll(0) shifts each label's content back to its left edge, matching
                // the scrollbar value set just above.
                this.SetPtnListScroll(0);

                // The working copy is rebuilt on every show, so edits from an earlier visit that
                // never reached App.CtrlSetting start over from the saved state.
                this.ctrlSetting = App.CtrlSetting.Clone();
                
                //パターン色設定
                for (int i = 0; i < PatternSetting.PATTERN_MAX; i++)
                {
                    //パターン名を設定
                    this.SetPtnName(i, App.CtrlSetting.PatternSetting.Pattern[i].PatternName);
                    //選択解除を設定
                    this.SetPtnColor(i, SwitchValue.OFF);
                }

                //台番号色設定用
                for (int i = 0; i < ChannelSetting.CHANNEL_MAX; i++)
                {
                    //台番号色初期化
                    this.SetChColor(i, SwitchValue.OFF);
                }

                //選択解除
                this.SelectChIndex = -1;
                // The selections are reset to -1 before SelectPtn(0). SelectPtn returns early when
                // the index is unchanged, and with -1 it skips the deselect branch. That branch
                // would otherwise run SettingSave and copy whatever the labels still show into the
                // fresh clone.
                this.SelectItemIndex = -1;
                this.SelectPtnIndex = -1;

                //最初のパターンを選択
                this.SelectPtn(0);

                //保存ボタン画像設定
                SetButtonImage();

                // Tooltips are rebuilt from App.CtrlSetting on each show, so channel settings
                // changed on other screens appear here.
                this.SetChToolTip();
            }
        }

        /// <summary>
        /// 戻るボタン押下処理 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            //戻るボタン押下ログ
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "戻るボタン押下");

            //変更確認
            if (CheckSave() == false)
            {
                // Cancel at the unsaved-changes prompt keeps the user on this screen with all
                // edits intact.
                return;
            }

            //メンテナンスメニューに画面遷移
            this.ParentWindow.UpdateType(SCREENID.MENU);

            // After navigation the working copy is released; the next show clones App.CtrlSetting
            // again.
            this.ctrlSetting = null;

        }

        /// <summary>
        /// 保存ボタン押下処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {

            //保存ボタン押下ログ
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "保存ボタン押下");

            // The bool from SaveProc is not used here; on failure SaveProc has already put the
            // previous App.CtrlSetting back.
            this.SaveProc();
        }


        /// <summary>
        /// 送信ボタン押下処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonSend_Click(object sender, RoutedEventArgs e)
        {
            //送信ボタンを押下したログ
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "送信ボタン押下");

            //機種チェック
            this.ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.ReadVersion, this.ctrlSetting, 0);

            // The item check only runs after the ReadVersion popup has been shown; it stops the
            // send when the current pattern's first slot is empty.
            if (this.CheckNoItem() == false)
            {
                // Returning here leaves the working copy untouched, because SettingSave has not
                // run yet.
                return;
            }

            //現在データを本体に保存
            this.SettingSave();

            //データ送信
            this.ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.Pattern, this.ctrlSetting, this.SelectPtnIndex);

        }

        /// <summary>
        /// 全パターン送信ボタン押下処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonSendAll_Click(object sender, RoutedEventArgs e)
        {
            //送信ボタンを押下したログ
            App.log.LogWrite(SysCommon.Log.EM_LOGLEVEL.TRACE, "全パターン送信ボタン押下");

            //機種チェック
            this.ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.ReadVersion, this.ctrlSetting, 0);


            // The same checks as the single send run here: version popup first, then the
            // empty-first-slot check on the displayed pattern only.
            if (this.CheckNoItem() == false)
            {
                // The check covers only the pattern on screen, although all patterns are sent
                // after it; -1 instead of SelectPtnIndex is what distinguishes this call from the
                // single-pattern send.
                return;
            }

            //現在データを本体に保存
            this.SettingSave();

            //データ送信
            this.ParentWindow.ShowPopCommunication(PopCommunication.CommunMode.Pattern, this.ctrlSetting, -1);
        }


        //リストのスクロールバーの変更処理
        private void ScrollBarPtn_Scroll(object sender, ScrollEventArgs e)
        {

            //スクロール位置設定処理
            this.SetPtnListScroll(this.ScrollBarPtn.Value);
        }

        /// <summary>
        /// パターン色変更処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPtn_Click(object sender, EventArgs e)
        {
            // ListNo is 1-based, so label n maps to pattern index n - 1; for example, LabelPtn3
            // selects index 2.
            CustomLabel cLabel = (CustomLabel)sender;

            //現選択中パターンボタン押下チェック
            //該当ボタン index
            if (this.SelectPtnIndex == cLabel.ListNo - 1)
            {
                // Clicking the pattern that is already selected does nothing, so the empty-item
                // warning is not shown for it.
                return;
            }
            // A pattern whose first slot is empty cannot be left for another one; the warning box
            // is shown and the selection stays.
            if (this.CheckNoItem() == false)
            {
                return;
            }
            // SelectPtn saves the outgoing pattern's labels into the working copy before it loads
            // the new one.
            this.SelectPtn(cLabel.ListNo - 1);
        }

        //パターン名変更イベント
        private void TextBoxPtnName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text change marks the whole setting as changed and switches the save icon to its
            // changed image.
            App.CtrlChangeFlag = true;
            SetButtonImage();
        }

        //フォームでパターン名からフォーカスが外れた時
        private void TextBoxPtnName_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            //パターン名設定
            this.SetPtnName(this.SelectPtnIndex, this.TextBoxPtnName.Text);
        }

        //選択終了値変更イベント
        private void ComboBoxEndMove_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the end-move choice marks the setting as changed in the same way as a name
            // edit.
            App.CtrlChangeFlag = true;
            SetButtonImage();
        }

        /// <summary>
        /// リスト項目選択処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonItem_Click(object sender, EventArgs e)
        {
            // The item label's ListNo is 1-based, like the pattern labels.
            CustomLabel cLabel = (CustomLabel)sender;

            //現選択中ボタン押下チェック
            //該当ボタン index
            if (this.SelectItemIndex == cLabel.ListNo - 1)
            {
                // Reclicking the selected item does nothing.
                return;
            }
            // Selecting an item only moves the highlight; it sets the insertion point used by add,
            // up, down and delete.
            this.SelectItem(cLabel.ListNo - 1);
        }

        /// <summary>
        /// リスト項目追加ボタン処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            // ChItemAdd returns without change while no channel or no item is selected, that is,
            // while either index is still -1.
            ChItemAdd(this.SelectChIndex, this.SelectItemIndex);
        }

        /// <summary>
        /// リスト項目上に移動ボタン処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonUp_Click(object sender, RoutedEventArgs e)
        {
            // ChItemUp ignores an empty slot and slot 0.
            ChItemUp(this.SelectItemIndex);
        }

        /// <summary>
        /// リスト項目下に移動ボタン処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonDown_Click(object sender, RoutedEventArgs e)
        {
            // ChItemDown ignores an empty slot, the last slot, and a slot whose next slot is
            // empty.
            ChItemDown(this.SelectItemIndex);
        }

        /// <summary>
        /// リスト項目削除ボタン処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonDel_Click(object sender, RoutedEventArgs e)
        {
            // ChItemDel clears the slot and then packs the remaining channels upward.
            ChItemDel(this.SelectItemIndex);
        }

        /// <summary>
        /// ボタン台クリック時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LabelCh_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A single press both selects the channel and starts a drag ghost. The drop is handled
            // later in OnMouseLeftUp, when the hosting window forwards the mouse-up.
            CustomLabel cLabel = (CustomLabel)sender;

            // ListNo is 1-based, while SelectCh takes a 0-based index.
            this.SelectCh(cLabel.ListNo - 1);

            //ドラッグ開始時にGhost生成
            this.CreateGhost(cLabel.ListNo, sender, e);

        }

        /// <summary>
        /// ボタン台ダブルクリック時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LabelCh_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click adds the channel at the selected item slot without dragging.
            CustomLabel cLabel = (CustomLabel)sender;

            // The channel is selected first, so ChItemAdd reads the index of the clicked label.
            this.SelectCh(cLabel.ListNo - 1);

            //台追加処理
            this.ChItemAdd(this.SelectChIndex, this.SelectItemIndex);
        }


        /// <summary>
        /// On hover, the hovered label gets a 2-pixel border. The next label's top border is set to
        /// 0 so the two edges do not stack. Thickness order is left, top, right, bottom.
        /// </summary>
        private void LabelPtn_MouseEnter(object sender, MouseEventArgs e)
        {
            // The sender is cast to CustomLabel with no check; the handler must only be attached
            // to the pattern labels.
            CustomLabel cCustomLabel = (CustomLabel)sender;
            int i = cCustomLabel.ListNo - 1;

            // The last label (ListNo equal to PATTERN_MAX) is skipped, so PtnListLabel[i + 1]
            // stays inside the array.
            if (cCustomLabel.ListNo < PatternSetting.PATTERN_MAX)
            {
                this.PtnListLabel[i].BorderThickness = new System.Windows.Thickness(2, 2, 2, 2);
                // For the second-to-last label (ListNo = PATTERN_MAX - 1), ListNo + 1 is not below
                // PATTERN_MAX. The next label is then the last one and keeps its bottom border of
                // 1.
                if ((cCustomLabel.ListNo + 1) < PatternSetting.PATTERN_MAX)
                {
                    this.PtnListLabel[i + 1].BorderThickness = new System.Windows.Thickness(1, 0, 1, 0);
                }
                else
                {
                    this.PtnListLabel[i + 1].BorderThickness = new System.Windows.Thickness(1, 0, 1, 1);
                }
                
            }
        }

        //マウスカーソルラベル上から出るとき
        private void LabelPtn_MouseLeave(object sender, MouseEventArgs e)
        {
            // Undoes LabelPtn_MouseEnter: every label gets a top border and no bottom border,
            // except the last label, which also draws the bottom edge of the list.
            CustomLabel cCustomLabel = (CustomLabel)sender;
            int i = cCustomLabel.ListNo - 1;

            // The same bound as MouseEnter keeps i + 1 a valid index.
            if (cCustomLabel.ListNo < PatternSetting.PATTERN_MAX)
            {
                this.PtnListLabel[i].BorderThickness = new System.Windows.Thickness(1, 1, 1, 0);
                if ((cCustomLabel.ListNo + 1) < PatternSetting.PATTERN_MAX)
                {
                    this.PtnListLabel[i + 1].BorderThickness = new System.Windows.Thickness(1, 1, 1, 0);
                }
                else
                {
                    // This branch restores the closing bottom border of the last label in the
                    // list.
                    this.PtnListLabel[i + 1].BorderThickness = new System.Windows.Thickness(1, 1, 1, 1);
                }
                
            }
        }

        /// <summary>
        /// 画面コントロール初期化処理
		/// </summary>
        private void ControlSetup()
        {
            //パターン選択用スクロールバー設定
            //最小値
            this.ScrollBarPtn.Minimum = 0;
            //最大値設定
            this.ScrollBarPtn.Maximum = this.LabelPtn1.ScrollableWidth;
            //ボタンの表示サイズ
            this.ScrollBarPtn.ViewportSize = this.LabelPtn1.ViewportWidth;
            //↑↓の値で移動する大きさ
            this.ScrollBarPtn.SmallChange = 10;
            //クリックした時の移動する大きさ
            this.ScrollBarPtn.LargeChange = 20;

            // The pattern name is limited in bytes, not in characters, to PATTERNNAME_MAX.
            this.TextBoxPtnName.MaxByteLength = PatternSetting.PATTERNNAME_MAX;

            //選択終了値選択肢設定
            this.ComboBoxEndMove.SetDataSource(App.CtrlSetting.PatternSetting.Pattern[0].EndMove.Param.DataValList);
        }

        /// <summary>
        /// 画面多言語設定処理
        /// </summary>
        private void LangSetup()
        {
            //パターン選択画面 多言語始端ID設定
            this.ParentWindow.PageTitle.Content = App.Lang.GetWindowText("TITLE");

            //戻るボタンツールチップ
            this.ButtonBack.ToolTip = App.Lang.GetTooltipText("BACK_BUTTON");

            //表示テキスト設定
            //保存ボタンツールチップ
            this.ButtonSave.ToolTip = App.Lang.GetTooltipText("FILE_SAVE_BUTTON");

            //追加ボタンツールチップ
            this.ButtonAdd.ToolTip = App.Lang.GetTooltipText("ADD_BUTTON");

            //上に移動ボタンツールチップ
            this.ButtonUp.ToolTip = App.Lang.GetTooltipText("UP_BUTTON");

            //下に移動ボタンツールチップ
            this.ButtonDown.ToolTip = App.Lang.GetTooltipText("DOWN_BUTTON");

            //削除ボタンツールチップ
            this.ButtonDel.ToolTip = App.Lang.GetTooltipText("DEL_BUTTON");

            //ラベルテキスト設定
            //全パターン送信ボタン
            this.TextBlockSendAll.Text = App.Lang.GetWindowText("SEND_ALL_BUTTON");

            //送信ボタン
            this.TextBlockSend.Text = App.Lang.GetWindowText("SEND_BUTTON");

            //パターン選択
            this.LabelPtnSelect.Content = App.Lang.GetWindowText("PATTERN_SELECT");

            //パターン名
            this.LabelPtnName.Content = App.Lang.GetWindowText("PATTERN_NAME");

            //終了パターン
            this.LabelEndPtn.Content = App.Lang.GetWindowText("END_PATTERN");

            //終了設定コンボボックス設定
            this.ComboBoxEndMove.SetItemText(App.CtrlSetting.PatternSetting.Pattern[0].EndMove.Param.GetTextList(App.LangType));
        }

        /// <summary>
        /// パターンリストスクロール位置設定処理
        /// </summary>
        /// <param name="pos"></param>
        private void SetPtnListScroll(double pos)
        {
            // Every pattern label gets the same horizontal offset, so dragging the scrollbar
            // slides the text of all 30 rows together.
            for (int i = 0; i < PatternSetting.PATTERN_MAX; i++)
            {
                this.PtnListLabel[i].HorizontalOffset = pos;
            }
        }

        /// <summary>
        /// パターン選択処理
        /// </summary>
        /// <param name="selectPtnIndex"></param>
        private void SelectPtn(int selectPtnIndex)
        {
            // Selecting the current pattern again must not save and reload, which would reset the
            // item selection.
            if (this.SelectPtnIndex == selectPtnIndex)
            {
                return;
            }

            //選択解除
            if (this.SelectPtnIndex != -1)
            {
                // The previous pattern is unhighlighted and saved while SelectPtnIndex still
                // points to it, because SettingSave writes into Pattern[SelectPtnIndex]; changing
                // the index first would overwrite the new pattern.
                this.SetPtnColor(this.SelectPtnIndex, SwitchValue.OFF);

                //項目を本体に保存
                this.SettingSave();

            }

            // The title combines the language label with the 1-based number; for example, index 2
            // shows the PATTERN_LBL text, then 3, then the PATTERN_SET text.
            this.SelectPtnIndex = selectPtnIndex;

            //パターン設定タイトル変更
            this.LabelPtnSet.Content = string.Format("{0}{1}{2}", App.Lang.GetWindowText("PATTERN_LBL"),this.SelectPtnIndex + 1,App.Lang.GetWindowText("PATTERN_SET"));
            //選択設定
            this.SetPtnColor(this.SelectPtnIndex, SwitchValue.ON);

            //設定データ設定
            this.SettingLoad();
        }

        /// <summary>
        /// 設定データ設定処理
        /// </summary>
        private void SettingLoad()
        {
            // ptnInit comes from App.CtrlSetting (last saved state) and pNow from the working
            // copy; the combo box gets both values.
            PatternItem ptnInit = App.CtrlSetting.PatternSetting.Pattern[this.SelectPtnIndex];
            PatternItem pNow = this.ctrlSetting.PatternSetting.Pattern[this.SelectPtnIndex];

            //パターン名
            this.TextBoxPtnName.Text = pNow.PatternName;

            //終了設定
            this.ComboBoxEndMove.InitValue = ptnInit.EndMove.Value;
            // The saved value goes into InitValue and the working value into SelectedValue, so the
            // two can differ after unsaved edits.
            this.ComboBoxEndMove.SelectedValue = pNow.EndMove.Value;
            
            //パターン項目表示
            for (int i = 0; i < PatternSetting.PATTERNITEM_MAX; i++)
            {
                // SetItemValue stores the channel number in the label's NumValue as well as its
                // text, so the labels act as the edit buffer that SettingSave reads back.
                this.SetItemValue(i, pNow.ChItem[i].Value);
                // Every item is unhighlighted here, so the old selection colour cannot survive a
                // pattern switch.
                this.SetItemColor(i, SwitchValue.OFF);
            }

            //選択解除
            this.SelectItemIndex = -1;

            //パターン項目選択
            this.SelectItem(0);

        }

        /// <summary>
        /// 設定データ保存処理
        /// </summary>
        private void SettingSave()
        {
            // SettingSave requires SelectPtnIndex to be a valid pattern index, so it must not be
            // called before the first SelectPtn.
            PatternItem pNow = this.ctrlSetting.PatternSetting.Pattern[this.SelectPtnIndex];

            //パターン名
            pNow.PatternName = this.TextBoxPtnName.Text;

            //終了設定
            pNow.EndMove.Value = (int)this.ComboBoxEndMove.SelectedValue;

            //パターン項目表示
            for (int i = 0; i < PatternSetting.PATTERNITEM_MAX; i++)
            {
                // Empty slots are written back as 0, matching SetItemValue's rule that 0 means no
                // channel.
                pNow.ChItem[i].Value = this.ChListItemLabel[i].NumValue;
            }
        }

        /// <summary>
        /// 保存ボタン画像設定処理
        /// </summary>
        private void SetButtonImage()
        {
            // The icon only mirrors App.CtrlChangeFlag; every edit handler sets the flag and then
            // calls this method.
            if (App.CtrlChangeFlag == false)
            {
                //保存アイコン
                this.IamgeSave.Source = Global.GetImage(@"/Resources/save_mini.png");
            }
            else
            {
                //保存アイコン
                this.IamgeSave.Source = Global.GetImage(@"/Resources/save_mini_change.png");
            }
        }

        /// <summary>
        /// Returns false and changes nothing in App.CtrlSetting when the first slot is empty or the
        /// file save fails; returns true after reloading the screen from the saved state.
        /// </summary>
        public bool SaveProc()
        {
            // The check runs before SettingSave, so a rejected save leaves the working copy
            // exactly as it was.
            if (this.CheckNoItem() == false)
            {
                return false;
            }
            //現在データを本体に保存(表示データ保存)
            this.SettingSave();

            // The old App.CtrlSetting object is kept so it can be put back if the file save fails.
            CtrlSetting ctrlBackUp = App.CtrlSetting;
            //表示状態の値をApp.CtrlSettingに保存
            App.CtrlSetting = this.ctrlSetting.Clone();

            if (this.ParentWindow.ControllerFileSave() == false)
            {
                // On failure the app-wide setting is restored; the working copy keeps the user's
                // edits, so a later save can retry.
                App.CtrlSetting = ctrlBackUp;
                return false;
            }

            //設定データを表示状態にコピー
            ctrlSetting = App.CtrlSetting.Clone();

            //設定データ設定
            SettingLoad();

            //保存ボタン画像設定
            this.SetButtonImage();


            return true;
        }

        /// <summary>
        /// アイテムチェック処理
        /// 設定中のパターンやメニューボタンを押す前に項目チェックする
        /// </summary>
        public bool CheckNoItem()
        {
            // Only slot 0 is tested. Adding, moving and deleting keep channels packed from the
            // top, so an empty first slot stands for an empty pattern.
            if (this.ChListItemLabel[0].NumValue == 0)
            {
                this.ParentWindow.MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE,"PATTERN_NO_ITEM"), App.Lang.GetMessageCaption(MessageBoxImage.Warning),MessageBoxButton.OK,MessageBoxImage.Warning, MessageBoxResult.OK);
                // Callers treat false as a reason to stop the switch, send or save.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false only when there are changes and the user chooses Cancel. Without changes
        /// it returns true with no prompt.
        /// </summary>
        private bool CheckSave()
        {
            if (App.CtrlChangeFlag == true)
            {
                //変更がありますが保存しますか？
                if (this.ParentWindow.MsgBox(App.Lang.GetMessageText(LANGUAGEID.MESSAGE, "UPDATE_QUESTION_CONTROLLER"),
                   App.Lang.GetMessageCaption(MessageBoxImage.Question), MessageBoxButton.OKCancel,
                   MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
                {
                    // Cancel leaves the change flag set, so the prompt appears again on the next
                    // attempt.
                    return false;
                }

                //変更フラグをクリア
                App.CtrlChangeFlag = false;
                //ボタン画像を設定
                this.SetButtonImage();
            }

            return true;
        }

        /// <summary>
        /// パターン名前設定処理
        /// </summary>
        /// <param name="selectPtnIndex"></param>
        /// <param name="patternName"></param>
        private void SetPtnName(int selectPtnIndex, string patternName)
        {
            // Example: index 4 with the name "A" becomes the PATTERN_LBL text, then "5 A".
            this.PtnListLabel[selectPtnIndex].Content = string.Format("{0}{1} {2}", App.Lang.GetWindowText("PATTERN_LBL"), selectPtnIndex + 1, patternName);
        }

        /// <summary>
        /// パターン番号色設定処理
        /// </summary>
        /// <param name="selectPtnIndex"></param>
        private void SetPtnColor(int selectPtnIndex, SwitchValue check)
        {

            // New brushes are made on each call; the highlight colour comes from the
            // Define.COLOR_CHECK components, and white marks the unselected state.
            SolidColorBrush selectColor = new SolidColorBrush(Color.FromRgb(Define.COLOR_CHECK_R, Define.COLOR_CHECK_G, Define.COLOR_CHECK_B));
            SolidColorBrush noSelectColor = new SolidColorBrush(Colors.White);

            if (check == SwitchValue.ON)
            {
                this.PtnListLabel[selectPtnIndex].Background = selectColor;
            }
            else
            {
                this.PtnListLabel[selectPtnIndex].Background = noSelectColor;
            }
        }

        /// <summary>
        /// リスト項目選択処理
        /// </summary>
        /// <param name="selectItemIndex"></param>
        private void SelectItem(int selectItemIndex)
        {
            // Reselecting the same slot does nothing, so a slot is never unhighlighted and
            // highlighted again.
            if (this.SelectItemIndex == selectItemIndex)
            {
                return;
            }

            //選択解除
            if (this.SelectItemIndex != -1)
            {
                // The old highlight is cleared only when a slot was selected; -1 means none.
                this.SetItemColor(this.SelectItemIndex, SwitchValue.OFF);
            }

            //選択
            this.SelectItemIndex = selectItemIndex;
            this.SetItemColor(this.SelectItemIndex, SwitchValue.ON);
        }

        /// <summary>
        /// パターン項目設定処理
        /// </summary>
        /// <param name="selectItemIndex"></param>
        /// <param name="chNo"></param>
        private void SetItemValue(int selectItemIndex, int chNo)
        {
            // 0 is the empty-slot marker: the label text is blanked and NumValue set to 0, which
            // the add, move, delete and check logic all test for.
            if (chNo == 0)
            {
                //データが無い場合空にする
                this.ChListItemLabel[selectItemIndex].Content = "";
                this.ChListItemLabel[selectItemIndex].NumValue = 0;
            }
            else
            {
                // Channel numbers are 1-based; for example, channel index 2 is stored as 3 and
                // shown as "CH3".
                this.ChListItemLabel[selectItemIndex].Content = string.Format("CH{0}", chNo);
                this.ChListItemLabel[selectItemIndex].NumValue = chNo;
            }

        }

        /// <summary>
        /// リスト項目色設定処理
        /// </summary>
        /// <param name="selectItemIndex"></param>
        private void SetItemColor(int selectItemIndex, SwitchValue check)
        {

            SolidColorBrush selectColor = new SolidColorBrush(Color.FromRgb(Define.COLOR_CHECK_R, Define.COLOR_CHECK_G, Define.COLOR_CHECK_B));
            SolidColorBrush noSelectColor = new SolidColorBrush(Colors.White);

            if (check == SwitchValue.ON)
            {
                this.ChListItemLabel[selectItemIndex].Background = selectColor;
            }
            else
            {
                this.ChListItemLabel[selectItemIndex].Background = noSelectColor;
            }
        }


        /// <summary>
        /// 台選択処理
        /// </summary>
        /// <param name="selectChIndex"></param>
        private void SelectCh(int selectChIndex)
        {
            // Same early return as SelectItem, so a second mouse-down on the selected channel only
            // starts a new ghost.
            if (this.SelectChIndex == selectChIndex)
            {
                return;
            }

            //選択解除
            if (this.SelectChIndex != -1)
            {
                // -1 means no channel selected yet, as after each show.
                this.SetChColor(this.SelectChIndex, SwitchValue.OFF);
            }

            //選択
            this.SelectChIndex = selectChIndex;
            this.SetChColor(this.SelectChIndex, SwitchValue.ON);


        }

        /// <summary>
        /// 台選択色設定処理
        /// </summary>
        /// <param name="selectChIndex"></param>
        private void SetChColor(int selectChIndex, SwitchValue check)
        {

            //選択カラー（ボタン押下）
            SolidColorBrush selectColor = new SolidColorBrush(Color.FromRgb(Define.COLOR_CHECK_R, Define.COLOR_CHECK_G, Define.COLOR_CHECK_B));
            //非選択カラー（最初の処理）
            SolidColorBrush noSelectColor = new SolidColorBrush(Colors.White);


            // The highlight uses the same Define colour as the pattern and item lists; all other
            // channels stay white.
            if (check == SwitchValue.ON)
            {
                //選択カラー設定
                this.ChLabel[selectChIndex].Background = selectColor;
            }
            else
            {
                //非選択カラー設定
                this.ChLabel[selectChIndex].Background = noSelectColor;
            }
        }

        /// <summary>
        /// 台番号のツールチップ初期化
        /// </summary>
        private void SetChToolTip()
        {
            // The channel tooltips are built from App.CtrlSetting, not from the working copy; this
            // screen edits no channel settings.
            for (int i = 0; i < ChannelSetting.CHANNEL_MAX; i++)
            {
                ChannelItem item = App.CtrlSetting.ChannelSetting.Channel[i];

                string strTooltip = "";
                // The speed text chains only positive speeds. For example, FirstSpeed 100,
                // MiddleSpeed 0 and a fastening type other than 1 with FasteningSpeed 300 give
                // "100->300".
                if (item.FirstSpeed.Value > 0)
                {
                    strTooltip += string.Format("{0}->", item.FirstSpeed.Value);
                }
                if (item.MiddleSpeed.Value > 0)
                {
                    strTooltip += string.Format("{0}->", item.MiddleSpeed.Value);
                }
                // Fastening type 1 puts the text "At" in place of the fastening speed number.
                if (item.FasteningType.Value == 1)
                {
                    strTooltip += "At";
                }
                else
                {
                    strTooltip += string.Format("{0}", item.FasteningSpeed.Value);
                }
                
                // The tooltip has seven lines: "CH" with the 1-based number and channel name, then
                // count, speed chain, torque, auto reverse, driver LED and fastening direction,
                // each after its language label.
                string strTip = string.Format("CH{0} {1}\n {2} : {3}\n {4} : {5}\n {6} : {7}\n {8} : {9}\n {10} : {11}\n {12} : {13}",
                i + 1, item.ChName, App.Lang.GetWindowText("CH_COUNT_TEXT"), item.Count.GetNumberText(true),
                App.Lang.GetWindowText("CH_SPEED_TEXT"), strTooltip,
                App.Lang.GetWindowText("CH_TORQUE_TEXT"), item.Torque.GetNumberText(true),
                App.Lang.GetWindowText("CH_AUTO_REVERSE_TEXT"), item.AutoReverse.GetText(App.LangType),
                 App.Lang.GetWindowText("CH_DRIVER_LED_TEXT"), item.DriverLed.GetText(App.LangType),
                  App.Lang.GetWindowText("CH_FASTENING_DIRECTION_TEXT"), item.FasteningDirection.GetText(App.LangType)
                );

                this.ChLabel[i].ToolTip = strTip;
            }
        }

        /// <summary>
        /// パターン項目追加処理
        /// </summary>
        /// <param name="selChIndex">選択台インデックス</param>
        /// <param name="selItemIndex">選択項目インデックス</param>
        private void ChItemAdd(int selChIndex, int selItemIndex)
        {
            // No channel selected (-1) or an index outside the channel range means no add.
            if ((selChIndex < 0) || (ChannelSetting.CHANNEL_MAX <= selChIndex))
            {
                return;
            }

            // An item index outside the eight slots, including -1 for no selection, also means no
            // add.
            if ((selItemIndex < 0) || (PatternSetting.PATTERNITEM_MAX <= selItemIndex))
            {
                return;
            }

            //点検項目の台番号を更新
            if (this.ChListItemLabel[selItemIndex].NumValue > 0)
            {
                //アイテムを下から上にづらしながら台番号更新
                for (int i = 7; i > selItemIndex; i--)
                {
                    // The loop copies from the bottom up, so no value is overwritten before it
                    // moves. 7 is the last of the eight item indices, so a channel in slot 7 is
                    // pushed out when all slots are full.
                    this.SetItemValue(i, this.ChListItemLabel[i - 1].NumValue);
                }

                this.SetItemValue(selItemIndex, selChIndex + 1);
            }
            else
            {
                // For an empty target slot, the search walks upward to the nearest filled slot, so
                // the new channel lands right after the last one and no gap opens.
                int j = (selItemIndex - 1);

                //台番号がある項目まで下がる
                for (; j >= 0; j--)
                {
                    if (this.ChListItemLabel[j].NumValue > 0)
                    {
                        break;
                    }
                }

                //項目１つ下の項目に追加した台番号を設定
                this.SetItemValue(j + 1, selChIndex + 1);

                //次の項目をフォーカス
                this.SelectItem(j + 1);
            }

            //次の項目をフォーカス
            if (selItemIndex < 7)
            {
                this.SelectItem(selItemIndex + 1);
            }

            //保存確認用フラグOn
            App.CtrlChangeFlag = true;
            //保存アイコンをon
            SetButtonImage();
        }


        /// <summary>
        /// パターン項目上へ移動処理
        /// </summary>
        /// <param name="selItemIndex">選択項目インデックス</param>
        private void ChItemUp(int selItemIndex)
        {
            // Out-of-range indices, including -1 for no selection, are ignored.
            if ((selItemIndex < 0) || (PatternSetting.PATTERNITEM_MAX <= selItemIndex))
            {
                return;
            }

            //処理できない条件
            //①１つ目を上げる
            if (selItemIndex == 0)
            {
                return;
            }
            //②未登録を上げる
            if (this.ChListItemLabel[selItemIndex].NumValue == 0)
            {
                return;
            }

            //１つ上げる
            //上を退避
            int t = this.ChListItemLabel[selItemIndex - 1].NumValue;

            //上に下がる
            SetItemValue(selItemIndex - 1, this.ChListItemLabel[selItemIndex].NumValue);
            //下に退避したの移動
            SetItemValue(selItemIndex, t);

            //カーソル移動
            SelectItem(selItemIndex - 1);

            //保存確認用フラグOn
            App.CtrlChangeFlag = true;
            //保存アイコンをon
            SetButtonImage();
        }


        /// <summary>
        /// パターン項目下へ移動処理
        /// </summary>
        /// <param name="selItemIndex">選択項目インデックス</param>
        private void ChItemDown(int selItemIndex)
        {
            // Same range guard as ChItemUp.
            if ((selItemIndex < 0) || (PatternSetting.PATTERNITEM_MAX <= selItemIndex))
            {
                return;
            }

            //処理できない条件
            //①８つ目を下げる
            if (selItemIndex == 7)
            {
                return;
            }
            //②未登録を下げる
            if (this.ChListItemLabel[selItemIndex].NumValue == 0)
            {
                return;
            }
            //③１つが空白の際は下がらない。
            if (this.ChListItemLabel[selItemIndex + 1].NumValue == 0)
            {
                return;
            }

            //１つ下げる
            //下を退避
            int t = this.ChListItemLabel[selItemIndex + 1].NumValue;

            //下に下がる
            SetItemValue(selItemIndex + 1, this.ChListItemLabel[selItemIndex].NumValue);
            //上に退避したの移動
            SetItemValue(selItemIndex, t);

            //カーソル移動
            SelectItem(selItemIndex + 1);

            //保存確認用フラグOn
            App.CtrlChangeFlag = true;
            //保存アイコンをon
            SetButtonImage();
        }


        /// <summary>
        /// パターン項目削除処理
        /// </summary>
        /// <param name="selItemIndex">選択項目インデックス</param>
        private void ChItemDel(int selItemIndex)
        {
            // Out-of-range indices, including -1 for no selection, are ignored.
            if ((selItemIndex < 0) || (PatternSetting.PATTERNITEM_MAX <= selItemIndex))
            {
                return;
            }

            //未登録は削除しない
            if (this.ChListItemLabel[selItemIndex].NumValue == 0)
            {
                // An empty slot is left alone, so the change flag is not set for a no-op.
                return;
            }

            //台番号を0クリア
            this.SetItemValue(selItemIndex, 0);

            // Packing closes the gap left by the deletion; the selection stays on the same slot
            // index, which now holds the next channel.
            this.ChItemPack();

            //保存確認用フラグOn
            App.CtrlChangeFlag = true;
            //保存アイコンをon
            SetButtonImage();
        }

        /// <summary>
        /// パターン項目詰処理
        /// </summary>
        private void ChItemPack()
        {
            // k ends up as the topmost empty slot of the gap above i + 1. It is always reassigned
            // before use, because slot i itself is empty when the inner loop runs.
            int i, j;
            int k = 0;

            // i stops at 6, so i + 1 never passes slot 7, the last of the eight item labels.
            for (i = 0; i < 7; i++)
            {
                // Example: [5,0,7,9]. At i = 1, slot 2 (7) moves into slot 1, giving [5,7,0,9]. At
                // i = 2, 9 moves up, giving [5,7,9,0].
                if ((this.ChListItemLabel[i].NumValue == 0) && (this.ChListItemLabel[i + 1].NumValue > 0))
                {
                    // The walk goes up from i through empty slots and stops at the first filled
                    // one; from [0,7,9] it reaches k = 0 and gives [7,0,9], then [7,9,0].
                    for (j = i; j >= 0; j--)
                    {
                        if (this.ChListItemLabel[j].NumValue > 0)
                        {
                            break;
                        }
                        k = j;
                    }

                    //見つけた項目に台番号を入れる
                    this.SetItemValue(k, this.ChListItemLabel[i + 1].NumValue);

                    //古い項目を初期化
                    this.SetItemValue(i + 1, 0);
                }
            }
        }

        /// <summary>
        /// Ghost生成処理
        /// </summary>
        /// <param name="chNo"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CreateGhost(int chNo,object sender, MouseButtonEventArgs e)
        {
            //ドラッグ開始時にGhost生成
            //マウスのクリックした座標を起点に描写
            FrameworkElement elsource = (FrameworkElement)e.OriginalSource;
            // The nearest Panel above the clicked element hosts the ghost; FindAncestor returns
            // null when there is none, and that null is passed on as is.
            Panel panadorner = FindAncestor<Panel>(elsource);
            FrameworkElement elado = (FrameworkElement)sender;
            // The click point is taken relative to the channel label; its negation is passed as
            // the start point. For example, a click at (12, 5) gives (-12, -5).
            Point pMouse = e.GetPosition(elado);
            Point pStart = new Point(-pMouse.X, -pMouse.Y);

            // The previous ghost reference is replaced without detaching it; ReleaseGhost only
            // detaches the current one.
            this.ChannelGhost = new ChannelGhost(chNo, panadorner, elado, pMouse, pStart);
        }

        /// <summary>
        /// 指定要素の祖先要素オブジェクト情報を取得する。
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private T FindAncestor<T>(FrameworkElement element) where T : FrameworkElement
        {
            do
            {
                // The search starts at the parent, so the element itself is never returned even
                // when it is a T.
                element = VisualTreeHelper.GetParent(element) as FrameworkElement;
                if (element is T)
                {
                    // The nearest matching ancestor is returned, not the outermost.
                    return element as T;
                }
            }
            while (element != null);

            // Reaching the root without a match returns null.
            return null;
        }


        /// <summary>
        /// Ghost移動処理
        /// </summary>
        /// <param name="e"></param>
        public void MoveGhost(MouseEventArgs e)
        {
            // Calls when no drag is active are ignored.
            if (this.ChannelGhost != null)
            {
                //マウスキャプチャー後、Ghostのマウス座標の位置を変更
                Point pMouse = e.GetPosition(this.ChannelGhost.AdornedElement);
                // The position is measured against the ghost's AdornedElement, so the ghost
                // receives coordinates in that element's space.
                this.ChannelGhost.CurrentPoint = pMouse;
            }
        }

        /// <summary>
        /// Ghost解除処理
        /// </summary>
        public void ReleaseGhost()
        {
            // Clearing the field after Detach makes repeated calls harmless and ends the null
            // checks in MoveGhost and OnMouseLeftUp.
            if (this.ChannelGhost != null)
            {
                //Mainから指定して削除
                this.ChannelGhost.Detach();
                // The ghost is not released on drop; the host must call this method separately.
                this.ChannelGhost = null;
            }
        }

        /// <summary>
        /// リリース処理
        /// </summary>
        /// <param name="e"></param>
        public void OnMouseLeftUp(MouseButtonEventArgs e)
        {
            // A mouse-up without a ghost, that is, not ending a channel drag, is ignored.
            if (this.ChannelGhost == null)
            {
                return;
            }


            //パターンリスト範囲のボタンにドロップした場合
            for (int i = 0; i < this.ChListItemLabel.Length; i++)
            {
                // The hit test uses each item label's set Width and Height, so every item label
                // needs an explicit size to accept a drop.
                double labelH = this.ChListItemLabel[i].Height;
                double labelW = this.ChListItemLabel[i].Width;

                Point pMouse = e.GetPosition(this.ChListItemLabel[i]);
                // The mouse point is converted into each label's own coordinates, so a hit means 0
                // to Width across and 0 to Height down.
                if ((0 <= pMouse.X) && (pMouse.X <= labelW) && (0 <= pMouse.Y) && (pMouse.Y <= labelH))
                {
                    //選択項目設定
                    this.ChItemAdd(this.ChannelGhost.ChNo - 1, i);

                    //リストボタン選択
                    this.SelectItem(i);

                    // The first label that contains the point takes the drop; a drop outside all
                    // eight item labels adds nothing.
                    return;
                }

            }


        }
    }
}
