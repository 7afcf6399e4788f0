/*
 * Fires a wide fan with no centre stream. It places wideLevel + 1 mirrored pairs of streams at
 * half-steps either side of the base direction, so neighbouring streams are wideDirection apart.
 * Each stream holds attackTime bullets from the shared attack cache, given wait interval * num and
 * speed - speedDecay * num, and each bullet is queued in listReserve. One call queues up to 2 *
 * (wideLevel + 1) * attackTime bullets.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    // 広範囲への放射弾
    public class AttackPattern_ID0002 : AttackPatternBase
    {
        // 攻撃のワイド設定
        int wideLevel;

        // 攻撃の拡散角度
        float wideDirection;

        public AttackPattern_ID0002() : base() { }

        // パラメータの設定
        public void SetParam(int wideLevel, float wideDirection)
        {
            this.wideLevel = wideLevel;
            this.wideDirection = wideDirection;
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
            // The local copy keeps the per-call offset out of the stored base direction.
            float attackDirection = this.attackDirection + directionOffset;

            // The loop runs wideLevel + 1 times, so even wideLevel 0 fires one pair.
            for (int wide = 0; wide < wideLevel + 1; wide++)
            {
                for (int num = 0; num < attackTime; num++)
                {
                    GameObjectAttack attack =
                        (GameObjectAttack)gameCore.gameObjectSet.gameObjectCacheAttack.Get();
                    if (attack != null)
                    {
                        // The angle is base + wideDirection / 2 + wideDirection * wide. Example:
                        // wideDirection 20 and wideLevel 1 give +10 and +30, and the mirror below
                        // gives -10 and -30, an even 20-degree spacing centred on the base.
                        attack.Initialize
                        (
                            gameCore,
                            gameObjectFrom.position,
                            attackScale,
                            interval * num,
                            attackPower,
                            attackDirection +
                                wideDirection / 2.0f + wideDirection * wide,
                            speed - speedDecay * num,
                            texture,
                            collisionType,
                            attackAction
                        );
                        listReserve.Add(attack);
                    }
                    // A second Get fetches the mirrored bullet; a null here drops only that side.
                    attack =
                        (GameObjectAttack)gameCore.gameObjectSet.gameObjectCacheAttack.Get();
                    if (attack != null)
                    {
                        attack.Initialize
                        (
                            gameCore,
                            gameObjectFrom.position,
                            attackScale,
                            interval * num,
                            attackPower,
                            attackDirection -
                                wideDirection / 2.0f - wideDirection * wide,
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
