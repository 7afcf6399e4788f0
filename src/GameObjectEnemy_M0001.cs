/*
 * An enemy that fades in, then flies two straight legs of 240 frames each by interpolating between
 * a start and end point. For param 0 the first leg runs along Z 120 from X -420 to 250, then cuts
 * across to (150, -284); param 1 is the same path mirrored in Z. frameCnt counts frames within a
 * leg and step counts finished legs, and Move returns true when the second leg ends. While moving
 * it repeats an enemy attack pattern. It has 48 life, gives 10000 points on death and returns to
 * its own cache, which is why Initialize resets every per-life field.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// エネミーゲームオブジェクト
    /// *** メカドラッグンフライ ***
    /// </summary>
    public class GameObjectEnemy_M0001 : GameObjectBase
    {
        //*********************************************************************
        // ローカル変数
        //*********************************************************************
        /// <summary>ゲームオブジェクトの描画アルファ</summary>
        private float drawAlpha = 0.0f;
        /// <summary>登場開始までのウェイト</summary>
        private int wait = 0;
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
        public GameObjectEnemy_M0001()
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
            // These zeros are overwritten below once the path for param is known.
            this.position.Y = 0.0f;
            this.position.Z = 0.0f;
            //回転情報
            this.rotation.X = 0.0f;
            this.rotation.Y = 90.0f;
            this.rotation.Z = 0.0f;
            //拡大率
            this.scale.X = 1.0f;
            this.scale.Y = 1.0f;
            this.scale.Z = 1.0f;
            //体力
            this.life = 48;
            //ゲームオブジェクトの描画アルファ
            this.drawAlpha = 0.0f;
            //登場開始までのウェイト
            this.wait = wait;
            //パターン
            this.param = param;
            //当たりカウンタ
            this.step = 0;
            //フレーム数
            this.frame = 240;
            //フレームカウンタ
            this.frameCnt = 0;
            // A cached object may still hold the executor from its previous life, so it is cleared
            // here.
            this.attack = null;

            // Only 0 and 1 set a path. Any other param keeps the previous positionFrom and
            // positionTo: all zero for a new object, or the last path used by a reused one.
            switch (param) {

                case 0: // 上線
                    this.positionFrom.X = -420.0f;
                    this.positionFrom.Z = 120.0f;
                    this.positionTo.X = 250.0f;
                    this.positionTo.Z = 120.0f;
                    break;
                case 1: // 下線
                    this.positionFrom.X = -420.0f;
                    this.positionFrom.Z = -120.0f;
                    this.positionTo.X = 250.0f;
                    this.positionTo.Z = -120.0f;
                    break;
            }

            // Leap receives factor 0 here. Move passes frameCnt / frame, which runs from 0 to 1
            // over each leg, so the enemy appears where the first moving frame places it.
            this.position.X = GameMath.Leap(
                this.positionFrom.X, this.positionTo.X, 0.0f);
            this.position.Z = GameMath.Leap(
                this.positionFrom.Z, this.positionTo.Z, 0.0f);

            //行列計算
            this.CalculateMatrix(gameCore);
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
                // The cast avoids integer division, which would give 0 until the last frame. For
                // example, frameCnt 120 of 240 gives a factor of 0.5.
                float m0 = (float)this.frameCnt / this.frame;
                this.position.X = GameMath.Leap(
                    this.positionFrom.X, this.positionTo.X, m0);
                this.position.Z = GameMath.Leap(
                    this.positionFrom.Z, this.positionTo.Z, m0);
     
                //ステップごとのフレーム処理
                if (this.frameCnt == this.frame)
                {
                    //フレームのリセット
                    this.frameCnt = 0;
                    //ステップの進行
                    this.step++;

                    // frameCnt runs 0 through 240, so each leg takes 241 Move calls. On the last
                    // frame the position was already set with factor 1, and from the next frame
                    // the new leg starts at factor 0.
                    if (this.step == 1)
                    {
                        // The second leg starts at (250, ±120), where the first leg ended, so the
                        // enemy does not jump. Its Z target is -120 - 164 = -284 for param 0 and
                        // 120 + 164 = 284 for param 1.
                        switch (this.param) {
                            case 0: // 上線
                                this.positionFrom.X = 250.0f;
                                this.positionFrom.Z = 120.0f;
                                this.positionTo.X = 150.0f;
                                this.positionTo.Z = -120.0f - 164.0f;
                                break;
                            case 1: // 下線
                                this.positionFrom.X = 250.0f;
                                this.positionFrom.Z = -120.0f;
                                this.positionTo.X = 150.0f;
                                this.positionTo.Z = 120.0f + 164.0f;
                                break;
                        }
                       
                    } else {
                        // Step 2 means the second leg has finished. Move returns before the attack
                        // code runs in this frame.
                        return true;
                    }
                }
                else
                {
                    //フレームの進行
                    this.frameCnt++;
                }
       

                //攻撃領域
                if (this.attack == null)
                {
                    // The frame that fetches an executor does not run it; Process first runs on
                    // the next frame.
                    this.attack = gameCore.gameObjectSet.attackLibrary.
                        GetAttackExecutor(gameCore, "enemy_ID0001");
                }
                else
                {
                    // This enemy is passed as the source, the player as the target, and the shared
                    // enemy-attack reserve list is passed along with them.
                    bool escape = this.attack.Process(
                        gameCore,
                        gameCore.gameObjectSet.listReserveEnemyAttack,
                        attackScale,
                        0.0f,
                        this,
                        gameCore.gameObjectSet.gameObjectPlayer,
                        AttackCollisionType.EnemyToPlayer
                    );
                    // A finished pattern is dropped and a new one is fetched on the next frame, so
                    // attacks repeat throughout both legs.
                    if (escape)
                    {
                        this.attack = null;
                    }
                }
            }

            // Move returns true only when the second leg is complete.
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
                graphics, content, gameCore.modelEnemy08, gameCore.materialSetEnemy08);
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
                // No collision is accepted while any wait remains, including the visible fade-in
                // frames.
                return false;
            }

            //ゲームオブジェクト間の距離計算
            float distance = gameCore.gameObjectSet.gameObjectManager.
                Distance(this, gameObject);
            // The value from Distance is compared with 48 * 48 = 2304, the same half-width that
            // GetCollisionRegion uses.
            if (distance <= (48.0f * 48.0f)) // 96 * 96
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

            // Anything other than a GameObjectAttack costs 1 life. With 48 life and hits of power
            // 1, 47 hits each add 10 points and the 48th destroys the enemy.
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
            gameCore.audioManager.RequestPlay("se_enemy_destroy_2");
            //火花を追加する
            gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0003(
                gameCore, this.position, gameCore.textureVolumeRenderingFlameR);
            //画面を振動させる
            gameCore.inputManager.Vibration(0.25f, 0.25f, 60);
            //このゲームオブジェクトをキャッシュする
            gameCore.gameObjectSet.gameObjectCacheEnemy_M0001.Cache(this);
            //点数を加算
            gameCore.gameObjectSet.stageManager.OnEvent(
                gameCore, StageEvent.Score, 10000);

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
            // The box spans 48 units on each side of the position along X and Z.
            this.GetCollisionRegion(
                this.position.X - 48.0f,
                this.position.Z - 48.0f,
                out startX,
                out startY
            );
            this.GetCollisionRegion(
                this.position.X + 48.0f, //96
                this.position.Z + 48.0f,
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
            // Initialize and Draw both rebuild the world matrix, so position changes made in Move
            // take effect at the next Draw.
            this.matrixWorld = gameCore.gameObjectSet.gameObjectManager.Transform(this);
        }

        #endregion
    }
}
