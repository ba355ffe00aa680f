// Stand-in for the console's storage service (XNA 3.1 GamerServices.Guide and Storage).
// The device selector completes at once, and a container is a folder next to the executable.
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// Always false here; in XNA it is true while the Guide is showing.
        /// </summary>
        public static bool IsVisible { get { return false; } }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            Task<StorageDevice> selector = Task.FromResult(new StorageDevice());
            if (callback != null) callback(selector);
            return selector;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }
}

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected { get { return true; } }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Path.Combine(AppContext.BaseDirectory, titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        public StorageContainer(string path)
        {
            Directory.CreateDirectory(path);
            Path = path;
        }

        /// <summary>
        /// Empty, unlike XNA, where disposing the container commits its writes.
        /// </summary>
        public void Dispose() { }
    }
}
