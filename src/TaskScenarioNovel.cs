/*
 * A task that runs a novel-style scenario script until the scenario signals the end, then switches
 * to the title task. SetScript supplies the script. Start resets input and audio, then passes the
 * script and the screen texture to the scenario. Update feeds input and the task's own audio
 * manager to the scenario, then flushes queued sounds. Draw paints a black background, the
 * scenario and the task manager's fade overlay.
 */
using System;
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
	/// シナリオノベルタスククラス
	/// </summary>
	public class TaskScenarioNovel : TaskBase
	{
        public InputManager inputManager = new InputManager();
        public AudioManager audioManager = new AudioManager();
        public ScenarioNovel scenario = new ScenarioNovel();

        private bool isExit;

        /// <summary>
        /// Set by SetScript before Start, which hands it to the scenario.
        /// </summary>
        private List<string> xmlScenario;

		/// <summary>
		/// 開始
		/// </summary>
		/// <param name="graphics">グラフィックマネージャ</param>
		/// <param name="content">コンテンツマネージャ</param>
		/// <param name="soundBank">サウンドバンク</param>
		/// <param name="gameCore">ゲームコア</param>
		public void Start(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			// このタスクのプロパティを初期化する
			this.isExit = false;

            // 入力機能の初期化
            this.inputManager.Initialize(gameCore.currentPlayerIndex);

            // オーディオの初期化
            this.audioManager.Initialize();

            // シナリオの起動
            this.scenario.Initialize(xmlScenario);
            this.scenario.SetTexture("screen", gameCore.textureScreen);
		}

		/// <summary>
		/// 終了
		/// </summary>
		public void End(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
            // サウンド再生終了
            this.audioManager.Stop(soundBank);

            // Forces a full garbage collection while the screen is fully faded out between tasks.
            GC.Collect();
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		public TaskReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
            // 入力情報更新
            this.inputManager.Update();

            // ガイドが表示中の時は止め
            if (Guide.IsVisible)
            {
                // While the system guide is shown, the scenario and the queued audio both pause;
                // input is still refreshed above.
                return TaskReturnVal.None;
            }

            // 終了してなかったら
			if (this.isExit == false)
			{
                ScenarioNovelReturnVal novelRetVal = ScenarioNovelReturnVal.None;
                novelRetVal = this.scenario.Update(this.inputManager, this.audioManager);

                if (novelRetVal == ScenarioNovelReturnVal.Terminate)
                {
                    // isExit stops further scenario updates during the fade-out that follows,
                    // while queued audio keeps being flushed. This frame itself returns before the
                    // flush.
                    this.isExit = true;
                    gameCore.taskManager.SetNextTask(gameCore.taskTitle);
                    return TaskReturnVal.ExitTask;
                }
			}

            // 予約されていたオーディオを再生
            audioManager.RequestExecute(soundBank);

            // 正常終了したいので
			return TaskReturnVal.None;
		}

		public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
            gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, Color.Black);

            // ここにシナリオの表示
            this.scenario.Draw(gameTime, graphics, content, soundBank, gameCore);

            // フェードしてるぜ<->
            if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
            {
                // The fade strength of 0..1 is scaled to an alpha: 0.5 gives 127 after the byte
                // cast truncates.
                byte fade = (byte)(gameCore.taskManager.GetFadeParam() * 255);
                gameCore.drawManager.DrawFade(graphics, content, gameCore.effectColor, new Color(0, 0, 0, fade));
            }
		}

		/// <summary>
		/// 終了処理を実行
		/// </summary>
		public void OnExiting()
		{
		}

        /// <param name="xmlScenario"></param>
        public void SetScript(List<string> xmlScenario)
        {
            this.xmlScenario = xmlScenario;
        }
	}
}
