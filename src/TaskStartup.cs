/*
 * The startup screen: each Update waits until InputManager reports a controlling pad from One to
 * Four, stores it as the current player, queues the title task and returns ExitTask. The isExit
 * flag, cleared in Start, keeps that hand-off to a single request, and nothing is read while the
 * system guide is open. Draw paints a label, the background, the logo and a centered prompt, then
 * a black fade overlay while the task manager is fading.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace TormeBex
{
    public class TaskStartup : TaskBase
    {

        /// <summary>
        /// 画面から出たかどうかを保存する変数です。
        /// </summary>
        bool isExit;

        /// <summary>
        /// タスク開始時に呼ばれます。
        /// </summary>
        /// <param name="graphics">GraphicsDeviceManagerオブジェクトです。</param>
        /// <param name="content">ContentManagerオブジェクトです。</param>
        /// <param name="soundBank">SoundBankオブジェクトです。</param>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通してマネージャクラスを操作できます。</param>
        public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {

            // 変数を初期化します。
            this.isExit = false;

        }

        /// <summary>
        /// タスク終了時に呼ばれます(OnExitingの直前)。
        /// </summary>
        /// <param name="graphics">GraphicsDeviceManagerオブジェクトです。</param>
        /// <param name="content">ContentManagerオブジェクトです。</param>
        /// <param name="soundBank">SoundBankオブジェクトです。</param>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通してマネージャクラスを操作できます。</param>
        public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {

            // Forces a full garbage collection each time the task ends.
            GC.Collect();

        }

        /// <summary>
        /// 更新処理を実行します。
        /// </summary>
        /// <param name="graphics">GraphicsDeviceManagerオブジェクトです。</param>
        /// <param name="content">ContentManagerオブジェクトです。</param>
        /// <param name="soundBank">SoundBankオブジェクトです。</param>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通してマネージャクラスを操作できます。</param>
        public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {

            //ガイドが表示されている場合は、それ以下の処理を実行しません。
            if (Guide.IsVisible == true)
            {
                // Input is not read at all while the guide is visible.
                return TaskReturnVal.None;
            }

            // Once set, no further transition is requested even if Update keeps being called.
            if (isExit == false)
            {
                int controlPlayerIndex = InputManager.GetControlPlayerIndex();
                // PlayerIndex One to Four are 0 to 3, so any other value from
                // GetControlPlayerIndex is ignored and the task keeps waiting.
                int controlPlayerIndexStart = (int)PlayerIndex.One;
                int controlPlayerIndexEnd = (int)PlayerIndex.Four;
                if ((controlPlayerIndexStart <= controlPlayerIndex) && (controlPlayerIndex <= controlPlayerIndexEnd))
                {
                    this.isExit = true;
                    // Stored on gameCore, where other code can read it.
                    gameCore.currentPlayerIndex = (PlayerIndex)controlPlayerIndex;
                    // The next task is set before ExitTask is returned.
                    gameCore.taskManager.SetNextTask(gameCore.taskTitle);
                    return TaskReturnVal.ExitTask;
                }
            }

            return TaskReturnVal.None;
        }

        /// <summary>
        /// 描画処理を実行します。
        /// </summary>
        /// <param name="graphics">GraphicsDeviceManagerオブジェクトです。</param>
        /// <param name="content">ContentManagerオブジェクトです。</param>
        /// <param name="soundBank">SoundBankオブジェクトです。</param>
        /// <param name="gameCore">GameCoreオブジェクトです。このオブジェクトを通してマネージャクラスを操作できます。</param>
        public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // The name label is drawn first, before the background and logo.
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 64, 32, 20, 32, -4, Microsoft.Xna.Framework.Graphics.Color.White, Microsoft.Xna.Framework.Graphics.Color.Blue, "TaskStartup");

            //背景のスプライトを貼り付けます。
            gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureScreen, 0, 0, 1280, 720, 0, 0, 1024, 1024, Microsoft.Xna.Framework.Graphics.Color.White, SpriteAttribute.None);

            //ロゴのスプライトを貼り付けます。
            gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureTitle, 128, 96, 720, 276, 0, 0, 512, 256, Microsoft.Xna.Framework.Graphics.Color.White, SpriteAttribute.None);

            //テキストオブジェクトを貼り付けます。
            gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 640 - ((stringPressAnyButton.Length * 28) / 2), 540, 24, 32, 4, Microsoft.Xna.Framework.Graphics.Color.White, Microsoft.Xna.Framework.Graphics.Color.Gray, stringPressAnyButton);

            // Drawn last so the fade covers everything, and only while the task manager is fading
            // in or out.
            if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
            {
                // The fade parameter is scaled to a byte alpha by truncation: 0.5 gives 127.5, so
                // alpha 127.
                byte alpha = (byte)(gameCore.taskManager.GetFadeParam() * 255f);
                gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Microsoft.Xna.Framework.Graphics.Color(0, 0, 0, alpha));
            }
        }


        /// <summary>
        /// ゲーム終了時処理を実行します。
        /// </summary>
        public void OnExiting()
        {
        }

        /// <summary>
        /// Its length drives the centering in Draw: 16 characters × 28 = 448, half is 224, so the
        /// text starts at 640 - 224 = 416.
        /// </summary>
        private string stringPressAnyButton = "PRESS ANY BUTTON";

    }
}
