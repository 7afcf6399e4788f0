/*
 * Swings a pattern's direction back and forth as a sine of the frame count, within ±range of
 * initialDirection. One full swing takes cycle frames.
 */
using System;
using Microsoft.Xna.Framework;

namespace TormeBex 
{
    // サイン波
    internal  class AttackPatternAction_ID0001 : AttackPatternActionBase
    {
        float cycle;
        float range;

        public AttackPatternAction_ID0001(float cycle, float range)
            : base() 
        {
            this.cycle = cycle;
            this.range = range;
        }

        // アクション処理
        public override void Process
        (
            GameCore gameCore,
            int frameCnt,
            int attackCnt,
            float initialDirection,
            float initialSpeed,
            ref float direction
        )
        {
            // cycle is a float, so this is float division. Example: cycle 120 and frameCnt 30 give
            // 90 degrees, so direction = initialDirection + range.
            float param = frameCnt / cycle * 360.0f;
            direction = 
                initialDirection + (float)(Math.Sin(MathHelper.ToRadians(param)) * range);
        }
    }
}
