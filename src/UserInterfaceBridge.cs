using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace TormeBex
{
    /// <summary>
    /// UIメッセージを上位に橋渡しする
    /// 
    /// 概要           : ユーザインターフェース実装クラス
    /// </summary>
    public class UserInterfaceBridge : UserInterfaceBase
    {
        // メッセージ処理
        public delegate void MessageBridge(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2);
        /// <summary>
        /// May be null; Message then only runs the base handling.
        /// </summary>
        private MessageBridge messageBridge;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="messageBridge">メッセージ処理デリゲートメソッド</param>
        public UserInterfaceBridge(MessageBridge messageBridge)
        {
            this.messageBridge = messageBridge;
        }

        /// <summary>
        /// 更新処理
        /// 
        /// ユーザインターフェース実装クラスで実装する処理
        /// </summary>
        /// <param name="gameTime">ゲーム経過平均時間</param>
        /// <param name="graphics">グラフィック デバイスを管理するクラス</param>
        /// <param name="content">ゲームコンテンツを管理するクラス</param> 
        /// <param name="soundBank">音声リソースを管理するクラス</param>
        /// <param name="gameCore">ゲームのコア情報</param>
        public override void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
        }

        /// <summary>
        /// 表示処理
        /// 
        /// ユーザインターフェースに従って、画像/文字列等を表示する
        /// ユーザインターフェース実装クラスで実装する処理
        /// </summary>
        /// <param name="gameTime">ゲーム経過平均時間</param>
        /// <param name="graphics">グラフィック デバイスを管理するクラス</param>
        /// <param name="content">ゲームコンテンツを管理するクラス</param>
        /// <param name="soundBank">音声リソースを管理するクラス</param>
        /// <param name="gameCore">ゲームのコア情報</param>
        public override void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
        }

        /// <summary>
        /// メッセージ通知
        /// UIの処理中に、特定のタイミングでメッセージを受け取り処理を行うことができる
        /// ユーザインターフェース実装クラスは、UserInterfaceBaseのMessageメソッドを Overrideして処理を実装する
        /// Forwardingクラスでは、別メソッドに橋渡しして返す
        /// </summary>
        /// <param name="message">通知するメッセージ</param>
        /// <param name="userinterface">通知を行ったUI</param>
        /// <param name="param1">通知メッセージパラメータ1</param>
        /// <param name="param2">通知メッセージパラメータ2</param>
        public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
        {
            // The base handling runs before the delegate, so the delegate sees whatever state it
            // leaves behind.
            base.Message(message, userinterface, param1, param2);

            if (this.messageBridge != null)
            {
                this.messageBridge(message, userinterface, param1, param2);
            }
        }

    }
}
