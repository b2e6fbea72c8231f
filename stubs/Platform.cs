// Stand-in for the phone platform that hosts the app: no Xamarin.Forms backend is served here, so
// this does the host's part and no more. Like a phone, it has a main thread: the thread that
// attaches runs the app, and work posted to it (async continuations, BeginInvokeOnMainThread)
// runs there while it waits. It writes the links that the app opens to the console, and gives the
// app the platform services that the phone project would register, each writing what it was asked
// to the console.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Service;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    public class Platform : IPlatformServices
    {
        static readonly BlockingCollection<Action> MainQueue = new BlockingCollection<Action>();
        static Thread _mainThread;

        public static void Init()
        {
            Device.PlatformServices = new Platform();
            Device.Info = new Screen();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeviceService, DeviceService>();
            DependencyService.Register<IShare, Share>();
            DependencyService.Register<IKeyboardHelper, KeyboardHelper>();
            DependencyService.Register<IEmailService, EmailService>();
        }

        /// <summary>
        /// Makes the calling thread the main thread.
        /// </summary>
        public static void Attach()
        {
            _mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new MainContext());
        }

        /// <summary>
        /// Runs the main thread's work until done() holds; false when the time runs out first.
        /// </summary>
        public static bool RunUntil(Func<bool> done, int milliseconds)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.ElapsedMilliseconds > milliseconds)
                    return false;
                if (MainQueue.TryTake(out var action, 10))
                    action();
            }

            return true;
        }

        public string RuntimePlatform => Device.Android;

        public bool IsInvokeRequired => Thread.CurrentThread != _mainThread;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainQueue.Add(action);

        public void OpenUriAction(Uri uri) => Console.WriteLine("open " + uri);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public Ticker CreateTicker() => new NoTicker();

        public string GetHash(string input) => input.GetHashCode().ToString("x");

        public string GetMD5Hash(string input) => GetHash(input);

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void StartTimer(TimeSpan interval, Func<bool> callback) { }

        public void QuitApplication() { }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainQueue.Add(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }

        class NoTicker : Ticker
        {
            protected override void EnableTimer() { }

            protected override void DisableTimer() { }
        }
    }

    public class Screen : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public class DeviceService : IDeviceService
    {
        public string GetIdentifier() => "stub-device-1";

        public string GetBuildNumber() => "100";
    }

    public class Share : IShare
    {
        public void ShareLink(string url, string message) => Console.WriteLine("share {0} \"{1}\"", url, message);
    }

    public class KeyboardHelper : IKeyboardHelper
    {
        public void HideKeyboard() => Console.WriteLine("hide keyboard");
    }

    public class EmailService : IEmailService
    {
        public void SendFeedback() => Console.WriteLine("feedback e-mail");
    }
}
