namespace TormeBex
{
    /// <summary>
    /// シナリオ(オブジェクト)データです。
    /// </summary>
    public struct ScenarioShootingData
    {

        /// <summary>
        /// 命令です。
        /// </summary>
        public string command;

        /// <summary>
        /// パラメータです。
        /// </summary>
        public string param;

    }

}
