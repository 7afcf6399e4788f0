using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    /// <summary>
    /// フォント辞書データです。
    /// </summary>
    public struct FontDictionaryData
    {
        /// <summary>
        /// テクスチャIDです。
        /// </summary>
        public int textureID;

        /// <summary>
        /// テクスチャのU座標です (ピクセル指定)
        /// </summary>
        public int textureU;

        /// <summary>
        /// テクスチャのV座標です (ピクセル指定)
        /// </summary>
        public int textureV;

    }

}
