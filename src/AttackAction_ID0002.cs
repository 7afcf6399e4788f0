/*
 * Changes a bullet's speed on a cycle. Until wait frames have passed it leaves speed alone. After
 * that, each frame it sets speed to initialSpeed plus a rectified sine of the elapsed time, so
 * speed stays between initialSpeed and initialSpeed + range. Direction is never changed.
 */
using System;
using Microsoft.Xna.Framework;

namespace TormeBex
{
    // 速度の周期変化アクション
    public class AttackAction_ID0002 : AttackActionBase
    {
        float factor;
        float range;

        public AttackAction_ID0002(int wait, float factor, float range)
            : base() 
        {
            this.wait = wait;
            this.factor = factor;
            this.range = range;
        }

        // アクション処理
        public override bool Process
        (
            GameCore gameCore,
            int frameCnt,
            float initialDirection,
            float initialSpeed,
            ref float direction,
            ref float speed
        )
        {
            if (frameCnt < wait)
            {
                return false;
            }

            // Example: factor 3 and 30 frames past wait give 90 degrees and |sin| = 1, so speed =
            // initialSpeed + range. The value repeats every 180 / factor frames.
            int time = frameCnt - wait;
            float param = factor * time;
            speed =
                initialSpeed + 
                (float)(Math.Abs(Math.Sin(MathHelper.ToRadians(param))) * range);

            return false;
        }
    }
}
