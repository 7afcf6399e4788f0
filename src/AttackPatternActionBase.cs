using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	/// <summary>
	/// アタックパターンのプロセス基底クラス
	/// </summary>
	public abstract class AttackPatternActionBase
	{
		/// <summary>
		/// アタックパターンアクションの処理
		/// </summary>
		/// <param name="frameCnt">フレームカウンタ</param>
		/// <param name="attackCnt">アタッカーのカウンタ</param>
		/// <param name="initialDirection">アタッカーの初期化時の角度</param>
		/// <param name="initialSpeed">アタッカーの初期化時のスピード</param>
		/// <param name="direction">アタッカーの角度</param>
		public abstract void Process(GameCore gameCore, int frameCnt, int attackCnt, float initialDirection, float initialSpeed, ref float direction);
	}
}
