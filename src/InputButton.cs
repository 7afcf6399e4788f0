namespace TormeBex
{
    /// <summary>
    /// 入力のビットフィールドです。
    /// </summary>
    public enum InputButton
    {
        /// <summary>
        /// These are single bits so that several buttons can be combined and tested with bitwise
        /// AND.
        /// </summary>
        Up = (1 << 0),   // ↑
        Down = (1 << 1),   // ↓
        Left = (1 << 2),   // ←
        Right = (1 << 3),   // →
        A = (1 << 4),   // ○
        B = (1 << 5),   // ☓
        X = (1 << 6),   // □
        Y = (1 << 7),   // △
        LeftTrigger = (1 << 8),   // L Trigger
        RightTrigger = (1 << 9),   // R Trigger
        LeftShoulder = (1 << 10),  // L
        RightShoulder = (1 << 11),  // R
        LeftStick = (1 << 12),  // L
        RightStick = (1 << 13),  // R
        Start = (1 << 14),  // START
        /// <summary>
        /// Back is the highest bit in use, so all buttons fit in 16 bits.
        /// </summary>
        Back = (1 << 15),  // BACK

    }

}
