namespace TormeBex
{
    /// <summary>
    /// シナリオ表示のステータスです。
    /// </summary>
    public enum ScenarioNovelStatus
    {

        Command,    // 命令処理中
        Image,      // 画像処理中
        Text,       // テキスト処理中
        Waittime,   // 待ち時間処理中
        Waitkeypress,   // キー入力待ち中
        /// <summary>
        /// TrialEnd handles the end of the trial version.
        /// </summary>
        TrialEnd,   // 体験版終了について処理中
        ExpansionCommand,   // 拡張命令処理中

    }

}
