namespace TormeBex
{
    /// <summary>
    /// シナリオ画像のステータスです。
    /// </summary>
    public enum ScenarioNovelImageStatus
    {

        /// <summary>
        /// Fadein and Fadeout are transitions, and Show is the steady shown state.
        /// </summary>
        None,       // なし
        Show,       // 表示中
        Fadein,     // フェードイン中
        Fadeout,    // フェードアウト中

    }

}
