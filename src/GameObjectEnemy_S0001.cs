/*
 * An enemy that waits hidden, fades in, then drifts toward negative X while weaving in Z until it
 * leaves the area or is hit. Move counts down the entry delay and a 30-frame grace period, sets
 * drawAlpha and advances the position. Draw renders the enemy with that alpha. CollisionCheck and
 * Collision test and resolve hits only once both counters have reached zero. Initialize must run
 * before the first Move, and a destroyed instance passes itself to gameObjectCacheEnemy_S0001.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	//----------------------------------------
	/// <summary>
	/// 敵機 単純
	/// </summary>
	//----------------------------------------
	public class GameObjectEnemy_S0001 : GameObjectBase
	{
		/// <summary>
		/// Opacity from 0 to 1, set by Move and read by Draw; at 0 nothing is drawn.
		/// </summary>
		private float drawAlpha;
		/// <summary>
		/// Frames left before the enemy appears; while above 0 it neither moves nor collides.
		/// </summary>
		private int wait;
		/// <summary>
		/// Further frames after wait reaches 0 during which CollisionCheck reports no hit.
		/// </summary>
		private int collisionWait;
		private int param;
		/// <summary>
		/// Angle in degrees for the Z weave, stepped by 3 or -3 on each moving frame.
		/// </summary>
		private int theta;
		private AttackExecutor attack;
		private Vector3 attackScale = new Vector3(16, 8, 8);
		private Vector4 renderColor = new Vector4(1, 1, 1, 1);

		//----------------------------------------
		/// <summary>
		/// インスタンス初期化
		/// </summary>
		//----------------------------------------
		public GameObjectEnemy_S0001()
		{
		}

		//----------------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		//----------------------------------------
		public void Initialize(GameCore gameCore, int wait, int param)
		{
			position.X = 368;
			position.Y = 0;
			position.Z = 0;
			rotation.X = 0;
			rotation.Y = 270;
			rotation.Z = 0;
			scale.X = 1;
			scale.Y = 1;
			scale.Z = 1;
			life = 1;
			drawAlpha = 0;
			this.wait = wait;
			collisionWait = 30;
			// A param of 0 steps theta up and any other value steps it down, which mirrors the
			// weave.
			this.param = param;
			theta = 0;
			CalculateMatrix(gameCore);
		}

		//----------------------------------------
		/// <summary>
		/// 移動
		/// </summary>
		//----------------------------------------
		public override bool Move(GameCore gameCore)
		{
			// 出現時間
			if (wait > 0)
			{
				// wait is decremented before the tests below. With wait = 90 the enemy stays
				// hidden for 30 calls, reaches alpha 0 at wait 60, and fades in over the next 60
				// calls.
				wait--;
			}
			if (wait > 60)
			{
				drawAlpha = 0;
				return false;
			}
			if (wait == 0)
			{
				drawAlpha = 1.0f;
			}
			else
			{
				// For example, wait = 30 gives 1 - 30 / 60 = 0.5.
				drawAlpha = 1.0f - ((float)wait / 60.0f);
			}
			if (wait == 0)
			{
				// 当たり間隔
				if (collisionWait > 0)
				{
					collisionWait--;
				}
				// 移動
				position.X = position.X - 1.5f;
				// Z swings between -120 and 120; at 3 degrees per frame one full cycle takes 120
				// frames.
				position.Z = 120 * (float)Math.Sin(MathHelper.ToRadians(theta));
				theta = theta + ((param == 0) ? 3: -3);
				// 消滅判定
				if (position.X < -384)
				{
					return true;
				}
			}
			return false;
		}

		//----------------------------------------
		/// <summary>
		/// 描画
		/// </summary>
		//----------------------------------------
		public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
			// Covers the whole hidden period, including wait = 60, where the fade formula also
			// yields 0.
			if (drawAlpha == 0)
			{
				return;
			}
			// Rebuilt on each draw because Move changes position between frames.
			CalculateMatrix(gameCore);
			// エフェクトパラメータ設定
			Effect effect = gameCore.effectPhong;
			renderColor.W = drawAlpha;
			effect.Parameters["matWorld"].SetValue(matrixWorld);
			effect.Parameters["matView"].SetValue(gameCore.matrixView);
			effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
			effect.Parameters["renderColor"].SetValue(renderColor);
			effect.CurrentTechnique = effect.Techniques["Phong"];
			gameCore.drawManager.DrawModel(
				graphics,
				content,
				gameCore.modelEnemy01,
				gameCore.materialSetEnemy01);
		}

		//----------------------------------------
		/// <summary>
		/// 別のGameObjectとの当たり判定
		/// </summary>
		//----------------------------------------
		public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
		{
			if (wait > 0)
			{
				return false;
			}
			if (collisionWait > 0)
			{
				return false;
			}
			// Distance returns the squared length, so the threshold is 24 * 24 = 576, which means
			// a hit within 24 units.
			float distance = gameCore.gameObjectSet.gameObjectManager.Distance(this, gameObject);
			// 指定の距離より離れていれば当たりはない
			if (distance <= 24 * 24)
			{
				return true;
			}
			return false;
		}

		//----------------------------------------
		/// <summary>
		/// 当たり判定
		/// 戻り値が trueならGameObjectに指定したインスタンスを消滅させる。
		/// </summary>
		//----------------------------------------
		public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
		{
			int power;
			if (gameObject is GameObjectAttack)
			{
				power = ((GameObjectAttack)gameObject).GetPower();
			}
			else
			{
				power = 1;
			}
			// life starts at 1, so a power of 1 leaves 0 and takes the destroy path below.
			life = life - power;
			if (life > 0)
			{
				gameCore.audioManager.RequestPlay("se_hit");
				gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 10);
				return false;
			}
			gameCore.audioManager.RequestPlay("se_enemy_destroy_1");
			gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0002(gameCore, position, gameCore.textureVolumeRenderingFlameR);
			gameCore.gameObjectSet.gameObjectCacheEnemy_S0001.Cache(this);
			gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 100);
			// true tells the GameObjectManager collision pass to remove this enemy from its list.
			return true;
		}

		//----------------------------------------
		/// <summary>
		/// GameObjectが存在できるエリアのセルを得る
		/// </summary>
		//----------------------------------------
		public override void GetCollisionRegion(out int startX, out int startY, out int endX, out int endY)
		{
			// The object spans 24 units each way in X and Z, so the cell range covers a 48-unit
			// square.
			GetCollisionRegion(position.X - 24, position.Z - 24, out startX, out startY);
			GetCollisionRegion(position.X + 24, position.Z + 24, out endX, out endY);
		}

		//----------------------------------------
		/// <summary>
		/// マトリクスを計算する
		/// </summary>
		//----------------------------------------
		private void CalculateMatrix(GameCore gameCore)
		{
			matrixWorld = gameCore.gameObjectSet.gameObjectManager.Transform(this);
		}
	}
}
