/*
 * Drives the game from its first screen through a test harness, checking the start screen's wait
 * for any pad, the title menu's exit entry, the layout of the start prompt's text quads, and the
 * full-screen fade overlay. Each test builds its own Harness in a using block, so no state passes
 * between tests. Checks read the current task, the game and the recorded draw calls after frames
 * are stepped.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TormeBex.Tests
{
    public class StartTests
    {
        [Fact]
        public void AButtonOnPadTwoLeavesTheStartScreenForTheTitleAndIsRemembered()
        {
            using (Harness h = new Harness())
            {
                h.Settle();
                Assert.IsType<TaskStartup>(h.CurrentTask);
                // Thirty idle frames with no input must not leave the start screen.
                h.Frames(30);
                Assert.IsType<TaskStartup>(h.CurrentTask);

                // A shoulder button on the second pad counts as any button, and the pad that
                // pressed it is kept as the current player.
                h.Press(PlayerIndex.Two, Buttons.RightShoulder);
                h.Settle();

                Assert.IsType<TaskTitle>(h.CurrentTask);
                Assert.Equal(PlayerIndex.Two, h.Core.currentPlayerIndex);
            }
        }

        [Fact]
        public void TitleMenuMovesDownToExitAndEndsTheRun()
        {
            using (Harness h = new Harness())
            {
                h.ToTitle();
                h.Press(PlayerIndex.One, Buttons.DPadDown);
                h.Press(PlayerIndex.One, Buttons.DPadDown);
                h.Press(PlayerIndex.One, Buttons.DPadUp);
                h.Press(PlayerIndex.One, Buttons.DPadDown);
                h.Press(PlayerIndex.One, Buttons.DPadDown);
                h.Press(PlayerIndex.One, Buttons.DPadDown);
                // Checked before A so that only the confirming press, not a cursor move, ends the
                // run.
                Assert.False(h.Game.HasExited);

                h.Press(PlayerIndex.One, Buttons.A);

                Assert.True(h.Game.HasExited);
            }
        }

        [Fact]
        public void PressAnyButtonIsLaidOutInSixteenCellsFrom416InStepsOf28()
        {
            using (Harness h = new Harness())
            {
                h.Settle();
                const string text = "PRESS ANY BUTTON";
                // Sixteen characters at two triangles each give 32 primitives, which picks out the
                // one draw call holding the whole prompt.
                DrawCall call = h.Drawn.Single(c => c.PrimitiveCount == text.Length * 2);
                Assert.Same(h.Core.textureFont, call.Parameters["tex0_Tex"]);
                for (int i = 0; i < text.Length; i++)
                {
                    // Each character takes six vertices; index 0 is the top-left corner and index
                    // 4 the bottom-right.
                    VertexPositionColorTexture topLeft = (VertexPositionColorTexture)call.Vertices[i * 6];
                    VertexPositionColorTexture bottomRight = (VertexPositionColorTexture)call.Vertices[i * 6 + 4];
                    // Clip-space X maps to pixels as (x + 1) * 640 across a 1280 width; each cell
                    // is 24 wide on a step of 28, so the last character spans 836 to 860.
                    Assert.Equal(416 + 28 * i, (topLeft.Position.X + 1) * 640, 3);
                    Assert.Equal(416 + 28 * i + 24, (bottomRight.Position.X + 1) * 640, 3);
                    Assert.Equal(540, (1 - topLeft.Position.Y) * 360, 3);
                    Assert.Equal(572, (1 - bottomRight.Position.Y) * 360, 3);
                    // The font texture is a 16 by 16 grid addressed by character code; P (80) sits
                    // in column 0, row 5, so its top-left UV is (0, 5/16).
                    Assert.Equal(text[i] % 16 / 16f, topLeft.TextureCoordinate.X, 5);
                    Assert.Equal(text[i] / 16 / 16f, topLeft.TextureCoordinate.Y, 5);
                    // White at the top and gray at the bottom give each glyph a vertical shade.
                    Assert.Equal(Color.White, topLeft.Color);
                    Assert.Equal(Color.Gray, bottomRight.Color);
                }
            }
        }

        [Fact]
        public void FadeOverlayFollowsTheTaskManagersFade()
        {
            using (Harness h = new Harness())
            {
                // Fifteen frames in, the opening fade is still partway through.
                h.Frames(15);
                float fade = h.Core.taskManager.GetFadeParam();
                Assert.True(fade > 0 && fade < 1);
                DrawCall overlay = h.Drawn.Last();
                Assert.Same(h.Core.effectColor, overlay.Effect);
                Assert.Equal(6, overlay.Vertices.Length);
                // The overlay alpha is the fade scaled to 255 and truncated by the byte cast, so
                // 0.5 gives 127.
                Assert.Equal((byte)(fade * 255f), ((VertexPositionColorTexture)overlay.Vertices[0]).Color.A);
                // X runs from -1 to 1, the whole width of clip space.
                Assert.Equal(-1, ((VertexPositionColorTexture)overlay.Vertices[0]).Position.X, 5);
                Assert.Equal(1, ((VertexPositionColorTexture)overlay.Vertices[4]).Position.X, 5);

                // Once the fade is over, the last draw of a frame no longer uses the colour
                // effect.
                h.Settle();
                h.Frames(1);
                Assert.NotSame(h.Core.effectColor, h.Drawn.Last().Effect);
            }
        }
    }
}
