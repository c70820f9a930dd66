using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Microsoft.Win32;
using Pintas.Backend;

namespace AsistenSkripsi.Tests
{
    /// <summary>
    /// What a test of the licence/update/AI client stands on: the backend stand-in on a free loopback port (with the
    /// update manifest <c>{"versionCode": N}</c> it is given), the client pointed at it, and an empty user registry in a
    /// temp folder. Under Mono HKEY_CURRENT_USER is the folder Microsoft.Win32.KeyHandler.user_store, taken from HOME at
    /// start-up (MONO_REGISTRY_PATH only moves the machine hive), so it is pointed at the temp folder here.
    /// </summary>
    sealed class PintasService : IDisposable
    {
        const string StoreKeyPath = @"Software\Pintas\AsistenSkripsi";
        static readonly Type KeyHandler = typeof(Registry).Assembly.GetType("Microsoft.Win32.KeyHandler", true);
        readonly string folder = Path.Combine(Path.GetTempPath(), "pintas-tests-" + Guid.NewGuid().ToString("N"));
        readonly object savedUserStore;

        public PintasBackend Backend { get; }

        /// <summary>Before any test runs, the whole run's user registry goes to a temp folder, removed at exit.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void KeepTheRunAwayFromTheRealProfile()
        {
            string run = Path.Combine(Path.GetTempPath(), "pintas-tests-run-" + Guid.NewGuid().ToString("N"));
            PointUserRegistryAt(run);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(run, true); } catch { } };
        }

        public PintasService(int? manifestVersionCode = null)
        {
            Directory.CreateDirectory(folder);
            savedUserStore = Static("user_store").GetValue(null);
            PointUserRegistryAt(Path.Combine(folder, "registry"));

            string manifest = null;
            if (manifestVersionCode.HasValue)
            {
                int code = manifestVersionCode.Value;
                manifest = Path.Combine(folder, "update.json");
                File.WriteAllText(manifest, "{\"latestVersion\": \"" + code / 100 + "." + code / 10 % 10 + "." + code % 10 + "\", \"versionCode\": " + code +
                    ", \"releaseDate\": \"2026-12-01\", \"downloadUrl\": \"http://127.0.0.1:9/setup.exe\", \"changelog\": \"Perbaikan daftar isi\\nCaption tabel lebih cepat\", \"isMandatory\": false}");
            }
            Backend = new PintasBackend(manifest);
            PintasLicenseManager.HostingApiBaseUrl = Backend.BaseUrl;
            PintasLicenseManager.ClearLocalLicense();
        }

        /// <summary>Leaves a licence in the user's registry as an earlier session's activation would have.</summary>
        public void StoreLicence(string key, string status, string customer)
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(StoreKeyPath))
            {
                k.SetValue("LicenseKey", key);
                k.SetValue("Status", status);
                k.SetValue("CustomerName", customer);
            }
        }

        public object StoredValue(string name)
        {
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(StoreKeyPath))
                return k?.GetValue(name);
        }

        /// <summary>A loopback address where nothing listens.</summary>
        public static string DeadAddress()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port;
        }

        /// <summary>
        /// Presses <paramref name="button"/>, whose async handler awaits the service, and keeps the dialog's messages
        /// flowing until <paramref name="done"/>. On Word's UI thread the handler resumes through that thread's message
        /// loop; here a context that queues the resumption runs it on this (the dialog's) thread while pumping.
        /// </summary>
        public static void PressAndWait(Form dialog, string button, Func<bool> done)
        {
            var previous = SynchronizationContext.Current;
            var context = new DialogThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                Ui.Press(dialog, button);
                var until = DateTime.Now.AddSeconds(15);
                while (!done())
                {
                    if (DateTime.Now > until) throw new TimeoutException("the handler did not finish");
                    context.RunPending();
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        sealed class DialogThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<Action> pending = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state) => pending.Enqueue(() => d(state));

            public void RunPending()
            {
                while (pending.TryDequeue(out var work)) work();
            }
        }

        public void Dispose()
        {
            Backend.Dispose();
            PintasLicenseManager.ClearLocalLicense();
            PointUserRegistryAt(savedUserStore);
            try { Directory.Delete(folder, true); } catch { }
        }

        static void PointUserRegistryAt(object store)
        {
            Static("user_store").SetValue(null, store);
            ((Hashtable)Static("key_to_handler").GetValue(null)).Clear();
            ((Hashtable)Static("dir_to_handler").GetValue(null)).Clear();
        }

        static FieldInfo Static(string name) =>
            KeyHandler.GetField(name, BindingFlags.Static | BindingFlags.NonPublic) ?? throw new MissingFieldException(KeyHandler.FullName, name);
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class ModuleInitializerAttribute : Attribute { }
}
