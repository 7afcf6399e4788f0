/*
 * Lists the flip options for a sprite: none, horizontal, vertical, or both axes at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    /// <summary>
    /// スプライトの特性です。
    /// </summary>
    public enum SpriteAttribute
    {
        /// <summary>
        /// None is zero, so it is the default.
        /// </summary>
        None,               // 未定義
        HorizontalReverse,  // 水平反転
        VerticalReverse,    // 垂直反転
        AllReverse,         // 水平垂直両方反転

    }

}
