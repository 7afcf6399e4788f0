namespace TormeBex
{
    /// <summary>
    /// タスクマネージャの戻り値です。
    /// </summary>
    public enum TaskManagerReturnVal
    {
        /// <summary>
        /// Exit tells the caller to return.
        /// </summary>
        None,           // 特になし
        Exit,           // 戻る

    }

}
