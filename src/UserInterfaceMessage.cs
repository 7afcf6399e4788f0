namespace TormeBex
{
    /// <summary>
    /// ユーザーインターフェースのメッセージです。
    /// </summary>
    public enum UserInterfaceMessage
    {

        /// <summary>
        /// None means no message.
        /// </summary>
        None,   // なし

        Command,    // 命令
        Active,     // 有効状態
        Input,      // 入力
        Sound,      // サウンド
        Size,       // サイズ
        /// <summary>
        /// Status is the last value.
        /// </summary>
        Status,     // ステータス

    }

}
