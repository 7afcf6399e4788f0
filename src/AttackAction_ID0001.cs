namespace TormeBex
{
    /// <summary>
    /// 攻撃実行ID0001クラスです。
    /// </summary>
    public class AttackAction_ID0001 : AttackActionBase
    {
        /// <summary>
        /// 加算値です。
        /// </summary>
        private float factor;
        /// <summary>
        /// スケールの最小値です。
        /// </summary>
        private float scaleMin;
        /// <summary>
        /// スケールの最大値です。
        /// </summary>
        private float scaleMax;

        /// <summary>
        /// コンストラクターです。
        /// </summary>
        /// <param name="wait">発射までの待機フレーム数です。</param>
        /// <param name="factor">加速値です。</param>
        /// <param name="scaleMin">スケール最小値です。</param>
        /// <param name="scaleMax">スケール最大値です。</param>
        public AttackAction_ID0001(int wait, float factor, float scaleMin, float scaleMax)
        {
            this.wait = wait;
            this.factor = factor;
            this.scaleMin = scaleMin;
            this.scaleMax = scaleMax;
        }

        /// <summary>
        /// 攻撃実行を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        /// <param name="frameCnt">フレームカウンターです。</param>
        /// <param name="initialDirection">初期の方向です。</param>
        /// <param name="initialSpeed">初期のスピードです。</param>
        /// <param name="direction">方向を保持する変数です。</param>
        /// <param name="speed">スピードを保持する変数です。</param>
        public override bool Process(GameCore gameCore, int frameCnt, float initialDirection, float initialSpeed, ref float direction, ref float speed)
        {
            // Nothing changes before the delay has passed, and speed is left as it is.
            if (frameCnt < wait)
            {
                return false;
            }

            int frame = frameCnt - wait;

            // 最小スケールと最大スケールを決めます。
            float scaleMin = initialSpeed * this.scaleMin;
            float scaleMax = initialSpeed * this.scaleMax;

            // スピードを決めます。
            speed = initialSpeed + factor * frame;
            
            // 境目値補正を行います。
            if (speed > scaleMax)
            {
                speed = scaleMax;
            }
            if (speed < scaleMin)
            {
                speed = scaleMin;
            }

            // This always returns false.
            return false;
        }
    }
}
