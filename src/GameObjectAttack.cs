/*
 * A projectile that idles for a delay, then moves each frame in the XZ plane along a heading in
 * degrees, optionally steered by an action object. Initialize resets all per-shot state and must
 * run before Move. Move drops the shot back into gameObjectCacheAttack once it leaves a bounding
 * area. Otherwise Move adds it to the player or enemy attack list named by its collision type and
 * rebuilds the world matrix that Draw uses. Collision also returns the shot to the cache on a hit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;

namespace TormeBex
{
    /// <summary>
    /// 攻撃の当たり判定の種別です。
    /// </summary>
    public enum AttackCollisionType
    {
        /// <summary>
        /// Added to neither collision list in Move.
        /// </summary>
        None,
        /// <summary>
        /// Move adds these shots to collisionPlayerAttack; only they spawn a hit effect in
        /// Collision.
        /// </summary>
        PlayerToEnemy,
        /// <summary>
        /// Move adds these shots to collisionEnemyAttack.
        /// </summary>
        EnemyToPlayer
    }

    /// <summary>
    /// 攻撃クラスです。
    /// </summary>
    public class GameObjectAttack: GameObjectBase
    {
        /// <summary>
        /// 待ち時間です。
        /// </summary>
        int wait;

        /// <summary>
        /// 攻撃力です。
        /// </summary>
        int power;

        /// <summary>
        /// フレーム数です。
        /// </summary>
        private int frame;

        /// <summary>
        /// 初速の方向です。
        /// </summary>
        float initialDirection;

        /// <summary>
        /// 初速の速度です。
        /// </summary>
        float initialSpeed;

        /// <summary>
        /// 方向です。
        /// </summary>
        private float direction;

        /// <summary>
        /// 速度です。
        /// </summary>
        private float speed;

        /// <summary>
        /// テクスチャです。
        /// </summary>
        Texture2D texture;

        /// <summary>
        /// 当たり判定の種類です。
        /// </summary>
        AttackCollisionType collisionType;

        /// <summary>
        /// 行動クラスです。
        /// </summary>
        AttackActionBase action;

        /// <summary>
        /// レンダー色です。
        /// </summary>
        private Vector4 renderColor = new Vector4(1f, 1f, 1f, 1f);

        /// <summary>
        /// 初期化です。
        /// </summary>
        public GameObjectAttack()
        {

        }

        /// <summary>
        /// Resets the frame counter along with every field, so a cached object can be set up again
        /// without leftover state; the matrix is built here so it is valid from the start.
        /// </summary>
        public void Initialize(
            GameCore gameCore, 
            Vector3 position, 
            Vector3 scale,
            int wait,
            int power,
            float direction, 
            float speed, 
            Texture2D texture,
            AttackCollisionType collisionType,
            AttackActionBase action)
        {

            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;
            rotation.X = 90f;
            rotation.Y = 0f;
            rotation.Z = 0f;
            this.scale.X = scale.X;
            this.scale.Y = scale.Y;
            this.scale.Z = scale.Z;

            collision = 8f;

            this.wait = wait;
            this.power = power;

            this.frame = 0;

            // The starting heading and speed stay fixed and are passed to the action beside the
            // current ones.
            this.initialDirection = direction;
            this.initialSpeed = speed;
            this.direction = direction;
            this.speed = speed;

            this.texture = texture;

            this.collisionType = collisionType;

            this.action = action;

            CalculateMatrix(gameCore);

        }

        /// <summary>
        /// 移動処理を実行します。
        /// </summary>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通して、各マネージャクラスを利用できます。</param>
        public override bool Move(GameCore gameCore)
        {

            // With wait 3, three calls return early with no movement, frame count or collision
            // registration; the shot first moves on the fourth.
            if (wait > 0)
            {
                wait--;
                return false;
            }

            // CreateRotationY turns +X toward -Z, so negating the angle points the model's +X axis
            // along (cos d, sin d), the same way the position moves below.
            rotation.Y = -direction;

            // Degrees, 0 along +X and 90 along +Z: direction 90 with speed 4 adds 4 to Z.
            position.X += (float)Math.Cos(MathHelper.ToRadians(direction)) * speed;
            position.Z += (float)Math.Sin(MathHelper.ToRadians(direction)) * speed;

            // The largest scale component widens the bounds so a big shot is fully out before it
            // is dropped.
            float plus = scale.X;
            if (plus < scale.Y)
            {
                plus = scale.Y;
            }
            if (plus < scale.Z)
            {
                plus = scale.Z;
            }

            // With scale (16, 8, 8) the margin is 16, so the shot stays while X is within ±336 and
            // Z within ±196.
            float limitX = 320f + plus;
            float limitY = 180f + plus;

            if (
                (position.X < -limitX) ||
                (position.X > limitX) ||
                (position.Z < -limitY) ||
                (position.Z > limitY))
            {
                // Returns early, so an off-area shot skips the action and collision registration.
                gameCore.gameObjectSet.gameObjectCacheAttack.Cache(this);
                return true;
            }

            // The action may rewrite direction and speed through ref; since movement is already
            // done, the new values apply from the next Move. It sees frame 0 on the first moving
            // frame.
            if (action != null)
            {
                action.Process(gameCore, frame, initialDirection, initialSpeed, ref direction, ref speed);
            }

            frame++;

            GetCollisionRegion();

            if (collisionType == AttackCollisionType.PlayerToEnemy)
            {
                gameCore.gameObjectSet.collisionPlayerAttack.Add(this);
            }
            else if (collisionType == AttackCollisionType.EnemyToPlayer)
            {
                gameCore.gameObjectSet.collisionEnemyAttack.Add(this);
            }

            CalculateMatrix(gameCore);

            return false;
        }

        /// <summary>
        /// 描画処理を実行します。
        /// </summary>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通して、各マネージャクラスを利用できます。</param>
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {

            if (wait > 0)
            {
                return;
            }

            // Matrix and texture are set right before DrawModel because every attack draws through
            // the same customDraw_Bullet object.
            gameCore.gameObjectSet.customDraw_Bullet.SetMatrixWorld(matrixWorld);
            gameCore.gameObjectSet.customDraw_Bullet.SetTexture(texture);
            gameCore.gameObjectSet.customDraw_Bullet.DrawModel(graphics, content);
        }

        /// <summary>
        /// 衝突しているかを判定します。
        /// </summary>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通して、各マネージャクラスを利用できます。</param>
        /// <param name="gameObject">衝突判定対象のゲームオブジェクトです。</param>
        public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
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
            // Any hit sends the shot back to the cache and returns true; power 1 gives effect
            // ID0007 and every other power ID0008, but only for PlayerToEnemy shots.
            gameCore.gameObjectSet.gameObjectCacheAttack.Cache(this);

            if (collisionType == AttackCollisionType.PlayerToEnemy)
            {
                if (power == 1)
                {
                    gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0007(gameCore, position);
                }
                else
                {
                    gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0008(gameCore, position);
                }
            }

            return true;
        }

        /// <summary>
        /// 攻撃力を取得します。
        /// </summary>
        /// <returns></returns>
        public int GetPower()
        {
            // GameObjectEnemy_S0000.Collision subtracts this from its life.
            return power;
        }

        /// <summary>
        /// 行列を再計算します。
        /// </summary>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通して、各マネージャクラスを利用できます。</param>
        private void CalculateMatrix(GameCore gameCore)
        {

            // XNA applies these left to right: scale, then rotations about X, Y and Z in that
            // order, then translation; angles are stored in degrees.
            matrixWorld =
                Matrix.CreateScale(scale) *
                Matrix.CreateRotationX(MathHelper.ToRadians(rotation.X)) *
                Matrix.CreateRotationY(MathHelper.ToRadians(rotation.Y)) *
                Matrix.CreateRotationZ(MathHelper.ToRadians(rotation.Z)) *
                Matrix.CreateTranslation(position);

        }

    }

}
