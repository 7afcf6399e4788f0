namespace TormeBex
{
    /// <summary>
    /// ユーザーインターフェースのステータスです。
    /// </summary>
    public enum UserInterfaceStatus
    {
        /// <summary>
        /// None means not active.
        /// </summary>
        None,   // なし

        Active, // 有効状態
        Show,   // 表示状態

    }

}
