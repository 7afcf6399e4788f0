/*
 * Runs a script of comma-separated lines as a per-frame state machine. It fades up to four images
 * in and out, reveals text over time, starts and stops music and voice through an audio manager,
 * and hands custom commands to a callback the caller supplies. Update is meant to be called once
 * per frame. It dispatches on the current status, and each handler returns true when this frame's
 * work is finished. A false return loops again in the same call, so lines that take no time run
 * back to back until one enters a waiting state. Draw renders images, then text, from the frame
 * and frameCnt counters that the waiting states advance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace TormeBex
{
	/// <summary>
	/// One image slot; status None with name "null" marks it empty, and x, y, width and height give
	/// the on-screen rectangle the texture is stretched into.
	/// </summary>
	public struct ScenarioNovelImage
	{
		public ScenarioNovelImageStatus status;
		public String name;
		public int x;
		public int y;
		public int width;
		public int height;

		public void Initialize()
		{
			status = ScenarioNovelImageStatus.None;
			name = "null";
			x = 0;
			y = 0;
			width = 0;
			height = 0;
		}
	}
	
	/// <summary>
	/// Text block built from "text" lines; length is the sum of their character counts and sets how
	/// fast the reveal runs.
	/// </summary>
	public struct ScenarioNovelText
	{
		public List<String> text;
		public int x;
		public int y;
		public int length;

		public void Initialize()
		{
			text = new List<String>();
			x = 0;
			y = 0;
			length = 0;
		}
	}

	public struct ScenarioNovelSound
	{
		public String bgm;
		public String voice;
		
		public void Initialize()
		{
			bgm = "null";
			voice = "null";
		}
	}

	/// <summary>
	/// The voice cue name is header plus number as four digits: header "v_" with number 12 plays
	/// "v_0012", and number then becomes 13.
	/// </summary>
	public struct ScenarioNovelConsecutiveVoice
	{
		public String header;
		public int number;

		public void Initialize()
		{
			header = "";
			number = 0;
		}
	}

	public struct ScenarioNovelExpansionCommandData
	{
		public String command;
		public String param;
		
		public void Initialize()
		{
			command = "";
			param = "";
		}
	}

	public class ScenarioNovel
	{
		/// <summary>
		/// Returning true ends the command and moves to the next line; returning false keeps it
		/// pending, and it is called again on the next frame.
		/// </summary>
		public delegate Boolean ScenarioNovelExpansionCommand(String command, String param);

		private int scriptPtr;
		private List<String> script = new List<string>();

		private int frame;
		private int frameCnt;
		private ScenarioNovelStatus status;

		private ScenarioNovelExpansionCommand expansionCommand;

		private ScenarioNovelText text;

		/// <summary>
		/// Four slots, chosen by the second numeric field of an "image" line.
		/// </summary>
		private ScenarioNovelImage[] image = new ScenarioNovelImage[4];
		private ScenarioNovelSound sound;
		private ScenarioNovelConsecutiveVoice[] consecutiveVoice = new ScenarioNovelConsecutiveVoice[8];
		private ScenarioNovelExpansionCommandData expansionCommandData;

		/// <summary>
		/// Maps image names to Texture2D objects registered through SetTexture.
		/// </summary>
		private Hashtable imageTexture = new Hashtable();
		/// <summary>
		/// One colour shared by every image; DrawImage overwrites its alpha for each slot before
		/// drawing.
		/// </summary>
		private Color colorImage = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		public ScenarioNovel()
		{
		}
		
		public void Initialize(List<String> script)
		{
			scriptPtr = 0;
			this.script = script;

			frame = 0;
			frameCnt = 0;
			status = ScenarioNovelStatus.Command;
			expansionCommand = null;

			text.Initialize();
			for (int i = 0; i < image.Length; i++)
			{
				image[i].Initialize();
			}
			sound.Initialize();
			for (int i = 0; i < consecutiveVoice.Length; i++)
			{
				consecutiveVoice[i].Initialize();
			}
			expansionCommandData.Initialize();

			imageTexture.Clear();

			// Restores full opacity, since DrawImage leaves the last alpha it used in this shared
			// colour.
			colorImage.R = 255;
			colorImage.G = 255;
			colorImage.B = 255;
			colorImage.A = 255;
		}
		
		public ScenarioNovelReturnVal Update(InputManager inputManager, AudioManager audioManager)
		{
			Boolean cont;

			cont = true;
			// Keeps going while handlers return false, so a run of instant commands finishes
			// within a single Update call.
			do
			{
				if (scriptPtr == script.Count) break;

				if (status == ScenarioNovelStatus.Command)
				{
					cont = ProcessCommand(inputManager, audioManager);
				}
				else if (status == ScenarioNovelStatus.Image)
				{
					cont = ProcessImage(inputManager, audioManager);
				}
				else if (status == ScenarioNovelStatus.Text)
				{
					cont = ProcessText(inputManager, audioManager);
				}
				else if (status == ScenarioNovelStatus.Waittime)
				{
					cont = ProcessWaittime(inputManager, audioManager);
				}
				else if (status == ScenarioNovelStatus.Waitkeypress)
				{
					cont = ProcessWaitkeypress(inputManager, audioManager);
				}
				else if (status == ScenarioNovelStatus.TrialEnd)
				{
					cont = ProcessTrialEnd(inputManager, audioManager);
				}
				else if (status == ScenarioNovelStatus.ExpansionCommand)
				{
					cont = ProcessExpansionCommand(inputManager, audioManager);
				}
			}
			while (cont == false);

			// Also true after a trial end jumps the pointer to the end, which ends the script.
			if (scriptPtr == script.Count)
			{
				return ScenarioNovelReturnVal.Terminate;
			}

			return ScenarioNovelReturnVal.None;
		}

		public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			DrawImage(gameTime, graphics, content, soundBank, gameCore);
			DrawText(gameTime, graphics, content, soundBank, gameCore);
		}

		/// <summary>
		/// Hashtable.Add throws if the name is already registered, so each name can be set only
		/// once between Initialize calls.
		/// </summary>
		public void SetTexture(String name, Texture2D texture)
		{
			imageTexture.Add(name, texture);
		}

		public void SetExpansionCommand(ScenarioNovelExpansionCommand expansionCommand)
		{
			this.expansionCommand = expansionCommand;
		}

		private Boolean ProcessCommand(InputManager inputManager, AudioManager audioManager)
		{
			String[] param;
			String paramImageName;
			int paramImageNo;
			int paramImageX;
			int paramImageY;
			int paramImageWidth;
			int paramImageHeight;
			String paramText;
			int paramWaitFrame;
			String paramBgm;
			String paramVoice;
			int paramConsecutiveVoiceNo;
			String paramSound;

			// The line is split on every comma, so a text or name field cannot contain a comma
			// itself.
			param = script[scriptPtr].Split(',');

			if (param[0] == "image")
			{
				paramImageName = param[1];
				paramImageNo = int.Parse(param[2]);
				paramImageX = int.Parse(param[3]);
				paramImageY = int.Parse(param[4]);
				paramImageWidth = int.Parse(param[5]);
				paramImageHeight = int.Parse(param[6]);

				// The slot already shows this image, so the line is consumed with no fade.
				if (paramImageName == image[paramImageNo].name)
				{
					scriptPtr++;
				}
				else
				{
					// A different image is shown: fade it out first without advancing scriptPtr.
					// After the fade the slot is None, the same line runs again, and the new image
					// fades in.
					if (image[paramImageNo].status == ScenarioNovelImageStatus.Show)
					{
						image[paramImageNo].status = ScenarioNovelImageStatus.Fadeout;
						EnterStatusImage();
					}
					else if (image[paramImageNo].status == ScenarioNovelImageStatus.None)
					{
						image[paramImageNo].status = ScenarioNovelImageStatus.Fadein;
						image[paramImageNo].name = paramImageName;
						image[paramImageNo].x = paramImageX;
						image[paramImageNo].y = paramImageY;
						image[paramImageNo].width = paramImageWidth;
						image[paramImageNo].height = paramImageHeight;
						// The fade happens now; the loop continues into ProcessImage within this
						// same call because this method returns false.
						EnterStatusImage();
						scriptPtr++;
					}
				}
			}
			else if (param[0] == "textdisplay")
			{
				int paramTextX;
				int paramTextY;

				paramTextX = int.Parse(param[1]);
				paramTextY = int.Parse(param[2]);
				
				text.x = paramTextX;
				text.y = paramTextY;

				scriptPtr++;
			}
			else if (param[0] == "textbegin")
			{
				// Consumes the line and changes nothing.
				scriptPtr++;
			}
			else if (param[0] == "textend")
			{
				// The number of frames over which the collected text is revealed.
				paramWaitFrame = int.Parse(param[1]);

				frame = paramWaitFrame;
				frameCnt = 0;
				EnterStatusText();

				scriptPtr++;
			}
			else if (param[0] == "text")
			{
				paramText = param[1];

				// Each "text" line becomes one row, drawn 36 pixels below the one before.
				text.text.Add(paramText);
				text.length += paramText.Length;

				scriptPtr++;
			}
			else if (param[0] == "bgm")
			{
				paramBgm = param[1];

				// Naming the current track again does nothing, so the music continues
				// uninterrupted.
				if (sound.bgm != paramBgm)
				{
					// Naming "null" stops the current track and stores "null", so the same track
					// named again restarts.
					if (sound.bgm != "null")
					{
						audioManager.RequestStop(sound.bgm);
					}
					if (paramBgm != "null")
					{
						audioManager.RequestPlay(paramBgm);
					}
					sound.bgm = paramBgm;
				}

				scriptPtr++;
			}
			else if (param[0] == "voice")
			{
				paramVoice = param[1];
				
				if (sound.voice != paramVoice)
				{
					if (sound.voice != "null")
					{
						audioManager.RequestStop(sound.voice);
					}
					if (paramVoice != "null")
					{
						audioManager.RequestPlay(paramVoice);
					}
					sound.voice = paramVoice;
				}

				scriptPtr++;
			}
			else if (param[0] == "setconsecutivevoice")
			{
				paramConsecutiveVoiceNo = int.Parse(param[1]);

				consecutiveVoice[paramConsecutiveVoiceNo].header = param[2];
				consecutiveVoice[paramConsecutiveVoiceNo].number = int.Parse(param[3]);

				scriptPtr++;
			}
			else if (param[0] == "consecutivevoice")
			{
				paramConsecutiveVoiceNo = int.Parse(param[1]);
				paramVoice = consecutiveVoice[paramConsecutiveVoiceNo].header + consecutiveVoice[paramConsecutiveVoiceNo].number.ToString("D4");
				consecutiveVoice[paramConsecutiveVoiceNo].number++;

				if (sound.voice != paramVoice)
				{
					if (sound.voice != "null")
					{
						audioManager.RequestStop(sound.voice);
					}
					if (paramVoice != "null")
					{
						audioManager.RequestPlay(paramVoice);
						sound.voice = paramVoice;
					}
				}

				scriptPtr++;
			}
			else if (param[0] == "se")
			{
				paramSound = param[1];

				// Sound effects are not tracked, so each "se" line plays again even if the same
				// sound is already playing.
				if (paramSound != "null")
				{
					audioManager.RequestPlay(paramSound);
				}

				scriptPtr++;
			}
			else if (param[0] == "waittime")
			{
				paramWaitFrame = int.Parse(param[1]);

				frame = paramWaitFrame;
				frameCnt = 0;
				// scriptPtr stays on this line; ProcessWaittime moves past it once the wait has
				// finished.
				EnterStatusWaittime();
			}
			else if (param[0] == "waitkeypress")
			{
				// The line is consumed only after the A button is pressed.
				EnterStatusWaitkeypress();
			}
			else if (param[0] == "trialend")
			{
				EnterStatusTrialEnd();
			}
			else if (param[0] == "expansioncommand")
			{
				// Both a command and a parameter field must be present.
				expansionCommandData.command = param[1];
				expansionCommandData.param = param[2];
				EnterExpansionCommand();
			}
			else
			{
				// 不明な行は読み飛ばす
				scriptPtr++;
			}

			// Returning false lets Update dispatch the next step within the same frame.
			return false;
		}
		/// <summary>
		/// Counts frameCnt up to frame, which is 30. On the call that finds them equal, every
		/// fading slot finishes together: Fadein becomes Show and Fadeout is cleared to empty. Then
		/// commands resume in the same call.
		/// </summary>
		private Boolean ProcessImage(InputManager inputManager, AudioManager audioManager)
		{
			Boolean cont;

			cont = false;
			if (frameCnt == frame)
			{
				for (int i = 0; i < image.Length; i++)
				{
					if (image[i].status == ScenarioNovelImageStatus.Fadein)
					{
						image[i].status = ScenarioNovelImageStatus.Show;
					}
					else if (image[i].status == ScenarioNovelImageStatus.Fadeout)
					{
						image[i].Initialize();
					}
				}

				EnterStatusCommand();
				cont = false;
			}
			else
			{
				frameCnt++;
				cont = true;
			}

			return cont;
		}
		/// <summary>
		/// Always returns true, so after the reveal ends the next command waits for the following
		/// frame; the text stays drawn until a wait command clears it.
		/// </summary>
		private Boolean ProcessText(InputManager inputManager, AudioManager audioManager)
		{
			// A pressed alone this frame skips the text reveal to its end.
			if (inputManager.GetStateDown() == (int)InputButton.A)
			{
				frameCnt = frame;
			}
			if (frameCnt == frame)
			{
				EnterStatusCommand();
			}
			else
			{
				frameCnt++;
			}
			
			return true;
		}
		private Boolean ProcessWaittime(InputManager inputManager, AudioManager audioManager)
		{
			if (frameCnt == frame)
			{
				// Clears the collected text so that the next block starts empty.
				TextClear();
				
				EnterStatusCommand();
				scriptPtr++;
			}
			else
			{
				frameCnt++;
			}

			return true;
		}
		private Boolean ProcessWaitkeypress(InputManager inputManager, AudioManager audioManager)
		{
			if (inputManager.GetStateDown() == (int)InputButton.A)
			{
				TextClear();

				EnterStatusCommand();
				scriptPtr++;
			}

			return true;
		}
		/// <summary>
		/// Guide.IsTrialMode comes from XNA GamerServices. In trial mode the pointer jumps to the
		/// end, so Update returns Terminate; a full game continues past the line.
		/// </summary>
		private Boolean ProcessTrialEnd(InputManager inputManager, AudioManager audioManager)
		{
			if (Guide.IsTrialMode)
			{
				scriptPtr = script.Count;
			}
			else
			{
				EnterStatusCommand();
				scriptPtr++;
			}

			return false;
		}
		private Boolean ProcessExpansionCommand(InputManager inputManager, AudioManager audioManager)
		{
			Boolean ret;
			
			ret = true;
			// With no callback set, the command counts as done and is skipped.
			if (expansionCommand != null)
			{
				ret = expansionCommand(expansionCommandData.command, expansionCommandData.param);
			}
			if (ret)
			{
				EnterStatusCommand();
				scriptPtr++;
			}
			else
			{
				// Still pending: end this frame and call the callback again on the next one.
				return true;
			}

			return false;
		}

		private void EnterStatusCommand()
		{
			status = ScenarioNovelStatus.Command;
		}
		private void EnterStatusImage()
		{
			status = ScenarioNovelStatus.Image;
			// Every image fade lasts 30 frames.
			frame = 30;
			frameCnt = 0;
		}
		private void EnterStatusText()
		{
			status = ScenarioNovelStatus.Text;
		}
		private void EnterStatusWaittime()
		{
			status = ScenarioNovelStatus.Waittime;
		}
		private void EnterStatusWaitkeypress()
		{
			status = ScenarioNovelStatus.Waitkeypress;
		}
		private void EnterStatusTrialEnd()
		{
			status = ScenarioNovelStatus.TrialEnd;
		}
		private void EnterExpansionCommand()
		{
			status = ScenarioNovelStatus.ExpansionCommand;
		}

		private void TextClear()
		{
			text.text.Clear();
			text.length = 0;
		}

		private void DrawImage(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			for (int i = 0; i < image.Length; i++)
			{
				if (image[i].status != ScenarioNovelImageStatus.None)
				{
					Texture2D texture;
					
					// The name must have been registered with SetTexture, because the texture's
					// size is read below.
					texture = (Texture2D)imageTexture[image[i].name];
					
					if (image[i].status == ScenarioNovelImageStatus.Fadein)
					{
						// The alpha follows the fade progress: with frameCnt 15 of 30, fade-in
						// gives 127 and fade-out gives 128.
						colorImage.A = (byte)((frameCnt * 255) / frame);
					}
					else if (image[i].status == ScenarioNovelImageStatus.Fadeout)
					{
						colorImage.A = (byte)(255 - (frameCnt * 255) / frame);
					}
					else
					{
						colorImage.A = 255;
					}

					gameCore.drawManager.DrawSprite2D
					(
						graphics,
						content,
						gameCore.effectSprite2D,
						texture,
						image[i].x,
						image[i].y,
						image[i].width,
						image[i].height,
						0,
						0,
						texture.Width,
						texture.Height,
						colorImage,
						SpriteAttribute.None
					);
				}
			}
		}
		private void DrawText(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
		{
			int charCnt;
			int textCnt;
			int paramTextDisplay;

			if (status == ScenarioNovelStatus.Text)
			{
				// Reveals characters in proportion to elapsed frames: length 40, frame 20 and
				// frameCnt 5 show 10 characters.
				paramTextDisplay = (text.length * frameCnt) / frame;
			}
			else
			{
				paramTextDisplay = text.length;
			}

			textCnt = 0;
			// Spends the character budget line by line and cuts the last line short. With lines
			// "Hello" and "World" and a budget of 7, it draws "Hello" and then "Wo".
			while (paramTextDisplay > 0)
			{
				charCnt = text.text[textCnt].Length;
				if (paramTextDisplay >= charCnt)
				{
					gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary, text.x, text.y + 36 * textCnt, 32, 32, 4, Color.White, Color.White, text.text[textCnt]);
				}
				else
				{
					gameCore.drawManager.DrawText(graphics, content, gameCore.effectSprite2D, gameCore.textureFontJpSet, gameCore.fontDictionary, text.x, text.y + 36 * textCnt, 32, 32, 4, Color.White, Color.White, text.text[textCnt].Substring(0, paramTextDisplay));
				}

				paramTextDisplay -= charCnt;
				textCnt++;
			}
		}
	}
}
