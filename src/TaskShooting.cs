/*
 * Runs the shooting game as a task. Start binds the shared input and audio managers, creates the
 * scenario and camera, sets the projection and builds a fresh GameObjectSet; End stops sound,
 * tears the set down and forces a garbage collection. Each Update follows a fixed order: input,
 * camera, stage manager, collision reset, scenario, movement, collisions, reserve merge and queued
 * sound. It then runs the finish and quit checks that switch to the result or title task. Draw
 * paints layers back to front with the fade last.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;


namespace TormeBex
{
    public class TaskShooting : TaskBase
    {
        /// <summary>
        /// Once true, the collision pass and the finish and quit checks are skipped, while the rest
        /// of Update keeps running, so objects still move and draw during the transition.
        /// </summary>
        private bool isExit;
        public InputManager inputManager;                     // 入力マネージャ
        public AudioManager audioManager;                     // サウンドマネージャ
        /// <summary>
        /// Created anew on every Start; the value its Update returns decides when the game is
        /// finished.
        /// </summary>
        public ScenarioShooting scenario;                     // シナリオ
        /// <summary>
        /// Created on every Start and given its effects and position by CameraSetup.
        /// </summary>
        public SubjectivityCameraManager cameraManager;   // Subjectiveカメラマネージャ

        // Collision用一時変数
        private int collisionTime1 = 0;
        private int collisionTime2 = 0;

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
            // Cleared so a new session can end again.
            this.isExit = false;

            // 入力マネージャの生成
            this.inputManager = gameCore.inputManager;

            // サウンドマネージャの生成
            this.audioManager = gameCore.audioManager;

            // 入力マネージャの初期化
            this.inputManager.Initialize(gameCore.currentPlayerIndex);

            // サウンドマネージャの初期化
            this.audioManager.Initialize();

            // シナリオ
            this.scenario = new ScenarioShooting();

            // カメラマネージャ
            this.cameraManager = new SubjectivityCameraManager();

            // カメラ設定
            this.CameraSetup(gameCore);

            // オブジェクトマネージャと各オブジェクトを初期化する
            gameCore.gameObjectSet.Initialize(gameCore);

            // 背景
            gameCore.gameObjectSet.background.SetSize(2000.0f);
            // With size 2000 and speed 12 the background wraps every 2000 / 12 ≈ 166.7 updates,
            // first on update 167.
            gameCore.gameObjectSet.background.SetSpeed(12.0f);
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
            // サウンド再生終了
            this.audioManager.Stop(soundBank);

            // オブジェクトマネージャと各オブジェクトの終了処理を行う（リソースの解放など）
            gameCore.gameObjectSet.Terminate();

            // ガベージコレクション
            System.GC.Collect();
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

            // シナリオ
            ScenarioShootingReturnVal result = ScenarioShootingReturnVal.None;

            // カメラ行列を作成し、attitudeクラスのインスタンスにフォーカス移動命令を出す
            this.cameraManager.Update(gameCore);
            // 表示用CameraManager更新
            this.CreateMatrix(graphics, gameCore);

            // ステージ進行管理処理
            gameCore.gameObjectSet.stageManager.Update(gameCore);

            // 全オブジェクトの衝突判定用リストを初期化する
            gameCore.gameObjectSet.collisionPlayerAttack.Clear();
            // Both collision lists are emptied before the scenario, movement and checks run, so
            // they hold only this frame's entries.
            gameCore.gameObjectSet.collisionEnemyAttack.Clear();

            // シナリオの生存確認と発生
            result = this.scenario.Update(gameCore);

            //------------------
            // 共通更新処理

            // 背景
            gameCore.gameObjectSet.background.Update(gameCore);

            // プレイヤ
            if (Guide.IsVisible == false)
            {
                // While the Guide overlay is visible the player stands still, yet enemies, attacks
                // and effects keep moving.
                gameCore.gameObjectSet.gameObjectPlayer.Move(gameCore);
            }

            // 敵
            gameCore.gameObjectSet.gameObjectManager.Move(gameCore, gameCore.gameObjectSet.listEnemy);

            // プレイヤ攻撃
            gameCore.gameObjectSet.gameObjectManager.Move(gameCore, gameCore.gameObjectSet.listPlayerAttack);

            // 敵攻撃
            gameCore.gameObjectSet.gameObjectManager.Move(gameCore, gameCore.gameObjectSet.listEnemyAttack);

            // エフェクト
            gameCore.gameObjectSet.gameObjectManager.Move(gameCore, gameCore.gameObjectSet.listEffect);

            // Skipped once exit is flagged, so nothing is hit between the finish and the task
            // switch.
            if (this.isExit == false)
            {
                //---------------------
                // オブジェクト同士の衝突判定＆処理

                // オブジェクト同士の衝突判定を行う
                this.Collision(gameCore);
            }

            //---------------------
            // リザーブのリストをアクティブのリストに移動する

            // 敵
            foreach (GameObjectBase obj in gameCore.gameObjectSet.listReserveEnemy)
            {
                // Reserved objects are appended only after every move and collision pass. The
                // lists iterated above are therefore not changed during those passes, and new
                // objects start moving on the next update.
                gameCore.gameObjectSet.listEnemy.Add(obj);
            }
            // Clearing right after the copy keeps the same object from being appended again next
            // frame.
            gameCore.gameObjectSet.listReserveEnemy.Clear();

            // プレイヤ攻撃
            foreach (GameObjectBase obj in gameCore.gameObjectSet.listReservePlayerAttack)
            {
                // Same append-then-clear step for player attacks, and below for enemy attacks.
                gameCore.gameObjectSet.listPlayerAttack.Add(obj);
            }
            gameCore.gameObjectSet.listReservePlayerAttack.Clear();

            // 敵攻撃
            foreach (GameObjectBase obj in gameCore.gameObjectSet.listReserveEnemyAttack)
            {
                gameCore.gameObjectSet.listEnemyAttack.Add(obj);
            }
            gameCore.gameObjectSet.listReserveEnemyAttack.Clear();

            //---------------------
            // サウンド再生

            this.audioManager.RequestExecute(soundBank);

            // 終了処理を行う？
            if (this.isExit == false)
            {
                //---------------------
                // ゲームオーバー
                if (result == ScenarioShootingReturnVal.Finish)
                {
                    // 終了フラグ
                    this.isExit = true;

                    // 結果画面を表示
                    gameCore.taskResult.SetResult(
                        gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.GetScore, 0),
                        gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.GetShoot, 0),
                        gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.GetDestroy, 0),
                        gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.GetRate, 0));
                    // SetResult has already copied score, shoot, destroy and rate from the stage
                    // manager, so the result task has them before it starts. Because of the else
                    // below, a finish wins over Start plus Back in the same frame.
                    gameCore.taskManager.SetNextTask(gameCore.taskResult);

                    // 呼び出し元に返すパラメータ
                    return TaskReturnVal.ExitTask;
                }
                else

                //---------------------
                // 終了の判定
                if (inputManager.GetStatePressed(InputButton.Start) && inputManager.GetStatePressed(InputButton.Back))
                {
                    // 終了フラグ
                    this.isExit = true;

                    // 呼び出し元に返すパラメータ
                    gameCore.taskManager.SetNextTask(gameCore.taskTitle);

                    // 呼び出し元に返すパラメータ
                    return TaskReturnVal.ExitTask;
                }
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
            gameCore.gameObjectSet.background.Draw(graphics, content, gameCore);

            // プレイヤ
            gameCore.gameObjectSet.gameObjectPlayer.Draw(graphics, content, gameCore);

            // 敵
            gameCore.gameObjectSet.gameObjectManager.Draw(graphics, content, gameCore, gameCore.gameObjectSet.listEnemy);

            // プレイヤ攻撃
            gameCore.gameObjectSet.customDraw_Bullet.Begin(graphics, content, gameCore, gameCore.modelSprite3D);
            // Each attack list is drawn between its own Begin and End pair of customDraw_Bullet
            // with modelSprite3D, apart from the models drawn before and after.
            gameCore.gameObjectSet.gameObjectManager.Draw(graphics, content, gameCore, gameCore.gameObjectSet.listPlayerAttack);
            gameCore.gameObjectSet.customDraw_Bullet.End(graphics, content);

            // 敵攻撃
            gameCore.gameObjectSet.customDraw_Bullet.Begin(graphics, content, gameCore, gameCore.modelSprite3D);
            // A second Begin/End pair wraps the enemy attacks.
            gameCore.gameObjectSet.gameObjectManager.Draw(graphics, content, gameCore, gameCore.gameObjectSet.listEnemyAttack);
            gameCore.gameObjectSet.customDraw_Bullet.End(graphics, content);

            // エフェクト
            gameCore.gameObjectSet.gameObjectManager.Draw(graphics, content, gameCore, gameCore.gameObjectSet.listEffect);

            // ステージ管理
            gameCore.gameObjectSet.stageManager.Draw(graphics, content, gameCore);

            // フェードの描画を行う
            if (gameCore.taskManager.GetStatus() != TaskManagerStatus.None)
            {
                // Same fade as the result screen: a parameter of 0.5 gives alpha 127.
                byte param = (byte)(gameCore.taskManager.GetFadeParam() * 255.0f);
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

        /////////////////////////////////////////////////////////////
        // private member

        private void CameraSetup(GameCore gameCore)
        {
            // カメラの距離を画角に合わせて自動算出する
            float distance = 180.0f / (float)System.Math.Tan(MathHelper.ToRadians(45.0f * 0.5f));

            // 行列を作成するカメラ
            this.cameraManager.EffectClear();
            // Only these three effects are handed to the camera manager; effectSprite2D and
            // effectColor are not.
            this.cameraManager.EffectSet(gameCore.effectNormalMap);
            this.cameraManager.EffectSet(gameCore.effectPhong);
            this.cameraManager.EffectSet(gameCore.effectPhongReflection);
            this.cameraManager.SetLookAt(Vector3.Zero);
	
            // distance is 180 / tan(22.5°) ≈ 434.6. With the 45° vertical field of view set below,
            // the plane through the look-at point then spans 360 units top to bottom and 640
            // across at 1280:720. The far clip is ten times that distance, about 4346.
            this.cameraManager.SetPosition(new Vector3(0.0f, distance, 0.0005f));   // Z軸に極端に近いのはXNAのバグが原因

            // matProjection行列作成
            gameCore.matrixProjection = Matrix.CreatePerspectiveFieldOfView(
                                        MathHelper.ToRadians(45.0f),    // 視野角
                                        1280.0f / 720.0f,               // アスペクト比
                                        1.0f,                           // ニアクリップ値
                                        distance * 10.0f);              // ファークリップ値
        }

        /// <summary>
        /// 表示のためのマトリクスを生成する
        /// </summary>
        /// <param name="graphics">グラフィック デバイスを管理するクラス</param>
        /// <param name="gameCore">ゲームのコア情報</param>
        private void CreateMatrix(GraphicsDeviceManager graphics, GameCore gameCore)
        {
            // マトリクスを取得
            gameCore.matrixView = cameraManager.CreateMatrix();
            // The inverse view matrix maps camera space to world space; clearing M41 to M43, XNA's
            // translation row, leaves only the camera's rotation.
            gameCore.matrixViewInverse = Matrix.Invert(gameCore.matrixView);

            // 回転成分だけ取り出す
            gameCore.matrixViewInverse.M41 = gameCore.matrixViewInverse.M42 = gameCore.matrixViewInverse.M43 = 0.0f;
            gameCore.matrixViewInverse.M44 = 1.0f;
        }

        /// <summary>
        /// オブジェクト同士の衝突判定および処理
        /// </summary>
        /// <param name="gameCore">ゲームのコア情報</param>
        private void Collision(GameCore gameCore)
        {
            // 衝突判定カウンタ初期化
            collisionTime1 = 0;
            // Both counters restart at 0 on every call and are passed by ref, the first to the
            // player-attack check and the second to the enemy-attack check. Once the player is
            // defeated, only the player-attack-versus-enemy check runs.
            collisionTime2 = 0;

            // プレイヤ攻撃と敵
            gameCore.gameObjectSet.gameObjectManager.CollisionCheck(
                gameCore,
                gameCore.gameObjectSet.listEnemy,
                gameCore.gameObjectSet.listPlayerAttack,
                gameCore.gameObjectSet.collisionPlayerAttack,
                ref collisionTime1);

            // プレイヤの衝突判定
            if (gameCore.gameObjectSet.gameObjectPlayer.IsDefeat() == false)
            {
                // プレイヤと敵（体当たり）
                gameCore.gameObjectSet.gameObjectManager.CollisionCheck(
                    gameCore,
                    gameCore.gameObjectSet.gameObjectPlayer,
                    gameCore.gameObjectSet.listEnemy);

                // プレイヤと敵攻撃
                gameCore.gameObjectSet.gameObjectManager.CollisionCheck(
                    gameCore,
                    gameCore.gameObjectSet.gameObjectPlayer,
                    gameCore.gameObjectSet.listEnemyAttack,
                    gameCore.gameObjectSet.collisionEnemyAttack,
                    ref collisionTime2);
            }
        }
    }
}
