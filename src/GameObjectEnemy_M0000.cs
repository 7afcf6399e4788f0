/*
 * An enemy that fades in over the last 60 frames of its spawn delay. It then moves one unit per
 * frame along X from -420 in a random Z lane and keeps repeating an enemy attack pattern aimed at
 * the player. Move runs each frame and sets the wait countdown, alpha, position and attack state.
 * Draw reads that alpha and draws nothing while it is zero. Collision takes the hit's power off
 * life; on death it requests sound, spark, vibration and score, then puts the object back in its
 * cache. Initialize must therefore reset every per-life field before the object is reused.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// エネミーゲームオブジェクト
    /// *** スパナ ***
    /// </summary>
    public class GameObjectEnemy_M0000 : GameObjectBase
    {
        //*********************************************************************
        // ローカル変数
        //*********************************************************************
        /// <summary>ゲームオブジェクトの描画アルファ</summary>
        private float drawAlpha = 0.0f;
        /// <summary>登場開始までのウェイト</summary>
        private int wait = 0;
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
        public GameObjectEnemy_M0000()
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
        public void Initialize(GameCore gameCore, int wait)
        {
            //位置情報
            this.position.X = -420.0f;
            this.position.Y = 0.0f;
            // The upper bound of Random.Next is exclusive, so the lane is an integer Z from -116
            // to 115.
            this.position.Z = gameCore.random.Next(-116, 116);
            //回転情報
            this.rotation.X = 0.0f;
            this.rotation.Y = 90.0f;
            this.rotation.Z = 0.0f;
            //拡大率
            this.scale.X = 1.0f;
            this.scale.Y = 1.0f;
            this.scale.Z = 1.0f;
            //体力
            this.life = 16;
            //ゲームオブジェクトの描画アルファ
            this.drawAlpha = 0.0f;
            //登場開始までのウェイト
            this.wait = wait;
            // A cached object may still hold the executor from its previous life, so it is cleared
            // here.
            this.attack = null;
            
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
                // The countdown runs before the checks below. With a wait of 1, wait reaches 0 on
                // the first Move and the enemy moves in that same frame.
                this.wait--;
            }
            // While more than 60 frames remain, the enemy stays invisible and does nothing. During
            // the last 60 frames alpha is 1 - wait / 60: wait 30 gives 0.5 and wait 0 gives 1.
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
                //移動
                this.position.X = this.position.X + 1.0f;
                
                //画面外判定
                if (this.position.X > 384.0f)
                {
                    // Starting at X -420 and gaining 1 per frame, X first exceeds 384 after 805
                    // moving frames, and true then asks the caller to remove the enemy.
                    return true;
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
                    // enemy-attack reserve list and attackScale are passed along with them.
                    bool escape = this.attack.Process(
                        gameCore,
                        gameCore.gameObjectSet.listReserveEnemyAttack,
                        attackScale,
                        0.0f,
                        this,
                        gameCore.gameObjectSet.gameObjectPlayer,
                        AttackCollisionType.EnemyToPlayer
                    );
                    // When Process returns true the executor is dropped, and a new one is fetched
                    // on the next frame, so the pattern restarts for as long as the enemy keeps
                    // moving.
                    if (escape)
                    {
                        this.attack = null;
                    }
                }
            }

            // Move returns true only in the off-screen case above.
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
                // No collision is accepted while any wait remains, even though the enemy is
                // already partly visible during the fade-in.
                return false;
            }
            
            //ゲームオブジェクト間の距離計算
            float distance = gameCore.gameObjectSet.gameObjectManager.
                Distance(this, gameObject);
            // The value from Distance is compared with 48 * 48 = 2304. The 48 is the same
            // half-width that GetCollisionRegion uses.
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

            // Anything other than a GameObjectAttack costs 1 life. With 16 life and hits of power
            // 1, the first 15 hits each add 10 points and the 16th destroys the enemy.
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
            gameCore.gameObjectSet.gameObjectCacheEnemy_M0000.Cache(this);
            //点数を加算
            gameCore.gameObjectSet.stageManager.OnEvent(
                gameCore, StageEvent.Score, 5000);

            // The object is already back in the cache when true is returned, so a later Get can
            // hand out this same instance.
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
            // The region is a square of 96 by 96 on the X–Z plane. At position (0, 0, 10) it runs
            // from (-48, -38) to (48, 58) before the overload converts each corner.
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
            // Initialize and Draw both rebuild the world matrix from position, rotation and scale,
            // so changes made in Move show up at the next Draw.
            this.matrixWorld = gameCore.gameObjectSet.gameObjectManager.Transform(this);
        }

        #endregion
    }
}
