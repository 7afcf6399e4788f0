// Stand-in for the parts of XNA 3.1 that the game's files import or call outside the main
// namespaces: the Storage and Media namespaces (imported, nothing called) and the Xbox runtime's
// Thread.SetProcessorAffinity (a hint to the Xbox 360 scheduler; here it checks its argument and
// leaves the choice of core to the operating system).
using System;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>Imported by the game's files; nothing of it is called.</summary>
    public class StorageDevice { }
}

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>Imported by the game's files; nothing of it is called.</summary>
    public static class MediaPlayer { }
}

namespace System.Threading
{
    public static class XboxThreadExtensions
    {
        /// <summary>The Xbox 360 has hardware threads 0 to 5.</summary>
        public static void SetProcessorAffinity(this Thread thread, params int[] hardwareThreads)
        {
            foreach (int hardwareThread in hardwareThreads)
                if (hardwareThread < 0 || hardwareThread > 5)
                    throw new ArgumentOutOfRangeException("hardwareThreads");
        }
    }
}
