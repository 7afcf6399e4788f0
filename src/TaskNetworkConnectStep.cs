namespace TormeBex
{
    /// <summary>
    /// ネットワーク接続タスクのステップです。
    /// </summary>
    public enum TaskNetworkConnectStep
    {
        /// <summary>
        /// These are the steps of the network connection flow.
        /// </summary>
        Signin,         // サインイン
        Match,          // マッチング
        Connect,        // 接続

        SessionCreate,  // セッション作成
        /// <summary>
        /// Each error step follows the step it belongs to.
        /// </summary>
        SessionCreateError, // セッション作成エラー

        SessionSearch,  // セッション検索
        SessionSearchError, // セッション検索エラー
        SessionSelect,  // セッション選択
        SessionJoin,    // セッション参加
        SessionJoinError,   // セッション参加エラー

    }

}
