/*
 * Plays the story scenes reached from the title menu and checks what their scripts produce: the
 * sound cues logged to the harness console, the font and image quads drawn each frame, and the
 * task manager's status. Script-driven tests replace the introduction's script with SetScript
 * before EnterScene, so the scene runs only those lines. Cue checks read the console only from the
 * length EnterScene returns, which keeps the title's own output out. Loop bounds and a timed
 * background run make a stuck scene fail instead of hanging.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TormeBex.Tests
{
    public class StoryTests
    {
        /// <summary>From the title, picks menu row 1 (INTRODUCTION) or 2 (CREDIT) and runs frames until the
        /// scene is the current task; returns the console length at that point.</summary>
        static int EnterScene(Harness h, int row)
        {
            h.ToTitle();
            for (int i = 0; i < row; i++) h.Press(PlayerIndex.One, Buttons.DPadDown);
            h.Press(PlayerIndex.One, Buttons.A);
            // Waits up to 300 frames for the menu to hand over to the scene; the bound turns a
            // scene that never starts into a failed assertion instead of an endless loop.
            for (int i = 0; i < 300 && !(h.CurrentTask is TaskScenarioNovel); i++) h.Frames(1);
            Assert.IsType<TaskScenarioNovel>(h.CurrentTask);
            return h.Console_.Length;
        }

        /// <summary>Presses A every 20 frames until the scene hands back to the title.</summary>
        static void PlayToTitle(Harness h)
        {
            // The bound of 200 presses stops a scene that never ends from looping forever; Settle
            // then lets the change back to the title finish.
            for (int i = 0; i < 200 && h.CurrentTask is TaskScenarioNovel; i++)
            {
                h.Press(PlayerIndex.One, Buttons.A);
                h.Frames(18);
            }
            h.Settle();
            Assert.IsType<TaskTitle>(h.CurrentTask);
        }

        static string[] Cues(Harness h, int from)
        {
            // Lines are trimmed before the prefix test and console order is kept, so tests can
            // compare cue sequences exactly.
            return h.Console_.Substring(from).Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("cue ")).ToArray();
        }

        /// <summary>The story font quads of the current frame (drawn with one of the two Japanese sheets).</summary>
        static List<DrawCall> FontQuads(Harness h)
        {
            // ContainsKey comes first because not every recorded draw carries a tex0_Tex
            // parameter.
            return h.Drawn.Where(c => c.Parameters.ContainsKey("tex0_Tex")
                && (c.Parameters["tex0_Tex"] == h.Core.textureFontJp0 || c.Parameters["tex0_Tex"] == h.Core.textureFontJp1)).ToList();
        }

        /// <summary>
        /// Casts one recorded vertex back to the position, colour and texture type the game draws
        /// with.
        /// </summary>
        static VertexPositionColorTexture V(DrawCall call, int i) { return (VertexPositionColorTexture)call.Vertices[i]; }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void IntroductionIsCutAtTrialEndInTrialModeAndPlaysToItsEndInFullModeWithItsBgmStopped(bool trial)
        {
            using (Harness h = new Harness())
            {
                // Set before the scene starts; trial mode must cut the introduction after
                // voice_0001, so the later voices and the sound effect appear only in full mode.
                Guide.SimulateTrialMode = trial;
                int from = EnterScene(h, 1);
                PlayToTitle(h);

                string[] cues = Cues(h, from);
                Assert.Contains("cue play bgm_introduction", cues);
                Assert.Contains("cue play voice_0001", cues);
                Assert.Contains("cue stop voice_0001", cues);
                Assert.Equal(!trial, cues.Contains("cue play voice_0002"));
                Assert.Equal(!trial, cues.Contains("cue play voice_0003"));
                Assert.Equal(!trial, cues.Contains("cue play se_chargerelease"));
                Assert.Equal(!trial, cues.Contains("cue stop voice_0003"));
                // No BGM is left playing over the title.
                Assert.Equal("cue stop bgm_introduction", cues.Last(c => c.Contains("bgm_")));
            }
        }

        [Fact]
        public void CreditPlaysItsScriptToTheEndAndStopsItsBgmBeforeTheTitle()
        {
            using (Harness h = new Harness())
            {
                int from = EnterScene(h, 2);
                PlayToTitle(h);

                // Exactly two cues: the credit's BGM starts with the scene and is stopped before
                // the title returns.
                Assert.Equal(new[] { "cue play bgm_credit", "cue stop bgm_credit" }, Cues(h, from));
                ScenarioNovel scenario = h.Core.taskCredit.scenario;
                // Reads the private script pointer; when it equals the credit XML's line count,
                // every line was run and none was skipped by the presses of A.
                Assert.Equal(h.Core.xmlCredit.Count, (int)Harness.Private(scenario, "scriptPtr"));
            }
        }

        [Fact]
        public void StoryTextIsDrawnFromTheDictionarysCellsAndAnUnknownCharacterKeepsItsPlace()
        {
            using (Harness h = new Harness())
            {
                // 遠 = sheet 0 (0,0), ウ = sheet 1 (192,0), 未 = sheet 0 (64,0); Z is not in the dictionary.
                h.Core.taskIntroduction.SetScript(new List<string> { "textdisplay,100,200", "textbegin", "text,遠Zウ", "text,未", "textend,1", "waitkeypress" });
                // The script places text at (100, 200), shows it within one frame and holds it
                // until A, so five frames are enough to see it whole.
                EnterScene(h, 1);
                h.Frames(5);

                List<DrawCall> quads = FontQuads(h);
                // The unknown Z draws nothing, so four characters yield three quads.
                Assert.Equal(3, quads.Count);
                // Rows give texture, left, top and the UV corners. Each glyph is 32 by 32 and
                // advances 36, so ウ keeps its third place at 100 + 72 despite the blank Z, and
                // each text line starts a row 36 lower, putting 未 at (100, 236). Sheet 0's UVs
                // divide by 256 both ways, sheet 1's height by 128.
                object[][] expected =
                {
                    new object[] { h.Core.textureFontJp0, 100, 200, 0f, 0f, 32 / 256f, 32 / 256f },
                    new object[] { h.Core.textureFontJp1, 100 + 2 * 36, 200, 192 / 256f, 0f, 224 / 256f, 32 / 128f },
                    new object[] { h.Core.textureFontJp0, 100, 236, 64 / 256f, 0f, 96 / 256f, 32 / 256f },
                };
                for (int i = 0; i < 3; i++)
                {
                    VertexPositionColorTexture topLeft = V(quads[i], 0), bottomRight = V(quads[i], 4);
                    Assert.Same(expected[i][0], quads[i].Parameters["tex0_Tex"]);
                    // Pixel X is (x + 1) * 640 and pixel Y is (1 - y) * 360, a 1280 by 720 screen.
                    Assert.Equal((int)expected[i][1], (topLeft.Position.X + 1) * 640, 3);
                    Assert.Equal((int)expected[i][2], (1 - topLeft.Position.Y) * 360, 3);
                    Assert.Equal((int)expected[i][1] + 32, (bottomRight.Position.X + 1) * 640, 3);
                    Assert.Equal((int)expected[i][2] + 32, (1 - bottomRight.Position.Y) * 360, 3);
                    Assert.Equal((float)expected[i][3], topLeft.TextureCoordinate.X, 5);
                    Assert.Equal((float)expected[i][4], topLeft.TextureCoordinate.Y, 5);
                    Assert.Equal((float)expected[i][5], bottomRight.TextureCoordinate.X, 5);
                    Assert.Equal((float)expected[i][6], bottomRight.TextureCoordinate.Y, 5);
                }
            }
        }

        [Fact]
        public void TextRevealsOverTextendsFramesAFinishesItWaitkeypressWaitsForAAndWaittimeGoesOnByItself()
        {
            using (Harness h = new Harness())
            {
                // The first text reveals four characters over 40 frames and waits for a key; the
                // second shows one character at once and then waits 30 frames with no key.
                h.Core.taskIntroduction.SetScript(new List<string> { "textbegin", "text,遠い未来", "textend,40", "waitkeypress", "textbegin", "text,遠", "textend,1", "waittime,30" });
                EnterScene(h, 1);

                // Four characters over 40 frames: one more every 10 frames.
                h.Frames(15);
                // Frame 15 falls between the first and second reveal, frame 25 between the second
                // and third.
                Assert.Single(FontQuads(h));
                h.Frames(10);
                Assert.Equal(2, FontQuads(h).Count);

                // A shows the rest at once; then the text stays until A, whatever else is pressed.
                h.Hold(PlayerIndex.One, Buttons.A);
                // Holding A for a single frame finishes the reveal instead of moving past the
                // text.
                h.Frames(1);
                Assert.Equal(4, FontQuads(h).Count);
                h.Release(PlayerIndex.One);
                // Sixty idle frames and presses of B and Start do not move past waitkeypress.
                h.Frames(60);
                h.Press(PlayerIndex.One, Buttons.B);
                h.Press(PlayerIndex.One, Buttons.Start);
                Assert.Equal(4, FontQuads(h).Count);

                // A goes on: the second text (one frame), then a wait of 30 frames that needs no key.
                h.Press(PlayerIndex.One, Buttons.A);
                h.Frames(3);
                // Only the second text's single character remains, shown within its one-frame
                // textend.
                Assert.Single(FontQuads(h));
                h.Frames(25);
                // Short of the 30-frame wait the manager is still idle; five frames later the wait
                // has ended on its own and the fade out to the title has begun.
                Assert.Equal(TaskManagerStatus.None, h.Core.taskManager.GetStatus());
                h.Frames(5);
                Assert.Equal(TaskManagerStatus.FadeOut, h.Core.taskManager.GetStatus());
                h.Settle();
                Assert.IsType<TaskTitle>(h.CurrentTask);
            }
        }

        [Fact]
        public void ImageFadesInOverThirtyFramesStaysAndNullFadesItOut()
        {
            using (Harness h = new Harness())
            {
                // Places the screen image at (100, 50) sized 640 by 360, waits, then swaps it for
                // null and waits again.
                h.Core.taskIntroduction.SetScript(new List<string> { "image,screen,0,100,50,640,360", "waittime,20", "image,null,0,0,0,0,0", "waittime,20" });
                EnterScene(h, 1);

                List<int> alpha = new List<int>();
                for (int i = 0; i < 100; i++)
                {
                    h.Frames(1);
                    // SingleOrDefault fails if the image is drawn twice in one frame; a frame
                    // without it is logged as -1.
                    DrawCall image = h.Drawn.SingleOrDefault(c => c.Parameters.ContainsKey("tex0_Tex") && c.Parameters["tex0_Tex"] == h.Core.textureScreen);
                    alpha.Add(image == null ? -1 : V(image, 0).Color.A);
                    if (image != null)
                    {
                        Assert.Equal(100, (V(image, 0).Position.X + 1) * 640, 3);
                        Assert.Equal(50, (1 - V(image, 0).Position.Y) * 360, 3);
                        // Right and bottom are left plus width and top plus height: 100 + 640 =
                        // 740 and 50 + 360 = 410.
                        Assert.Equal(740, (V(image, 4).Position.X + 1) * 640, 3);
                        Assert.Equal(410, (1 - V(image, 4).Position.Y) * 360, 3);
                    }
                }

                // In: 30 frames rising to full; shown through the wait of 20; out: 30 frames falling; then gone.
                IEnumerable<int> fade = Enumerable.Range(1, 30).Select(n => n * 255 / 30);
                // Rising alpha is n * 255 / 30 in integer steps, so frame 1 is 8 and frame 15 is
                // 127; it then holds 255 for 21 frames, falls back through 247 to 0, and the 19
                // frames left of the 100 draw no image.
                List<int> expected = fade.Concat(Enumerable.Repeat(255, 21)).Concat(fade.Select(a => 255 - a)).ToList();
                expected.AddRange(Enumerable.Repeat(-1, 100 - expected.Count));
                Assert.Equal(expected, alpha);
            }
        }

        [Fact]
        public void BlankAndUnknownScriptLinesAreSkipped()
        {
            using (Harness h = new Harness())
            {
                h.Core.taskIntroduction.SetScript(new List<string> { "", "nosuchcommand,1", "se,se_x", "waittime,30" });
                int from = 0;
                // Run apart, so that a script stuck on a line fails here instead of hanging the tests.
                Assert.True(Task.Run(() => { from = EnterScene(h, 1); h.Frames(10); }).Wait(20000));
                // The sound cue after the blank and unknown lines still plays, so both were passed
                // over.
                Assert.Contains("cue play se_x", Cues(h, from));
            }
        }

        [Fact]
        public void BgmAndVoiceSwitchStopTheOldCueNullStopsAndConsecutiveVoiceCountsInFourDigits()
        {
            using (Harness h = new Harness())
            {
                // waittime,0 ends a frame, so each step's requests are carried out on their own.
                h.Core.taskIntroduction.SetScript(new List<string>
                {
                    "bgm,bgm_a", "voice,voice_a", "waittime,0",
                    "bgm,bgm_a", "voice,voice_a", "waittime,0",
                    "bgm,bgm_b", "voice,voice_b", "waittime,0",
                    "voice,null", "waittime,0",
                    "setconsecutivevoice,3,cv_,9", "consecutivevoice,3", "waittime,0",
                    "consecutivevoice,3", "waittime,0",
                    "se,se_x", "bgm,null", "waittime,0",
                    "bgm,bgm_b", "voice,null", "waittime,0",
                    "voice,cv_0010", "waittime,0",
                });
                // Settle and sixty more frames outlast the script's one-frame steps, so the scene
                // reaches its end and its final stops are logged.
                int from = EnterScene(h, 1);
                h.Settle();
                h.Frames(60);

                string[] cues = Cues(h, from);
                // Repeating bgm_a and voice_a adds no cue; a new name plays first and then stops
                // the old one. setconsecutivevoice ties slot 3 to prefix cv_ starting at 9, so
                // each consecutivevoice,3 plays the next four-digit name, 0009 then 0010, stopping
                // the one before.
                Assert.Equal(new[]
                {
                    "cue play bgm_a", "cue play voice_a",
                    "cue play bgm_b", "cue play voice_b", "cue stop bgm_a", "cue stop voice_a",
                    "cue stop voice_b",
                    "cue play cv_0009",
                    "cue play cv_0010", "cue stop cv_0009",
                    "cue play se_x", "cue stop bgm_b",
                    // After null, the same name plays again.
                    "cue play bgm_b", "cue stop cv_0010",
                    "cue play cv_0010",
                }, cues.Take(15));
                // End stops what the scene still holds.
                Assert.Equal(new[] { "cue stop bgm_b", "cue stop cv_0010", "cue stop se_x" }, cues.Skip(15).OrderBy(c => c));
            }
        }
    }
}
