namespace TormeBex
{
    /// <summary>
    /// パラメータ遷移の種類です。
    /// </summary>
    public enum ParamTransitionType
    {
        /// <summary>
        /// None is the unknown transition type.
        /// </summary>
        None,   // 不明
        Linear, // 線形
        Curve,  // 曲線
    }

}
