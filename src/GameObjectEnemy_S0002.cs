/*
 * An enemy that appears at the right at a random depth and fades in over the last 60 frames of its
 * start wait. It then flies toward negative X at 6 units per frame until it passes -384. It
 * ignores collisions while waiting and for 30 frames after becoming visible. Attack objects damage
 * it by their power and anything else by one. On losing its last life it plays a sound, spawns an
 * explosion effect, returns itself to its cache and reports a score event.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	public class GameObjectEnemy_S0002 : GameObjectBase
	{
        // パラメータをセットするとこ
        private float drawAlpha;
        private int wait;
        /// <summary>
        /// Frames after the start wait during which hits are ignored; Initialize sets it to 30.
        /// </summary>
        private int collisionWait;

        private AttackExecutor attack;
        private Vector3 attackScale = new Vector3(16, 8, 8);

        private Vector4 renderColor = new Vector4(1, 1, 1, 1);

        public GameObjectEnemy_S0002()
        {

        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(GameCore gameCore, int wait)
        {
            // 出ていくまでの固定値
            position.X = 368;
            position.Y = 0;
            // Random.Next excludes its upper bound, so Z falls in -116..115.
            position.Z = gameCore.random.Next(-116, 116);
            rotation.X = 0;
            rotation.Y = 270;
            rotation.Z = 0;

            scale.X = 1;
            scale.Y = 1;
            scale.Z = 1;

            // Four life points: with hits of power 2 the enemy survives the first hit and dies on
            // the second.
            life = 4;

            drawAlpha = 0;
            this.wait = wait;

            collisionWait = 30;

            // マトリクス
            CalculateMatrix(gameCore);
        }

		/// <summary>
		/// 移動
		/// </summary>
        /// <param name="gameCore">ゲームコアクラス</param>
		public override bool Move(GameCore gameCore)
		{
            // カウンタ減らす
            if (wait > 0)
            {
                // The wait is decremented before the checks below. An initial wait of 61 therefore
                // already shows alpha 0 on the first call, and a wait of 1 reaches the visible
                // branch on the same call it hits zero.
                wait--;
            }

            // 生命維持
            if (wait > 60)
            {
                this.drawAlpha = 0;
                return false;
            }
            else if (wait != 0)
            {
                // A linear fade: with 30 frames left, alpha is 1 - 30/60 = 0.5.
                this.drawAlpha = 1.0f - ((float)wait / 60.0f);
            }
            else
            {
                this.drawAlpha = 1;

                if (this.collisionWait > 0)
                {
                    // This counts down only once the enemy is fully visible, so collisions begin
                    // 30 moving frames after the wait ends.
                    this.collisionWait--;
                }
            }

            if (wait == 0)
            {
                // 座標更新
                this.position.X -= 6;

                // 消滅する座標に来た
                if (this.position.X < -384)
                {
                    // Starting from 368 at 6 per step, the 126th step takes X to -388, the first
                    // value below -384.
                    return true;
                }
            }

			return false;
		}

		/// <summary>
		/// 描画
		/// </summary>
        /// <param name="graphics">グラフィックマネージャ</param>
        /// <param name="content">コンテンツマネージャ</param>
        /// <param name="gameCore">ゲームコアクラス</param>
		public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
            // Nothing is drawn while fully transparent, which covers the whole wait above 60
            // frames.
            if (this.drawAlpha == 0)
            {
                return;
            }

            // マトリクス計算
			CalculateMatrix(gameCore);
            Effect effect = gameCore.effectPhong;

            // The fade reaches the Phong shader through the alpha of the render color.
            this.renderColor.W = this.drawAlpha;

			effect.Parameters["matWorld"].SetValue(matrixWorld);
			effect.Parameters["matView"].SetValue(gameCore.matrixView);
			effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
            effect.Parameters["renderColor"].SetValue(renderColor);
            effect.CurrentTechnique = effect.Techniques["Phong"];
            gameCore.drawManager.DrawModel(graphics, content, gameCore.modelEnemy02, gameCore.materialSetEnemy02);
		}

		/// <summary>
		/// 当たり判定
		/// </summary>
        /// <param name="gameCore">ゲームコアクラス</param>
        /// <param name="gameObject">相手オブジェクト</param>
		/// <returns></returns>
		public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
		{
            if(this.wait > 0)
            {
                return false;
            }

            if (this.collisionWait > 0)
            {
                return false;
            }

            // Compared with 24 * 24 = 576, the square of the 24-unit half-size used by
            // GetCollisionRegion.
            float distance = gameCore.gameObjectSet.gameObjectManager.Distance(this, gameObject);
            if (distance <= (24 * 24))
            {
                return true;
            }

			return false;
		}

        /// <summary>
        /// 当たり
        /// </summary>
        /// <param name="gameCore">ゲームコアクラス</param>
        /// <param name="gameObject">相手オブジェクト</param>
        /// <returns>当たったオブジェクトが消えるかどうか</returns>
        public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
        {
            // 自分のライフをへらす
            int decrement = 0;
            // Attack objects deal their own power; any other object deals 1.
            if (gameObject is GameObjectAttack)
            {
                decrement = ((GameObjectAttack)gameObject).GetPower();
            }
            else
            {
                decrement = 1;
            }

            life -= decrement;
            if (life > 0)
            {
                // A hit the enemy survives plays a hit sound, adds 10 score and returns false.
                gameCore.audioManager.RequestPlay("se_hit");
                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 10);
                return false;
            }
            else
            {
                // 死亡！

                // 爆発エフェクト生成！
                gameCore.audioManager.RequestPlay("se_enemy_destroy_1");
                // On death the enemy spawns an explosion at its current position, returns to its
                // cache, adds 250 score and returns true.
                gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0002(gameCore, this.position, gameCore.textureVolumeRenderingFlameR);
                gameCore.gameObjectSet.gameObjectCacheEnemy_S0002.Cache(this);
                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 250);
            }

            return true;
        }

        /// <summary>
        /// 当たり判定領域を取得
        /// </summary>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="endX"></param>
        /// <param name="endY"></param>
        public override void GetCollisionRegion(out int startX, out int startY, out int endX, out int endY)
        {
            // A square of ±24 on X and Z, turned into integer bounds by the base overload.
            GetCollisionRegion(position.X - 24, position.Z - 24, out startX, out startY);
            GetCollisionRegion(position.X + 24, position.Z + 24, out endX, out endY);
        }

        /// <summary>
        /// マトリクスの計算
        /// </summary>
        /// <param name="gameCore">ゲームコアクラス</param>
        private void CalculateMatrix(GameCore gameCore)
        {
			// マトリクス生成
            matrixWorld = gameCore.gameObjectSet.gameObjectManager.Transform(this);
        }
	}
}
