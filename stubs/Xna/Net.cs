// Stand-in for XNA 3.1's Net (system link and player match): the sessions created through
// NetworkSession in this process are the ones BeginFind finds and BeginJoin joins. Every Begin
// completes at once; its End gives the result or throws as XNA does (no signed-in gamer, a
// player match without Live, a full or ended session).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Keeps one static in-process list of hosted sessions: BeginCreate adds the host, BeginFind
    /// lists those of the same type with room for the searcher's local gamers, BeginJoin counts one
    /// more gamer against the host, and Dispose takes a session off the list.
    /// </summary>
    public enum NetworkSessionType { Local, SystemLink, PlayerMatch, Ranked }

    public class NetworkException : Exception
    {
        public NetworkException(string message) : base(message) { }
    }

    public class NetworkSessionJoinException : NetworkException
    {
        public NetworkSessionJoinException(string message) : base(message) { }
    }

    /// <summary>A Begin that has completed already: its result or its exception waits for End.</summary>
    class CompletedResult : IAsyncResult
    {
        internal object result;
        internal Exception error;
        public object AsyncState { get; internal set; }
        public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }

        internal static IAsyncResult Run(Func<object> work, AsyncCallback callback, object state)
        {
            CompletedResult r = new CompletedResult();
            r.AsyncState = state;
            try { r.result = work(); }
            catch (Exception e) { r.error = e; }
            if (callback != null) callback(r);
            return r;
        }

        internal static T End<T>(IAsyncResult asyncResult)
        {
            CompletedResult r = asyncResult as CompletedResult;
            if (r == null) throw new ArgumentException("Not a result of this Begin.", "asyncResult");
            if (r.error != null) throw r.error;
            return (T)r.result;
        }
    }

    public class AvailableNetworkSession
    {
        internal readonly NetworkSession session;
        internal AvailableNetworkSession(NetworkSession session) { this.session = session; }
        public string HostGamertag { get { return session.hostGamertag; } }
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>, IDisposable
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> list) : base(list) { }
        public void Dispose() { }
    }

    public class NetworkSession : IDisposable
    {
        static readonly List<NetworkSession> hosted = new List<NetworkSession>();

        internal readonly NetworkSessionType sessionType;
        internal readonly string hostGamertag;
        internal readonly int maxGamers;
        internal int gamerCount;

        NetworkSession(NetworkSessionType sessionType, string hostGamertag, int maxGamers)
        {
            this.sessionType = sessionType;
            this.hostGamertag = hostGamertag;
            this.maxGamers = maxGamers;
            this.gamerCount = 1;
        }

        public bool IsHost { get; private set; }
        public bool IsDisposed { get; private set; }

        static SignedInGamer SignedIn(NetworkSessionType sessionType)
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
                throw new GamerPrivilegeException("No gamer is signed in.");
            SignedInGamer gamer = SignedInGamer.SignedInGamers[0];
            if (sessionType != NetworkSessionType.SystemLink && sessionType != NetworkSessionType.Local && !gamer.IsSignedInToLive)
                throw new GamerPrivilegeException("A player match needs a gamer signed in to Live.");
            return gamer;
        }

        public static IAsyncResult BeginCreate(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, AsyncCallback callback, object asyncState)
        {
            if (maxLocalGamers < 1 || maxLocalGamers > 4 || maxGamers < 2 || maxGamers > 31)
                throw new ArgumentOutOfRangeException("maxGamers");
            return CompletedResult.Run(delegate
            {
                NetworkSession session = new NetworkSession(sessionType, SignedIn(sessionType).Gamertag, maxGamers);
                session.IsHost = true;
                hosted.Add(session);
                return session;
            }, callback, asyncState);
        }

        public static NetworkSession EndCreate(IAsyncResult result) { return CompletedResult.End<NetworkSession>(result); }

        /// <summary>
        /// searchProperties is ignored in this stub, so every hosted session of the type with room
        /// is listed, while XNA lists only sessions whose properties match the ones searched for.
        /// </summary>
        public static IAsyncResult BeginFind(NetworkSessionType sessionType, int maxLocalGamers, object searchProperties, AsyncCallback callback, object asyncState)
        {
            if (sessionType == NetworkSessionType.Local)
                throw new ArgumentException("A local session can't be found.", "sessionType");
            return CompletedResult.Run(delegate
            {
                SignedIn(sessionType);
                List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
                foreach (NetworkSession session in hosted)
                    if (session.sessionType == sessionType && session.gamerCount + maxLocalGamers <= session.maxGamers)
                        found.Add(new AvailableNetworkSession(session));
                return new AvailableNetworkSessionCollection(found);
            }, callback, asyncState);
        }

        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result) { return CompletedResult.End<AvailableNetworkSessionCollection>(result); }

        public static IAsyncResult BeginJoin(AvailableNetworkSession availableSession, AsyncCallback callback, object asyncState)
        {
            if (availableSession == null) throw new ArgumentNullException("availableSession");
            return CompletedResult.Run(delegate
            {
                NetworkSession host = availableSession.session;
                SignedIn(host.sessionType);
                if (host.IsDisposed) throw new NetworkSessionJoinException("The session has ended.");
                if (host.gamerCount >= host.maxGamers) throw new NetworkSessionJoinException("The session is full.");
                host.gamerCount++;
                return new NetworkSession(host.sessionType, host.hostGamertag, host.maxGamers);
            }, callback, asyncState);
        }

        public static NetworkSession EndJoin(IAsyncResult result) { return CompletedResult.End<NetworkSession>(result); }

        /// <summary>
        /// Disposing a joined session here leaves the host's gamerCount as it was, so its slot
        /// stays taken, while in XNA a gamer leaving frees a slot.
        /// </summary>
        public void Dispose()
        {
            IsDisposed = true;
            hosted.Remove(this);
        }

        /// <summary>Stand-in only: ends every session hosted so far, so that a test starts with none.</summary>
        public static void DisposeAll()
        {
            foreach (NetworkSession session in hosted.ToArray()) session.Dispose();
        }
    }
}
