using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        // Kunci sidebar oleh pengguna (tombol ✕ di bilah status aktivasi), dengan cara yang ia pilih.
        private static class IdleWatcher
        {
            private const string StoreKeyPath = @"Software\Pintas\AsistenSkripsi";

            public static bool IsManuallyLocked { get; set; }

            // "minimalkan": sembunyikan panel tugas; "window_aja": kunci sidebar saja; lainnya: kunci sidebar dan tutup panel.
            public static string AutoLockUserChoice
            {
                get
                {
                    try
                    {
                        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StoreKeyPath))
                        {
                            return key != null ? key.GetValue("AutoLockChoice") as string : null;
                        }
                    }
                    catch { return null; }
                }
            }

            public static void EnableTrayMinimized()
            {
                IsManuallyLocked = true;
                if (TaskPaneAddin.Instance != null) TaskPaneAddin.Instance.HideTaskPane();
            }

            public static void EnableWindowedLock()
            {
                IsManuallyLocked = true;
                SidebarWpfView view = CurrentView;
                if (view == null) return;
                view.ToggleMainPanels(false);
                view.LockSidebarAndShowLogin("Sidebar dikunci. Masukkan kunci lisensi untuk membukanya kembali.");
            }

            public static void PerformFullScreenLock()
            {
                EnableWindowedLock();
                if (TaskPaneAddin.Instance != null) TaskPaneAddin.Instance.HideTaskPane();
            }
        }

        // Bilah tab dan isi tab tampil hanya bila lisensi aktif; bilah status aktivasi ikut tampil bersamanya.
        private void ToggleMainPanels(bool show)
        {
            Visibility visibility = show ? Visibility.Visible : Visibility.Collapsed;
            UIElement tabBar = firstTabButton != null ? firstTabButton.Parent as UIElement : null;
            UIElement tabHost = firstTabPanel != null ? firstTabPanel.Parent as UIElement : null;
            if (tabBar != null) tabBar.Visibility = visibility;
            if (tabHost != null) tabHost.Visibility = visibility;
            if (noticeBanner != null) noticeBanner.Visibility = visibility;
            if (show && activeLicenseTextBlock != null)
            {
                PintasLicenseInfo license = PintasLicenseManager.Current;
                activeLicenseTextBlock.Text = "👑 Aplikasi Aktif" + (license != null && !string.IsNullOrEmpty(license.CustomerName) ? " — " + license.CustomerName : string.Empty);
            }
        }

        // Aktivasi dari panel login (dijalankan di latar belakang); hasilnya ditampilkan di panel dan membuka sidebar bila berhasil.
        private async Task RunLicenseActivationAsync(string licenseKey)
        {
            bool ok;
            string message;
            try
            {
                var result = await PintasLicenseManager.ActivateOnlineAsync(licenseKey).ConfigureAwait(false);
                ok = result.Item1;
                message = result.Item2;
                if (ok) await PintasLicenseManager.SyncAiConfigOnlineAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ok = false;
                message = ex.Message;
            }

            await Dispatcher.BeginInvoke(new Action(() =>
            {
                activateLicenseButton.IsEnabled = true;
                TextBlock lblActivate = activateLicenseButton.Child as TextBlock;
                if (lblActivate != null) lblActivate.Text = "Aktifkan Lisensi";
                activationMessageTextBlock.Foreground = new SolidColorBrush(ok ? Color.FromRgb(22, 101, 52) : Color.FromRgb(220, 38, 38));
                activationMessageTextBlock.Text = (ok ? "✅ " : "⚠️ ") + message;
                if (ok)
                {
                    IdleWatcher.IsManuallyLocked = false;
                    RefreshAccountState();
                }
            }));
        }

        // Pemeriksaan pembaruan diam-diam: hanya memberi tahu bila ada versi baru (atau bila gagal saat pemeriksaan).
        private async Task CheckForUpdateSilentlyAsync()
        {
            AppUpdateInfo info;
            try
            {
                info = await PintasLicenseManager.CheckForUpdateAsync(false).ConfigureAwait(false);
            }
            catch
            {
                return;
            }
            if (info == null || !string.IsNullOrEmpty(info.ErrorMessage) || !info.HasUpdate) return;
            ShowUpdaterStatus(string.Format("Versi baru {0} tersedia{1}. Klik banner pembaruan untuk memasang.", info.LatestVersion, info.IsMandatory ? " (wajib)" : string.Empty));
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                if (updateBanner == null) return;
                updateBannerText.Text = string.Format("Update ke {0}!", info.LatestVersion);
                updateBanner.Visibility = Visibility.Visible;
            }));
        }
    }
}
