/*
 * Polls one gamepad each frame and folds its buttons, d-pad, left stick and triggers into an int
 * bit mask of InputButton flags, then works out which bits became pressed or released since the
 * previous poll. Initialize picks the pad. Update must then be called once per frame before the
 * query methods, which only read the masks Update stored. Update also counts down a vibration
 * started by Vibration and turns the motors off when the count runs out. A static helper finds the
 * first pad that is pressing a button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	/// <summary>
	/// インプットマネージャー
	/// </summary>
	public class InputManager
	{
		private PlayerIndex playerIndex;
		/// <summary>
		/// Bit mask of everything held this frame; the Old copy keeps last frame's mask so that
		/// edges can be found.
		/// </summary>
		private int statePressed;
		private int statePressedOld;
		/// <summary>
		/// Edge masks recomputed on each Update: bits that went from released to held, and bits
		/// that went from held to released.
		/// </summary>
		private int stateDown;
		private int stateUp;

		/// <summary>
		/// Frames left before Update stops the motors; zero means no countdown is running.
		/// </summary>
		private int vibrationTime;

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(PlayerIndex playerIndex)
		{
			this.playerIndex = playerIndex;
			this.statePressed = 0;
			this.statePressedOld = 0;
			this.stateDown = 0;
			this.stateUp = 0;

			this.vibrationTime = 0;
		}

		/// <summary>
		/// ゲームパッドの状態を更新する
		/// </summary>
		public void Update()
		{
			// 古い入力状態を保存
			statePressedOld = statePressed;

			// 入力カウンタを初期化
			statePressed = 0;

			// Xinputのゲームパッドの状態が変更されたら、
			// ここに変更を告知します
			if (GamePad.GetState(playerIndex).DPad.Up == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.Up;
			}
			if (GamePad.GetState(playerIndex).DPad.Down == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.Down;
			}
			if (GamePad.GetState(playerIndex).DPad.Left == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.Left;
			}
			if (GamePad.GetState(playerIndex).DPad.Right == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.Right;
			}

			// The left stick sets the same direction bits as the d-pad, using 0.1 as a dead zone,
			// so either input reads as the same direction.
			if (GamePad.GetState(playerIndex).ThumbSticks.Left.Y >= 0.1f)
			{
				statePressed |= (int)InputButton.Up;
			}
			if (GamePad.GetState(playerIndex).ThumbSticks.Left.Y <= -0.1f)
			{
				statePressed |= (int)InputButton.Down;
			}
			if (GamePad.GetState(playerIndex).ThumbSticks.Left.X <= -0.1f)
			{
				statePressed |= (int)InputButton.Left;
			}
			if (GamePad.GetState(playerIndex).ThumbSticks.Left.X >= 0.1f)
			{
				statePressed |= (int)InputButton.Right;
			}

			if (GamePad.GetState(playerIndex).Buttons.A == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.A;
			}
			if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.B;
			}
			if (GamePad.GetState(playerIndex).Buttons.X == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.X;
			}
			if (GamePad.GetState(playerIndex).Buttons.Y == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.Y;
			}
			if (GamePad.GetState(playerIndex).Buttons.LeftShoulder == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.LeftShoulder;
			}
			if (GamePad.GetState(playerIndex).Buttons.RightShoulder == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.RightShoulder;
			}
			if (GamePad.GetState(playerIndex).Buttons.LeftStick == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.LeftStick;
			}
			if (GamePad.GetState(playerIndex).Buttons.RightStick == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.RightStick;
			}

			if (GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.Start;
			}
			if (GamePad.GetState(playerIndex).Buttons.Back == ButtonState.Pressed)
			{
				statePressed |= (int)InputButton.Back;
			}

			// Analog triggers count as pressed from 0.1 of their travel.
			if (GamePad.GetState(playerIndex).Triggers.Left >= 0.1f)
			{
				statePressed |= (int)InputButton.LeftTrigger;
			}
			if (GamePad.GetState(playerIndex).Triggers.Right >= 0.1f)
			{
				statePressed |= (int)InputButton.RightTrigger;
			}

			// 前回押していなくて今押しているキー
			stateDown = ((statePressed ^ statePressedOld) & statePressed);
			// 前回押していて今押していないキー
			stateUp = ((statePressed ^ statePressedOld) & (~statePressed));

			// A time of zero or less passed to Vibration is never counted down, so the motors keep
			// the values last set.
			if (vibrationTime > 0)
			{
				vibrationTime--;

				if (vibrationTime == 0)
				{
					GamePad.SetVibration(playerIndex, 0, 0);
				}
			}
		}

		/// <summary>
		/// ゲームパッドの状態を返す
		/// </summary>
		/// <returns>ゲームパッドの状態</returns>
		public int GetStatePressed()
		{
			// Returns the whole mask so callers can test several buttons at once; it stays the
			// same until the next Update.
			return statePressed;
		}

		/// <summary>
		/// ゲームパッドの状態を返す
		/// </summary>
		/// <returns>ゲームパッドの状態</returns>
		public bool GetStatePressed(InputButton inputButton)
		{
			if ((statePressed & (int)inputButton) != 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// ゲームパッドの押した状態を返す
		/// </summary>
		/// <returns>ゲームパッドの押した状態</returns>
		public int GetStateDown()
		{
			// A bit is set here for a single Update only: if last frame held Up and A and this
			// frame holds A and B, the XOR gives Up and B, so this mask holds B and the up mask
			// holds Up.
			return stateDown;
		}

		/// <summary>
		/// ゲームパッドの押した状態を返す
		/// </summary>
		/// <returns>ゲームパッドの押した状態</returns>
		public bool GetStateDown(InputButton inputButton)
		{
			if ((stateDown & (int)inputButton) != 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// ゲームパッドの放した状態を返す
		/// </summary>
		/// <returns>ゲームパッドの放した状態</returns>
		public int GetStateUp()
		{
			return stateUp;
		}

		/// <summary>
		/// ゲームパッドの放した状態を返す
		/// </summary>
		/// <returns>ゲームパッドの放した状態</returns>
		public bool GetStateUp(InputButton inputButton)
		{
			if ((stateUp & (int)inputButton) != 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// コントローラのバイブレーションを起動する
		/// </summary>
		public void Vibration(float leftMotor, float rightMotor, int vibrationTime)
		{
			// The time is counted in Update calls, so a value of 60 lasts sixty polls.
			GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
			this.vibrationTime = vibrationTime;
		}

		/// <summary>
		/// コントロールしているプレイヤーインデックスを得る
		/// </summary>
		/// <returns>プレイヤーインデックス</returns>
		public static int GetControlPlayerIndex()
		{
			// Scans pads One to Four in order and returns the index of the first pad with a
			// trigger past 0.1 or any listed button held, or -1 if none; the d-pad and sticks are
			// not checked, so moving them alone does not select a pad.
			for (int i = (int)PlayerIndex.One; i <= (int)PlayerIndex.Four; i++)
			{
				PlayerIndex playerIndex = (PlayerIndex)i;

				if (GamePad.GetState(playerIndex).Triggers.Left >= 0.1f) return (int)playerIndex;
				if (GamePad.GetState(playerIndex).Triggers.Right >= 0.1f) return (int)playerIndex;

				if (GamePad.GetState(playerIndex).Buttons.Back == ButtonState.Pressed) return (int)playerIndex;
				if (GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed) return (int)playerIndex;
				if (GamePad.GetState(playerIndex).Buttons.RightStick == ButtonState.Pressed) return (int)playerIndex;
				if (GamePad.GetState(playerIndex).Buttons.LeftStick == ButtonState.Pressed) return (int)playerIndex;
				if (GamePad.GetState(playerIndex).Buttons.RightShoulder == ButtonState.Pressed) return (int)playerIndex;
				if (GamePad.GetState(playerIndex).Buttons.LeftShoulder == ButtonState.Pressed) return (int)playerIndex;
				if (GamePad.GetState(playerIndex).Buttons.Y == ButtonState.Pressed) return (int)playerIndex;
				if (GamePad.GetState(playerIndex).Buttons.X == ButtonState.Pressed) return (int)playerIndex;
				if (GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed) return (int)playerIndex;
				if (GamePad.GetState(playerIndex).Buttons.A == ButtonState.Pressed) return (int)playerIndex;
			}
			return -1;
		}
	}
}
