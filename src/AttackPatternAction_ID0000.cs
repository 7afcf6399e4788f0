/*
 * Turns a pattern's firing direction by a fixed step for each attack. The direction is rebuilt
 * from initialDirection on each call rather than added to.
 */
namespace TormeBex
{
    // 攻撃回数に応じた回転
    internal class AttackPatternAction_ID0000 : AttackPatternActionBase
    {
        float factor;

        public AttackPatternAction_ID0000(float factor)
            : base()
        {
            this.factor = factor;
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
            // Example: factor 10 and attackCnt 3 give initialDirection + 30. No wrapping into
            // 0–360 is done.
            direction = initialDirection + factor * attackCnt;
        }
    }
}
