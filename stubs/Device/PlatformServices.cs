// Part of the phone stand-in: the platform services that Xamarin.Forms asks of the Android head,
// plain, on the phone's main loop.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace IxriNor.Handset
{
    class PlatformServices : IPlatformServices
    {
        readonly Phone phone;

        public PlatformServices(Phone phone)
        {
            this.phone = phone;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != phone.Loop.Thread;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => phone.Loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new PhoneTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() =>
            new IsolatedStorage(Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "isolated"));

        public void OpenUriAction(Uri uri) => phone.Opened(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Every view measures as 100 by 20 whatever its content, unlike Android renderers, which
        /// measure the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 20));

        /// <summary>
        /// The app's isolated storage: a folder in the phone's data folder.
        /// </summary>
        class IsolatedStorage : IIsolatedStorageFile
        {
            readonly string root;

            public IsolatedStorage(string root)
            {
                this.root = root;
            }

            string Full(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
                OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class PhoneTicker : Ticker
        {
            /// <summary>
            /// Both timer methods are empty, so the ticker never sends signals and animations
            /// driven by it do not advance, unlike on Android.
            /// </summary>
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }
}
