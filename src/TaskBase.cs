using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// タスクベースです。
    /// </summary>
    public interface TaskBase
    {
        /// <summary>
        /// タスク開始時に呼ばれます。
        /// </summary>
        /// <param name="graphics">GraphicsDeviceManagerオブジェクトです。</param>
        /// <param name="content">ContentManagerオブジェクトです。</param>
        /// <param name="soundBank">SoundBankオブジェクトです。</param>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通してマネージャクラスを操作できます。</param>
        void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

        /// <summary>
        /// タスク終了時に呼ばれます(OnExitingの直前)。
        /// </summary>
        /// <param name="graphics">GraphicsDeviceManagerオブジェクトです。</param>
        /// <param name="content">ContentManagerオブジェクトです。</param>
        /// <param name="soundBank">SoundBankオブジェクトです。</param>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通してマネージャクラスを操作できます。</param>
        void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

        /// <summary>
        /// 更新処理を実行します。
        /// </summary>
        /// <param name="gameTime">GameTimeオブジェクトです。</param>
        /// <param name="graphics">GraphicsDeviceManagerオブジェクトです。</param>
        /// <param name="content">ContentManagerオブジェクトです。</param>
        /// <param name="soundBank">SoundBankオブジェクトです。</param>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通してマネージャクラスを操作できます。</param>
        TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

        /// <summary>
        /// 描画処理を実行します。
        /// </summary>
        /// <param name="gameTime">GameTimeオブジェクトです。</param>
        /// <param name="graphics">GraphicsDeviceManagerオブジェクトです。</param>
        /// <param name="content">ContentManagerオブジェクトです。</param>
        /// <param name="soundBank">SoundBankオブジェクトです。</param>
        void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore);

        /// <summary>
        /// ゲーム終了時処理を実行します。
        /// </summary>
        void OnExiting();

    }

}
