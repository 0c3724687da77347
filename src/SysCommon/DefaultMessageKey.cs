namespace SysCommon.Error
{
    /// <summary>
    /// 共通メッセージキー（言語設定ファイルのMESSAGE_BOXのID）
    /// </summary>
    public enum DefaultMessageKey
    {
        OPEN_ERROR,             // ファイル読込異常
        SAVE_ERROR,             // ファイル保存異常
        FIN_SAVE_QUESTION,      // 変更破棄確認
        RECV_INFOMATION,        // 受信完了
        RECV_ERROR,             // 受信異常
        SEND_INFOMATION,        // 送信完了
        SEND_ERROR              // 送信異常
    }
}
