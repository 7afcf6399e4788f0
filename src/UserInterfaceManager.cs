/*
 * Routes pad buttons to a stack of UI screens and updates and draws them. The last entry in the
 * list is the top screen. Update sends that screen at most one button per frame, only if it is
 * active, then updates every shown screen in list order. Draw draws the shown screens in the same
 * order, so later entries are drawn after earlier ones. Active moves a screen to the end of the
 * list, making it the top.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    public class UserInterfaceManager
    {
        // 更新
        public static void Update
        (
            GameTime gameTime,
            GraphicsDeviceManager graphics,
            ContentManager content,
            SoundBank soundBank,
            GameCore gameCore,
            InputManager inputManager,
            List<UserInterfaceBase> listUserInterface
        )
        {
            //----入力----
            // 未入力
            int buttonIndex = -1;

            // サンプリング
            if ((inputManager.GetStateDown() & (int)InputButton.Up) != 0)
                buttonIndex = 0;
            else
            if ((inputManager.GetStateDown() & (int)InputButton.Down) != 0)
                buttonIndex = 1;
            else
            if ((inputManager.GetStateDown() & (int)InputButton.Left) != 0)
                buttonIndex = 2;
            else
            if ((inputManager.GetStateDown() & (int)InputButton.Right) != 0)
                buttonIndex = 3;
            else
            if ((inputManager.GetStateDown() & (int)InputButton.A) != 0)
                buttonIndex = 4;
            else
            if ((inputManager.GetStateDown() & (int)InputButton.B) != 0)
                buttonIndex = 5;
            else
            if ((inputManager.GetStateDown() & (int)InputButton.X) != 0)
                buttonIndex = 6;
            else
            if ((inputManager.GetStateDown() & (int)InputButton.Y) != 0)
                buttonIndex = 7;

            // 入力の送信
            if (buttonIndex != -1)
            {
                // Buttons are tested in the order Up, Down, Left, Right, A, B, X, Y, and only the
                // first one set is sent, as index 0 to 7. For example, Up and A together send only
                // 0. The list must not be empty whenever a button is pressed.
                UserInterfaceBase uiBase = listUserInterface[listUserInterface.Count - 1];
                // An inactive top screen gets no input, even if a screen below it is active.
                if ((uiBase.status & UserInterfaceStatus.Active) != 0)
                    uiBase.SendMessage(UserInterfaceMessage.Input, buttonIndex, 0);
            }

            // Shown screens are updated whether or not they are active.
            foreach (UserInterfaceBase uiBase in listUserInterface)
            {
                if ((uiBase.status & UserInterfaceStatus.Show) != 0)
                {
                    // 更新
                    uiBase.Update(gameTime, graphics, content, soundBank, gameCore);
                }
            }
        }//Update()

        // 描画
        public static void Draw
        (
            GameTime gameTime,
            GraphicsDeviceManager graphics,
            ContentManager content,
            SoundBank soundBank,
            GameCore gameCore,
            List<UserInterfaceBase> listUserInterface
        )
        {
            // Only the Show flag matters here; the Active flag does not affect drawing.
            foreach (UserInterfaceBase uiBase in listUserInterface)
            {
                if ((uiBase.status & UserInterfaceStatus.Show) != 0)
                {
                    // 描画
                    uiBase.Draw(gameTime, graphics, content, soundBank, gameCore);
                }
            }
        }//Draw()

        // UIのアクティブ変更
        public static void Active(List<UserInterfaceBase> listUserInterface, UserInterfaceBase active)
        {
            // 非アクティブにする
            foreach (UserInterfaceBase uiBase in listUserInterface)
            {
                // Every screen that currently has the Active flag gets an Active message with 0,
                // including the target itself if it is already active.
                if ((uiBase.status & UserInterfaceStatus.Active) != 0) 
                    uiBase.SendMessage(UserInterfaceMessage.Active, 0, 0);                
            }

            // アクティブに変更
            listUserInterface.Remove(active);
            // Remove followed by Add moves the screen to the end of the list. If it was absent,
            // Remove does nothing and the screen is simply appended.
            listUserInterface.Add(active);
            // This is sent after the move, so the screen is already on top when it gets the Active
            // message with 1.
            active.SendMessage(UserInterfaceMessage.Active, 1, 0);
        }//Active()

    }//UserInterfaceManager
}//TormeBex
