namespace TormeBex
{
    /// <summary>
    /// シナリオ(ノベル)の戻り値です。
    /// </summary>
    public enum ScenarioNovelReturnVal
    {
        /// <summary>
        /// Terminate ends the scenario.
        /// </summary>
        None,       // なし
        Terminate,  // 終了

    }

}
