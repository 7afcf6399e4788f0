/*
 * An enemy that spawns at a random spot, stays hidden for a delay, fades in over that delay's last
 * 60 frames, and then ignores hits for 30 more frames. It never moves: Move only advances the
 * timers, and Draw rebuilds the matrix before drawing with the Phong effect. Each hit removes the
 * attacker's power from life. A survivor plays a hit sound and scores 10, while a destroyed one
 * plays a sound, spawns an effect, returns to its cache and scores 500.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// 敵クラスです。
    /// </summary>
    public class GameObjectEnemy_S0000 : GameObjectBase
    {
        /// <summary>
        /// 描画アルファ値です。
        /// </summary>
        private float drawAlpha;

        /// <summary>
        /// 出現までの待ち時間です。
        /// </summary>
        private int wait;

        /// <summary>
        /// コリジョンチェックまでの待ち時間です。
        /// </summary>
        private int collisionWait;

        /// <summary>
        /// 攻撃実行クラスです。
        /// </summary>
        private AttackExecutor attack;

        /// <summary>
        /// 攻撃の大きさです。
        /// </summary>
        private Vector3 attackScale = new Vector3(16f, 8f, 8f);

        /// <summary>
        /// レンダー色です。
        /// </summary>
        private Vector4 renderColor = new Vector4(1f, 1f, 1f, 1f);

        /// <summary>
        /// 初期化です。
        /// </summary>
        public GameObjectEnemy_S0000()
        {
        }

        /// <summary>
        /// 初期化します。(リソース配置なし)
        /// </summary>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通して、各マネージャクラスを利用できます。</param>
        public void Initialize(GameCore gameCore, int wait)
        {
            // Random.Next excludes its upper bound, so X is an integer in -96..255 and Z in
            // -116..115.
            position.X = gameCore.random.Next(-96, 256);
            position.Y = 0f;
            position.Z = gameCore.random.Next(-116, 116);
            rotation.X = 0f;
            rotation.Y = 270f;
            rotation.Z = 0f;
            scale.X = 1f;
            scale.Y = 1f;
            scale.Z = 1f;
            // Takes 16 hits of power 1; stronger attacks need fewer.
            life = 16;

            this.drawAlpha = 0f;

            this.wait = wait;

            // This grace period counts down only after wait reaches 0.
            collisionWait = 30;

            CalculateMatrix(gameCore);

        }

        /// <summary>
        /// アクションを実行します。
        /// </summary>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通して、各マネージャクラスを利用できます。</param>
        public override bool Move(GameCore gameCore)
        {
            // The decrement comes before the checks: with wait 100, the first Move sees 99.
            if (wait > 0)
            {
                wait--;
            }

            // Returning here also keeps collisionWait from counting.
            if (wait > 60)
            {
                drawAlpha = 0f;
                return false;
            }

            if (wait != 0)
            {
                // Linear fade over the last 60 frames: wait 60 gives alpha 0, wait 30 gives 0.5.
                drawAlpha = 1f - (float)wait / 60f;
            }
            else
            {
                drawAlpha = 1f;
            }

            if ((wait == 0) && (collisionWait > 0))
            {
                collisionWait--;
            }

            // Always false; position never changes here.
            return false;

        }

        /// <summary>
        /// 描画処理を実行します。
        /// </summary>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通して、各マネージャクラスを利用できます。</param>
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            // Skips drawing while fully transparent; 1 - 60/60 is exactly 0, so the float
            // comparison also matches at wait 60.
            if (drawAlpha == 0f)
            {
                return;
            }

            // Move never rebuilds the matrix, so it is done here on each drawn frame.
            CalculateMatrix(gameCore);

            Effect effect = gameCore.effectPhong;
            // The fade enters the shader through the color's alpha; all effect parameters must be
            // set before DrawModel.
            renderColor.W = drawAlpha;
            effect.Parameters["matWorld"].SetValue(matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
            effect.Parameters["renderColor"].SetValue(renderColor);
            effect.CurrentTechnique = effect.Techniques["Phong"];
            gameCore.drawManager.DrawModel(graphics, content, gameCore.modelEnemy07, gameCore.materialSetEnemy07);

        }

        /// <summary>
        /// 衝突しているかを判定します。
        /// </summary>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通して、各マネージャクラスを利用できます。</param>
        /// <param name="gameObject">衝突判定対象のゲームオブジェクトです。</param>
        public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
            // No hits while hidden or during the 30-frame grace period.
            if (wait > 0)
            {
                return false;
            }

            if (collisionWait > 0)
            {
                return false;
            }

            float distanceSq = gameCore.gameObjectSet.gameObjectManager.Distance(this, gameObject);
            // Compared with 24 × 24 = 576, so the result is treated as a squared distance: a hit
            // within 24 units.
            if (distanceSq <= (24f * 24f))
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// 自分自身の衝突処理です。
        /// </summary>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通して、各マネージャクラスを利用できます。</param>
        /// <param name="gameObject">衝突判定対象のゲームオブジェクトです。</param>
        /// <returns>true：該当する、false：該当しない</returns>
        public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
        {
            // Attacks deal their power; any other object deals 1.
            int power;

            if (gameObject is GameObjectAttack)
            {
                power = ((GameObjectAttack)gameObject).GetPower();
            }
            else
            {
                power = 1;
            }

            life -= power;

            // Life can go below 0: life 2 hit by power 3 ends at -1 and is destroyed.
            if (life <= 0)
            {
                gameCore.audioManager.RequestPlay("se_enemy_destroy_1");
                gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0002(gameCore, position, gameCore.textureVolumeRenderingFlameR);
                // Destroyed enemies return true after going back to the cache; surviving hits
                // return false.
                gameCore.gameObjectSet.gameObjectCacheEnemy_S0000.Cache(this);
                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 500);
                return true;
            }

            gameCore.audioManager.RequestPlay("se_hit");

            gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 10);

            return false;

        }

        /// <summary>
        /// 衝突領域を取得します。
        /// </summary>
        /// <param name="startX">AABB領域の始点Xです。</param>
        /// <param name="startY">AABB領域の始点Yです。</param>
        /// <param name="endX">AABB領域の終点Xです。</param>
        /// <param name="endY">AABB領域の終点Yです。</param>
        public override void GetCollisionRegion(out int startX, out int startY, out int endX, out int endY)
        {
            // A 48-unit square around X and Z, the same 24 reach as CollisionCheck.
            GetCollisionRegion(position.X - 24f, position.Z - 24f, out startX, out startY);
            GetCollisionRegion(position.X + 24f, position.Z + 24f, out endX, out endY);
        }

        /// <summary>
        /// 行列を再計算します。
        /// </summary>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通して、各マネージャクラスを利用できます。</param>
        private void CalculateMatrix(GameCore gameCore)
        {

            // The whole matrix comes from the manager's Transform for this object.
            matrixWorld = gameCore.gameObjectSet.gameObjectManager.Transform(this);

        }

    }

}
