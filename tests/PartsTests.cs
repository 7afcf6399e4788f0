/*
 * Each test builds one part on its own, drives it frame by frame and checks its output against
 * worked numbers: drawn quads read back as screen pixels, transitions as value lists, the camera
 * as an eye position, and shots as their private direction and speed. Parts that draw take the
 * Harness core, its content and its graphics device, whose draw calls the harness records; the
 * thread test runs with no Harness at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TormeBex.Tests
{
    /// <summary>The parts offered to callers that no screen uses yet, each through its own class.</summary>
    public class PartsTests
    {
        /// <summary>
        /// Parts draw with the core's GraphicsDeviceManager, fetched through Harness.Private.
        /// </summary>
        static GraphicsDeviceManager Graphics(Harness h) { return (GraphicsDeviceManager)Harness.Private(h.Core, "graphics"); }

        /// <summary>
        /// Vertices hold objects, so each corner is cast; index 0 is a quad's top left and index 4
        /// the corner across from it in these tests.
        /// </summary>
        static VertexPositionColorTexture Corner(DrawCall call, int index) { return (VertexPositionColorTexture)call.Vertices[index]; }

        // Screen pixels of a quad's top left corner (DrawManager works in clip space).
        static float X(DrawCall call) { return (Corner(call, 0).Position.X + 1) * 640; }
        /// <summary>
        /// Clip x -1 and y 1 give pixel (0, 0); x 1 and y -1 give (1280, 720).
        /// </summary>
        static float Y(DrawCall call) { return (1 - Corner(call, 0).Position.Y) * 360; }

        /// <summary>
        /// Compares to two decimal places, as the camera math runs in float.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.Equal(expected.X, actual.X, 2);
            Assert.Equal(expected.Y, actual.Y, 2);
            Assert.Equal(expected.Z, actual.Z, 2);
        }

        [Fact]
        public void TelopDrawsAHalfBlackBarAndItsTextScrollingLeftAPixelAFrameRepeatedAcrossTheScreen()
        {
            using (Harness h = new Harness())
            {
                Telop telop = new Telop();
                Func<List<DrawCall>> draw = () =>
                {
                    h.Game.GraphicsDevice.Clear(Color.Black);
                    telop.Draw(Graphics(h), h.Game.Content, h.Core);
                    return h.Drawn;
                };
                // With no string set the telop draws nothing, not even its bar.
                Assert.Empty(draw());

                telop.SetString("遠い未来"); // four glyphs of the Japanese font, 128 pixels
                List<DrawCall> calls = draw();
                DrawCall bar = calls[0];
                Assert.Same(h.Core.effectColor, bar.Effect);
                // The bar starts 32 pixels off the top left and reaches x 1312, y 76, so it
                // overhangs the 1280-wide screen by 32 on each side.
                Assert.Equal(-32, X(bar), 3);
                Assert.Equal(-32, Y(bar), 3);
                Assert.Equal(1312, (Corner(bar, 4).Position.X + 1) * 640, 3);
                Assert.Equal(76, (1 - Corner(bar, 4).Position.Y) * 360, 3);
                // Alpha 128 of 255 gives the half-black bar.
                Assert.Equal(new Color(0, 0, 0, 128), Corner(bar, 0).Color);
                Assert.Equal(new Color(0, 0, 0, 128), Corner(bar, 4).Color);

                List<DrawCall> glyphs = calls.Skip(1).ToList();
                Assert.Equal(40, glyphs.Count); // 0, 128, ... 1152: ten copies
                for (int i = 0; i < glyphs.Count; i++)
                {
                    Assert.Same(h.Core.effectSprite2D, glyphs[i].Effect);
                    Assert.Same(h.Core.textureFontJp0, glyphs[i].Parameters["tex0_Tex"]);
                    // Copies follow each other with no gap, so glyph i of the whole run sits at
                    // 32·i: the fifth glyph, first of the second copy, is at 128.
                    Assert.Equal(32 * i, X(glyphs[i]), 3);
                    Assert.Equal(40, Y(glyphs[i]), 3);
                }

                for (int i = 0; i < 5; i++) telop.Update(h.Core);
                glyphs = draw().Skip(1).ToList();
                Assert.Equal(44, glyphs.Count); // -5 ... 1275: eleven copies
                Assert.Equal(-5, X(glyphs[0]), 3);
                // The last glyph is the fourth of the copy at 1275: 1275 + 3·32 = 1371.
                Assert.Equal(1275 + 96, X(glyphs[43]), 3);

                // After 128 frames the text has moved one full width to -128; the next Update
                // wraps it back to 0 rather than -129.
                for (int i = 5; i < 128; i++) telop.Update(h.Core);
                Assert.Equal(-128, X(draw()[1]), 3);
                telop.Update(h.Core);
                Assert.Equal(0, X(draw()[1]), 3);

                telop.Update(h.Core);
                // SetString restarts the scroll: the Update before it left the text at -1, yet it
                // draws at 0.
                telop.SetString("星の");
                Assert.Equal(0, X(draw()[1]), 3);
            }
        }

        [Fact]
        public void TextMessageRevealsItsLinesOneCharacterAFrameUntilAllIsDisplayed()
        {
            using (Harness h = new Harness())
            {
                TextMessage message = new TextMessage();
                Func<List<DrawCall>> draw = () =>
                {
                    h.Game.GraphicsDevice.Clear(Color.Black);
                    // The message is drawn with its first line's top left at (100, 200).
                    message.Draw(new GameTime(), Graphics(h), h.Game.Content, null, h.Core, 100, 200);
                    return h.Drawn;
                };
                // An empty message counts as fully displayed.
                Assert.True(message.IsDisplayAll());

                message.Put("遠い未来");
                message.Put("星の");
                Assert.False(message.IsDisplayAll());
                // Put shows nothing until Updates reveal it.
                Assert.Empty(draw());

                // Five Updates reveal five characters across both lines: four of the first line,
                // then the first of the second.
                for (int i = 0; i < 5; i++) message.Update(h.Core);
                List<DrawCall> glyphs = draw();
                Assert.Equal(5, glyphs.Count);
                for (int i = 0; i < 4; i++)
                {
                    // Characters are 36 pixels apart: 100, 136, 172, 208.
                    Assert.Equal(100 + 36 * i, X(glyphs[i]), 3);
                    Assert.Equal(200, Y(glyphs[i]), 3);
                }
                Assert.Equal(100, X(glyphs[4]), 3);
                // The second line starts back at x 100, 36 pixels lower.
                Assert.Equal(236, Y(glyphs[4]), 3);
                Assert.False(message.IsDisplayAll());

                // The sixth character completes the message; extra Updates change nothing and all
                // six are drawn.
                message.Update(h.Core);
                Assert.True(message.IsDisplayAll());
                for (int i = 0; i < 5; i++) message.Update(h.Core);
                Assert.True(message.IsDisplayAll());
                Assert.Equal(6, draw().Count);

                // Clear empties the lines and leaves the message counted as fully displayed.
                message.Clear();
                Assert.True(message.IsDisplayAll());
                Assert.Empty(draw());
            }
        }

        [Fact]
        public void ParamTransitionStepsLinearlyForItsFramesAndFollowsASineOverItsCycle()
        {
            ParamTransition linear = new ParamTransition();
            linear.type = ParamTransitionType.Linear;
            linear.frame = 3;
            linear.param = 2;
            float value = 10;
            List<float> values = new List<float>();
            // Linear adds param on each of its frame calls, then holds: 10 to 12, 14, 16, then 16
            // again.
            for (int i = 0; i < 5; i++) values.Add(value = linear.Transition(value));
            Assert.Equal(new float[] { 12, 14, 16, 16, 16 }, values);

            ParamTransition curve = new ParamTransition();
            curve.type = ParamTransitionType.Curve;
            curve.cycle = 4;
            curve.param = 2;
            // Curve gives 10 + 2·sin(90°·n) for n = 0 through 4, then starts again at n = 0, so
            // the fifth and sixth calls both give 10: 10, 12, 10, 8, 10, 10, 12.
            float[] expected = { 10, 12, 10, 8, 10, 10, 12 };
            foreach (float e in expected) Assert.Equal(e, curve.Transition(10), 4);

            // A ParamTransition left at its defaults returns its input unchanged.
            Assert.Equal(10, new ParamTransition().Transition(10));
        }

        [Fact]
        public void ThreadManagerRunsOneFrameOfWorkPerHandshakeAndEndsWithJoin()
        {
            int frames = 0;
            // Declared before the worker is built so the lambda can reach the manager through the
            // captured variable.
            ThreadManager manager = null;
            manager = new ThreadManager(() =>
            {
                while (true)
                {
                    // Each pass waits in ProcessBegin, checks IsExit before any work and signals
                    // with ProcessEnd, so one ProcessStart and ProcessJoin pair from the caller
                    // runs exactly one frame.
                    manager.ProcessBegin();
                    if (manager.IsExit()) break;
                    Interlocked.Increment(ref frames);
                    manager.ProcessEnd();
                }
            });
            manager.SetProcessorAffinity(5);

            // Runs on a task with a 10-second wait so a stuck handshake fails the test rather than
            // hanging it.
            Assert.True(Task.Run(() =>
            {
                manager.Start();
                for (int i = 1; i <= 3; i++)
                {
                    manager.ProcessStart();
                    manager.ProcessJoin();
                    Assert.Equal(i, frames);
                }
                // The worker keeps looping until Join, which makes IsExit true and lets the loop
                // break with frames still at 3.
                Assert.False(manager.IsExit());
                manager.Join();
            }).Wait(10000));

            Assert.True(manager.IsExit());
            Assert.Equal(3, frames);
        }

        [Fact]
        public void OverlookCameraOrbitsOnTheRightStickAndMovesAndShakesItsDistance()
        {
            using (Harness h = new Harness())
            {
                OverlookCameraManager camera = new OverlookCameraManager();
                Effect effect = h.Core.effectPhong;
                // CreateMatrix is a view matrix, so the translation of its inverse is the eye
                // position.
                Func<Vector3> eye = () => Matrix.Invert(camera.CreateMatrix()).Translation;
                // The value the camera last wrote to the effect's fvEyePosition parameter, read
                // through Harness.Private.
                Func<object> eyeParameter = () => Harness.Private(effect.Parameters["fvEyePosition"], "value");
                Vector3 lookat = new Vector3(10, 0, 20);
                float sin20 = (float)Math.Sin(MathHelper.ToRadians(20)), cos20 = (float)Math.Cos(MathHelper.ToRadians(20));

                camera.EffectSet(effect);
                camera.SetLookAt(lookat);
                camera.SetPositionDistance(100);
                camera.Update(h.Core);
                // Pitch 30 above, behind the look-at point on -Z.
                Vector3 expected = lookat + new Vector3(0, 50, -86.6025f);
                // 100 units at pitch 30: y = 100·sin 30° = 50 and z = -100·cos 30° ≈ -86.6.
                Near(expected, eye());
                Near(expected, (Vector3)eyeParameter());
                // The view equals CreateLookAt from the eye written to the effect, so matrix and
                // parameter agree.
                Assert.Equal(Matrix.CreateLookAt((Vector3)eyeParameter(), lookat, Vector3.Up), camera.CreateMatrix());

                // Right stick: a degree of yaw and of pitch a frame; 90 frames turn yaw to 270 and
                // pitch stops at 20.
                GamePad.SetState(PlayerIndex.One, new GamePadState(Vector2.Zero, new Vector2(1, 1), 0, 0));
                for (int i = 0; i < 90; i++) camera.Update(h.Core);
                GamePad.SetState(PlayerIndex.One, new GamePadState());
                // Pitch 20 and yaw 270 put the eye on +X: x = 100·cos 20° ≈ 93.97, y = 100·sin 20°
                // ≈ 34.20.
                Near(lookat + new Vector3(100 * cos20, 100 * sin20, 0), eye());
                Vector3 forward = new Vector3(1, 0, 0);
                // Transform turns a direction by the camera's yaw: +X comes out as +Z.
                camera.Transform(ref forward);
                Near(new Vector3(0, 0, 1), forward);

                // The distance eases out from 100 to 200 over 10 frames.
                camera.MovePositionDistance(200, 10);
                for (int i = 0; i < 5; i++) camera.Update(h.Core);
                Assert.True(camera.IsMotion());
                // Five Updates reach 36 degrees of the 90-degree ease, four of its ten 9-degree
                // steps, so the distance is 100 + 100·sin 36° ≈ 158.78.
                Assert.Equal(100 + 100 * Math.Sin(MathHelper.ToRadians(36)), Vector3.Distance(lookat, eye()), 2);
                // Eleven Updates in all end the motion with the eye 200 units out at the same
                // angles.
                for (int i = 0; i < 6; i++) camera.Update(h.Core);
                Assert.False(camera.IsMotion());
                Vector3 still = lookat + new Vector3(200 * cos20, 200 * sin20, 0);
                Near(still, eye());

                // Shaking slides the view along Z, then stops after its frames.
                camera.Vibration(10, 5);
                camera.Update(h.Core);
                camera.Update(h.Core);
                // Two Updates into a shake of 10 frames and 5 units, the view slides 5·(1 - cos
                // 18°) ≈ 0.245 along +Z.
                Near(still + new Vector3(0, 0, 5 * (1 - (float)Math.Cos(MathHelper.ToRadians(18)))), eye());
                // The effect's eye parameter leaves the shake out.
                Near(still, (Vector3)eyeParameter());
                for (int i = 0; i < 8; i++) camera.Update(h.Core);
                // After ten Updates the shake is over and the eye is back where it was.
                Assert.False(camera.IsVibration());
                Near(still, eye());

                camera.EffectClear();
                camera.SetPositionDistance(50);
                camera.Update(h.Core);
                // After EffectClear the camera no longer writes to the effect, so the parameter
                // keeps the 200-unit eye though the distance is now 50.
                Near(still, (Vector3)eyeParameter());
            }
        }

        // A pattern as AttackLibrary builds them: one shot a frame heading 90 at speed 4.
        static List<GameObjectAttack> Fire(Harness h, AttackPatternActionBase patternAction, AttackActionBase action, int attacks)
        {
            AttackPattern_ID0001 pattern = new AttackPattern_ID0001();
            pattern.Initialize(h.Core, 600, 1, 0, 600, 1, 0, 1, 16, 90, 4, AttackPatternDirectionMode.Normal, patternAction, action, h.Core.textureEnergyballR, null);
            pattern.SetParam(0, 0);
            List<GameObjectBase> shots = new List<GameObjectBase>();
            // Each Process fires once into shots, so attacks calls give attacks shots.
            for (int i = 0; i < attacks; i++)
                pattern.Process(h.Core, shots, Vector3.One, 0, h.Core.gameObjectSet.gameObjectPlayer, null, AttackCollisionType.None);
            return shots.Cast<GameObjectAttack>().ToList();
        }

        /// <summary>
        /// direction and speed are private to the shot and read through Harness.Private.
        /// </summary>
        static float Direction(GameObjectAttack shot) { return (float)Harness.Private(shot, "direction"); }
        static float Speed(GameObjectAttack shot) { return (float)Harness.Private(shot, "speed"); }

        [Fact]
        public void AttackActionsTurnOrSpeedTheirBulletsFrameByFrame()
        {
            using (Harness h = new Harness())
            {
                // Fills gameObjectSet, whose gameObjectPlayer Fire passes to Process.
                h.Core.gameObjectSet.Initialize(h.Core);
                Func<AttackActionBase, GameObjectAttack> shoot = action => Fire(h, null, action, 1).Single();
                // Kept at the centre so it never leaves the field.
                Action<GameObjectAttack, int> fly = (shot, frames) =>
                {
                    for (int i = 0; i < frames; i++) { shot.position = Vector3.Zero; shot.Move(h.Core); }
                };

                // ID0000: turns by factor a frame after the wait, for at most 60 frames.
                GameObjectAttack turning = shoot(new AttackAction_ID0000(10, 2));
                fly(turning, 10);
                Assert.Equal(90, Direction(turning));
                // With a wait of 10 the turning begins in the 12th frame: 15 frames give 4 turns
                // of 2, so 90 + 8 = 98.
                fly(turning, 5);
                Assert.Equal(98, Direction(turning));
                fly(turning, 85);
                // 100 frames would give 89 turns, but the cap of 60 stops it at 90 + 60·2 = 210.
                Assert.Equal(210, Direction(turning));
                Assert.Equal(4, Speed(turning));

                // ID0001: accelerates by factor a frame, held within 0.5 to 2 times the initial speed.
                GameObjectAttack faster = shoot(new AttackAction_ID0001(0, 0.1f, 0.5f, 2));
                GameObjectAttack slower = shoot(new AttackAction_ID0001(0, -0.1f, 0.5f, 2));
                fly(faster, 30);
                fly(slower, 30);
                // The first frame leaves speed unchanged, so 30 frames give 29 steps: 4 + 2.9 =
                // 6.9, and 4 - 2.9 = 1.1 is held up at 0.5·4 = 2.
                Assert.Equal(6.9f, Speed(faster), 4);
                Assert.Equal(2, Speed(slower), 4);
                fly(faster, 70);
                // 100 frames would reach 13.9, held down at 2·4 = 8.
                Assert.Equal(8, Speed(faster), 4);
                Assert.Equal(90, Direction(faster));

                // ID0002: speed pulses as initial + |sin(factor * frame)| * range.
                GameObjectAttack pulsing = shoot(new AttackAction_ID0002(0, 6, 3));
                fly(pulsing, 16);
                // The 16th frame counts as frame 15: 4 + |sin 90°|·3 = 7; the 31st gives |sin
                // 180°| = 0, so 4.
                Assert.Equal(7, Speed(pulsing), 4);
                fly(pulsing, 15);
                Assert.Equal(4, Speed(pulsing), 4);
                Assert.Equal(90, Direction(pulsing));
            }
        }

        static AttackPatternActionBase PatternAction(string id, params object[] args)
        {
            // Pattern actions are found by name in the game's assembly and built with the given
            // constructor arguments, passed as floats.
            return (AttackPatternActionBase)Activator.CreateInstance(typeof(AttackPatternActionBase).Assembly.GetType("TormeBex.AttackPatternAction_" + id), args);
        }

        [Fact]
        public void PatternActionsTurnEachShotOfThePattern()
        {
            using (Harness h = new Harness())
            {
                h.Core.gameObjectSet.Initialize(h.Core);

                // ID0000: factor degrees more for each attack.
                Assert.Equal(new float[] { 90, 100, 110 }, Fire(h, PatternAction("ID0000", 10f), null, 3).Select(Direction));

                // ID0001: a sine of the pattern's frame over the cycle, range degrees wide.
                List<GameObjectAttack> wave = Fire(h, PatternAction("ID0001", 60f, 90f), null, 46);
                // Direction is 90 + 90·sin(6°·frame): shots 15, 30 and 45 sit at a quarter, half
                // and three quarters of the 60-frame cycle.
                Assert.Equal(90, Direction(wave[0]), 3);
                Assert.Equal(180, Direction(wave[15]), 3);
                Assert.Equal(90, Direction(wave[30]), 3);
                Assert.Equal(0, Direction(wave[45]), 3);

                // ID0002: spread at random by the game's Random within -range to range.
                h.Core.random = new Random(7);
                // A second Random with the same seed replays the core's draws, one Next(-30, 31) a
                // shot, which gives -30 to 30 inclusive.
                Random same = new Random(7);
                List<GameObjectAttack> spread = Fire(h, PatternAction("ID0002", 30f), null, 20);
                Assert.Equal(Enumerable.Range(0, 20).Select(i => 90f + same.Next(-30, 31)), spread.Select(Direction));
                // Guards against a spread that happens to be constant.
                Assert.True(spread.Select(Direction).Distinct().Count() > 1);
            }
        }
    }
}
