/*
 * Runs a timed attack pattern frame by frame: Initialize stores the settings and zeroes the
 * counters, then the owner calls Process once per frame until it returns true. Inside the
 * inclusive window attackFrameBegin..attackFrameEnd, Process fires on every interval-th frame. For
 * each shot it computes a base direction, lets the optional attackPatternAction rewrite
 * attackDirection, then calls the subclass's Attack, which reads attackDirection and attackSpeed
 * from fields. Example: frame 60, window 10..30 and interval 5 fire on frames 10, 15, 20, 25 and
 * 30, and the 61st call returns true and restarts the cycle.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace TormeBex
{
    /// <summary>
    /// オブジェクトが実行する攻撃パターンの基底クラス
    /// </summary>
    public abstract class AttackPatternBase
    {
        protected int frame;                         // パターンを実行する間隔（フレーム数）
        protected int frameCnt;                      // フレーム数のカウンタ
        protected int interval;                      // 攻撃を実行する間隔（フレーム数）
        protected int intervalCnt;                   // 間隔のカウンタ
        protected int attackFrameBegin;              // 攻撃を実行する開始フレーム
        protected int attackFrameEnd;                // 攻撃を実行する終了フレーム
        /// <summary>
        /// attackTime, attackWait and attackPower are only stored by Initialize; Process never
        /// reads them, so any use of them lies with subclasses.
        /// </summary>
        protected int attackTime;
        protected int attackWait;
        protected int attackPower;
        /// <summary>
        /// Counts shots over the pattern's life; the end-of-cycle reset leaves it alone, so it
        /// keeps growing over repeated cycles until Initialize runs again.
        /// </summary>
        protected int attackCnt;                     // 攻撃を実行した回数
        protected float direction;                   // 攻撃を出す方向
        protected float speed;                       // 最初の速度
        /// <summary>
        /// Zeroed by Initialize and not read by Process.
        /// </summary>
        protected float speedDecay;                  // 終端での速度
        /// <summary>
        /// attackDirection and attackSpeed are rewritten before each Attack call and are how the
        /// per-shot values reach the subclass.
        /// </summary>
        protected float attackDirection;             // 攻撃ごとの方向
        protected float attackSpeed;                 // 攻撃ごとの速度
        protected AttackPatternDirectionMode directionMode;  // 弾を打つ方向の算出モード
        /// <summary>
        /// Optional; when null each shot uses the computed base direction unchanged.
        /// </summary>
        protected AttackPatternActionBase attackPatternAction;
        /// <summary>
        /// Stored for subclasses; Process does not call it.
        /// </summary>
        protected AttackActionBase attackAction;
        protected Texture2D texture;                 // 使用する画像テクスチャ
        /// <summary>
        /// Null means the pattern fires without a sound request.
        /// </summary>
        protected string sound;                      // 使用するサウンドファイル

        /// <summary>
        /// 攻撃を実行する抽象メソッド
        /// </summary>
        /// <param name="gameCore">ゲームのコア情報</param>
        /// <param name="listReserve">攻撃オブジェクトのリザーブ</param>
        /// <param name="attackScale">攻撃の拡大率</param>
        /// <param name="directionOffset">方向</param>
        /// <param name="gameObjectFrom">基準オブジェクト</param>
        /// <param name="gameObjectTo">照準オブジェクト</param>
        /// <param name="collisionType">衝突対象</param>
        public abstract void Attack(
            GameCore gameCore,
            List<GameObjectBase> listReserve, 
            Vector3 attackScale,
            float directionOffset,
            GameObjectBase gameObjectFrom,
            GameObjectBase gameObjectTo,
            AttackCollisionType collisionType);

        /// <summary>
        /// 初期化する
        /// </summary>
        /// <param name="gameCore">ゲームのコア情報</param>
        /// <param name="frame">パターンを実行する間隔（フレーム数）</param>
        /// <param name="interval">攻撃を実行する間隔（フレーム数）</param>
        /// <param name="attackFrameBegin">攻撃を実行する開始フレーム</param>
        /// <param name="attackFrameEnd">攻撃を実行する終了フレーム</param>
        /// <param name="direction">攻撃を出す方向</param>
        /// <param name="speed">最初の速度</param>
        /// <param name="directionMode">弾を打つ方向の算出モード</param>
        /// <param name="attackPatternAction">攻撃方向と速度を動的に変更する処理</param>
        /// <param name="attackAction">攻撃処理</param>
        /// <param name="texture">使用する画像テクスチャ</param>
        /// <param name="sound">使用するサウンドファイル</param>
        public void Initialize(
            GameCore gameCore,
            int frame,
            int interval,
            int attackFrameBegin,
            int attackFrameEnd,
            int attackTime,
            int attackWait,
            int attackPower,
            float scale,
            float direction,
            float speed,
            AttackPatternDirectionMode directionMode,
            AttackPatternActionBase attackPatternAction,
            AttackActionBase attackAction,
            Texture2D texture,
            string sound
            )
        {
            // All counters start at zero here, so re-initializing restarts the pattern from its
            // first frame and first shot. interval must be non-zero, because Process takes
            // intervalCnt % interval.
            this.frame = frame;
            this.frameCnt = 0;
            this.interval = interval;
            this.intervalCnt = 0;
            this.attackFrameBegin = attackFrameBegin;
            this.attackFrameEnd = attackFrameEnd;
            this.attackTime = attackTime;
            this.attackWait = attackWait;
            this.attackPower = attackPower;
            this.attackCnt = 0;
            this.direction = direction;
            this.speed = speed;
            // The per-shot values stay zero until the first shot in the window sets them.
            this.speedDecay = 0.0f;
            this.attackDirection = 0.0f;
            this.attackSpeed = 0.0f;
            this.directionMode = directionMode;
            this.attackPatternAction = attackPatternAction;
            this.attackAction = attackAction;
            this.texture = texture;
            this.sound = sound;
        }

        /// <summary>
        /// 実行する
        /// </summary>
        /// <param name="gameCore">ゲームのコア情報</param>
        /// <param name="listReserve">攻撃オブジェクトのリザーブ</param>
        /// <param name="attackScale">攻撃の拡大率</param>
        /// <param name="directionOffset">方向</param>
        /// <param name="gameObjectFrom">基準オブジェクト</param>
        /// <param name="gameObjectTo">照準オブジェクト</param>
        /// <param name="collisionType">衝突対象</param>
        /// <returns>終了したらtrue、継続中ならfalse</returns>
        public virtual bool Process(
            GameCore gameCore,
            List<GameObjectBase> listReserve,
            Vector3 attackScale,
            float directionOffset,
            GameObjectBase gameObjectFrom,
            GameObjectBase gameObjectTo,
            AttackCollisionType collisionType)
        {
            // 所定の実行フレーム数で終了判定
            if (this.frameCnt == this.frame)
            {
                // カウンタをリセットする
                this.frameCnt = 0;
                // frameCnt rises by one per call from 0, so the equality test is reached for any
                // non-negative frame; a frame of 0 ends the cycle on the very first call without
                // firing.
                this.intervalCnt = 0;

                // 正常終了
                return true;
            }

            // 攻撃実行の判定
            if (this.attackFrameBegin <= this.frameCnt && this.frameCnt <= this.attackFrameEnd)
            {
                // 攻撃実行間隔の判定
                if (this.intervalCnt % this.interval == 0)
                {
                    // 攻撃実行のカウンタ
                    this.intervalCnt = 0;

                    // 方向を算出する
                    float direction;
                    // Normal uses the configured direction as it is; every other mode aims from
                    // gameObjectFrom toward gameObjectTo and adds the configured direction as an
                    // offset.
                    if (this.directionMode == AttackPatternDirectionMode.Normal)
                    {
                        direction = this.direction;
                    }
                    else
                    {
                        direction = gameCore.gameObjectSet.gameObjectManager.Direction(gameObjectFrom, gameObjectTo) + this.direction;
                    }

                    // 速度の初期値を設定する
                    float speed = this.speed;

                    // Seeding both fields before the pattern action runs means that with no
                    // action, Attack still sees the computed direction and this.speed.
                    this.attackDirection = direction;
                    this.attackSpeed = speed;

                    // パターンアクション処理を実行する
                    if (this.attackPatternAction != null)
                    {
                        // The action gets the frame relative to the window start (frame 15 with
                        // attackFrameBegin 10 gives 5) and the shot index starting at 0. Only
                        // attackDirection is passed by ref, so attackSpeed stays equal to
                        // this.speed.
                        this.attackPatternAction.Process(
                            gameCore,
                            this.frameCnt - attackFrameBegin,
                            this.attackCnt,
                            direction,
                            speed,
                            ref this.attackDirection);
                    }

                    // 攻撃を実行する（このクラスを継承して、個別に実装する）
                    Attack(
                        gameCore,
                        listReserve,
                        attackScale,
                        directionOffset,
                        gameObjectFrom,
                        gameObjectTo,
                        collisionType);

                    // サウンド再生
                    if (this.sound != null)
                    {
                        // One play request per shot, made after Attack; five shots in a cycle make
                        // five requests.
                        gameCore.audioManager.RequestPlay(this.sound);
                    }

                    // 攻撃実行のカウンタをインクリメントする
                    this.attackCnt += 1;
                }

                // 攻撃実行間隔のカウンタをインクリメントする
                this.intervalCnt += 1;
            }

            // パターンを実行するカウンタをインクリメントする
            this.frameCnt += 1;

            // 継続中
            return false;
        }
    }
}
