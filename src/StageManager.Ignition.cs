/*
 * Tracks the stage's score and statistics and a charge gauge. OnEvent feeds it events, Update
 * advances its timers once per frame, and Draw renders the HUD. The charge moves from None to
 * Charge to Release to Wait and back to None: every 20 Charge events raise the level, up to 7, and
 * releasing at level 1 or higher starts a 300-frame phase. That phase is followed by a cooldown of
 * 120 frames per level. Score events are multiplied by level + 1, and OnEvent returns -1 except
 * for the Get events, which return a counter.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	public class StageManager
	{
		private enum ChargeStatus
		{
			None,
			Charge,
			Release,
			Wait
		}

		private int score;
		private int shoot;
		private int destroy;
		/// <summary>
		/// Sum of the multiplier (chargeLevel + 1) over all Score events.
		/// </summary>
		private int rate;

		private int speed;
		private int recovery;

		private ChargeStatus chargeStatus;
		private int chargeLevel;
		private int chargeFrame;
		/// <summary>
		/// Progress counter measured against chargeFrame; the Draw gauge shows their ratio.
		/// </summary>
		private int chargeFrameCnt;

		private bool bonusTrigger;
		private int bonusTimeout;

		private bool timeDisp;
		private int time;

		private bool bonusDisp;
		private int bonusDispScore;
		private int bonusDispFrame;

		public StageManager()
		{
		}

		public void Update(GameCore gameCore)
		{
			// chargeFrame must be computed before chargeLevel is reset: releasing at level 3 gives
			// a 360-frame Wait.
			if (chargeStatus == ChargeStatus.Release)
			{
				chargeFrameCnt++;
				if (chargeFrameCnt == chargeFrame)
				{
					chargeStatus = ChargeStatus.Wait;
					chargeFrame = chargeLevel * 2 * 60;
					chargeFrameCnt = 0;
					chargeLevel = 0;
				}
			}
			else if (chargeStatus == ChargeStatus.Wait)
			{
				chargeFrameCnt++;
				if (chargeFrameCnt == chargeFrame)
				{
					chargeStatus = ChargeStatus.None;
					chargeFrameCnt = 0;
					chargeFrame = 0;
				}
			}

			// Opens a 30-frame window in which a second Bonus event pays out; otherwise it
			// expires.
			if (bonusTrigger)
			{
				bonusTimeout--;
				if (bonusTimeout == 0)
				{
					bonusTrigger = false;
				}
			}

			if (bonusDisp)
			{
				bonusDispFrame--;
				if (bonusDispFrame == 0)
				{
					bonusDisp = false;
					bonusDispScore = 0;
					bonusDispFrame = 0;
				}
			}
		}

		public void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
		{
			Color c;
			float rate;

			c = Color.White;
			rate = 0.0f;

			rate = (float)chargeFrameCnt / (float)chargeFrame;
			if (chargeStatus == ChargeStatus.Charge)
			{
				c = Color.Orange;
				// At the maximum level the gauge shows full, since no further charge progress is
				// counted.
				if (chargeLevel == 7)
				{
					rate = 1.0f;
				}
			}
			else if (chargeStatus == ChargeStatus.Release)
			{
				c = Color.Green;
				// During Release the gauge drains from full toward empty.
				rate = 1.0f - rate;
			}
			else if (chargeStatus == ChargeStatus.Wait)
			{
				c = Color.Blue;
			}
			gameCore.drawManager.DrawGauge(graphics, content, gameCore.effectColor, 64, 88, 418, 16, rate, Color.White, c, Color.White, Color.Gray, GaugeAttribute.Left);
			
			gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 64, 48, 24, 32, -2, Color.White, Color.Gray, "SCORE " + score.ToString("D8") + " [x" + (chargeLevel + 1) + "]");
			gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 64, 112, 24, 32, -2, Color.White, Color.Gray, ("SPEED " + (speed == 0 ? "HIGH" : "LOW")));

			if (recovery > 0)
			{
				// The recovery text blinks, visible for 15 frames and then hidden for 15.
				if (recovery / 15 % 2 == 0)
				{
					String str;
					String per;

					str = "R E C O V E R Y";
					// 600 counts as 100%: a recovery of 300 shows "50%".
					per = (((recovery * 100) / (30 * 20))).ToString() + "%";
					// Centred on a 1280-pixel width at 22 pixels per character: the 15-character
					// label starts at x 475.
					gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, (1280 - (str.Length * 22)) / 2, 328, 24, 32, -2, Color.White, Color.Gray, str);
					gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, (1280 - (per.Length * 22)) / 2, 360, 24, 32, -2, Color.White, Color.Gray, per);
				}
			}
			if (timeDisp)
			{
				// time counts frames at 60 per second: 3725 displays as "1:02.083".
				gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 930, 48, 24, 32, -2, Color.White, Color.Gray, ("TIME " + (time / 3600).ToString("D1") + ":" + (time / 60 % 60).ToString("D2") + "." + (((time % 60) * 1000 / 60)).ToString("D3")));
			}

			if (bonusDisp)
			{
				gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 64, 268, 24, 32, -2, Color.White, Color.Gray, "TECHNICAL BONUS");
				gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, 64, 300, 24, 32, -2, Color.White, Color.Gray, bonusDispScore.ToString());
			}
		}

		public int OnEvent(GameCore gameCore, StageEvent stageEvent, int param)
		{
			int ret;

			ret = -1;
			switch (stageEvent)
			{
				case StageEvent.Charge:
					// Counts only while not released or cooling down and below level 7; each
					// Charge event adds one frame toward the next level.
					if (chargeStatus != ChargeStatus.Release && chargeStatus != ChargeStatus.Wait && chargeLevel != 7)
					{
						if (chargeStatus == ChargeStatus.None)
						{
							chargeStatus = ChargeStatus.Charge;
							chargeFrame = 20;
							chargeFrameCnt = 0;
						}

						chargeFrameCnt++;
						if (chargeFrameCnt == chargeFrame)
						{
							chargeFrameCnt = 0;
							chargeLevel++;
							gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0005(gameCore, gameCore.gameObjectSet.gameObjectPlayer.position);
							gameCore.audioManager.RequestPlay("se_charge");
						}
					}
					break;
				case StageEvent.ChargeRelease:
					if (chargeStatus != ChargeStatus.None && chargeStatus != ChargeStatus.Release && chargeStatus != ChargeStatus.Wait)
					{
						// Releasing at level 0 stays in Charge and just restarts the count toward
						// the first level.
						if (chargeLevel == 0)
						{
							chargeFrameCnt = 0;
						}
						else
						{
							chargeStatus = ChargeStatus.Release;
							chargeFrame = 5 * 60;
							chargeFrameCnt = 0;
							gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0006(gameCore, gameCore.gameObjectSet.gameObjectPlayer.position);
							gameCore.audioManager.RequestPlay("se_chargerelease");
						}
					}
					break;
				// A reset during Charge drops the level with no cooldown; during Release it forces
				// a 1200-frame Wait.
				case StageEvent.ChargeReset:
					if (chargeStatus == ChargeStatus.Charge)
					{
						chargeStatus = ChargeStatus.None;
						chargeFrame = 0;
						chargeFrameCnt = 0;
						chargeLevel = 0;
					}
					else if (chargeStatus == ChargeStatus.Release)
					{
						chargeStatus = ChargeStatus.Wait;
						chargeFrame = 20 * 60;
						chargeFrameCnt = 0;
						chargeLevel = 0;
					}
					break;
				case StageEvent.Shoot:
					shoot++;
					break;
				case StageEvent.Speed:
					speed = param;
					break;
				case StageEvent.Recovery:
					recovery = param;
					break;
				case StageEvent.Score:
					// Points scale with charge: param 100 at level 2 adds 300.
					score += param * (chargeLevel + 1);
					rate += chargeLevel + 1;
					destroy++;
					break;
				case StageEvent.Bonus:
					// The first Bonus event only arms the window; a second one within 30 Updates
					// adds param to the score unmultiplied and shows it for 300 frames.
					if (bonusTrigger == false)
					{
						bonusTrigger = true;
						bonusTimeout = 30;
					}
					else
					{
						bonusTrigger = false;
						bonusDisp = true;
						bonusDispFrame = 5 * 60;
						bonusDispScore = param;
						score += param;

						gameCore.audioManager.RequestPlay("se_bonus");
					}
					break;
				case StageEvent.Time:
					if (timeDisp == false)
					{
						timeDisp = true;
					}
					time = param;
					break;
				case StageEvent.GetScore:
					ret = score;
					break;
				case StageEvent.GetShoot:
					ret = shoot;
					break;
				case StageEvent.GetDestroy:
					ret = destroy;
					break;
				case StageEvent.GetRate:
					ret = rate;
					break;
			}
			return ret;
		}
	}
}
