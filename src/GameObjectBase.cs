using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	/// <summary>
	/// ゲームオブジェクトの基底クラス
	/// </summary>
	public abstract class GameObjectBase
	{
		// 当たり判定の大きさ
		public float collision;

		// ライフゲージ
		public int life;

		// 絶対座標
		public Vector3 position = new Vector3();

		// 回転
		public Vector3 rotation = new Vector3();

		// スケール
		public Vector3 scale = new Vector3();

		// ワールド行列
		protected Matrix matrixWorld;

		/// <summary>
		/// フレーム更新
		/// </summary>
		public abstract bool Move(GameCore gameCore);

		/// <summary>
		/// フレーム描画
		/// </summary>
		/// <param name="graphics">グラフィックマネージャー</param>
		/// <param name="content">コンテントマネージャー</param>
		public abstract void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore);

		/// <summary>
		/// 当たり判定
		/// </summary>
		public abstract bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject);

		/// <summary>
		/// 当たり判定
		/// </summary>
		public abstract bool Collision(GameCore gameCore, GameObjectBase gameObject);

		/// <summary>
		/// プレイヤ－と味方のキャラクターだけに使われる
		/// 当たり判定する空間の範囲を得る関数
		/// </summary>
		public virtual void GetCollisionRegion(out int startX, out int startY, out int endX, out int endY)
		{
			// Player and friendly characters occupy a single cell, so the start and end of the
			// range are the same.
			GetCollisionRegion(position.X, position.Z, out startX, out startY);
			endX = startX;
			endY = startY;
		}

		/// <summary>
		/// 座標と当たり判定する空間の内、配列の大きいのの範囲を得る関数
		/// </summary>
		/// <param name="x">x座標</param>
		/// <param name="y">y座標</param>
		/// <param name="regionX">regionX</param>
		/// <param name="regionY">regionY</param>
		public virtual void GetCollisionRegion(float x, float y, out int regionX, out int regionY)
		{
			// The field maps to an 8x8 grid of 80 x 48 cells with its origin at the centre. For x
			// = 0 and y = 0, this gives cell (4, 3), since 180 / 48 = 3.75 is truncated to 3.
			regionX = (int)((x + 320) / 80);
			regionY = (int)((y + 180) / 48);

			// Positions off the field are clamped into the edge cells, so the index always stays
			// within 0 to 7.
			if (regionX < 0) regionX = 0;
			if (regionX > 7) regionX = 7;
			if (regionY < 0) regionY = 0;
			if (regionY > 7) regionY = 7;
		}

		/// <summary>
		/// プレイヤ－と味方のキャラクターだけに使われる
		/// 当たり判定する空間の範囲を得る関数
		/// </summary>
		public virtual int GetCollisionRegion()
		{
			int regionX;
			int regionY;
			GetCollisionRegion(position.X, position.Z, out regionX, out regionY);

			// Flattens the cell into a row-major index from 0 to 63; cell (4, 3) becomes 28.
			return regionX + regionY * 8;
		}
	}
}
