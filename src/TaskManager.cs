/*
 * Runs one task at a time and switches tasks behind a fade. Update calls the current task; when it
 * reports ExitTask, a fade-out starts. When the fade-out completes, the current task is ended, the
 * task registered with SetNextTask is started and becomes current, and a fade-in follows.
 * GetFadeParam turns the fade counter into a 0..1 overlay strength for drawing. A null current
 * task is treated as a request to exit the application.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	/// <summary>
	/// Taskクラスを管理する
	/// </summary>
	public class TaskManager
	{
        private TaskBase taskCurrent;
        private TaskBase taskNext;
        /// <summary>
        /// FadeIn, None or FadeOut. The constructor starts in FadeIn with the counter at 0.
        /// </summary>
        private TaskManagerStatus status;

        /// <summary>
        /// The fade length in Update calls, and the calls counted so far within the current fade.
        /// </summary>
        private int fadeFrame;
        private int fadeFrameCnt;

        /// <summary>
		/// クラスを初期化する
		/// </summary>
		/// <param name="taskBoot"></param>
		public TaskManager(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore, TaskBase taskBoot, int fadeFrame)
		{
			taskCurrent = taskBoot;

            this.status = TaskManagerStatus.FadeIn;
            this.fadeFrame = fadeFrame;

			// タスクが無かったら処理終了
			if(taskBoot == null)
			{
				// A null boot task is not started, and the next Update reports Exit.
				return;
			}

			// 一番はじめのタスクを起動(constみたいな処理)
			taskBoot.Start(graphics, content, soundBank, gameCore);
		}

		/// <summary>
		/// 現在のタスクの処理を実行して、フェード終了の戻り値を返却する
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="graphics"></param>
		/// <param name="content"></param>
		/// <returns></returns>
		public TaskManagerReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
            // Update
            TaskReturnVal retVal;
            if (taskCurrent != null)
            {
			    retVal = taskCurrent.Update(gameTime, graphics, content, soundBank, gameCore);
            }
            else
            {
                // With no current task, for example after a fade-out with no next task set, the
                // manager reports that the application should exit.
                retVal = TaskReturnVal.ExitApp;
            }

            // 現在のタスクが終了するというデータならフェード開始
            if (retVal == TaskReturnVal.ExitTask)
            {
                if (this.status == TaskManagerStatus.FadeIn)
                {
                    if (fadeFrameCnt > fadeFrame)
                    {
                        fadeFrameCnt = 0;
                    }
                    else
                    {
                        // Mirrors the counter so the overlay keeps its level. With fadeFrame 30
                        // and 10 frames into the fade-in (strength 1 - 10/30), the fade-out
                        // continues from 20 (strength 20/30).
                        fadeFrameCnt = fadeFrame - fadeFrameCnt;
                    }
                }
                else
                {
                    // Outside a fade-in, including an ExitTask received during a fade-out, the
                    // fade-out restarts from clear.
                    fadeFrameCnt = 0;
                }

				this.status = TaskManagerStatus.FadeOut;
            }

            if (this.status == TaskManagerStatus.FadeIn)
            {
                // フェードイン
                if (fadeFrameCnt == fadeFrame)
                {
                    fadeFrameCnt = 0;

                    this.status = TaskManagerStatus.None;
                }
                else
                {
                    fadeFrameCnt++;
                }
            }
            else if (this.status == TaskManagerStatus.FadeOut)
            {
                // フェードアウト
                if (fadeFrameCnt == fadeFrame)
                {
                    // End and Start run in the same call, so the old task is torn down before the
                    // next one is set up. SetNextTask must be called before this point, or the
                    // current task becomes null.
                    taskCurrent.End(graphics, content, soundBank, gameCore);

                    if (taskNext != null)
                    {
                        taskNext.Start(graphics, content, soundBank, gameCore);
                    }

                    taskCurrent = taskNext;
                    taskNext = null;

                    this.status = TaskManagerStatus.FadeIn;
                    fadeFrameCnt = 0;
                }
                else
                {
                    fadeFrameCnt++;
                }
            }

            if (retVal == TaskReturnVal.ExitApp)
            {
                return TaskManagerReturnVal.Exit;
            }

            return TaskManagerReturnVal.None;
		}

        public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            if (taskCurrent != null)
            {
                taskCurrent.Draw(gameTime, graphics, content, soundBank, gameCore);
            }
        }

		public void OnExiting()
		{
			if (taskCurrent != null)
			{
				taskCurrent.OnExiting();
			}
        }

        public TaskManagerStatus GetStatus()
        {
            return this.status;
        }

        public float GetFadeParam()
        {
            // No fade in progress means no overlay.
            if (this.status == TaskManagerStatus.None)
            {
                return 0;
            }

            // Guards the division below. A zero fade length also ends a fade-in on its first
            // Update.
            if(this.fadeFrame == 0)
            {
                return 0;
            }

            float retVal = 0;

            if(this.status == TaskManagerStatus.FadeIn)
            {
                // A fade-in goes from 1 down to 0 and a fade-out from 0 up to 1. With fadeFrame 20
                // and 5 counted, this is 0.75 during a fade-in and 0.25 during a fade-out.
                retVal = 1.0f - (float)fadeFrameCnt / (float)fadeFrame;
            }
            else
            {
                retVal = (float)fadeFrameCnt / (float)fadeFrame;
            }

            return retVal;
        }

        public void SetNextTask(TaskBase taskNext)
        {
            this.taskNext = taskNext;
        }

        /// <summary>
        /// This also changes the length of any fade in progress.
        /// </summary>
        public void SetFadeFrame(int fadeFrame)
        {
            this.fadeFrame = fadeFrame;
        }
	}
}
