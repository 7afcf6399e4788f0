/*
 * Shows a list of text lines inside the base frame, one line per row, aligned left, right or
 * centre. Lines come from Put and are drawn in order on each Draw, and Clear empties them. The
 * mode picks between the plain font texture and the dictionary font, which also changes the
 * per-character width used for alignment. An Input message with param1 4 or 5 is turned into a
 * Command message with 0 or 1, followed by a Sound message.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace TormeBex
{
	/// <summary>
	/// ユーザーインターフェースのテキストのクラス
	/// </summary>
	public class UserInterfaceText : UserInterfaceBase
	{
		/// <summary>
		/// テキストのモード
		/// </summary>
		public enum TextMode
		{
			/// <summary>
			/// As the first member, Normal is the mode of a new instance; Left is likewise the
			/// default alignment.
			/// </summary>
			Normal,
			FontDictionary
		}

		/// <summary>
		/// テキストの表示位置モード
		/// </summary>
		public enum TextAlign
		{
			Left,
			Right,
			Center
		}

		// テキストのモード
		private TextMode textMode;

		// テキストの表示位置モード
		private TextAlign textAlign;

		// テキスト
		private List<string> text = new List<string>();

		/// <summary>
		/// ゲームの更新を開始する前に、更新を行う
		/// </summary>
		/// <param name="gameTime">ゲームタイム</param>
		/// <param name="graphics">グラフィックマネージャー</param>
		/// <param name="content">コンテントマネージャー</param>
		/// <param name="soundBank">サウンドバンク</param>
		/// <param name="gameCore">ゲームワークにアクセスするため</param>
		public override void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			return;
		}

		/// <summary>
		/// 這う前に、描画を行う
		/// </summary>
		/// <param name="gameTime">ゲームタイム</param>
		/// <param name="graphics">グラフィックマネージャー</param>
		/// <param name="content">コンテントマネージャー</param>
		/// <param name="soundBank">サウンドバンク</param>
		/// <param name="gameCore">ゲームワークにアクセスするため</param>
		public override void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			DrawFrame(gameTime, graphics, content, soundBank, gameCore);

			int x = 0;
			// Text starts 22 pixels below the top, inside the 16 pixel frame corner, and each
			// later line is 36 pixels lower.
			int y = top + 20 + 2;

			for (int i = 0; i < this.text.Count; i++)
			{
				if (this.textMode == TextMode.Normal)
				{
					if (this.textAlign == TextAlign.Left)
					{
						x = left + 20;
					}
					if (this.textAlign == TextAlign.Right)
					{
						// Alignment assumes 16 pixels per character here: for left 100, right 300
						// and a five-character line, right alignment gives 200 and centring gives
						// 160.
						x = right - 20 - this.text[i].Length * 16;
					}
					if (this.textAlign == TextAlign.Center)
					{
						x = (right + left) / 2 - this.text[i].Length * 16 / 2;
					}
					gameCore.drawManager.DrawText(
						graphics, content, gameCore.effectSprite2D, gameCore.textureFont,
						x, y, 20, 32, -4,
						Color.White, Color.White,
						this.text[i]);
				}
				else if (this.textMode == TextMode.FontDictionary)
				{
					if (this.textAlign == TextAlign.Left)
					{
						x = left + 20;
					}
					if (this.textAlign == TextAlign.Right)
					{
						// Dictionary glyphs are counted as 32 pixels wide, matching the 32 size
						// passed to DrawText.
						x = right - 20 - this.text[i].Length * 32;
					}
					if (this.textAlign == TextAlign.Center)
					{
						x = (right + left) / 2 - this.text[i].Length * 32 / 2;
					}
					gameCore.drawManager.DrawText(
						graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary,
						x, y, 32, 32, 0,
						Color.White, Color.White,
						this.text[i]);
				}

				y += 36;
			}
		}

		/// <summary>
		/// メッセージを送る
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <param name="userinterface">メッセージを送ってきたID</param>
		/// <param name="param1">パラメータ１</param>
		/// <param name="param2">パラメータ２</param>
		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			// The base still handles Size and Active for this panel before input is checked.
			base.Message(message, userinterface, param1, param2);

			if (message == UserInterfaceMessage.Input)
			{
				if (param1 == 4)
				{
					// SendMessage reaches the owner first, so the owner gets the Command before
					// the Sound; this class ignores both when they come back to it.
					SendMessage(UserInterfaceMessage.Command, 0, 0);
					SendMessage(UserInterfaceMessage.Sound, 0, 0);
					return;
				}

				if (param1 == 5)
				{
					SendMessage(UserInterfaceMessage.Command, 1, 0);
					SendMessage(UserInterfaceMessage.Sound, 0, 0);
					return;
				}
			}
		}

		/// <summary>
		/// テキストを消す
		/// </summary>
		public void Clear()
		{
			text.Clear();
		}

		/// <summary>
		/// テキストを登録する
		/// </summary>
		/// <param name="text">テキスト</param>
		public void Put(string text)
		{
			this.text.Add(text);
		}

		/// <summary>
		/// テキストのモードを変更する
		/// </summary>
		/// <param name="textMode">テキストのモード</param>
		public void SetTextMode(TextMode textMode)
		{
			this.textMode = textMode;
		}

		/// <summary>
		/// テキストの揃え位置を変更する
		/// </summary>
		/// <param name="textAlign">テキストの揃え位置</param>
		public void SetTextAlign(TextAlign textAlign)
		{
			this.textAlign = textAlign;
		}
	}
}
