using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ignition;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TormeBex;

// The stand-in holds static state (pads, sign-in, trial), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TormeBex.Tests
{
    /// <summary>
    /// The game as Program.Main starts it, advanced one frame at a time, with the console (the
    /// stand-in's speaker) captured.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public readonly Game1 Game;
        public readonly GameCore Core;
        readonly StringWriter console = new StringWriter();
        readonly TextWriter consoleBefore = Console.Out;

        public Harness()
        {
            for (int i = 0; i < 4; i++) GamePad.SetState((PlayerIndex)i, new GamePadState());
            Guide.SimulateTrialMode = true;
            SignedInGamer.SignedInGamers.SignOutAll();
            Console.SetOut(console);
            Game = new Game1();
            Game.RunOneFrame();
            Core = (GameCore)Private(Game, "gameCore");
        }

        public static object Private(object owner, string field)
        {
            return owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public object CurrentTask { get { return Private(Core.taskManager, "taskCurrent"); } }
        public List<DrawCall> Drawn { get { return Game.GraphicsDevice.DrawCalls; } }
        public string Console_ { get { return console.ToString(); } }

        /// <summary>The strings drawn this frame with the ASCII font, read back from the cells' texture coordinates.</summary>
        public List<string> Texts()
        {
            List<string> texts = new List<string>();
            foreach (DrawCall call in Drawn)
            {
                object texture;
                if (call.Effect != Core.effectSprite2D || !call.Parameters.TryGetValue("tex0_Tex", out texture) || texture != Core.textureFont) continue;
                char[] text = new char[call.PrimitiveCount / 2];
                for (int i = 0; i < text.Length; i++)
                {
                    Vector2 uv = ((VertexPositionColorTexture)call.Vertices[i * 6]).TextureCoordinate;
                    text[i] = (char)(Math.Round(uv.X * 16) + Math.Round(uv.Y * 16) * 16);
                }
                texts.Add(new string(text));
            }
            return texts;
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !Game.HasExited; i++) Game.RunOneFrame();
        }

        /// <summary>Runs frames until the task manager has finished fading into the current task.</summary>
        public void Settle()
        {
            for (int i = 0; i < 300 && Core.taskManager.GetStatus() != TaskManagerStatus.None; i++) Frames(1);
        }

        public void Hold(PlayerIndex pad, params Buttons[] buttons)
        {
            GamePad.SetState(pad, new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons));
        }

        public void Release(PlayerIndex pad) { GamePad.SetState(pad, new GamePadState()); }

        /// <summary>One press: held for a frame, then released for a frame.</summary>
        public void Press(PlayerIndex pad, params Buttons[] buttons)
        {
            Hold(pad, buttons);
            Frames(1);
            Release(pad);
            Frames(1);
        }

        /// <summary>From the start screen to a settled title, by pad one.</summary>
        public void ToTitle()
        {
            Settle();
            Press(PlayerIndex.One, Buttons.A);
            Settle();
        }

        public void Dispose()
        {
            Console.SetOut(consoleBefore);
        }
    }
}
