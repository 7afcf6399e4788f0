/*
 * Declares two direction modes for attack patterns: Normal and Target.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace TormeBex
{
    /// <summary>
    /// 方向モードです。
    /// </summary>
    public enum AttackPatternDirectionMode
    {
        /// <summary>
        /// Normal, value zero, is the default.
        /// </summary>
        Normal,  // 通常
        Target  // ターゲット
    }

}
