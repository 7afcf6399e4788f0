namespace TormeBex
{
    /// <summary>
    /// ゲージの特性です。
    /// </summary>
    public enum GaugeAttribute
    {

        /// <summary>
        /// Left and Right give the side the gauge is anchored to.
        /// </summary>
        Left,   // 左
        Right,  // 右

    }

}
