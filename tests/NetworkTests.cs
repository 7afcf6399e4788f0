/*
 * Drives the game's network screens through Harness with pad one: each test walks from the title
 * to the sign-in prompt, the match menu and the create or find rows, then checks the shown texts,
 * the current task and the console lines. Sessions live in NetworkSession's static list, which
 * outlives a Harness, so tests clear it first, and one test leaves a session behind on purpose for
 * a second game to find.
 */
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
            // The hosted list is static and shared by every test in the process; without this a
            // session from an earlier test would turn up in FIND.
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
            // A on the prompt opens the sign-in guide, which leads on to the match menu by itself.
            Press(h, Buttons.A);
            // Match rows: 0 SYSTEM LINK, 1 PLAYER MATCH, 2 EXIT.
            for (int i = 0; i < matchRow; i++) Press(h, Buttons.DPadDown);
            Press(h, Buttons.A);
            // Connect rows: 0 CREATE SESSION, 1 FIND SESSION.
            for (int i = 0; i < connectRow; i++) Press(h, Buttons.DPadDown);
            Press(h, Buttons.A);
        }

        [Fact]
        public void TitleNetworkRowScrollsIntoViewAndStartsTheSignInPrompt()
        {
            using (Harness h = Title())
            {
                Assert.Equal(new[] { "GAME START", "INTRODUCTION", "CREDIT", "NETWORK" }, h.Texts());

                ToNetwork(h);

                Assert.IsType<TaskNetworkConnect>(h.CurrentTask);
                Assert.Equal(new[] { "Please connect to Xbox LIVE.", "Display a guide with an A button, and signin." }, h.Texts());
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
                Assert.Equal(new[] { "SYSTEM LINK", "PLAYER MATCH", "EXIT" }, h.Texts());
            }
        }

        [Fact]
        public void CreateSessionShowsCreatingAndStartsTheStage()
        {
            using (Harness h = Title())
            {
                ToConnectRow(h, 0, 0);

                // The creating text is up before the fade ends; Settle lets it finish and hand
                // over to the shooting stage.
                Assert.Equal(new[] { "CREATING SESSION" }, h.Texts());
                h.Settle();
                Assert.IsType<TaskShooting>(h.CurrentTask);
            }
        }

        [Fact]
        public void FindListsTheHostOfASessionCreatedByAnotherGameAndJoinStartsTheStage()
        {
            using (Harness host = Title())
            {
                // PLAYER MATCH, then CREATE; the session stays in NetworkSession's static list
                // after this Harness is disposed, which the second game relies on.
                ToConnectRow(host, 1, 0);
                host.Settle();
                Assert.IsType<TaskShooting>(host.CurrentTask);
            }
            // A second game in the same process (its own start: nobody signed in) finds that player match.
            using (Harness h = new Harness())
            {
                // Built without Title(), whose DisposeAll would wipe the session just hosted.
                h.ToTitle();
                ToConnectRow(h, 1, 1);
                // The find lists one session, shown by its host's gamertag.
                Assert.Equal(new[] { "Player1" }, h.Texts());

                Press(h, Buttons.A);

                Assert.Equal(new[] { "CONNECTING SESSION" }, h.Texts());
                h.Settle();
                Assert.IsType<TaskShooting>(h.CurrentTask);
            }
        }

        [Fact]
        public void EmptyFindShowsTheFailureAThenGoesBackAndBStepsOutToTheMatchMenu()
        {
            using (Harness h = Title())
            {
                // SYSTEM LINK, then FIND with nothing hosted, so the found list is empty.
                ToConnectRow(h, 0, 1);
                Assert.Equal(new[] { "FAILED FIND SESSION" }, h.Texts());

                Press(h, Buttons.A);
                Assert.Equal(new[] { "CREATE SESSION", "FIND SESSION" }, h.Texts());

                // B on the connect rows steps back to the match menu and plays the cancel cue.
                Press(h, Buttons.B);
                Assert.Equal(new[] { "SYSTEM LINK", "PLAYER MATCH", "EXIT" }, h.Texts());
                Assert.Contains("cue play se_system_cancel", h.Console_);
            }
        }

        [Fact]
        public void SessionEndedBetweenFindAndJoinShowsTheJoinFailureAndAGoesBack()
        {
            // Another game on the link hosts a session, then the game starts as the program does.
            NetworkSession.DisposeAll();
            // BeginCreate's work throws, and EndCreate rethrows, unless a gamer is signed in, so
            // one is signed in before hosting.
            Guide.ShowSignIn(1, false);
            // A system link session for 1 local gamer and 16 in all, hosted outside any Harness.
            NetworkSession.EndCreate(NetworkSession.BeginCreate(NetworkSessionType.SystemLink, 1, 16, null, null));
            using (Harness h = new Harness())
            {
                h.ToTitle();
                ToConnectRow(h, 0, 1);
                Assert.Equal(new[] { "Player1" }, h.Texts());

                // The found entry still holds that session, so disposing it now makes BeginJoin
                // see IsDisposed and fail with a join exception.
                NetworkSession.DisposeAll();
                Press(h, Buttons.A);
                Assert.Equal(new[] { "FAILED CONNECT SESSION" }, h.Texts());

                Press(h, Buttons.A);
                Assert.Equal(new[] { "CREATE SESSION", "FIND SESSION" }, h.Texts());
            }
        }

        /// <summary>
        /// Each case ends on the title once the fade settles; row is the number of Downs before the
        /// button.
        /// </summary>
        [Theory]
        [InlineData(false, 0, Buttons.B)]   // B on the sign-in prompt
        [InlineData(true, 0, Buttons.B)]    // B on the match menu
        [InlineData(true, 2, Buttons.A)]    // EXIT on the match menu
        public void CancelOrExitReturnsToTheTitle(bool signIn, int row, Buttons button)
        {
            using (Harness h = Title())
            {
                ToNetwork(h);
                // Without A the button lands on the sign-in prompt itself.
                if (signIn) Press(h, Buttons.A);
                for (int i = 0; i < row; i++) Press(h, Buttons.DPadDown);
                Press(h, button);
                h.Settle();

                Assert.IsType<TaskTitle>(h.CurrentTask);
                Assert.Contains("GAME START", h.Texts());
            }
        }

        [Fact]
        public void MarketplaceRowAppearsOnceSignedInAndXLeavesTrialModeOn()
        {
            using (Harness h = Title())
            {
                Assert.DoesNotContain("X Button : Show Marketplace", h.Texts());
                ToNetwork(h);
                Press(h, Buttons.A);
                // B leaves the match menu for the title, now with a gamer signed in.
                Press(h, Buttons.B);
                h.Settle();

                Assert.Contains("X Button : Show Marketplace", h.Texts());
                Press(h, Buttons.X);
                // X opens the marketplace, but nothing is bought, so trial mode stays on and the
                // title stays the current task.
                Assert.Contains("guide marketplace One: not purchased", h.Console_);
                Assert.True(Guide.IsTrialMode);
                Assert.IsType<TaskTitle>(h.CurrentTask);
            }
        }
    }
}
