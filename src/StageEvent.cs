namespace TormeBex
{
    /// <summary>
    /// ステージイベントです。
    /// </summary>
    public enum StageEvent
    {

        /// <summary>
        /// These are events sent to the stage manager, for example Score with the points to add.
        /// </summary>
        Charge,             // チャージ
        ChargeRelease,      // チャージ解放
        ChargeReset,        // チャージリセット
        Shoot,              // ショット連射
        Speed,              // 特殊速度
        Recovery,           // 回復
        Score,              // スコア
        Bonus,              // ボーナス
        Time,               // 時間
        
        /// <summary>
        /// The Get values read results back instead of reporting events.
        /// </summary>
        GetScore,           // 取得 スコア
        GetShoot,           // 取得 ショット
        GetDestroy,         // 取得 破壊
        GetRate,            // 取得 残り時間倍率

    }

}
