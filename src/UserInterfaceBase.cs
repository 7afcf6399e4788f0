/*
 * Base for on-screen panels that have a rectangle, a set of status flags and an optional owner.
 * Changes go through SetRect and SetStatus, which send a message only when the value actually
 * changes. SendMessage passes each message first to the owner and then to the panel itself.
 * Message reacts to Size by caching the nine-slice grid that DrawFrame uses, and to Active by
 * setting or clearing the Active flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace TormeBex
{
	/// <summary>
	/// ユーザーインターフェースの基底クラス
	/// </summary>
	public abstract class UserInterfaceBase
	{
		// カーソルの左端
		public int left;

		// カーソルの上端
		public int top;

		// カーソルの右端
		public int right;

		// カーソルの下端
		public int bottom;

		// ステータス
		public UserInterfaceStatus status;

		// オーナーオブジェクト
		public UserInterfaceBase owner;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UserInterfaceBase()
		{
			// Source texture edges for the nine-slice frame: 16 pixel corners around a 32 pixel
			// middle, the same on both axes.
			t[0] = 0; t[1] = 16; t[2] = 48; t[3] = 64;
		}

		/// <summary>
		/// ゲームの更新を開始する前に、更新を行う
		/// </summary>
		/// <param name="gameTime">ゲームタイム</param>
		/// <param name="graphics">グラフィックマネージャー</param>
		/// <param name="content">コンテントマネージャー</param>
		/// <param name="soundBank">サウンドバンク</param>
		/// <param name="gameCore">ゲームワークにアクセスするため</param>
		public abstract void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

		/// <summary>
		/// 這う前に、描画を行う
		/// </summary>
		/// <param name="gameTime">ゲームタイム</param>
		/// <param name="graphics">グラフィックマネージャー</param>
		/// <param name="content">コンテントマネージャー</param>
		/// <param name="soundBank">サウンドバンク</param>
		/// <param name="gameCore">ゲームワークにアクセスするため</param>
		public abstract void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

		/// <summary>
		/// Screen edges of the three columns and rows. They are filled only by a Size message, so
		/// until the first SetRect that changes the rectangle they stay zero.
		/// </summary>
		private float[] x = new float[4];
		private float[] y = new float[4];
		private float[] t = new float[4];

		public virtual void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			if (message == UserInterfaceMessage.Size)
			{
				// With left 100 and right 300, the columns run 100 to 116, 116 to 284 and 284 to
				// 300, so only the middle is stretched.
				x[0] = left; x[1] = left + 16; x[2] = right - 16; x[3] = right;
				y[0] = top; y[1] = top + 16; y[2] = bottom - 16; y[3] = bottom;
				return;
			}

			if (message == UserInterfaceMessage.Active)
			{
				// Only 0 and 1 are acted on; any other param1 leaves the status as it is.
				if (param1 == 0)
				{
					SetStatus(status & ~UserInterfaceStatus.Active);
					return;
				}
				if (param1 == 1)
				{
					SetStatus(status | UserInterfaceStatus.Active);
					return;
				}
			}
		}

		/// <summary>
		/// オーナーオブジェクトを登録する
		/// </summary>
		/// <param name="owner">オーナーオブジェクト</param>
		public void SetOwner(UserInterfaceBase owner)
		{
			this.owner = owner;
			return;
		}

		/// <summary>
		/// ステータスを変更する
		/// </summary>
		/// <param name="status">ステータス</param>
		public void SetStatus(UserInterfaceStatus status)
		{
			// Returning early on an equal status keeps a repeated Active message from sending
			// another Status message.
			if (this.status == status) return;

			this.status = status;

			SendMessage(UserInterfaceMessage.Status, 0, 0);
		}

		/// <summary>
		/// 表示位置を変更する
		/// </summary>
		/// <param name="left">左端</param>
		/// <param name="top">上端</param>
		/// <param name="right">右端</param>
		/// <param name="bottom">下端</param>
		public void SetRect(int left, int top, int right, int bottom)
		{
			if (this.left == left && this.top == top &&
				this.right == right && this.bottom == bottom) return;

			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;

			SendMessage(UserInterfaceMessage.Size, 0, 0);
		}

		/// <summary>
		/// メッセージを送る
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <param name="param1">パラメータ１</param>
		/// <param name="param2">パラメータ２</param>
		public void SendMessage(UserInterfaceMessage message, int param1, int param2)
		{
			if (this.owner != null)
			{
				owner.Message(message, this, param1, param2);
			}

			// The owner is told before this panel updates its own state from the same message, so
			// for Size the owner runs before x and y are recomputed.
			Message(message, this, param1, param2);
		}

		/// <summary>
		/// 枠を描画する
		/// </summary>
		public void DrawFrame(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// Below 32 pixels the two 16 pixel corners would overlap, so nothing is drawn.
			if (right - left < 32 || bottom - top < 32) return;

			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureUserinterfaceFrame,
						(int)x[j], (int)y[i], (int)(x[j + 1] - x[j]), (int)(y[i + 1] - y[i]),
						(int)t[j], (int)t[i], (int)(t[j + 1] - t[j]), (int)(t[i + 1] - t[i]),
						Color.White, SpriteAttribute.None);
				}
			}
		}
	}
}
