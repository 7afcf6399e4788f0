namespace TormeBex
{
    /// <summary>
    /// タスクマネージャのステータスです。
    /// </summary>
    public enum TaskManagerStatus
    {
        /// <summary>
        /// None means no fade is in progress, and the fade overlay is drawn only when the status is
        /// not None.
        /// </summary>
        None,               // 非処理中
        FadeIn,             // フェードイン
        FadeOut,            // フェードアウト

    }

}
