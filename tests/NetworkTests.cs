using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace TormeBex.Tests
{
    public class NetworkTests
    {
        /// <summary>A new game at a settled title, with no session left hosted by an earlier test.</summary>
        static Harness Title()
        {
            NetworkSession.DisposeAll();
            Harness h = new Harness();
            h.ToTitle();
            return h;
        }

        static void Press(Harness h, Buttons button) { h.Press(PlayerIndex.One, button); }

        /// <summary>The title's fourth row (NETWORK), reached by three Downs, and a settled fade.</summary>
        static void ToNetwork(Harness h)
        {
            for (int i = 0; i < 3; i++) Press(h, Buttons.DPadDown);
            Press(h, Buttons.A);
            h.Settle();
        }

        /// <summary>Network screen, A on the sign-in prompt, then the given match row and CREATE (0) or FIND (1).</summary>
        static void ToConnectRow(Harness h, int matchRow, int connectRow)
        {
            ToNetwork(h);
            Press(h, Buttons.A);
            for (int i = 0; i < matchRow; i++) Press(h, Buttons.DPadDown);
            Press(h, Buttons.A);
            for (int i = 0; i < connectRow; i++) Press(h, Buttons.DPadDown);
            Press(h, Buttons.A);
        }

        /// <summary>The strings drawn with the plain font this frame, read back from the glyph cells.</summary>
        static List<string> Texts(Harness h)
        {
            List<string> texts = new List<string>();
            foreach (DrawCall call in h.Drawn)
            {
                object texture;
                if (!call.Parameters.TryGetValue("tex0_Tex", out texture) || texture != h.Core.textureFont) continue;
                char[] text = new char[call.PrimitiveCount / 2];
                for (int i = 0; i < text.Length; i++)
                {
                    Vector2 uv = ((VertexPositionColorTexture)call.Vertices[i * 6]).TextureCoordinate;
                    text[i] = (char)(Math.Round(uv.X * 16) + 16 * Math.Round(uv.Y * 16));
                }
                texts.Add(new string(text));
            }
            return texts;
        }

        [Fact]
        public void TitleNetworkRowScrollsIntoViewAndStartsTheSignInPrompt()
        {
            using (Harness h = Title())
            {
                Assert.Equal(new[] { "GAME START", "INTRODUCTION", "CREDIT", "NETWORK" }, Texts(h));

                ToNetwork(h);

                Assert.IsType<TaskNetworkConnect>(h.CurrentTask);
                Assert.Equal(new[] { "Please connect to Xbox LIVE.", "Display a guide with an A button, and signin." }, Texts(h));
            }
        }

        [Fact]
        public void SignInGuideLeadsOnToTheMatchMenuByItself()
        {
            using (Harness h = Title())
            {
                ToNetwork(h);
                Press(h, Buttons.A);

                Assert.Contains("guide sign-in Player1", h.Console_);
                Assert.Contains("cue play se_system_ok", h.Console_);
                Assert.Equal(new[] { "SYSTEM LINK", "PLAYER MATCH", "EXIT" }, Texts(h));
            }
        }

        [Fact]
        public void CreateSessionShowsCreatingAndStartsTheStage()
        {
            using (Harness h = Title())
            {
                ToConnectRow(h, 0, 0);

                Assert.Equal(new[] { "CREATING SESSION" }, Texts(h));
                h.Settle();
                Assert.IsType<TaskShooting>(h.CurrentTask);
            }
        }

        [Fact]
        public void FindListsTheHostOfASessionCreatedByAnotherGameAndJoinStartsTheStage()
        {
            using (Harness host = Title())
            {
                ToConnectRow(host, 1, 0);
                host.Settle();
                Assert.IsType<TaskShooting>(host.CurrentTask);
            }
            // A second game in the same process (its own start: nobody signed in) finds that player match.
            using (Harness h = new Harness())
            {
                h.ToTitle();
                ToConnectRow(h, 1, 1);
                Assert.Equal(new[] { "Player1" }, Texts(h));

                Press(h, Buttons.A);

                Assert.Equal(new[] { "CONNECTING SESSION" }, Texts(h));
                h.Settle();
                Assert.IsType<TaskShooting>(h.CurrentTask);
            }
        }

        [Fact]
        public void EmptyFindShowsTheFailureAThenGoesBackAndBStepsOutToTheMatchMenu()
        {
            using (Harness h = Title())
            {
                ToConnectRow(h, 0, 1);
                Assert.Equal(new[] { "FAILED FIND SESSION" }, Texts(h));

                Press(h, Buttons.A);
                Assert.Equal(new[] { "CREATE SESSION", "FIND SESSION" }, Texts(h));

                Press(h, Buttons.B);
                Assert.Equal(new[] { "SYSTEM LINK", "PLAYER MATCH", "EXIT" }, Texts(h));
                Assert.Contains("cue play se_system_cancel", h.Console_);
            }
        }

        [Fact]
        public void SessionEndedBetweenFindAndJoinShowsTheJoinFailureAndAGoesBack()
        {
            // Another game on the link hosts a session, then the game starts as the program does.
            NetworkSession.DisposeAll();
            Guide.ShowSignIn(1, false);
            NetworkSession.EndCreate(NetworkSession.BeginCreate(NetworkSessionType.SystemLink, 1, 16, null, null));
            using (Harness h = new Harness())
            {
                h.ToTitle();
                ToConnectRow(h, 0, 1);
                Assert.Equal(new[] { "Player1" }, Texts(h));

                NetworkSession.DisposeAll();
                Press(h, Buttons.A);
                Assert.Equal(new[] { "FAILED CONNECT SESSION" }, Texts(h));

                Press(h, Buttons.A);
                Assert.Equal(new[] { "CREATE SESSION", "FIND SESSION" }, Texts(h));
            }
        }

        [Theory]
        [InlineData(false, 0, Buttons.B)]   // B on the sign-in prompt
        [InlineData(true, 0, Buttons.B)]    // B on the match menu
        [InlineData(true, 2, Buttons.A)]    // EXIT on the match menu
        public void CancelOrExitReturnsToTheTitle(bool signIn, int row, Buttons button)
        {
            using (Harness h = Title())
            {
                ToNetwork(h);
                if (signIn) Press(h, Buttons.A);
                for (int i = 0; i < row; i++) Press(h, Buttons.DPadDown);
                Press(h, button);
                h.Settle();

                Assert.IsType<TaskTitle>(h.CurrentTask);
                Assert.Contains("GAME START", Texts(h));
            }
        }

        [Fact]
        public void MarketplaceRowAppearsOnceSignedInAndXLeavesTrialModeOn()
        {
            using (Harness h = Title())
            {
                Assert.DoesNotContain("X Button : Show Marketplace", Texts(h));
                ToNetwork(h);
                Press(h, Buttons.A);
                Press(h, Buttons.B);
                h.Settle();

                Assert.Contains("X Button : Show Marketplace", Texts(h));
                Press(h, Buttons.X);
                Assert.Contains("guide marketplace One: not purchased", h.Console_);
                Assert.True(Guide.IsTrialMode);
                Assert.IsType<TaskTitle>(h.CurrentTask);
            }
        }
    }
}
