/*
 * Fires a radial burst in attackDivide directions spaced evenly around the circle. Each direction
 * gets a stream of attackTime bullets taken from the shared attack cache and queued in
 * listReserve. Bullets later in a stream get a larger wait (attackWait * num) and a lower speed
 * (speed - speedDecay * num). SetParam sets attackDivide before Attack; with 0 the outer loop
 * never runs and nothing is fired.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    // 放射状マルチ弾
    public class AttackPattern_ID0000 : AttackPatternBase 
    {
        // 攻撃の分割数
        int attackDivide;

        public AttackPattern_ID0000() : base() { }

        // パラメータの設定
        public void SetParam(int attackDivide)
        { 
            this.attackDivide = attackDivide;
        }

        // 攻撃
        public override void Attack
        (
            GameCore gameCore,
            List<GameObjectBase> listReserve,
            Vector3 attackScale,
            float directionOffset,
            GameObjectBase gameObjectFrom,
            GameObjectBase gameObjectTo,
            AttackCollisionType collisionType
        )
        {
            // The local copy shadows the field, so the per-call offset never changes the stored
            // base direction.
            float attackDirection = this.attackDirection + directionOffset;

            for (int divide = 0; divide < attackDivide; divide++)
            {
                for (int num = 0; num < attackTime; num++)
                {
                    GameObjectAttack attack =
                        (GameObjectAttack)gameCore.gameObjectSet.gameObjectCacheAttack.Get();
                    // When the cache has no free object, the bullet is skipped, so a burst can
                    // come out with fewer bullets.
                    if (attack != null)
                    {
                        // The angle is base + 360 / attackDivide * divide. Example: attackDivide 4
                        // and base 0 give 0, 90, 180 and 270 degrees.
                        attack.Initialize
                        (
                            gameCore,
                            gameObjectFrom.position,
                            attackScale,
                            attackWait * num,
                            attackPower,
                            (attackDirection + 360.0f / attackDivide * divide),
                            speed - speedDecay * num,
                            texture,
                            collisionType,
                            attackAction
                        );
                        listReserve.Add(attack);
                    }
                }
            }

        }
    }
}
