/*
 * Drives a mid-sized enemy that fades in during the last 60 frames of its wait. It then sweeps a
 * quarter-circle arc over 300 frames while firing the "enemy_ID0000" attack at the player, and
 * takes damage until its life of 16 runs out. Initialize places it at the start of the arc and
 * builds its world matrix. Move advances the fade, the arc and the attack each frame, and returns
 * true when the arc ends. Draw uses the drawAlpha and position that Move left, and CollisionCheck
 * and GetCollisionRegion share a 48-unit size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Diagnostics;
using XNAInput = Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    /// <summary>
    /// 中型エネミーのクラスです。
    /// </summary>
    public class GameObjectEnemy_M0002 : GameObjectBase
    {
        /// <summary>
        /// 描画α値です。
        /// </summary>
        private float drawAlpha;
        /// <summary>
        /// 待機フレーム数です。
        /// </summary>
        private int wait;
        /// <summary>
        /// パラメーターです。
        /// </summary>
        private int param;
        /// <summary>
        /// フレーム数です。
        /// </summary>
        private int frame = 300;    
        /// <summary>
        /// フレームカウンターです。
        /// </summary>
        private int frameCnt;
        /// <summary>
        /// 攻撃の大きさです。
        /// </summary>
        private Vector3 attackScale = new Vector3(16.0f, 8.0f, 8.0f);
        /// <summary>
        /// 攻撃実行クラスです。
        /// </summary>
        private AttackExecutor attack;
        /// <summary>
        /// レンダー色です。
        /// </summary>
        private Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

        /// <summary>
        /// コンストラクターです。
        /// </summary>
        public GameObjectEnemy_M0002()
        {
           
        }

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        /// <param name="wait">待機フレーム数です。</param>
        /// <param name="param">パラメーターです。</param>
        public void Initialize(GameCore gameCore, int wait, int param)
        {
            // Position, rotation, scale, life, fade, counters and the attack are all reset here,
            // so an instance that Collision passed to the cache starts from a known state if it is
            // initialized again.
            position.X = 0.0f;
            position.Y = 0.0f;
            position.Z = 0.0f;
            rotation.X = 0.0f;
            rotation.Y = 270.0f;
            rotation.Z = 0.0f;
            scale.X = 1.0f;
            scale.Y = 1.0f;
            scale.Z = 1.0f;
            life = 16;
            drawAlpha = 0.0f;
            this.wait = wait;
            this.param = param;
            frameCnt = 0;
            attack = null;

            // Both branches evaluate Move's arc formula at angle 0. For param 0 that gives X = 0 *
            // -400 + 400 = 400 and Z = 1 * 400 - 260 = 140; any other param mirrors Z to -400 +
            // 260 = -140.
            if (param == 0)
            {
                position.X = (float)Math.Sin(MathHelper.ToRadians(0.0f)) * -400.0f + 400.0f;
                position.Z = (float)Math.Cos(MathHelper.ToRadians(0.0f)) * 400.0f - 260.0f;
            }
            else
            {
                position.X = (float)Math.Sin(MathHelper.ToRadians(0.0f)) * -400.0f + 400.0f;
                position.Z = (float)Math.Cos(MathHelper.ToRadians(0.0f)) * -400.0f + 260.0f;
            }

            // The world matrix is built now so it matches the start position before the first
            // Draw.
            CalculateMatrix(gameCore);
        }

        /// <summary>
        /// 移動処理を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        public override bool Move(GameCore gameCore)
        {
            // 待機フレーム数を減らします。
            if (wait > 0)
            {
                // Counting down before the checks means a wait of 1 reaches 0 in this same call,
                // and the enemy acts at once.
                wait--;
            }

            // 待機フレーム数が有効な時は描画を送らず処理を抜けます。
            if (wait > 60)
            {
                // While more than 60 frames of wait remain, the enemy is hidden and does nothing;
                // the final 60 frames are the fade-in.
                drawAlpha = 0.0f;
                return false;
            }

            // 描画アルファ値を決めます。
            if (wait != 0)
            {
                // The fade is linear: wait 30 gives 1 - 30/60 = 0.5, and wait 60 gives 0, which
                // Draw skips.
                drawAlpha = 1.0f - (wait / 60.0f);
            }
            else
            {
                drawAlpha = 1.0f;
            }

            // 待機フレームがゼロになったら処理を進めます。
            if (wait == 0)
            {
                // profile runs from 0 at frameCnt 0 to 1 at frameCnt 300, which maps to an arc
                // angle of 0 to 90 degrees.
                float profile = (float)frameCnt / (float)frame;

                // param 0 travels from (400, 140) to (0, -260), and other values mirror Z, from
                // (400, -140) to (0, 260). At profile 0.5 (45 degrees), X = -400 * 0.707 + 400 ≈
                // 117 and, for param 0, Z ≈ 283 - 260 = 23.
                if (param == 0)
                {
                    position.X = (float)Math.Sin(MathHelper.ToRadians(profile * 90.0f)) * -400.0f + 400.0f;
                    position.Z = (float)Math.Cos(MathHelper.ToRadians(profile * 90.0f)) * 400.0f - 260.0f;
                }
                else
                {
                    position.X = (float)Math.Sin(MathHelper.ToRadians(profile * 90.0f)) * -400.0f + 400.0f;
                    position.Z = (float)Math.Cos(MathHelper.ToRadians(profile * 90.0f)) * -400.0f + 260.0f;
                }

                // The end position is set before this test, so the last call leaves the enemy at
                // the end of the arc and returns true without processing the attack.
                if (frameCnt == frame)
                {
                    return true;
                }

                // frameCnt stops at 300, because the test above returns first.
                frameCnt++;

                // An executor is fetched on one frame and only processed from the next. Once it
                // reports completion it is dropped, so each new volley starts one frame after the
                // previous one ends.
                if (attack == null)
                {
                    attack = gameCore.gameObjectSet.attackLibrary.GetAttackExecutor(gameCore, "enemy_ID0000");
                }
                else
                {
                    // 攻撃の実行を行います。
                    bool result = attack.Process(gameCore, gameCore.gameObjectSet.listReserveEnemyAttack, attackScale, 0.0f, this, gameCore.gameObjectSet.gameObjectPlayer, AttackCollisionType.EnemyToPlayer);
                    // A true result means the executor has finished its sequence.
                    if (result == true)
                    {
                        attack = null;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 描画処理を行います。
        /// </summary>
        /// <param name="graphics">グラフィックデバイスマネージャーを参照します。</param>
        /// <param name="content">コンテンツマネージャーを参照します。</param>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            // 描画しない場合は処理を抜けます。
            if (drawAlpha == 0.0f)
            {
                return;
            }

            // 行列を再計算します。
            CalculateMatrix(gameCore);

            // シェーダーへのパラメーター送信
            Effect effect = gameCore.effectPhong;

            // アルファ値を決めます。
            renderColor.W = drawAlpha;

            effect.Parameters["matWorld"].SetValue(matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
            effect.Parameters["renderColor"].SetValue(renderColor);
            effect.CurrentTechnique = effect.Techniques["Phong"];

            // 3Dモデルの描画
            gameCore.drawManager.DrawModel(graphics, content, gameCore.modelEnemy08, gameCore.materialSetEnemy08);
        }

        /// <summary>
        /// 衝突判定を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        /// <param name="gameObject">衝突対象のゲームオブジェクトへの参照です。</param>
        public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
            // 待機フレーム数が有効な時は処理を送りません。
            if (wait > 0)
            {
                return false;
            }

            // 距離による判定を行います。
            float distance = gameCore.gameObjectSet.gameObjectManager.Distance(this, gameObject);
            // The distance is compared with 48 * 48 = 2304, so it is read as a squared distance
            // with a hit radius of 48. This is the same 48 used for the box in GetCollisionRegion.
            if (distance <= 48.0f * 48.0f)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 衝突処理を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        /// <param name="gameObject">衝突対象のゲームオブジェクトへの参照です。</param>
        public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
        {
            int hitPoint = 0;

            // 衝突相手がプレイヤーの攻撃の場合は攻撃力に応じて体力を減らします。
            if (gameObject is GameObjectAttack)
            {
                // A player attack subtracts its own power; any other colliding object subtracts 1.
                hitPoint = ((GameObjectAttack)gameObject).GetPower();
            }
            else
            {
                hitPoint = 1;
            }

            // 体力を減らします。
            life -= hitPoint;

            // 体力計算
            if (life > 0)
            {
                // 破壊音を再生します。
                gameCore.audioManager.RequestPlay("se_hit");
                // A hit that leaves life above 0 scores 10 and returns false, so the enemy stays
                // active.
                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 10);
                return false;
            }

            // 破壊音を再生します。
            gameCore.audioManager.RequestPlay("se_enemy_destroy_2");

            // 爆発エフェクトを発生させます。
            gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0003(gameCore, position, gameCore.textureVolumeRenderingFlameR);

            // ゲームパッドを振動させます。
            gameCore.inputManager.Vibration(0.25f, 0.25f, 60);

            // このオブジェクトをキャッシュに登録します。
            gameCore.gameObjectSet.gameObjectCacheEnemy_M0002.Cache(this);

            // A kill scores 5000, and returning true reports the enemy as destroyed.
            gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 5000);

            return true;
        }

        /// <summary>
        /// 衝突判定エリアから所属する四分木空間を算出します。
        /// </summary>
        /// <param name="startX">矩形開始のX座標(レベル0)です。</param>
        /// <param name="startY">矩形開始のY座標(レベル0)です。</param>
        /// <param name="endX">矩形終了のX座標(レベル0)です。</param>
        /// <param name="endY">矩形終了のY座標(レベル0)です。</param>
        public override void GetCollisionRegion(out int startX, out int startY, out int endX, out int endY)
        {
            // The corners of the square from (X-48, Z-48) to (X+48, Z+48) are converted to level-0
            // quadtree cells, with world Z used as the region's Y.
            GetCollisionRegion(position.X - 48.0f, position.Z - 48.0f, out startX, out startY);
            GetCollisionRegion(position.X + 48.0f, position.Z + 48.0f, out endX, out endY);
        }

        /// <summary>
        /// 行列計算を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        private void CalculateMatrix(GameCore gameCore)
        {
            // ワールド変換行列を取得します。
            matrixWorld = gameCore.gameObjectSet.gameObjectManager.Transform(this);
        }
    }
}
