namespace TormeBex
{
    /// <summary>
    /// ゲームコアの戻り値です。
    /// </summary>
    public enum GameCoreReturnVal
    {
        /// <summary>
        /// Exit ends the game.
        /// </summary>
        None,   // なし
        Exit,   // 終了

    }

}
