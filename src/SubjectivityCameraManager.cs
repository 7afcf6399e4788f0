/*
 * Holds the camera's eye position and look-at point and builds the view matrix from them.
 * MoveLookAt starts an eased move of the look-at point, and Vibration starts a shake along Z that
 * dies away over time. Update must be called once per frame: it advances each active motion by one
 * step and passes the eye position to its effect manager as fvEyePosition. CreateMatrix adds the
 * current shake offset to both eye and target only while a shake is running.
 */
using System;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// カメラ管理
    /// 
    /// カメラで動くのは
    /// 1. 視点
    /// 2. 注視点
    /// 
    /// </summary>
    public class SubjectivityCameraManager
    {

        //*********************************************************************
        // ローカル変数
        //*********************************************************************

        // ------------
        // 注視点移動用
        // ------------

        /// <summary>注視点移動フラグ</summary>
        private bool lookatMove = false;
        /// <summary>注視点移動フレーム</summary>
        private int lookatMoveFrame = 0;
        /// <summary>注視点移動フレームカウンタ</summary>
        private int lookatMoveFrameCnt = 0;

        // ------------
        // 視点移動用
        // ------------

        /// <summary>視点移動フラグ</summary>
        private bool positionMove = false;
        /// <summary>視点移動フレーム</summary>
        private int positionFrame = 0;
        /// <summary>視点移動フレームカウンタ</summary>
        private int positionFrameCnt = 0;

        // ------------
        // 振動用
        // ------------

        /// <summary>振動フラグ</summary>
        private bool vibration = false;
        /// <summary>振動フレーム</summary>
        private int vibrationFrame = 0;
        /// <summary>振動フレームカウンタ</summary>
        private int vibrationFrameCnt = 0;
        /// <summary>振動量</summary>
        private float vibrationPower = 0f;

        // ------------
        // ベクトル
        // ------------

        /// <summary>視点</summary>
        private Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>注視点</summary>
        private Vector3 lookat = new Vector3(0.0f, 0.0f, 0.0f);

        // ------------
        // 補間用
        // ------------

        /// <summary>注視点開始位置</summary>
        private Vector3 lookatFrom = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>注視点終了位置</summary>
        private Vector3 lookatTo = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>視点開始位置</summary>
        private Vector3 positionFrom = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>視点終了位置</summary>
        private Vector3 positionTo = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>振動量のオフセット値</summary>
        private Vector3 vibrationOffset = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>振動量開始位置</summary>
        private Vector3 vibrationOffsetFrom = new Vector3(0.0f, 0.0f, 0.0f);
        /// <summary>振動量終了位置</summary>
        private Vector3 vibrationOffsetTo = new Vector3(0.0f, 0.0f, 0.0f);

        // ------------
        // その他
        // ------------

        /// <summary>エフェクトマネージャ</summary>
        private EffectManager effectManager = new EffectManager();

        //*********************************************************************
        // コンストラクタ
        //*********************************************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SubjectivityCameraManager()
        {

        }

        //*********************************************************************
        // 内部メソッド群
        //*********************************************************************
        /// <summary>
        /// 更新を行います
        /// </summary>
        /// <param name="gameCore">需要であれば変数の取得をしに行く</param>
        public void Update(GameCore gameCore)
        {
            // m and m0 are reused as scratch values by each block below.
            float m, m0;

            // 注視点移動
            if (this.lookatMove)
            {
                // コサイン曲線で振幅が0と1で推移する値を作る。
                m0 = (float)this.lookatMoveFrameCnt / this.lookatMoveFrame * 180.0f + 180.0f;
                // The angle m0 runs from 180 to 360 degrees, so (cos + 1) / 2 rises from 0 to 1,
                // slowly at both ends; halfway, at 270 degrees, it is 0.5. A frame count of 0
                // makes 0 / 0, so the factor is NaN on the single update that runs.
                m = ((float)Math.Cos(MathHelper.ToRadians(m0)) + 1.0f) / 2.0f;
                this.lookat.X = GameMath.Leap(this.lookatFrom.X, this.lookatTo.X, m);
                this.lookat.Y = GameMath.Leap(this.lookatFrom.Y, this.lookatTo.Y, m);
                this.lookat.Z = GameMath.Leap(this.lookatFrom.Z, this.lookatTo.Z, m);
                //判定
                if (this.lookatMoveFrame == this.lookatMoveFrameCnt)
                {
                    // The final factor of 1 has already been applied before the move stops, so a
                    // move over n frames takes n + 1 updates.
                    this.lookatMove = false;
                }
                else
                {
                    this.lookatMoveFrameCnt++;
                }
            }

            // 視点移動
            if (this.positionMove)
            {
                // サイン曲線で振幅が0と1で推移する値を作る。
                m0 = (float)this.positionFrameCnt / this.positionFrame * 90.0f;
                // The sine of 0 to 90 degrees rises quickly at first and flattens near 1; halfway
                // it is about 0.707.
                m = (float)Math.Sin(MathHelper.ToRadians(m0));
                this.position.X = GameMath.Leap(this.positionFrom.X, this.positionTo.X, m);
                this.position.Y = GameMath.Leap(this.positionFrom.Y, this.positionTo.Y, m);
                this.position.Z = GameMath.Leap(this.positionFrom.Z, this.positionTo.Z, m);
                //判定
                if (this.positionFrame == this.positionFrameCnt)
                {
                    // Stopping only after the factor-1 update leaves the eye exactly at the
                    // computed end point.
                    this.positionMove = false;
                }
                else
                {
                    this.positionFrameCnt++;
                }
            }

            // 振動
            if (this.vibration)
            {
                // Every 5 frames a new target is chosen, and the current offset becomes its start,
                // so the motion continues from wherever the last segment got to.
                if (this.vibrationFrameCnt % 5 == 0)
                {
                    //振動ごとオフセットを更新
                    this.vibrationOffsetFrom.X = this.vibrationOffset.X;
                    this.vibrationOffsetFrom.Y = this.vibrationOffset.Y;
                    this.vibrationOffsetFrom.Z = this.vibrationOffset.Z;
                    //残存の振幅値を出す（振動が小さくなっていく）
                    m = 1.0f - (float)this.vibrationFrameCnt / (float)this.vibrationFrame;
                    // The target scales with the power still left, 1 - cnt / frame; with frame 60
                    // at cnt 30 it is half the power. j cycles 0, 1, 2, 3 once per 5-frame
                    // segment, so the sign of the Z target alternates each segment. The X and Y
                    // targets stay at 0 from the reset.
                    int j = this.vibrationFrameCnt / 5 % 4;
                    if (j == 0 || j == 2)
                    {
                        //振動ごとオフセットを更新
                        this.vibrationOffsetTo.Z = this.vibrationPower * m;
                    }
                    else
                    {
                        //振動ごとオフセットを更新
                        this.vibrationOffsetTo.Z = -this.vibrationPower * m;
                    }
                }
                // 5フレームを0、1に換算
                m = (float)(this.vibrationFrameCnt % 5) / 5f;
                // コサイン曲線で振幅が0と1で推移する値を作る
                m = 1.0f - (float)Math.Cos((m * 90f * 3.1415927f) / 180f);
                // 振動のオフセットを出す
                this.vibrationOffset.X = GameMath.Leap(this.vibrationOffsetFrom.X, this.vibrationOffsetTo.X, m);
                // Within a segment the factor 1 - cos(t * 90°), for t = 0, 0.2, 0.4, 0.6, 0.8,
                // gives about 0, 0.049, 0.191, 0.412 and 0.691. A segment therefore never fully
                // reaches its target before the next segment begins.
                this.vibrationOffset.Y = GameMath.Leap(this.vibrationOffsetFrom.Y, this.vibrationOffsetTo.Y, m);
                this.vibrationOffset.Z = GameMath.Leap(this.vibrationOffsetFrom.Z, this.vibrationOffsetTo.Z, m);
                //振動終了判定
                this.vibrationFrameCnt++;
                // The counter is increased before the comparison, so a shake lasts exactly frame
                // updates. A frame of 0 or less is never matched as it counts up, so such a shake
                // runs until VibrationStop is called.
                if (this.vibrationFrameCnt == this.vibrationFrame)
                {
                    // The last offset is left in place, but CreateMatrix stops adding it once
                    // vibration is false.
                    this.vibration = false;
                }
            }

            //エフェクトの更新
            this.effectManager.ParametersSet("fvEyePosition", this.position);
        }
        /// <summary>
        /// 視点を設定します
        /// </summary>
        /// <param name="position">視線の開始位置</param>
        public void SetPosition(Vector3 position)
        {
            // This sets the eye directly and is not part of any interpolation.
            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;
        }

        /// <summary>
        /// 注視点を設定します
        /// </summary>
        /// <param name="lookat">注視点の着陸位置</param>
        public void SetLookAt(Vector3 lookat)
        {
            // While a MoveLookAt is active, the next Update overwrites this value with the
            // interpolated one.
            this.lookat.X = lookat.X;
            this.lookat.Y = lookat.Y;
            this.lookat.Z = lookat.Z;
        }

        /// <summary>
        /// 注視点の移動を要求します
        /// </summary>
        /// <param name="lookat">注視点の着陸位置</param>
        /// <param name="frame">移動フレーム</param>
        public void MoveLookAt(Vector3 lookat, int frame)
        {
            // The start is taken from the current look-at point, so a move requested in the middle
            // of another continues from where the camera is now.
            this.lookatMove = true;
            this.lookatMoveFrame = frame;
            this.lookatMoveFrameCnt = 0;
            this.lookatFrom.X = this.lookat.X;
            this.lookatFrom.Y = this.lookat.Y;
            this.lookatFrom.Z = this.lookat.Z;
            this.lookatTo.X = lookat.X;
            this.lookatTo.Y = lookat.Y;
            this.lookatTo.Z = lookat.Z;
        }

        /// <summary>
        /// カメラの振動を要求します
        /// </summary>
        /// <param name="frame">振動フレーム</param>
        /// <param name="power">振動量</param>
        public void Vibration(int frame, float power)
        {
            // Calling this during a running shake restarts it from zero offset with the new length
            // and power.
            this.vibration = true;
            this.vibrationFrame = frame;
            this.vibrationFrameCnt = 0;
            this.vibrationPower = power;

            // 余計なバグを防ぐために初期化しておく
            this.vibrationOffset.X = 0;
            this.vibrationOffset.Y = 0;
            this.vibrationOffset.Z = 0;
            this.vibrationOffsetFrom.X = 0;
            this.vibrationOffsetFrom.Y = 0;
            this.vibrationOffsetFrom.Z = 0;
            this.vibrationOffsetTo.X = 0;
            this.vibrationOffsetTo.Y = 0;
            this.vibrationOffsetTo.Z = 0;
        }

        /// <summary>
        /// カメラの振動を強制的に終了します
        /// 余計なバグを防ぐために、初期化しておきます
        /// </summary>
        public void VibrationStop()
        {
            // Clearing vibration is enough for CreateMatrix to ignore the offset, and the
            // remaining fields are also reset to zero.
            this.vibration = false;
            this.vibrationFrame = 0;
            this.vibrationFrameCnt = 0;
            this.vibrationPower = 0f;

            this.vibrationOffset.X = 0;
            this.vibrationOffset.Y = 0;
            this.vibrationOffset.Z = 0;
            this.vibrationOffsetFrom.X = 0;
            this.vibrationOffsetFrom.Y = 0;
            this.vibrationOffsetFrom.Z = 0;
            this.vibrationOffsetTo.X = 0;
            this.vibrationOffsetTo.Y = 0;
            this.vibrationOffsetTo.Z = 0;
        }

        /// <summary>
        /// カメラがモーション中かどうかを取得します
        /// </summary>
        public bool IsMotion()
        {
            // Only the two interpolated moves count as motion; a running shake does not.
            if (this.lookatMove || this.positionMove)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true while a shake started by Vibration has not yet run its full length or been
        /// stopped.
        /// </summary>
        public bool IsVibration() {
            if (this.vibration) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 行列を生成します
        /// </summary>
        /// <returns>作成したカメラ行列</returns>
        public Matrix CreateMatrix()
        {

            if (this.vibration) // 振動している場合
            {
                // The same offset is added to both eye and target, so the view shifts sideways
                // without changing the direction it looks in.
                return Matrix.CreateLookAt(this.position + this.vibrationOffset,
                    this.lookat + this.vibrationOffset, Vector3.Up);
            } 
             
            return Matrix.CreateLookAt(this.position, this.lookat, Vector3.Up);
        }

        /// <summary>
        /// The effect manager receives fvEyePosition on every Update, so clearing it here stops
        /// that parameter from reaching the cleared effects.
        /// </summary>
        public void EffectClear() {
            this.effectManager.Clear();
        }

        /// <summary>
        /// Effects added here receive the eye position from the next Update onward.
        /// </summary>
        public void EffectSet(Effect effect) {
            this.effectManager.Set(effect);
        }
    }
}
