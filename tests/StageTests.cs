/*
 * Tests of the shooting stage, run through a Harness from the title screen. Each test can replace
 * the stage script (xmlScenario0) with its own lines, then feeds pad input, steps frames, and
 * checks the current task, the drawn texts, the console's "cue" lines and object positions. Stage
 * must run first: the other helpers assume the stage task is already running. Run records which
 * frame each new console line came on, and At turns those lines into frame numbers, so a gap
 * between two cues is a gap in frames. Wave waits for a script's enemies and parks them away from
 * the player. Score reads the running total from the stage manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TormeBex.Tests
{
    public class StageTests
    {
        /// <summary>
        /// The pad used for input, except where a test picks pad two on the title.
        /// </summary>
        const PlayerIndex One = PlayerIndex.One;

        /// <summary>GAME START from the title, with the given stage script if any, and the fade-in over.</summary>
        static Harness Stage(params string[] script)
        {
            Harness h = new Harness();
            h.ToTitle();
            // The script is replaced after the title is reached and before A is pressed, so the
            // stage that A starts runs these lines. With no arguments, the script already in the
            // core is kept.
            if (script.Length > 0) h.Core.xmlScenario0 = new List<string>(script);
            h.Press(One, Buttons.A);
            h.Settle();
            // Fails the test early if the press and fade-in did not reach the stage.
            Assert.IsType<TaskShooting>(h.CurrentTask);
            return h;
        }

        /// <summary>Runs frames until `until` holds (checked after each frame) or max frames; returns each
        /// new console line with the frame it came in.</summary>
        static List<KeyValuePair<int, string>> Run(Harness h, int max, Func<bool> until)
        {
            List<KeyValuePair<int, string>> lines = new List<KeyValuePair<int, string>>();
            // Marks how much console text already exists, so only lines printed during these
            // frames are returned.
            int seen = h.Console_.Length;
            for (int frame = 1; frame <= max; frame++)
            {
                h.Frames(1);
                string all = h.Console_;
                // Frame numbers count from 1 within this call. For example, cues on frames 70 and
                // 100 are 30 frames apart.
                foreach (string line in all.Substring(seen).Split('\n', StringSplitOptions.RemoveEmptyEntries))
                    lines.Add(new KeyValuePair<int, string>(frame, line.Trim()));
                seen = all.Length;
                // The condition is checked after the frame's lines are recorded, so the frame that
                // satisfies it is included.
                if (until()) break;
            }
            return lines;
        }

        static List<int> At(List<KeyValuePair<int, string>> lines, string line)
        {
            // Matches whole trimmed lines and returns their frames in order. Callers use Single()
            // to also assert that a cue came exactly once.
            return lines.Where(l => l.Value == line).Select(l => l.Key).ToList();
        }

        /// <summary>The lower colour of the charge gauge's fill, or null when it is empty.</summary>
        static Color? GaugeFill(Harness h)
        {
            // Picks two-triangle quads drawn with the colour effect whose first vertex lies at Y 1
            // - 88/360, within 1e-5.
            List<DrawCall> rects = h.Drawn.Where(c => c.Effect == h.Core.effectColor && c.PrimitiveCount == 2 &&
                Math.Abs(((VertexPositionColorTexture)c.Vertices[0]).Position.Y - (1 - 88 / 360f)) < 1e-5).ToList();
            // Fewer than two matching quads means no fill was drawn.
            if (rects.Count < 2) return null;
            // The second matching quad is read as the fill, and its third vertex gives the lower
            // colour.
            return ((VertexPositionColorTexture)rects[1].Vertices[2]).Color;
        }

        /// <summary>Runs frames until the script's wave has come (spawned after the fade-in, so that none can have
        /// met the player yet: S0000 can't be hit for its first 30 frames); all of it is moved out of the way.</summary>
        static List<GameObjectBase> Wave(Harness h)
        {
            // This is the live enemy list, so enemies that die or leave later also vanish from the
            // list returned to the caller.
            List<GameObjectBase> enemies = h.Core.gameObjectSet.listEnemy;
            // Gives up after 100 frames. If nothing spawned, an empty list is returned.
            for (int i = 0; i < 100 && enemies.Count == 0; i++) h.Frames(1);
            // The player starts at the origin, so X -250 keeps the wave away from it and from
            // shots along Z 0.
            foreach (GameObjectBase e in enemies) e.position = new Vector3(-250, 0, 0);
            return enemies;
        }

        static int Score(Harness h)
        {
            // The score is read through the stage manager's event interface. The 0 argument is
            // passed as is.
            return h.Core.gameObjectSet.stageManager.OnEvent(h.Core, StageEvent.GetScore, 0);
        }

        [Fact]
        public void GameStartPlaysEveryWaveOfTheScriptAndEndsOnTheResultWithTheStagesNumbersThenTheTitle()
        {
            using (Harness h = Stage())
            {
                StageManager stage = h.Core.gameObjectSet.stageManager;
                // Three separate B presses, 20 frames apart, make the three shots that GetShoot
                // must report at the end.
                for (int i = 0; i < 3; i++) { h.Press(One, Buttons.B); h.Frames(20); }
                HashSet<string> kinds = new HashSet<string>();
                int frames = 0, finish = 0;
                List<KeyValuePair<int, string>> lines = Run(h, 8000, () =>
                {
                    frames++;
                    // frames counts on the same scale as Run's frame numbers, so finish can be
                    // compared directly with the frames that At returns.
                    if (finish == 0 && h.Core.taskManager.GetStatus() == TaskManagerStatus.FadeOut) finish = frames;
                    // Enemy kinds are only collected while the stage task is active.
                    if (h.CurrentTask is TaskShooting) foreach (GameObjectBase e in h.Core.gameObjectSet.listEnemy) kinds.Add(e.GetType().Name);
                    return h.CurrentTask is TaskResult;
                });

                Assert.IsType<TaskResult>(h.CurrentTask);
                // All fourteen kinds must have appeared, compared after removing the type prefix
                // and sorting.
                Assert.Equal(new[] { "L0000", "L0001", "M0000", "M0001", "M0002", "M0003", "S0000", "S0001", "S0002", "S0003", "S0004", "S0005", "S0006", "S0007" },
                             kinds.Select(k => k.Replace("GameObjectEnemy_", "")).OrderBy(k => k));
                // The warning plays 900 frames before the clock ends the stage, which comes while the script
                // still runs (after the boss part's AudioStop).
                Assert.Contains("cue play bgm_stage", h.Console_);
                // Worked example: a warning cue on frame f puts the start of the fade-out at frame
                // f + 900.
                Assert.Equal(900, finish - At(lines, "cue play se_timewarning").Single());
                Assert.True(At(lines, "cue stop bgm_stage").Single() < finish);
                // A scenarioCounter below the script length shows that the clock, not the end of
                // the script, ended the stage.
                Assert.True((int)Harness.Private(h.Core.taskShooting.scenario, "scenarioCounter") < h.Core.xmlScenario0.Count);
                Assert.Contains("cue play se_shoot", h.Console_);

                int score = stage.OnEvent(h.Core, StageEvent.GetScore, 0), destroy = stage.OnEvent(h.Core, StageEvent.GetDestroy, 0);
                int rate = stage.OnEvent(h.Core, StageEvent.GetRate, 0);
                Assert.Equal(3, stage.OnEvent(h.Core, StageEvent.GetShoot, 0));
                h.Settle();
                h.Frames(1);
                List<string> texts = h.Texts();
                // D8 pads with zeros to eight digits, so 1590 is shown as 00001590.
                Assert.Contains("       SCORE " + score.ToString("D8"), texts);
                Assert.Contains("       SHOOT 00000003", texts);
                Assert.Contains("     DESTROY " + destroy.ToString("D8"), texts);
                // A destroy count of zero gives 0 instead of dividing. For example, a rate of 30
                // over 4 destroyed shows as 7.500000.
                Assert.Contains("AVARAGE RATE " + (destroy == 0 ? 0f : (float)rate / destroy).ToString("F6"), texts);

                h.Press(One, Buttons.Start);
                h.Settle();
                Assert.IsType<TaskTitle>(h.CurrentTask);
            }
        }

        [Fact]
        public void ShotThatKillsAnEnemyScoresItsPointsTimesTheMultiplier()
        {
            // Waits 80 frames so the enemy spawns after the fade-in, then keeps the stage open
            // until that enemy is gone.
            using (Harness h = Stage("WaitFrame,80", "Enemy,pattern_s00", "WaitEnemyDestroy"))
            {
                List<GameObjectBase> enemies = Wave(h);
                GameObjectBase target = enemies[0];
                // Placed at Z 64, off the Z 0 line that the charge shot travels.
                target.position = new Vector3(160, 0, 64);

                // Charge two levels (x3) with B, whose shot along Z 0 meets nobody, release, steer to Z 64.
                h.Hold(One, Buttons.B);
                // Charge levels come every 20 frames, so 40 frames gives two levels (x3).
                h.Frames(40);
                h.Release(One);
                h.Frames(1);
                h.Hold(One, Buttons.DPadDown);
                // At 8 units a frame, 8 frames down reach Z 64.
                h.Frames(8);
                h.Release(One);
                h.Frames(1);
                Assert.Equal(64, h.Core.gameObjectSet.gameObjectPlayer.position.Z);
                // A zero score proves the charged shot hit nothing.
                Assert.Equal(0, Score(h));

                h.Press(One, Buttons.B);
                h.Frames(30);

                // Three hits of 10 and the kill of 500 (power 4 against life 16), each times 3.
                Assert.DoesNotContain(target, enemies);
                // A killed enemy leaves the live list and returns to its type's cache list.
                Assert.Contains(target, h.Core.gameObjectSet.gameObjectCacheEnemy_S0000.listGameObjectCache);
                // (3 × 10 + 500) × 3 = 1590, which is also the SCORE text below.
                Assert.Equal((3 * 10 + 500) * 3, Score(h));
                Assert.Contains("SCORE 00001590 [x3]", h.Texts());
                Assert.Contains("cue play se_enemy_destroy_1", h.Console_);
            }
        }

        [Fact]
        public void HoldingAChargesTheMultiplierAndReleasingStartsTheRelease()
        {
            using (Harness h = Stage("WaitFrame,5000"))
            {
                h.Hold(One, Buttons.A);
                h.Frames(19);
                // After 19 frames of holding A the multiplier is still x1 and the gauge is orange.
                // Frame 20 brings x2 and frame 40 brings x3.
                Assert.Contains("SCORE 00000000 [x1]", h.Texts());
                Assert.Equal(Color.Orange, GaugeFill(h));
                h.Frames(1);
                Assert.Contains("SCORE 00000000 [x2]", h.Texts());
                h.Frames(20);
                Assert.Contains("SCORE 00000000 [x3]", h.Texts());
                // One charge cue is played for each level gained.
                Assert.Equal(2, h.Console_.Split('\n').Count(l => l == "cue play se_charge"));

                h.Release(One);
                h.Frames(1);
                Assert.Contains("cue play se_chargerelease", h.Console_);
                Assert.Contains("SCORE 00000000 [x3]", h.Texts());
                // Releasing keeps x3 and turns the gauge green for the release period.
                Assert.Equal(Color.Green, GaugeFill(h));

                // The release lasts 300 frames, then the wait (120 frames a level) lets nothing charge.
                h.Frames(300);
                Assert.Contains("SCORE 00000000 [x1]", h.Texts());
                h.Hold(One, Buttons.A);
                h.Frames(60);
                Assert.Contains("SCORE 00000000 [x1]", h.Texts());
                // The wait after a two-level release is 2 × 120 = 240 frames, so 60 frames of
                // holding gain nothing and the gauge shows blue.
                Assert.Equal(Color.Blue, GaugeFill(h));
            }
        }

        [Fact]
        public void StartAndBackTogetherReturnToTheTitle()
        {
            using (Harness h = Stage())
            {
                // Start and Back pressed in separate calls do not leave the stage.
                h.Press(One, Buttons.Start);
                h.Press(One, Buttons.Back);
                h.Settle();
                Assert.IsType<TaskShooting>(h.CurrentTask);

                // Pressed in one call, both buttons are down together, which leaves the stage and
                // stops the stage music.
                h.Press(One, Buttons.Start, Buttons.Back);
                h.Settle();
                Assert.IsType<TaskTitle>(h.CurrentTask);
                Assert.Contains("cue stop bgm_stage", h.Console_);
            }
        }

        static int ClockAfterGameStart(bool trial, out List<string> texts)
        {
            using (Harness h = new Harness())
            {
                // The XNA trial-simulation flag is set before the title, so GAME START sees it.
                // Each call sets the flag explicitly for its own run.
                Guide.SimulateTrialMode = trial;
                h.ToTitle();
                h.Press(One, Buttons.A);
                h.Settle();
                texts = h.Texts();
                // Reads the scenario's private remaining clock right after the fade-in.
                return (int)Harness.Private(h.Core.taskShooting.scenario, "time");
            }
        }

        [Fact]
        public void TrialClockIsAQuarterOfTheFullOne()
        {
            List<string> fullTexts, trialTexts;
            int full = ClockAfterGameStart(false, out fullTexts);
            int trial = ClockAfterGameStart(true, out trialTexts);
            int time;
            // The default script's first line is "Time,N", and N is read as the full clock.
            using (Harness h = new Harness()) time = int.Parse(h.Core.xmlScenario0[0].Replace("Time,", ""));

            // Both runs are the same number of frames into the stage.
            Assert.Equal(time - full, time / 4 - trial);
            foreach (int t in new[] { full, trial })
                Assert.Contains("TIME " + t / 3600 + ":" + (t / 60 % 60).ToString("D2") + "." + (t % 60 * 1000 / 60).ToString("D3"), t == full ? fullTexts : trialTexts);
        }

        [Fact]
        public void StickOfTheChosenPadMovesThePlayerAtTheChosenSpeed()
        {
            using (Harness h = new Harness())
            {
                h.Settle();
                // Choosing on the title with pad two makes pad two the player's pad.
                h.Press(PlayerIndex.Two, Buttons.A);
                h.Settle();
                h.Press(PlayerIndex.Two, Buttons.A);
                h.Settle();
                Assert.IsType<TaskShooting>(h.CurrentTask);
                GameObjectPlayer player = h.Core.gameObjectSet.gameObjectPlayer;

                GamePad.SetState(One, new GamePadState(new Vector2(1, 0), Vector2.Zero, 0, 0));
                h.Frames(10);
                h.Release(One);
                // Pad one's stick is ignored, so the player stays at the origin.
                Assert.Equal(Vector3.Zero, player.position);

                GamePad.SetState(PlayerIndex.Two, new GamePadState(new Vector2(0.5f, 0.25f), Vector2.Zero, 0, 0));
                h.Frames(10);
                // Worked: 0.5 × 8 × 10 = 40 on X, and stick Y of +0.25 gives 0.25 × 8 × 10 = 20
                // toward negative Z.
                Assert.Equal(new Vector3(40, 0, -20), player.position);
                Assert.Contains("SPEED HIGH", h.Texts());

                // LeftShoulder switches to the low speed and plays a cue.
                h.Press(PlayerIndex.Two, Buttons.LeftShoulder);
                Assert.Contains("SPEED LOW", h.Texts());
                Assert.Contains("cue play se_speed", h.Console_);
                GamePad.SetState(PlayerIndex.Two, new GamePadState(new Vector2(0.5f, 0), Vector2.Zero, 0, 0));
                h.Frames(10);
                // Ten frames at 0.5 add 20 on X, i.e. 4 units a frame at full tilt, half the high
                // speed.
                Assert.Equal(new Vector3(60, 0, -20), player.position);
            }
        }

        [Fact]
        public void PlayerHitByAnEnemyIsDownForTheRecoveryCount()
        {
            using (Harness h = Stage("WaitFrame,80", "Enemy,pattern_s00", "WaitEnemyDestroy"))
            {
                GameObjectPlayer player = h.Core.gameObjectSet.gameObjectPlayer;
                List<GameObjectBase> enemies = Wave(h);
                // Putting the enemy on the player's spot causes a hit within the 60-frame limit.
                enemies[0].position = Vector3.Zero;
                for (int i = 0; i < 60 && !player.IsDefeat(); i++) h.Frames(1);
                Assert.Contains("cue play se_defeat", h.Console_);
                Assert.True(player.IsDefeat());
                // Moved away again so the player is not hit a second time.
                enemies[0].position = new Vector3(-250, 0, 0);

                // The count shows from the frame after the hit, in percent of 600, blinking every 15 frames.
                h.Hold(One, Buttons.DPadRight);
                // The player stays at the origin while down. After 301 frames the count shows 300
                // of 600 frames, which is 50%.
                h.Frames(301);
                Assert.Equal(Vector3.Zero, player.position);
                List<string> texts = h.Texts();
                Assert.Contains("R E C O V E R Y", texts);
                Assert.Contains("50%", texts);

                h.Release(One);
                // Another 299 frames complete the 600-frame count. After that, 10 frames right at
                // 8 units a frame move the player to X 80.
                h.Frames(299);
                h.Hold(One, Buttons.DPadRight);
                h.Frames(10);
                Assert.Equal(new Vector3(80, 0, 0), player.position);
                Assert.DoesNotContain("R E C O V E R Y", h.Texts());
            }
        }

        static int TwoM0003Killed(bool together, out List<string> texts, out string console)
        {
            // The script spawns pattern_m04 with no wait, so both M0003 are already in the list
            // when Stage returns.
            using (Harness h = Stage("Enemy,pattern_m04", "WaitEnemyDestroy"))
            {
                List<GameObjectBase> enemies = h.Core.gameObjectSet.listEnemy;
                // Life 1 lets a single hit kill each enemy.
                foreach (GameObjectBase e in enemies) e.life = 1;
                enemies[0].position = new Vector3(120, 0, 0);
                // Together, both enemies sit on the Z 0 line, so one shot meets both. Apart, the
                // second enemy needs a later shot.
                enemies[1].position = new Vector3(200, 0, together ? 0 : 100);
                h.Press(One, Buttons.B);
                h.Frames(40);
                // In the apart case, the second kill comes after at least 40 + 12 more frames,
                // past the 30-frame window.
                if (!together)
                {
                    h.Hold(One, Buttons.DPadDown);
                    h.Frames(12);
                    h.Press(One, Buttons.B);
                    h.Frames(20);
                }
                Assert.Empty(enemies);
                texts = h.Texts();
                console = h.Console_;
                return Score(h);
            }
        }

        [Fact]
        public void TechnicalBonusPaysWhenBothM0003DieWithin30Frames()
        {
            List<string> texts;
            string console;
            // Two M0003 at 5000 each, plus the 80000 bonus, make 90000.
            Assert.Equal(5000 * 2 + 80000, TwoM0003Killed(true, out texts, out console));
            Assert.Contains("TECHNICAL BONUS", texts);
            Assert.Contains("80000", texts);
            Assert.Contains("cue play se_bonus", console);

            Assert.Equal(5000 * 2, TwoM0003Killed(false, out texts, out console));
            Assert.DoesNotContain("TECHNICAL BONUS", texts);
            Assert.DoesNotContain("cue play se_bonus", console);
        }

        [Fact]
        public void EnemyInitializedAgainAfterAnEarlierLifeStartsItsPathAndAttackAnew()
        {
            using (Harness h = new Harness())
            {
                GameCore core = h.Core;
                // The object set is set up directly here, since these enemies are built and moved
                // without starting a stage.
                core.gameObjectSet.Initialize(core);
                GameObjectEnemy_L0000 l0 = new GameObjectEnemy_L0000();
                GameObjectEnemy_L0001 l1 = new GameObjectEnemy_L0001();
                GameObjectEnemy_M0002 m2 = new GameObjectEnemy_M0002();
                GameObjectEnemy_S0007 s7 = new GameObjectEnemy_S0007();
                GameObjectBase[] enemies = { l0, l1, m2, s7 };
                // A first life well into the path (L past its 120-frame entry, S0007 at its swing's end), then a second.
                for (int life = 0; life < 2; life++)
                {
                    l0.Initialize(core, 0);
                    l1.Initialize(core, 0);
                    m2.Initialize(core, 0, 0);
                    s7.Initialize(core, 0, 3);
                    // attack must be null after each Initialize, including the second one, after
                    // the first life has already set it.
                    foreach (GameObjectBase e in enemies) Assert.Null(Harness.Private(e, "attack"));
                    foreach (GameObjectBase e in enemies) e.Move(core);
                    // The first Move after Initialize puts each enemy at the same X in both lives,
                    // which shows the path restarts.
                    Assert.Equal(470, l0.position.X, 3);
                    Assert.Equal(470, l1.position.X, 3);
                    Assert.Equal(400, m2.position.X, 3);
                    Assert.Equal(384, s7.position.X, 3);
                    // 150 more moves carry the first life well into its path, where M0002 has
                    // started an attack.
                    foreach (GameObjectBase e in enemies) for (int i = 0; i < 150; i++) e.Move(core);
                    Assert.NotNull(Harness.Private(m2, "attack"));
                }
            }
        }

        [Fact]
        public void ScriptCommandsWaitJumpAndTimeAsWritten()
        {
            // WaitFrame,N holds N frames; running off the last line ends the stage into the result.
            using (Harness h = Stage("WaitFrame,100", "AudioPlay,a", "WaitFrame,30", "AudioPlay,b"))
            {
                // Stops once the script runs off its end and the result task takes over.
                List<KeyValuePair<int, string>> lines = Run(h, 200, () => h.CurrentTask is TaskResult);
                Assert.Equal(30, At(lines, "cue play b").Single() - At(lines, "cue play a").Single());
                Assert.IsType<TaskResult>(h.CurrentTask);
            }
            // Jump goes back to its Label.
            using (Harness h = Stage("WaitFrame,100", "Label,top", "AudioPlay,x", "WaitFrame,10", "Jump,top"))
            {
                // Runs the full 80 frames. The loop must repeat at least three times, every 10
                // frames.
                List<int> x = At(Run(h, 80, () => false), "cue play x");
                Assert.True(x.Count >= 3);
                Assert.All(x.Zip(x.Skip(1), (a, b) => b - a), step => Assert.Equal(10, step));
            }
            // Timer,N leaves a Jump loop for the TimerJump label N frames on.
            using (Harness h = Stage("WaitFrame,100", "AudioPlay,in", "Timer,50", "TimerJump,out", "Label,loop", "Enemy,pattern_s00",
                                     "WaitEnemyDestroy", "Jump,loop", "Label,out", "AudioPlay,out"))
            {
                // The Timer starts right after the "in" cue, and the loop of waves is left exactly
                // 50 frames later.
                List<KeyValuePair<int, string>> lines = Run(h, 200, () => h.CurrentTask is TaskResult);
                Assert.Equal(50, At(lines, "cue play out").Single() - At(lines, "cue play in").Single());
                Assert.IsType<TaskResult>(h.CurrentTask);
            }
            // A Timer that ends a WaitFrame leaves the next WaitFrame its own count.
            using (Harness h = Stage("WaitFrame,100", "Timer,50", "TimerJump,out", "WaitFrame,200", "Label,out", "AudioPlay,in",
                                     "WaitFrame,20", "AudioPlay,out"))
            {
                // The Timer cuts WaitFrame,200 short, but the WaitFrame,20 after the jump still
                // counts all its 20 frames.
                List<KeyValuePair<int, string>> lines = Run(h, 300, () => h.CurrentTask is TaskResult);
                Assert.Equal(20, At(lines, "cue play out").Single() - At(lines, "cue play in").Single());
            }
            // WaitEnemyDestroy holds until the wave (here two M0003 leaving the screen) is gone.
            using (Harness h = Stage("WaitFrame,100", "AudioPlay,in", "Enemy,pattern_m04", "WaitEnemyDestroy", "AudioPlay,out"))
            {
                int gone = 0, frame = 0;
                bool came = false;
                List<KeyValuePair<int, string>> lines = Run(h, 1100, () =>
                {
                    frame++;
                    // gone records the first frame the list is empty again after having held
                    // enemies.
                    if (h.Core.gameObjectSet.listEnemy.Count > 0) came = true;
                    else if (came && gone == 0) gone = frame;
                    return h.Console_.Contains("cue play out");
                });
                // The two M0003 take more than 800 frames to leave, and the "out" cue comes on the
                // frame after they are gone.
                Assert.True(gone - At(lines, "cue play in").Single() > 800);
                Assert.Equal(gone + 1, At(lines, "cue play out").Single());
            }
        }
    }
}
