using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	/// <summary>
	/// アタックのプロセス基底クラス
	/// </summary>
	public abstract class AttackActionBase
	{
		/// <summary>
		/// Frame counter available to derived actions; the base class never reads or writes it.
		/// </summary>
		protected int wait;

		/// <summary>
		/// アタックアクションの処理
		/// </summary>
		/// <param name="frameCnt">フレームカウンタ</param>
		/// <param name="initialDirection">アタッカーの初期化時の角度</param>
		/// <param name="initialSpeed">アタッカーの初期化時のスピード</param>
		/// <param name="direction">アタッカーの角度</param>
		/// <param name="speed">アタッカーのスピード</param>
		public abstract bool Process(GameCore gameCore, int frameCnt, float initialDirection, float initialSpeed, ref float direction, ref float speed);
	}
}
