/*
 * A short-lived visual effect that drifts across the X-Z plane and is drawn with the explosion
 * shader. Initialize sets its position, scale, heading, speed and lifetime in frames. Each Move
 * advances a frame counter and the position until the lifetime is reached, then returns the object
 * to its cache on the game core and returns true. Draw passes the elapsed and total time in
 * seconds to the shader. The object never registers a collision.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    public class GameObjectEffect_ID0001 : GameObjectBase
    {
        /// <summary>
        /// Heading in degrees on the X-Z plane: 0 moves along +X and 90 along +Z.
        /// </summary>
        private float direction;
        private float speed;
        /// <summary>
        /// The lifetime in Move calls, and the number of calls made so far.
        /// </summary>
        private int dispFrame;
        private int dispFrameCnt;

        /// <summary>
        /// The same two values in seconds at 60 frames per second, as passed to the shader.
        /// </summary>
        private float effectTime;
        private float effectTimeCnt;

        private Texture2D texture;

        public GameObjectEffect_ID0001()
        {

        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="gameCore"></param>
        public void Initialize(GameCore gameCore, Vector3 position, Vector3 scale, float direction, float speed, int dispFrame, Texture2D texture)
        {
            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;

            // Rotation stays zero, so the rotation matrices in CalculateMatrix are identities.
            this.rotation.X = 0;
            this.rotation.Y = 0;
            this.rotation.Z = 0;

            this.scale.X = scale.X;
            this.scale.Y = scale.Y;
            this.scale.Z = scale.Z;

            this.direction = direction;
            this.speed = speed;
            this.dispFrame = dispFrame;
            this.dispFrameCnt = 0;

            // Dividing by 60.0f keeps the division in floating point; 30 frames gives 0.5 seconds.
            this.effectTime = dispFrame / 60.0f;
            this.effectTimeCnt = 0f;

            this.texture = texture;

            // マトリクス計算
            CalculateMatrix(gameCore);
        }

        /// <summary>
        /// 移動
        /// </summary>
        /// <param name="gameCore">ゲームコアクラス</param>
        public override bool Move(GameCore gameCore)
        {
            // The check comes before the increment. With dispFrame 30, thirty calls raise the
            // counter to 30 and the thirty-first returns the object to its cache; a dispFrame of 0
            // ends on the first call.
            if (this.dispFrameCnt == this.dispFrame)
            {
                gameCore.gameObjectSet.gameObjectCacheEffect_ID0001.Cache(this);
                return true;
            }

            this.dispFrameCnt++;

            // For example, after 15 of 30 frames this is 0.25, against an effectTime of 0.5.
            this.effectTimeCnt = (float)this.dispFrameCnt / 60.0f;

            // 今の方向見て、格好いい速度に変換しちゃう
            if (speed > 0)
            {
                // At direction 90 this adds 0 to X and the full speed to Z. A speed of zero or
                // less skips the move.
                float rad = MathHelper.ToRadians(direction);

                position.X += (float)(Math.Cos(rad) * speed);
                position.Z += (float)(Math.Sin(rad) * speed);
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
            // The matrix is rebuilt on every draw because it depends on the core's current inverse
            // view matrix as well as the moved position.
            Effect effect = gameCore.effectExplosion;

            // マトリクス計算
            CalculateMatrix(gameCore);

            effect.Parameters["matWorld"].SetValue(matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
            effect.Parameters["tex0_Tex"].SetValue(texture);
            effect.Parameters["tex1_Tex"].SetValue(gameCore.textureExplosionMask);
            effect.Parameters["Noise_Tex"].SetValue(gameCore.textureVolumeRenderingNoise);
            effect.Parameters["effectTime"].SetValue(effectTime);
            effect.Parameters["time_0_X"].SetValue(effectTimeCnt);
            effect.CurrentTechnique = effect.Techniques["Explosion"];
            gameCore.drawManager.DrawModel(graphics, content, effect, gameCore.modelVolumeRendering);
        }

        /// <summary>
        /// 当たり判定
        /// </summary>
        /// <param name="gameCore">ゲームコアクラス</param>
        /// <param name="gameObject">相手オブジェクト</param>
        /// <returns></returns>
        public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
            // Always false, so the effect never registers a hit.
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
            return false;
        }

        /// <summary>
        /// マトリクスの計算
        /// </summary>
        /// <param name="gameCore">ゲームコアクラス</param>
        private void CalculateMatrix(GameCore gameCore)
        {
            Matrix matrixScale = Matrix.CreateScale(scale);
            Matrix matrixRotY = Matrix.CreateRotationY(MathHelper.ToRadians(rotation.Y));
            Matrix matrixRotX = Matrix.CreateRotationX(MathHelper.ToRadians(rotation.X));
            Matrix matrixRotZ = Matrix.CreateRotationZ(MathHelper.ToRadians(rotation.Z));
            // The inverse view matrix is applied after scale and rotation but before translation,
            // so the model takes on the inverse view transform before it is moved to its position.
            Matrix matrixTrans = Matrix.CreateTranslation(position);

            // マトリクス生成
            matrixWorld = matrixScale * matrixRotY * matrixRotX * matrixRotZ * gameCore.matrixViewInverse * matrixTrans;
        }
    }
}
