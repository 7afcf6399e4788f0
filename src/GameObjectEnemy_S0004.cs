/*
 * A one-hit enemy whose Move drives three timed steps once its wait is over. In step 0 it moves in
 * a straight line for 60 frames from X ±368 to X 0 on Z ±100. In step 1 it travels 540 degrees
 * around a circle of radius 100 centred on the origin for 180 frames. In step 2 it leaves along X
 * for 60 frames on the opposite Z line, and it is removed when step 3 is reached. param picks one
 * of four mirrored variants. It fades in like the other enemies, ignores collisions for 30 frames
 * after it starts moving, and on death gives 100 points and returns to its cache.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace TormeBex
{
    /// <summary>
    /// エネミーゲームオブジェクト・Side
    /// *** 蝶
    /// </summary>
    public class GameObjectEnemy_S0004 : GameObjectBase
    {
        //*********************************************************************
        // ローカル変数
        //*********************************************************************
        /// <summary>ゲームオブジェクトの描画アルファ</summary>
        private float drawAlpha = 0.0f;
        /// <summary>登場開始までのウェイト</summary>
        private int wait = 0;
        /// <summary>当たり判定無効のウエイト</summary>
        private int collisionWait = 0;
        /// <summary>パターン</summary>
        private int param = 0;
        /// <summary>当たりカウンタ</summary>
        private int step = 0;
        /// <summary>フレーム数</summary>
        private int frame = 0;
        /// <summary>フレームカウンタ</summary>
        private int frameCnt = 0;
        /// <summary>開始位置</summary>
        private Vector3 positionFrom = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>終端位置</summary>
        private Vector3 positionTo = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>子機の攻撃インスタンス</summary>
        AttackExecutor attack = null;
        /// <summary>攻撃判定のスケール</summary>
        Vector3 attackScale = new Vector3(16.0f, 8.0f, 8.0f);
        /// <summary>描画カラー</summary>
        Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

        //*********************************************************************
        // コンストラクタ
        //*********************************************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GameObjectEnemy_S0004()
            : base()
        {
        }

        //*********************************************************************
        // 内部メソッド群
        //*********************************************************************
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="gameCore">ゲームコアオブジェクト</param>
        /// <param name="wait">ウェイト</param>
        /// <param name="param">パターン</param>
        public void Initialize(GameCore gameCore, int wait, int param)
        {
            //位置情報
            this.position.X = 0.0f;
            // These zeros are overwritten below from positionFrom.
            this.position.Y = 0.0f;
            this.position.Z = 0.0f;
            //回転情報
            this.rotation.X = 0.0f;
            this.rotation.Y = 270.0f;
            this.rotation.Z = 0.0f;
            //拡大率
            this.scale.X = 1.0f;
            this.scale.Y = 1.0f;
            this.scale.Z = 1.0f;
            //体力
            this.life = 1;
            //ゲームオブジェクトの描画アルファ
            this.drawAlpha = 0.0f;
            //登場開始までのウェイト
            this.wait = wait;
            //当たり判定無効のウエイト
            this.collisionWait = 30;
            //パターン
            this.param = param;
            //当たりカウンタ
            this.step = 0;
            //フレーム数
            this.frame = 60;
            //フレームカウンタ
            this.frameCnt = 0;
            // Params 0 and 1 enter from +X facing 270 degrees, and params 2 and 3 enter from -X
            // facing 90 degrees. Any other value keeps the previous path: zeros for a new object,
            // or the last path for a reused one.
            switch (param)
            {

                case 0: // 左線上
                    this.rotation.Y = 270.0f;
                    this.positionFrom.X = 368.0f;
                    this.positionFrom.Z = 100.0f;
                    this.positionTo.X = 0.0f;
                    this.positionTo.Z = 100.0f;
                    break;
                case 1: // 左線下
                    this.rotation.Y = 270.0f;
                    this.positionFrom.X = 368.0f;
                    this.positionFrom.Z = -100.0f;
                    this.positionTo.X = 0.0f;
                    this.positionTo.Z = -100.0f;
                    break;
                case 2: // 右線上
                    this.rotation.Y = 90.0f;
                    this.positionFrom.X = -368.0f;
                    this.positionFrom.Z = 100.0f;
                    this.positionTo.X = 0.0f;
                    this.positionTo.Z = 100.0f;
                    break;
                case 3: // 右線下
                    this.rotation.Y = 90.0f;
                    this.positionFrom.X = -368.0f;
                    this.positionFrom.Z = -100.0f;
                    this.positionTo.X = 0.0f;
                    this.positionTo.Z = -100.0f;
                    break;
                default: // 未設定
                    break;
            }

            // Leap receives factor 0 here, and step 0 of Move starts from that same factor.
            this.position.X = GameMath.Leap(
                this.positionFrom.X, this.positionTo.X, 0.0f);
            this.position.Z = GameMath.Leap(
                this.positionFrom.Z, this.positionTo.Z, 0.0f);

            //行列計算
            CalculateMatrix(gameCore);
        }

        /// <summary>
        /// ゲームオブジェクトを移動させます
        /// ゲームオブジェクト同士の判定や表示物の位置を決めたりする
        /// </summary>
        /// <param name="gameCore">ゲームコアオブジェクト</param>
        /// <returns>true：消去, false：継続</returns>
        public override bool Move(GameCore gameCore)
        {
            //ウェイト処理
            if (this.wait > 0)
            {
                // The countdown runs before the checks, so a wait of 1 lets the enemy move in its
                // first frame.
                this.wait--;
            }
            // While more than 60 frames remain, the enemy stays invisible and inert. During the
            // last 60 frames alpha is 1 - wait / 60, so wait 30 gives 0.5.
            if (this.wait > 60)
            {
                //アルファを見えなくする
                this.drawAlpha = 0;
                //処理を終了する
                return false;
            }
            //アルファの変化
            if (this.wait != 0)
            {
                //徐々に見えるようにする
                this.drawAlpha = 1.0f - this.wait / 60f;
            }
            else
            {
                //くっきり見えるようにする
                this.drawAlpha = 1.0f;
            }
            //ウェイトが消えたら動く
            if (this.wait == 0)
            {
                //当たり判定無効ウェイトを進める
                if (this.collisionWait > 0)
                {
                    // This counter only runs once the spawn wait has reached 0, so the enemy
                    // cannot be hit for its first 30 moving frames.
                    this.collisionWait--;
                }

                //ステップを進める
                switch (this.step)
                {
                    // Steps 0 and 2 both interpolate between positionFrom and positionTo. Only the
                    // endpoints loaded for each step differ.
                    case 0: // 前進
                    case 2: // 撤退
                        // The cast avoids integer division. frameCnt 30 of 60 gives a factor of
                        // 0.5.
                        float m0 = (float)this.frameCnt / this.frame;
                        this.position.X = GameMath.Leap(
                            this.positionFrom.X, this.positionTo.X, m0);
                        this.position.Z = GameMath.Leap(
                            this.positionFrom.Z, this.positionTo.Z, m0);
                        break;
                    // Step 1 ignores positionFrom and positionTo and places the enemy on a circle.
                    case 1: // 移動
                        float m1 = (float)this.frameCnt / this.frame;
                        float m2 = 0.0f;
                        if (this.param == 0) {
                            // For param 0 the angle goes from 90 to 630 degrees, which is one and
                            // a half turns ending at 270. Params 1 and 2 turn the other way and
                            // param 3 starts at 270.
                            m2 = 540.0f * m1 + 90.0f;
                        } else if (this.param == 1) {
                            m2 = -540.0f * m1 + 270.0f;
                        } else if (this.param == 2) {
                            m2 = -540.0f * m1 + 90.0f;
                        } else if (this.param == 3) {
                            m2 = 540.0f * m1 + 270.0f;
                        }
                        // At an angle of 90 degrees, cos and sin give (0, 100), which is where
                        // step 0 ends for params 0 and 2. At 270 degrees they give (0, -100),
                        // where params 1 and 3 arrive, so the enemy does not jump at the start of
                        // the circle.
                        this.position.X = (float)Math.Cos(
                            MathHelper.ToRadians(m2)) *
                            100.0f;
                        this.position.Z = (float)Math.Sin(
                            MathHelper.ToRadians(m2)) *
                            100.0f;
                        // For a param outside 0 to 3, m2 stays 0, so the enemy sits at (100, 0)
                        // for this whole step.
                        break;
                }
                //ステップごとのフレーム処理
                if (this.frameCnt == this.frame)
                {
                    //フレームのリセット
                    this.frameCnt = 0;
                    //ステップの進行
                    this.step++;
                    //条件判定
                    if (this.step == 1)
                    {
                        // Each step runs with frameCnt from 0 through frame, so step 1 takes 181
                        // Move calls and steps 0 and 2 take 61 each.
                        this.frame = 180;

                    }
                    else if (this.step == 2)
                    {
                        // Both exit steps start from X 0. Params 0 and 1 head back to +384 and
                        // params 2 and 3 to -384, so each leaves on the side it came from.
                        this.frame = 60;

                        switch (this.param)
                        {
                            case 0: // 左線上
                            case 1: // 左線下
                                this.positionFrom.X = 0.0f;
                                this.positionTo.X = 384.0f;
                                break;
                            case 2: // 右線上
                            case 3: // 右線下
                                this.positionFrom.X = 0.0f;
                                this.positionTo.X = -384.0f;
                                break;
                            default:
                                break;
                        }
                        // The exit Z is the opposite of the entry Z because 540 degrees ends half
                        // a turn past the start. For example, param 0 enters on Z 100, finishes
                        // the circle at (0, -100) and leaves along Z -100. Step 3 ends the path.
                        switch (this.param)
                        {
                            case 0: // 左線上
                                this.positionFrom.Z = -100.0f;
                                this.positionTo.Z = -100.0f;
                                break;
                            case 1: // 左線下
                                this.positionFrom.Z = 100.0f;
                                this.positionTo.Z = 100.0f;
                                break;
                            case 2: // 右線上
                                this.positionFrom.Z = -100.0f;
                                this.positionTo.Z = -100.0f;
                                break;
                            case 3: // 右線下
                                this.positionFrom.Z = 100.0f;
                                this.positionTo.Z = 100.0f;
                                break;
                            default:
                                break;
                        }
                    }
                    else if (this.step == 3)
                    {
                        //消去する
                        return true;
                    }

                }
                else
                {
                    //フレームの進行
                    this.frameCnt++;
                }
            }

            // Move returns true only once step 3 is reached.
            return false;
        }

        /// <summary>
        /// ゲームオブジェクトをXNAに描画させます
        /// </summary>
        /// <param name="graphics">グラフィックスデバイスマネージャ</param>
        /// <param name="content">コンテンツ</param>
        /// <param name="gameCore">ゲームコアオブジェクト</param>
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            // Alpha is 0 from Initialize until the fade-in begins, so nothing is drawn during the
            // hidden part of the wait.
            if (this.drawAlpha == 0)
            {
                return;
            }
            //行列計算
            this.CalculateMatrix(gameCore);

            //シェーダーに値を設定
            Effect effect = gameCore.effectPhong;
            // The fade value goes to the shader through the W component of renderColor.
            this.renderColor.W = this.drawAlpha;
            effect.Parameters["matWorld"].SetValue(this.matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
            effect.Parameters["renderColor"].SetValue(this.renderColor);

            //シェーダーのテクニック選択
            effect.CurrentTechnique = effect.Techniques["Phong"];

            //コンポーネント描画
            gameCore.drawManager.DrawModel(
                graphics, content, gameCore.modelEnemy04, gameCore.materialSetEnemy04);
        }

        #region 当たり判定関係

        /// <summary>
        /// 衝突判定を確認します
        /// 表示物の位置が距離によって、判定を行うかを決める
        /// </summary>
        /// <param name="gameCore">ゲームコアオブジェクト</param>
        /// <param name="gameObject">比較対象のゲームオブジェクト</param>
        /// <returns>True：衝突判定を行う, False：衝突判定を行わない</returns>
        public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
            //ウェイト中であれば比較対象としない
            if (this.wait > 0)
            {
                // No collision is accepted while any spawn wait remains.
                return false;
            }
            //当たり判定無効ウェイト中であれば比較対象としない
            if (this.collisionWait > 0)
            {
                // This also blocks hits during the first 30 moving frames.
                return false;
            }

            //ゲームオブジェクト間の距離計算
            float distance = gameCore.gameObjectSet.gameObjectManager.
                Distance(this, gameObject);
            // The value from Distance is compared with 24 * 24 = 576, the same half-width that
            // GetCollisionRegion uses.
            if (distance <= (24.0f * 24.0f)) // 48 * 48
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// 衝突処理を行います
        /// </summary>
        /// <param name="gameCore">ゲームコアオブジェクト</param>
        /// <param name="gameObject">当たったゲームオブジェクト</param>
        /// <returns>true：消滅, false：継続</returns>
        public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
        {
            // 当たったのが自機攻撃だった場合は攻撃力をもらう
            int power = (gameObject is GameObjectAttack) ?
                ((GameObjectAttack)gameObject).GetPower() : 1;
            // 体力を減らす
            this.life -= power;

            // With 1 life, any hit of power 1 or more destroys the enemy. A hit of power 0 only
            // plays the hit sound and adds 10 points.
            if (this.life > 0)
            {
                //接触音を再生リクエスト
                gameCore.audioManager.RequestPlay("se_hit");
                //点数を加算
                gameCore.gameObjectSet.stageManager.OnEvent(
                    gameCore, StageEvent.Score, 10);
                //消えない
                return false;
            }
            //このゲームオブジェクトを消滅させる
            gameCore.audioManager.RequestPlay("se_enemy_destroy_1");
            //火花を追加する
            gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0002(
                gameCore, this.position, gameCore.textureVolumeRenderingFlameR);
            //このゲームオブジェクトをキャッシュする
            gameCore.gameObjectSet.gameObjectCacheEnemy_S0004.Cache(this);
            //点数を加算
            gameCore.gameObjectSet.stageManager.OnEvent(
                gameCore, StageEvent.Score, 100);

            // The object is already back in the cache when true is returned, so a later Get can
            // reuse this same instance.
            return true;
        }

        /// <summary>
        /// 当たり判定に利用する四角領域を取得します
        /// </summary>
        /// <param name="startX">左上端X</param>
        /// <param name="startY">左上端Y</param>
        /// <param name="endX">右下端X</param>
        /// <param name="endY">右下端Y</param>
        public override void GetCollisionRegion(
            out int startX, out int startY, out int endX, out int endY)
        {
            // The box spans 24 units on each side of the position along X and Z.
            this.GetCollisionRegion(
                this.position.X - 24.0f,
                this.position.Z - 24.0f,
                out startX,
                out startY
            );
            this.GetCollisionRegion(
                this.position.X + 24.0f, //48
                this.position.Z + 24.0f,
                out endX,
                out endY
            );
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// 行列を計算します
        /// </summary>
        /// <param name="gameCore">ゲームコアオブジェクト</param>
        private void CalculateMatrix(GameCore gameCore)
        {
            // Initialize and Draw both rebuild the world matrix, so movement done in Move shows up
            // at the next Draw.
            this.matrixWorld = gameCore.gameObjectSet.gameObjectManager.Transform(this);
        }

        #endregion
    }
}
