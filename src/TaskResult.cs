/*
 * Shows the result screen after a game. SetResult stores four figures, and Start picks up the
 * shared input and audio managers from gameCore and initializes them. Update waits for a Start
 * press, then names the title task as next and returns ExitTask once. Draw renders the backdrop,
 * the result banner, the four figures, a prompt and, during a task transition, a black fade. While
 * the Guide overlay is visible, Update returns None without acting.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;


namespace TormeBex
{
    public class TaskResult : TaskBase
    {
        /// <summary>
        /// Set on the first Start press so only one task switch is requested; later presses return
        /// None while the transition runs.
        /// </summary>
        private bool isExit;
        public InputManager inputManager;  // 入力マネージャ
        public AudioManager audioManager;  // サウンドマネージャ

        /// <summary>
        /// score, shoot, destroy and rate are filled by SetResult and keep their values across
        /// visits, since Start does not touch them; D8 pads to eight digits, so 1234 shows as
        /// 00001234.
        /// </summary>
        int score;
        int shoot;
        int destroy;
        /// <summary>
        /// Draw divides this by destroy to show an average.
        /// </summary>
        int rate;

        // 判定文字
        private Color colorFontUpper = new Color(0, 0, 255);
        private Color colorFontLower = new Color(255, 255, 255);

        /// <summary>
        /// 開始処理
        /// タスクを開始する時、開始処理を行う。
        /// </summary>
        /// <param name="graphics">グラフィック デバイスを管理するクラス</param>
        /// <param name="content">ゲームコンテンツを管理するクラス</param> 
        /// <param name="soundBank">音声リソースを管理するクラス</param>
        /// <param name="gameCore">ゲームのコア情報</param>
        public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // Cleared on every Start so a later visit to this screen can exit again.
            this.isExit = false;

            // 入力マネージャの生成
            this.inputManager = gameCore.inputManager;

            // サウンドマネージャの生成
            this.audioManager = gameCore.audioManager;

            // 入力マネージャの初期化                   
            this.inputManager.Initialize(gameCore.currentPlayerIndex);

            // サウンドマネージャの初期化
            this.audioManager.Initialize();

        }

        /// <summary>
        /// 終了処理
        /// タスクを終了する時、終了処理を行う。
        /// </summary>
        /// <param name="graphics">グラフィック デバイスを管理するクラス</param>
        /// <param name="content">ゲームコンテンツを管理するクラス</param> 
        /// <param name="soundBank">音声リソースを管理するクラス</param>
        /// <param name="gameCore">ゲームのコア情報</param>
        public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
        }

        /// <summary>
        /// 更新処理
        /// 入力に従って、データの更新・タスクの切り替えなどを行う
        /// </summary>
        /// <param name="gameTime">ゲーム経過平均時間</param>
        /// <param name="graphics">グラフィック デバイスを管理するクラス</param>
        /// <param name="content">ゲームコンテンツを管理するクラス</param> 
        /// <param name="soundBank">音声リソースを管理するクラス</param>
        /// <param name="gameCore">ゲームのコア情報</param>
        /// <returns>
        /// ・通常は、TaskReturnVal.Noneを返す
        /// ・タスクから終了させたい時は、TaskReturnVal.ExitTaskを返す
        /// </returns>
        public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // 入力マネージャ更新
            this.inputManager.Update();

            // コントローラ認識は必須
            if (Guide.IsVisible)
            {
                // Input was already updated above, but returning here while the Guide overlay is
                // visible keeps a Start press from switching tasks.
                return TaskReturnVal.None;
            }

            //---------------------
            // タイトルへ戻る
            if (isExit == false && inputManager.GetStateDown(InputButton.Start))
            {
                // 終了フラグ
                this.isExit = true;

                // The next task is registered before ExitTask is returned, so the task manager has
                // a target when it ends this task.
                gameCore.taskManager.SetNextTask(gameCore.taskTitle);

                // 呼び出し元に返すパラメータ
                return TaskReturnVal.ExitTask;
            }

            // 継続（特に切り替える必要なし）
            return TaskReturnVal.None;
        }

        /// <summary>
        /// 表示処理
        /// 画像/文字列等を表示する
        /// </summary>
        /// <param name="gameTime">ゲーム経過平均時間</param>
        /// <param name="graphics">グラフィック デバイスを管理するクラス</param>
        /// <param name="content">ゲームコンテンツを管理するクラス</param> 
        /// <param name="soundBank">音声リソースを管理するクラス</param>
        /// <param name="gameCore">ゲームのコア情報</param>
        public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            // 背景
            gameCore.drawManager.DrawSprite2D(graphics, content,
                                                gameCore.effectSprite2D,
                                                gameCore.textureScreen,
                                                0, 0, 1280, 720,
                                                0, 0, 1024, 1024,
                                                Color.White,
                                                SpriteAttribute.None);

            // リザルト表示
            gameCore.drawManager.DrawSprite2D(graphics, content,
                                                gameCore.effectSprite2D,
                                                gameCore.textureResult,
                                                128, 96, 800, 128,
                                                0, 0, 512, 128,
                                                Color.White,
                                                SpriteAttribute.None);
            // スコア
            gameCore.drawManager.DrawText(graphics, content,
                                                gameCore.effectSprite2D,
                                                gameCore.textureFont,
                                                640, 328,
                                                24, 32,
                                                -2,
                                                Color.White,
                                                Color.Gray,
                                                "       SCORE " + score.ToString("D8"));

            // ショット
            gameCore.drawManager.DrawText(graphics, content,
                                                gameCore.effectSprite2D,
                                                gameCore.textureFont,
                                                640, 392,
                                                24, 32,
                                                -2,
                                                Color.White,
                                                Color.Gray,
                                                "       SHOOT " + shoot.ToString("D8"));

            // ヒット
            gameCore.drawManager.DrawText(graphics, content,
                                                gameCore.effectSprite2D,
                                                gameCore.textureFont,
                                                640, 456,
                                                24, 32,
                                                -2,
                                                Color.White,
                                                Color.Gray,
                                                "     DESTROY " + destroy.ToString("D8"));

            // 命中率
            float f;
            // Guards the division below: with no destroys the line shows 0.000000.
            if (destroy == 0)
            {
                f = 0.0f;
            }
            else
            {
                // Example: rate 150 and destroy 4 give 37.5, printed by F6 as 37.500000 with the
                // current culture's decimal separator.
                f = (float)rate / (float)destroy;
            }

            // Each label here and above is 13 characters including its leading spaces and is drawn
            // at x 640, so the values begin at the same character position on every line.
            gameCore.drawManager.DrawText(graphics, content,
                                                gameCore.effectSprite2D,
                                                gameCore.textureFont,
                                                640, 520,
                                                24, 32,
                                                -2,
                                                Color.White,
                                                Color.Gray,
                                                "AVARAGE RATE " + f.ToString("F6"));

            // 案内
            gameCore.drawManager.DrawText(graphics, content,
                                                gameCore.effectSprite2D,
                                                gameCore.textureFont,
                                                343, 616,
                                                24, 32,
                                                -2,
                                                Color.White,
                                                Color.Gray,
                                                "PRESS START BUTTON TO TITLE");


            // フェードの描画を行う
            if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
            {
                // The fade parameter is scaled to 0..255 for the overlay alpha; 0.5 gives 127.5,
                // which the byte cast truncates to 127.
                byte param = (byte)(gameCore.taskManager.GetFadeParam() * 255.0f);
                // Drawn last so the black overlay dims everything drawn above it, and only while
                // the task manager reports a status other than None.
                gameCore.drawManager.DrawFade(graphics, content,
                                               gameCore.effectColor,
                                               new Color(0, 0, 0, param));
            }
        }

        /// <summary>
        /// 終了処理
        /// タスクから抜ける時の終了処理
        /// </summary>
        public void OnExiting()
        {
        }

        /// <summary>
        /// TaskShooting calls this with the stage manager's figures before switching here; nothing
        /// clears them, so they stay until the next call.
        /// </summary>
        public void SetResult(int score, int shoot, int destroy, int rate)
        {
            this.score = score;
            this.shoot = shoot;
            this.destroy = destroy;
            this.rate = rate;
        }
    }
}
