/*
 * Runs a fixed set of attack patterns together as one attack. The constructor sizes the pattern
 * array and SetAttackPattern fills its slots. Each call to Process forwards the same arguments to
 * every pattern in slot order and returns true if any of them returned true.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    /// <summary>
    /// アタック実行クラス
    /// </summary>
	public class AttackExecutor
	{
        /// <summary>
        /// One slot per pattern. Every slot must be filled before Process runs, since each element
        /// is called directly.
        /// </summary>
        private AttackPatternBase[] attackPattern;

        private string name;

        public AttackExecutor(string name, int attackPatternCount)
        {
            this.name = name;

            this.attackPattern = new AttackPatternBase[attackPatternCount];
        }

		/// <summary>
		/// アタックの実行
		/// </summary>
        /// <param name="gameCore">ゲームコアクラス</param>
        /// <param name="listReserve">予約リスト</param>
        /// <param name="attackScale">アタック対象の当たり判定範囲</param>
        /// <param name="directionOffset"></param>
        /// <param name="gameObjectFrom">攻撃元</param>
        /// <param name="gameObjectTo">攻撃先</param>
        /// <param name="collisionType"></param>
		/// <returns>アタック可能かどうか</returns>
		public bool Process(GameCore gameCore, List<GameObjectBase> listReserve, Vector3 attackScale, float directionOffset, GameObjectBase gameObjectFrom, GameObjectBase gameObjectTo, AttackCollisionType collisionType)
		{
            bool retVal = false;
            bool tmpRetVal = false;

            // There is no early exit: every pattern is processed even after one returns true, so
            // each one advances on every call. With two patterns returning false and then true,
            // the result is true.
            for(int index = 0; index < attackPattern.Length; index++)
            {
                tmpRetVal = attackPattern[index].Process(gameCore, listReserve, attackScale, directionOffset, gameObjectFrom, gameObjectTo, collisionType);
                if (tmpRetVal == true)
                {
                    retVal = true;
                }
            }

            return retVal;
		}

        /// <summary>
        /// アタック
        /// </summary>
        /// <param name="index">攻撃パターンインデックス</param>
        /// <param name="attackPattern">攻撃パターン</param>
        public void SetAttackPattern(int index, AttackPatternBase attackPattern)
        {
            // An index at or past the array length is ignored rather than stored.
            if (index >= this.attackPattern.Length)
            {
                return;
            }

            this.attackPattern[index] = attackPattern;
        }
	}
}
