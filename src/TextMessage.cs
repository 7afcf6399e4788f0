/*
 * Shows queued lines of text one character at a time. Put appends a line and adds its length to
 * the total, and Update reveals one more character per call until the total is reached. Draw
 * prints lines from top to bottom, cutting the first incomplete line at the revealed count. Clear
 * empties the message, and IsDisplayAll reports when every character is shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace TormeBex
{
    /// <summary>
    /// テキストメッセージクラスです。
    /// </summary>
    public class TextMessage
    {
        /// <summary>
        /// テキストリストです。
        /// </summary>
        private List<string> listText = new List<string>();
        /// <summary>
        /// メッセージ全体の長さです。
        /// </summary>
        private int length;
        /// <summary>
        /// 表示文字数です。
        /// </summary>
        private int display;

        /// <summary>
        /// 更新処理を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        public void Update(GameCore gameCore)
        {
            // display never exceeds length, so IsDisplayAll's equality test holds once the reveal
            // finishes.
            if (display < length)
            {
                display++;
            }
        }

        /// <summary>
        /// 描画処理を行います。
        /// </summary>
        /// <param name="gameTime">ゲームタイムを参照します。</param>
        /// <param name="graphics">グラフィックデバイスマネージャーを参照します。</param>
        /// <param name="content">コンテンツマネージャーを参照します。</param>
        /// <param name="soundBank">サウンドバンクを参照します。</param>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        /// <param name="x">X座標です。</param>
        /// <param name="y">Y座標です。</param>
        public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore, int x, int y)
        {
            int count = 0;

            // count is what is left of the reveal budget for the current line and the lines after
            // it.
            count = display;

            foreach (string text in listText)
            {
                // With lines "abc" and "de" and display 4, "abc" is drawn whole and count drops to
                // 1; then "d" is drawn and the loop stops.
                if (count < text.Length)
                {
                    // When count equals a line's length, the whole line is drawn and count becomes
                    // 0, so the next line draws an empty prefix before the loop stops.
                    gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary, x, y, 32, 32, 4, Color.White, Color.White, text.Substring(0, count));
                    break;
                }
                else
                {
                    gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary, x, y, 32, 32, 4, Color.White, Color.White, text);
                    count -= text.Length;
                    // Each line moves down 36 pixels: the 32 and the 4 passed to DrawText.
                    y += 32 + 4;
                }
            }
        }

        /// <summary>
        /// テキストメッセージをクリアします。
        /// </summary>
        public void Clear()
        {
            listText.Clear();

            length = 0;

            display = 0;
        }

        /// <summary>
        /// テキストメッセージを積みます。
        /// </summary>
        /// <param name="text">積むテキストメッセージです。</param>
        public void Put(string text)
        {
            listText.Add(text);

            // Putting a line after all text is shown makes length exceed display again, so Update
            // resumes the reveal.
            length += text.Length;
        }

        /// <summary>
        /// 表示完了したかを判定します。
        /// </summary>
        public bool IsDisplayAll()
        {
            // After Clear both values are 0, so an empty message counts as fully shown.
            if (display == length)
            {
                return true;
            }

            return false;
        }
    }
}
