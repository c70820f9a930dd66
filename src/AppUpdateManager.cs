using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    public static class AppUpdateManager
    {
        /// <summary>
        /// Memeriksa server pembaruan. <paramref name="onResult"/> menerima info versi baru, atau null bila sudah versi
        /// terbaru (hanya saat <paramref name="forceShow"/>); versi yang ditunda pengguna tidak ditawarkan lagi secara otomatis.
        /// </summary>
        public static async Task CheckForUpdatesAsync(bool forceShow, Action<AppUpdateInfo> onResult, bool? dismissed)
        {
            AppUpdateInfo info = await PintasLicenseManager.CheckForUpdateAsync(forceShow || dismissed != true).ConfigureAwait(false);
            if (info == null) return;
            if (!string.IsNullOrEmpty(info.ErrorMessage))
            {
                if (forceShow)
                    MessageBox.Show(azm.ben.ac() + info.ErrorMessage, azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!info.HasUpdate && !forceShow) return;
            await RunOnUiThreadAsync(() => onResult(info.HasUpdate ? info : null));
        }

        private static Task RunOnUiThreadAsync(Action action)
        {
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            Thread thread = new Thread(() =>
            {
                try
                {
                    HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
                    action();
                    Form opened = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f));
                    if (opened != null) Application.Run(opened);
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return done.Task;
        }
    }
}
