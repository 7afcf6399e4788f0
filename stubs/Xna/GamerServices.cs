// Stand-in for XNA 3.1's GamerServices (Xbox LIVE sign-in and the store): Guide.IsVisible is
// false; the game is unpaid (Guide.IsTrialMode answers true) and only a test's own call to
// Guide.SimulateTrialMode changes that; ShowMarketplace leaves it unpaid; ShowSignIn signs in one
// local profile, signed in to Live, on pad one; nobody is signed in at start.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException(string message) : base(message) { }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        public static bool IsVisible { get { return false; } }
        /// <summary>Stand-in only: true (unpaid) unless a test sets it.</summary>
        public static bool SimulateTrialMode { get; set; } = true;
        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        /// <summary>The store stand-in opens and closes at once; nothing is bought.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("guide marketplace " + player + ": not purchased");
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
                SignedInGamer.SignedInGamers.Add(new SignedInGamer("Player1", PlayerIndex.One, true));
            Console.WriteLine("guide sign-in " + SignedInGamer.SignedInGamers[0].Gamertag);
        }
    }

    public abstract class Gamer
    {
        protected Gamer(string gamertag) { Gamertag = gamertag; }
        public string Gamertag { get; private set; }
        public static SignedInGamerCollection SignedInGamers { get { return SignedInGamer.SignedInGamers; } }
    }

    public class SignedInGamer : Gamer
    {
        internal static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex, bool isSignedInToLive) : base(gamertag)
        {
            PlayerIndex = playerIndex;
            IsSignedInToLive = isSignedInToLive;
        }
        public PlayerIndex PlayerIndex { get; private set; }
        public bool IsSignedInToLive { get; private set; }
        public static new SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }
    }

    public class SignedInGamerCollection : List<SignedInGamer>
    {
        /// <summary>Stand-in only: signs everybody out.</summary>
        public void SignOutAll() { Clear(); }
    }
}
