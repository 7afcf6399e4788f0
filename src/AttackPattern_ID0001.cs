/*
 * Fires a spread shot: a centre stream along the base direction plus wideLevel pairs of side
 * streams fanned out symmetrically at multiples of wideDirection. Every stream has attackTime
 * bullets drawn from the shared attack cache, and all of them are queued in listReserve. Each
 * later bullet in a stream gets a larger wait and a lower speed. SetParam supplies the fan before
 * Attack, and wideLevel 0 leaves only the centre stream. One call queues up to (1 + 2 * wideLevel)
 * * attackTime bullets.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    // 拡散弾
    public class AttackPattern_ID0001 : AttackPatternBase
    {
        // 攻撃のワイド設定
        int wideLevel;

        // 攻撃の拡散角度
        float wideDirection;

        public AttackPattern_ID0001() : base() { }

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
            // The offset is applied to a local, so the stored attackDirection stays the base for
            // later calls.
            float attackDirection = this.attackDirection + directionOffset;

            // In the centre stream, num 0 gets wait 0 and full speed, num 1 gets attackWait and
            // speed - speedDecay, and so on.
            for (int num = 0; num < attackTime; num++)
            {
                GameObjectAttack attack =
                    (GameObjectAttack)gameCore.gameObjectSet.gameObjectCacheAttack.Get();
                // A null from the cache means no free object is left, and this bullet is dropped.
                if (attack != null)
                {
                    attack.Initialize
                    (
                        gameCore,
                        gameObjectFrom.position,
                        attackScale,
                        attackWait * num,
                        attackPower,
                        attackDirection,
                        speed - speedDecay * num,
                        texture,
                        collisionType,
                        attackAction
                    );
                    listReserve.Add(attack);
                }
            }

            // Each wide level adds a mirrored pair, and (wide + 1) keeps the first pair off the
            // centre line. Example: base 90, wideDirection 15 and wideLevel 2 give 75/105, then
            // 60/120.
            for (int wide = 0; wide < wideLevel; wide++)
            {
                for (int num = 0; num < attackTime; num++)
                {
                    GameObjectAttack attack =
                        (GameObjectAttack)gameCore.gameObjectSet.gameObjectCacheAttack.Get();
                    if (attack != null)
                    {
                        attack.Initialize
                        (
                            gameCore,
                            gameObjectFrom.position,
                            attackScale,
                            attackWait * num,
                            attackPower,
                            attackDirection - wideDirection * (wide+1),
                            speed - speedDecay * num,
                            texture,
                            collisionType,
                            attackAction
                        );
                        listReserve.Add(attack);
                    }
                    // The variable is reused for the right-hand bullet. Its own null check covers
                    // a cache that ran out between the two Get calls, so only that side is lost.
                    attack =
                        (GameObjectAttack)gameCore.gameObjectSet.gameObjectCacheAttack.Get();
                    if (attack != null)
                    {
                        attack.Initialize
                        (
                            gameCore,
                            gameObjectFrom.position,
                            attackScale,
                            attackWait * num,
                            attackPower,
                            attackDirection + wideDirection * (wide+1),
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
