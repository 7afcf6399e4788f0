/*
 * Runs the title screen. Start takes the input and audio managers from gameCore and builds a
 * five-row menu. The menu reports choices through the Message callback, which stores the row in
 * uiCommand and hides the list. Each Update reads the input, yields to the system guide, and
 * handles the trial-mode purchase button. It then turns a stored row into the next task and an
 * ExitTask or ExitApp result, otherwise updating the menu and audio. Draw paints the background,
 * pilot and title images, the menu, a trial-mode hint, and a black fade while the task manager is
 * switching.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace TormeBex
{
    /// <summary>
    /// タイトル表示のタスクです。
    /// </summary>
    public class TaskTitle : TaskBase
    {
        /// <summary>
        /// -1 means no choice is pending. Message writes the chosen row here, and Update consumes
        /// it and resets it to -1.
        /// </summary>
        int uiCommand = -1;
        List<UserInterfaceBase> userinterfaceList = new List<UserInterfaceBase>();

        string stringMenuList1 = "GAME START";
        string stringMenuList2 = "INTRODUCTION";
        string stringMenuList3 = "CREDIT";
        string stringMenuList4 = "NETWORK";
        string stringMenuList5 = "EXIT";

        Color colorFontUpper = new Color( 0, 0, 255, 255 );
        Color colorFontLower = new Color( 255, 255, 255, 255 );


        /// <summary>
        /// Set once a transition is requested, so later Update calls cannot request a second one.
        /// Only Start clears it.
        /// </summary>
        bool isExit;

        public InputManager inputManager;
        public AudioManager audioManager;
        private UserInterfaceBridge uiBridge;
        private UserInterfaceList uiList;


        /// <summary>
        /// タスクの開始時に呼び出されます。
        /// </summary>
        public void Start
            (
            GraphicsDeviceManager graphics,
            ContentManager content,
            SoundBank soundBank,
            GameCore gameCore
            )
        {
            // フラグをクリアします。
            isExit = false;


            // Inputを初期化します。
            inputManager = gameCore.inputManager;
            audioManager = gameCore.audioManager;
            inputManager.Initialize( gameCore.currentPlayerIndex );
            audioManager.Initialize();


            // ユーザーインターフェースを設定します。
            uiBridge = new UserInterfaceBridge( new UserInterfaceBridge.MessageBridge( Message ) );

            uiList = new UserInterfaceList();
            uiList.SetOwner( uiBridge );
            uiList.SetStatus( UserInterfaceStatus.Show );
            uiList.SetRect( 815 + 0, 448 + 0, 1105, 632 + 0 );
            uiList.SetTextMode( UserInterfaceList.TextMode.Normal );
            uiList.Clear();
            // The order of these Put calls sets the command numbers 0 to 4 that Update checks, so
            // reordering them changes where each row leads.
            uiList.Put( stringMenuList1 );
            uiList.Put( stringMenuList2 );
            uiList.Put( stringMenuList3 );
            uiList.Put( stringMenuList4 );
            uiList.Put( stringMenuList5 );
            userinterfaceList.Add( uiList );

            UserInterfaceManager.Active( userinterfaceList, uiList );

            // Reset here so a command left over from an earlier visit to the title does not fire
            // at once.
            uiCommand = -1;
        }

        /// <summary>
        /// タスクの終了の時に呼び出されます。
        /// </summary>
        public void End
            (
            GraphicsDeviceManager graphics,
            ContentManager content,
            SoundBank soundBank,
            GameCore gameCore
            )
        {
            // ユーザーインターフェースを片付けます。
            userinterfaceList.Clear();
        }

        /// <summary>
        /// タスクの更新を実行します。
        /// </summary>
        public TaskReturnVal Update
            (
            GameTime gameTime,
            GraphicsDeviceManager graphics,
            ContentManager content,
            SoundBank soundBank,
            GameCore gameCore
            )
        {
            // ユーザーの入力を確認します。
            inputManager.Update();


            // ガイド表示中は抜けます。
            if ( Guide.IsVisible )
            {
                return TaskReturnVal.None;
            }


            // トライアルモードでゲームを購入する処理です。
            if ( Guide.IsTrialMode == true )
            {
                // In trial mode, an X press is consumed here whether or not the player is signed
                // in. The menu never sees it that frame.
                if ( inputManager.GetStateDown() == (int)InputButton.X )
                {
                    if ( IsSignin( gameCore ) == true )
                    {
                        Guide.ShowMarketplace( gameCore.currentPlayerIndex );
                    }

                    return TaskReturnVal.None;
                }
            }


            // タスクを終了します。
            if ( isExit == false )
            {
                // The values 0 to 4 match the order of the Put calls in Start. Each branch clears
                // uiCommand and sets isExit before naming the next task.
                if ( uiCommand == 0 )
                {
                    uiCommand = -1;

                    isExit = true;
                    gameCore.taskManager.SetNextTask( gameCore.taskShooting );
                    return TaskReturnVal.ExitTask;
                }
                else if ( uiCommand == 1 )
                {
                    uiCommand = -1;

                    isExit = true;
                    gameCore.taskManager.SetNextTask( gameCore.taskIntroduction );
                    return TaskReturnVal.ExitTask;
                }
                else if ( uiCommand == 2 )
                {
                    uiCommand = -1;

                    isExit = true;
                    gameCore.taskManager.SetNextTask( gameCore.taskCredit );
                    return TaskReturnVal.ExitTask;
                }
                else if ( uiCommand == 3 )
                {
                    uiCommand = -1;

                    isExit = true;
                    gameCore.taskManager.SetNextTask( gameCore.taskNetworkConnect );
                    return TaskReturnVal.ExitTask;
                }
                else if ( uiCommand == 4 )
                {
                    uiCommand = -1;

                    // Exit names no next task and returns ExitApp instead of ExitTask.
                    isExit = true;
                    gameCore.taskManager.SetNextTask( null );
                    return TaskReturnVal.ExitApp;
                }
            }

            // ユーザーインターフェースを更新します。
            UserInterfaceManager.Update( gameTime, graphics, content, soundBank, gameCore, inputManager, userinterfaceList );


            // 音声の実行を更新します。
            audioManager.RequestExecute( soundBank );


            return TaskReturnVal.None;
        }

        /// <summary>
        /// タスクの描画を実行します。
        /// </summary>
        public void Draw
            (
            GameTime gameTime,
            GraphicsDeviceManager graphics,
            ContentManager content,
            SoundBank soundBank,
            GameCore gameCore
            )
        {
            // 背景を描画します。
            gameCore.drawManager.DrawSprite2D
                (
                graphics,
                content,
                gameCore.effectSprite2D,
                gameCore.textureScreen,
                0, 0, 1280, 720,
                    0, 0, 1024, 1024,
                Color.White,
                SpriteAttribute.None
                );
            gameCore.drawManager.DrawSprite2D
                (
                graphics,
                content,
                gameCore.effectSprite2D,
                gameCore.texturePilot,
                496, 0, 720, 720,
                    0, 0, 512, 512,
                Color.White,
                SpriteAttribute.None
                );
            gameCore.drawManager.DrawSprite2D
                (
                graphics,
                content,
                gameCore.effectSprite2D,
                gameCore.textureTitle,
                96, 300, 540, 220,
                    0, 0, 512, 256,
                Color.White,
                SpriteAttribute.None
                );

            // ユーザーインターフェースを描画します。
            UserInterfaceManager.Draw( gameTime, graphics, content, soundBank, gameCore, userinterfaceList );

            // Guide.IsTrialModeで、ゲームを購入する処理をするときのメッセージです。
            if ( Guide.IsTrialMode == true )
            {
                // The hint shows under the same two conditions Update checks before opening the
                // marketplace.
                if ( IsSignin( gameCore ) == true )
                {
                    gameCore.drawManager.DrawText( graphics, content,
                        gameCore.effectSprite2D,
                        gameCore.textureFont,
                        64 + 0, 656 + 0,
                        20, 32, -4,
                        Color.White,
                        Color.White,
                        "X Button : Show Marketplace"
                        );
                }
            }

            // タスクが実行中でないときは、フェードを描画します。
            if ( gameCore.taskManager.GetStatus() != TaskManagerStatus.None )
            {
                Byte fade = ( Byte )( gameCore.taskManager.GetFadeParam() * 255.0f );
                gameCore.drawManager.DrawFade( graphics, content, gameCore.effectColor, new Color( 0, 0, 0, fade ) );
            }
        }

        /// <summary>
        /// (未使用)
        /// </summary>
        public void OnExiting()
        {
        }

        /// <summary>
        /// メニューからのメッセージを処理します。
        /// </summary>
        void Message( UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2 )
        {
            // Only a Command message from uiList with param1 0 is handled, and param2 carries the
            // chosen row.
            if ( userinterface == uiList )
            {
                if ( message == UserInterfaceMessage.Command )
                {
                    if ( param1 == 0 )
                    {
                        // 部品1のコマンドの値として数値を受け取ります。
                        uiCommand = param2;

                        // 部品を非表示状態に遷移します。
                        uiList.SetStatus( UserInterfaceStatus.None );
                    }
                }
            }
        }

        /// <summary>
        /// 現在のプレイヤーがサインインしているかを確認します。
        /// </summary>
        bool IsSignin( GameCore gameCore )
        {
            // Returns false when no signed-in gamer has the current player index, including when
            // nobody is signed in.
            bool isSignin = false;
            foreach ( SignedInGamer gamer in Gamer.SignedInGamers )
            {
                if ( gamer.PlayerIndex == gameCore.currentPlayerIndex )
                {
                    isSignin = true;
                    break;
                }
            }

            return isSignin;
        }
    }
}
