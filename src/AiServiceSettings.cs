using System;
using Microsoft.Win32;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Alamat dan kunci layanan AI pihak ketiga yang dipakai evaluasi paper (Google Gemini, Ollama lokal).
    /// Tiap nilai dibaca dari variabel lingkungan, kalau kosong dari registry pengguna
    /// (HKCU\Software\Pintas\AsistenSkripsi, tempat yang sama dengan data lisensi).
    /// </summary>
    internal static class AiServiceSettings
    {
        private const string StoreKeyPath = @"Software\Pintas\AsistenSkripsi";

        public static string GeminiApiKey => Read("GEMINI_API_KEY", "GeminiApiKey");
        public static string GeminiApiBaseUrl => Read("GEMINI_API_BASE_URL", "GeminiApiBaseUrl").TrimEnd('/');
        public static string OllamaModel => Read("OLLAMA_MODEL", "OllamaModel");

        private static string Read(string environmentVariable, string valueName)
        {
            string fromEnvironment = Environment.GetEnvironmentVariable(environmentVariable);
            if (!string.IsNullOrWhiteSpace(fromEnvironment)) return fromEnvironment.Trim();
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StoreKeyPath))
                {
                    return ((key?.GetValue(valueName) as string) ?? string.Empty).Trim();
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
