/*
 * Replaces an attack's direction with a random spread around its starting direction. Process
 * ignores the frame count, attack count and initial speed. It sets the ref direction to
 * initialDirection plus a value from gameCore.random.Next called with bounds -range and range + 1.
 * The range is truncated to an int on every call, so 3.7 gives bounds -3 and 4, and 0.5 gives
 * bounds 0 and 1.
 */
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
    /// 攻撃パターンアクションID = 0002
    /// 機能：攻撃方向をランダムに拡散する
    /// </summary>
    class AttackPatternAction_ID0002 : AttackPatternActionBase
    {
        // 拡散値
        float range;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="range">拡散値</param>
        public AttackPatternAction_ID0002(float range)
        {
            // Stored as given; the conversion to int happens only in Process.
            this.range = range;
        }

        /// <summary>
        /// 処理
        /// </summary>
        /// <param name="frameCnt">実行フレーム数</param>
        /// <param name="attackCnt">攻撃回数</param>
        /// <param name="initialDirection">初期進行方向</param>
        /// <param name="initialSpeed">初期速度</param>
        /// <param name="direction">進行方向</param>
        public override void Process(
            GameCore gameCore,
            int frameCnt,
            int attackCnt,
            float initialDirection,
            float initialSpeed,
            ref float direction)
        {
            // 方向を拡散する
            direction = initialDirection + gameCore.random.Next(-(int)range, (int)range + 1);
        }
    }
}
