/*
 * Drives a small enemy along three straight segments chosen by param 0 to 3. It enters from one
 * side to X = 0 on a lane at Z = ±120, cuts diagonally toward Z = ±30, then crosses the field and
 * leaves. Initialize sets up the first segment. Move steps frameCnt toward frame, blends
 * positionFrom toward positionTo through GameMath.Leap, and loads the next segment each time one
 * ends, returning true after the third. The enemy fades in over the last 60 frames of its wait,
 * and collision stays off for a further 30 active frames. One hit destroys it for 100 score, and
 * its collision size is 24 units.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using XNAInput = Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    /// <summary>
    /// 小型エネミーのクラスです。
    /// </summary>
    public class GameObjectEnemy_S0006 : GameObjectBase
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
        /// 衝突判定抑止です。
        /// </summary>
        private int collisionWait;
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
        /// パラメーターです。
        /// </summary>
        private int param;
        /// <summary>
        /// ステップです。
        /// </summary>
        private int step;
        /// <summary>
        /// 移動元位置です。
        /// </summary>
        private Vector3 positionFrom = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// 移動先位置です。
        /// </summary>
        private Vector3 positionTo = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// フレーム数です。
        /// </summary>
        private int frame;
        /// <summary>
        /// フレームカウンターです。
        /// </summary>
        private int frameCnt;

        /// <summary>
        /// コンストラクターです。
        /// </summary>
        public GameObjectEnemy_S0006()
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
            // step, frame and frameCnt are reset here because Move changes them; without this, a
            // reused instance would resume its old segment.
            position.X = 0.0f;
            position.Y = 0.0f;
            position.Z = 0.0f;
            rotation.X = 0.0f;
            rotation.Y = 270.0f;
            rotation.Z = 0.0f;
            scale.X = 1.0f;
            scale.Y = 1.0f;
            scale.Z = 1.0f;
            life = 1;
            drawAlpha = 0.0f;
            this.wait = wait;
            // Collision is suppressed for 30 active frames after the wait ends.
            collisionWait = 30;
            this.param = param;
            step = 0;
            // The first segment lasts 90 frames: frameCnt runs from 0 to 90, so it takes 91 Move
            // calls.
            frame = 90;
            frameCnt = 0;
            // Params 0 and 1 enter from X = 368 facing 270 degrees, and params 2 and 3 from X =
            // -368 facing 90 degrees. Params 0 and 2 use Z = 120, and params 1 and 3 use Z = -120.
            // Any value outside 0 to 3 leaves positionFrom and positionTo as they were.
            switch (param)
            {
                case 0:
                    rotation.Y = 270.0f;
                    positionFrom.X = 368.0f;
                    positionFrom.Z = 120.0f;
                    positionTo.X = 0.0f;
                    positionTo.Z = 120.0f;
                    break;
                case 1:
                    rotation.Y = 270.0f;
                    positionFrom.X = 368.0f;
                    positionFrom.Z = -120.0f;
                    positionTo.X = 0.0f;
                    positionTo.Z = -120.0f;
                    break;
                case 2:
                    rotation.Y = 90.0f;
                    positionFrom.X = -368.0f;
                    positionFrom.Z = 120.0f;
                    positionTo.X = 0.0f;
                    positionTo.Z = 120.0f;
                    break;
                case 3:
                    rotation.Y = 90.0f;
                    positionFrom.X = -368.0f;
                    positionFrom.Z = -120.0f;
                    positionTo.X = 0.0f;
                    positionTo.Z = -120.0f;
                    break;
            }

            // A factor of 0 places the enemy at positionFrom, the start of the first segment.
            position.X = GameMath.Leap(positionFrom.X, positionTo.X, 0.0f);
            position.Z = GameMath.Leap(positionFrom.Z, positionTo.Z, 0.0f);
            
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
                // Counting down first lets a wait of 1 act in this call.
                wait--;
            }

            // 待機フレーム数が有効な時は描画を送らず処理を抜けます。
            if (wait > 60)
            {
                // The enemy is hidden and idle while more than 60 frames of wait remain.
                drawAlpha = 0.0f;
                return false;
            }

            // 描画アルファ値を決めます。
            if (wait != 0)
            {
                // The fade-in is linear: 15 frames left gives 1 - 15/60 = 0.75.
                drawAlpha = 1.0f - (wait / 60.0f);
            }
            else
            {
                drawAlpha = 1.0f;
            }

            // 待機フレームがゼロになったら処理を進めます。
            if (wait == 0)
            {
                // 衝突判定抑止を減らします。
                if (collisionWait > 0)
                {
                    // The grace counter runs only after the wait, alongside the path.
                    collisionWait--;
                }

                // profile goes from 0 to 1 across the current segment; for example, frameCnt 45 of
                // 90 gives 0.5 as the blend factor.
                float profile = (float)frameCnt / (float)frame;

                // 補間位置を取得します。
                position.X = GameMath.Leap(positionFrom.X, positionTo.X, profile);
                position.Z = GameMath.Leap(positionFrom.Z, positionTo.Z, profile);

                // On the call where frameCnt equals frame, the position has just been set at
                // profile 1, the end of the segment, so the next segment begins exactly there.
                if (frameCnt == frame)
                {
                    // frameCnt is reset here and not incremented, so the new segment's first
                    // position is computed on the next call at profile 0.
                    frameCnt = 0;
                    step++;
                    if (step == 1)
                    {
                        // The second segment is 30 frames long (31 calls). Each from point equals
                        // the previous to point, so the path has no jump.
                        frame = 30;

                        switch (param)
                        {
                            case 0:     // 左上 -> 中央上
                                positionFrom.X = 0.0f;
                                positionFrom.Z = 120.0f;
                                positionTo.X = 100.0f;
                                positionTo.Z = 30.0f;
                                break;
                            case 1:     // 左下 -> 中央下
                                positionFrom.X = 0.0f;
                                positionFrom.Z = -120.0f;
                                positionTo.X = 100.0f;
                                positionTo.Z = -30.0f;
                                break;
                            case 2:     // 右上 -> 中央上
                                positionFrom.X = 0.0f;
                                positionFrom.Z = 120.0f;
                                positionTo.X = -160.0f;
                                positionTo.Z = 30.0f;
                                break;
                            case 3:     // 右下 -> 中央下
                                positionFrom.X = 0.0f;
                                positionFrom.Z = -120.0f;
                                positionTo.X = -160.0f;
                                positionTo.Z = -30.0f;
                                break;
                        }
                    }
                    else if (step == 2)
                    {
                        // The third segment lasts 90 frames and carries the enemy to X = -384
                        // (params 0 and 1) or 384 (params 2 and 3), keeping the same Z.
                        frame = 90;

                        switch (param)
                        {
                            case 0:     // 中央上 -> 右上
                                positionFrom.X = 100.0f;
                                positionFrom.Z = 30.0f;
                                positionTo.X = -384.0f;
                                positionTo.Z = 30.0f;
                                break;
                            case 1:     // 中央下 -> 右下
                                positionFrom.X = 100.0f;
                                positionFrom.Z = -30.0f;
                                positionTo.X = -384.0f;
                                positionTo.Z = -30.0f;
                                break;
                            case 2:     // 中央上 -> 左上
                                positionFrom.X = -160.0f;
                                positionFrom.Z = 30.0f;
                                positionTo.X = 384.0f;
                                positionTo.Z = 30.0f;
                                break;
                            case 3:     // 中央下 -> 左下
                                positionFrom.X = -160.0f;
                                positionFrom.Z = -30.0f;
                                positionTo.X = 384.0f;
                                positionTo.Z = -30.0f;
                                break;
                        }
                    }
                    else if (step == 3)
                    {
                        // Reached when the third segment ends, 91 + 31 + 91 = 213 active frames
                        // after the wait.
                        return true;
                    }
                }
                else
                {
                    // frameCnt only advances when the segment did not end in this call.
                    frameCnt++;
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
                // An alpha of 0 covers both the hidden part of the wait and the state Initialize
                // leaves.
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
            gameCore.drawManager.DrawModel(graphics, content, gameCore.modelEnemy06, gameCore.materialSetEnemy06);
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
                // There is no collision while waiting or during the 30-frame grace period.
                return false;
            }

            // 衝突判定抑止が有効な時は処理を送りません。
            if (collisionWait > 0)
            {
                return false;
            }

            // 距離による判定を行います。
            float distance = gameCore.gameObjectSet.gameObjectManager.Distance(this, gameObject);
            // 24 * 24 = 576 is the squared 24-unit radius, using the same 24 as the quadtree box.
            if (distance <= 24.0f * 24.0f)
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
                // A player attack subtracts its power and any other object subtracts 1. With a
                // life of 1, any hit of at least 1 kills.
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
                // Only a hit that leaves life above 0 reaches this: it scores 10 and the enemy
                // stays.
                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 10);
                return false;
            }

            // 破壊音を再生します。
            gameCore.audioManager.RequestPlay("se_enemy_destroy_1");

            // 爆発エフェクトを発生させます。
            gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0002(gameCore, position, gameCore.textureVolumeRenderingFlameR);

            // このオブジェクトをキャッシュに登録します。
            gameCore.gameObjectSet.gameObjectCacheEnemy_S0006.Cache(this);

            // A kill scores 100, and returning true reports the destruction.
            gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 100);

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
            // The ±24 square around (X, Z) becomes the start and end level-0 quadtree cells.
            GetCollisionRegion(position.X - 24.0f, position.Z - 24.0f, out startX, out startY);
            GetCollisionRegion(position.X + 24.0f, position.Z + 24.0f, out endX, out endY);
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
