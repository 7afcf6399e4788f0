/*
 * Scrollable list widget drawn on a UserInterfaceBase frame. It puts a nine-slice cursor around
 * the selected row and shows arrow sprites when rows lie above or below the visible window. select
 * is the cursor's index within the window and display is the first visible row, so the chosen item
 * is select + display. Size messages recompute the cursor edges and how many 36-pixel rows fit.
 * Input messages move the cursor or scroll and report the result through Command and Sound
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	public class UserInterfaceList : UserInterfaceBase
	{
		public enum TextAlign
		{
			Left,
			Right,
			Center
		}

		public enum TextMode
		{
			Normal,
			FontDictionary
		}

		private TextMode textMode;
		private TextAlign textAlign;

		private int select;
		private int display;
		private int displayMax;
		private List<string> item = new List<string>();

		private float[] x = new float[4];
		private float[] y = new float[4];
		/// <summary>
		/// Source-texture edges of the cursor slices: 16-pixel corners around a 32-pixel middle.
		/// </summary>
		private float[] t = new float[4];

		public UserInterfaceList()
		{
			t[0] = 0.0f;
			t[1] = 16.0f;
			t[2] = 48.0f;
			t[3] = 64.0f;
		}

		public override void Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
		}
		
		public override void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			int x;
			int y;

			DrawFrame(gameTime, graphics, content, soundBank, gameCore);

			x = 0;
			// The first row starts 22 pixels below the frame's top.
			y = top + 20 + 2;
			for(int i = display; i < (display + displayMax); i++)
			{
				if (i == item.Count)
				{
					break;
				}

				if (i == select + display)
				{
					if ((this.status & UserInterfaceStatus.Active) != 0)
					{
						// The cursor box starts 8 pixels above the row and is 48 pixels tall, with
						// 16-pixel corner bands at top and bottom.
						this.y[0] = y - 2 - 4 - 2;
						this.y[1] = this.y[0] + 16;
						this.y[2] = this.y[0] + 32 + 4 + 12 - 16;
						this.y[3] = this.y[0] + 32 + 4 + 12;
						// Nine slices: corners keep their size, while the edges and middle stretch
						// to the box set by x and y.
						for (int j = 0; j < 3; j++)
						{
							for (int k = 0; k < 3; k++)
							{
								gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureUserinterfaceCursor, (int)this.x[k], (int)this.y[j], (int)(this.x[k + 1] - this.x[k]), (int)(this.y[j + 1] - this.y[j]), (int)t[k], (int)t[j], (int)(t[k + 1] - t[k]), (int)(t[j + 1] - t[j]), Color.White, SpriteAttribute.None);
							}
						}
					}
				}
				
				if (textMode == TextMode.Normal)
				{
					if (textAlign == TextAlign.Left)
					{
						x = left + 20;
					}
					else if (textAlign == TextAlign.Right)
					{
						// Width is estimated at 16 pixels per character here and at 32 in
						// FontDictionary mode.
						x = right - 20 - (item[i].Length * 16);
					}
					else if (textAlign == TextAlign.Center)
					{
						x = (right + left) / 2 - (item[i].Length * 16 / 2);
					}
					gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFont, x, y, 20, 32, -4, Color.White, Color.White, item[i]);
				}
				else if (textMode == TextMode.FontDictionary)
				{
					if (textAlign == TextAlign.Left)
					{
						x = left + 20;
					}
					else if (textAlign == TextAlign.Right)
					{
						x = right - 20 - (item[i].Length * 32);
					}
					else if (textAlign == TextAlign.Center)
					{
						x = (right + left) / 2 - (item[i].Length * 32 / 2);
					}
					gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary, x, y, 32, 32, 0, Color.White, Color.White, item[i]);
				}

				y += 36;
			}

			if (display > 0)
			{
				// The up arrow appears when rows are hidden above; the flipped one below appears
				// when rows are hidden underneath.
				gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureUserinterfaceListScroll, right - 32 - 8, top + 8, 32, 32, 0, 0, 32, 32, Color.White, SpriteAttribute.None);
			}
			if ((display + displayMax) < item.Count)
			{
				gameCore.drawManager.DrawSprite2D(graphics, content, gameCore.effectSprite2D, gameCore.textureUserinterfaceListScroll, right - 32 - 8, bottom - 32 - 8, 32, 32, 0, 0, 32, 32, Color.White, SpriteAttribute.VerticalReverse);
			}
		}

		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			Boolean change;

			change = false;
			base.Message(message, userinterface, param1, param2);

			if (message == UserInterfaceMessage.Size)
			{
				x[0] = left + 8;
				x[1] = left + 8 + 16;
				x[2] = right - 8 - 16;
				x[3] = right - 8;
				// Rows that fit: with top 0 and bottom 400, (400 - 40) / 36 gives 10.
				displayMax = (bottom - top - 40) / 36;
			}
			else if (message == UserInterfaceMessage.Input)
			{
				// Input codes: 4 confirms with the item index, 5 cancels, 0 moves up, and 1 moves
				// down.
				if (param1 == 4)
				{
					SendMessage(UserInterfaceMessage.Command, 0, select + display);
					SendMessage(UserInterfaceMessage.Sound, 1, 0);
				}
				else if (param1 == 5)
				{
					SendMessage(UserInterfaceMessage.Command, 1, 0);
					SendMessage(UserInterfaceMessage.Sound, 1, 1);
				}
				else
				{
					// Every item fits, so only the cursor moves.
					if (item.Count <= displayMax)
					{
						if (param1 == 0)
						{
							if (select > 0)
							{
								select--;
								change = true;
							}
						}
						else if (param1 == 1)
						{
							if (select < (item.Count - 1))
							{
								select++;
								change = true;
							}
						}
					}
					else
					{
						// Otherwise the cursor moves inside the window and scrolls at its edges:
						// 12 items with 10 rows let display reach at most 2.
						if (param1 == 0)
						{
							if (select > 0)
							{
								select--;
								change = true;
							}
							else if (display > 0)
							{
								display--;
								change = true;
							}
						}
						else if (param1 == 1)
						{
							if (select < (displayMax - 1))
							{
								select++;
								change = true;
							}
							else if (display < (item.Count - displayMax))
							{
								display++;
								change = true;
							}
						}
					}

					// Only an actual move reports the new item index, so pressing past either end
					// stays silent.
					if (change == true)
					{
						SendMessage(UserInterfaceMessage.Command, 2, select + display);
						SendMessage(UserInterfaceMessage.Sound, 1, 2);
					}
				}
			}
		}

		/// <summary>
		/// Resets the position with the items; Put adds items without touching the position.
		/// </summary>
		public void Clear()
		{
			item.Clear();
			select = 0;
			display = 0;
		}

		public void Put(string item)
		{
			this.item.Add(item);
		}

		public void SetTextMode(TextMode textMode)
		{
			this.textMode = textMode;
		}

		public void SetTextAlign(TextAlign textAlign)
		{
			this.textAlign = textAlign;
		}

		public int GetSelect()
		{
			return select + display;
		}
	}
}
