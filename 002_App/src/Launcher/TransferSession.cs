using Sessions;
using App.Session;

namespace Launcher
{
    /// <summary>
    /// Holds the session, its launch options and a started flag.
    /// </summary>
    public class TransferSession
    {
        private SyncSession connection;
        private LaunchOptions options;
        private bool started;
    }
}
