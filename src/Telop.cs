/*
 * A scrolling text banner. SetString sets the text and resets the scroll. Update moves the text
 * one pixel left per call and wraps after one full text width. Draw paints a half-transparent
 * black band, then repeats the text across the 1280-pixel width so the loop shows no gap.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	public class Telop
	{
        private string telop;
        private int scroll;
        const int screenWidth = 1280;

		public Telop()
		{

		}

        public void SetString(string telop)
        {
            this.telop = telop;
            this.scroll = 0;
        }

        public void Update(GameCore gameCore)
        {
            if (this.telop == null)
            {
                return;
            }

            this.scroll--;

            // Each character takes 32 pixels: "ABC" spans 96, so scroll runs down to -97 and then
            // resets to 0.
            if (this.scroll < -this.telop.Length * 32)
            {
                this.scroll = 0;
            }
        }

        public void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            if (this.telop == null)
            {
                return;
            }

            // The band is drawn even for an empty string; only a null string skips it.
            gameCore.drawManager.DrawRect(graphics, content, gameCore.effectColor, -32, -32, screenWidth + 64, 108, new Color(new Vector4(0, 0, 0, 0.5f)), new Color(new Vector4(0, 0, 0, 0.5f)));
            // This check is needed before the loop: an empty string would add zero width on each
            // pass and never reach the screen width.
            if (this.telop.Length == 0)
            {
                return;
            }

            int startX = scroll;
            do
            {
                gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary, startX, 40, 32, 32, 0, Color.White, Color.White, telop);
                // Copies are placed end to end from the scroll offset until one starts at or past
                // 1280.
                startX += this.telop.Length * 32;
            } while (startX < screenWidth);
        }
	}
}
