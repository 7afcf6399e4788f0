namespace TormeBex
{
    /// <summary>
    /// タスクの戻り値です。
    /// </summary>
    public enum TaskReturnVal
    {

        /// <summary>
        /// ExitTask moves on to the task set with SetNextTask.
        /// </summary>
        None,           // 特になし
        ExitApp,        // アプリケーション終了
        ExitTask,       // タスク終了

    }

}
