namespace TormeBex
{
    /// <summary>
    /// シナリオ(シューティング)の戻り値です。
    /// </summary>
    public enum ScenarioShootingReturnVal
    {
        /// <summary>
        /// Continue means the scenario keeps running.
        /// </summary>
        None,       // なし
        Continue,   // 継続
        Finish,     // 完了

    }

}
