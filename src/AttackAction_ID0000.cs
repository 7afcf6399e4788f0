/*
 * Turns a moving object's heading by a fixed amount per frame after a startup delay, for at most
 * 60 frames past that delay. The heading is always recomputed from initialDirection rather than
 * added onto the current value. Speed is never changed, and Process returns false on every path.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace TormeBex
{
    public class AttackAction_ID0000 : AttackActionBase
    {
        float factor;

        /// <summary>
        /// 複合攻撃のアクションを設定します。
        /// </summary>
        public AttackAction_ID0000( int wait, float factor )
        {
            this.wait = wait;
            this.factor = factor;
        }

        /// <summary>
        /// 複合攻撃のアクションを実行します。
        /// </summary>
        public override bool Process(
            GameCore gameCore,
            int frameCnt, float initialDirection, float initialSpeed,
            ref float direction, ref float speed )
        {
            if ( frameCnt < wait )
            {
                return false;
            }

            // Frames counted from the end of the wait. For example, with wait 10 and factor 1.5,
            // frame 30 gives param 20 and direction = initial + 30.
            int param = frameCnt - wait;
            // The cap stops the turning: with factor 1.5, the direction settles at initial + 90
            // from frame wait + 60 onward.
            if ( param > 60 )
            {
                param = 60;
            }

            direction = initialDirection + factor * param;

            return false;
        }

    }
}
