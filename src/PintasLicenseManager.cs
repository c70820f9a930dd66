using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Klien lisensi, pembaruan dan gateway AI Pintas. Data lisensi terakhir disimpan di registry pengguna untuk
    /// ditampilkan, tetapi fitur hanya terbuka bila server menyatakan lisensi aktif (aktivasi atau heartbeat) di sesi ini.
    /// </summary>
    public static class PintasLicenseManager
    {
        private const string StoreKeyPath = @"Software\Pintas\AsistenSkripsi";
        private const string ApiUrlVariable = "PINTAS_API_BASE_URL";
        private const string NoServerMessage = "Alamat server Pintas belum diatur. Isi URL API Pelayanan Hosting pada dialog Aktivasi Lisensi.";
        private static readonly string[] LicenseValueNames = { "LicenseKey", "Status", "CustomerName", "CustomerEmail", "Tier", "ExpiresAt", "SecurityToken" };
        private static readonly object Sync = new object();
        private static PintasLicenseInfo current;
        private static string hostingApiBaseUrl;
        private static string hardwareId;
        private static bool verifiedThisSession;

        private sealed class ServiceReply
        {
            public int Status;
            public string Body;
            public bool Ok => Status >= 200 && Status < 300;
        }

        public static PintasLicenseInfo Current
        {
            get
            {
                lock (Sync)
                {
                    if (current == null) current = LoadLocalLicense();
                    return current;
                }
            }
        }

        public static bool IsLoggedInAndActive
        {
            get { lock (Sync) return verifiedThisSession && Current.IsActive; }
        }

        public static string HostingApiBaseUrl
        {
            get
            {
                if (hostingApiBaseUrl != null) return hostingApiBaseUrl;
                string fromEnvironment = Environment.GetEnvironmentVariable(ApiUrlVariable);
                if (!string.IsNullOrWhiteSpace(fromEnvironment)) return fromEnvironment.Trim().TrimEnd('/');
                return ReadStoreValue("HostingApiBaseUrl") ?? "";
            }
            set
            {
                hostingApiBaseUrl = (value ?? "").Trim().TrimEnd('/');
                WriteStoreValues("HostingApiBaseUrl", hostingApiBaseUrl);
            }
        }

        public static string ActiveApiUrl
        {
            get
            {
                string fromServer = Current.AiApiUrl;
                if (!string.IsNullOrEmpty(fromServer)) return fromServer;
                string baseUrl = ResolveBaseUrl(null);
                return baseUrl == null ? "" : baseUrl + "/api/ai/chat";
            }
        }

        public static string ActiveApiKey => Current.AiApiKey ?? "";
        public static string ActiveModelName => Current.AiModel ?? "";
        public static string ActiveLicenseKey => Current.LicenseKey ?? "";
        public static string ActiveFallbackKey => Current.AiFallbackKey ?? "";

        public static string GetHardwareId()
        {
            if (hardwareId == null)
            {
                string seed = Environment.MachineName + "|" + Environment.UserName + "|" + Environment.ProcessorCount + "|" + Environment.OSVersion.Platform + "|" + Environment.Is64BitOperatingSystem;
                using (SHA256 sha = SHA256.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(seed));
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < 16; i++) sb.Append(hash[i].ToString("X2"));
                    hardwareId = sb.ToString();
                }
            }
            return hardwareId;
        }

        public static string ActivateLicense(string licenseKey)
        {
            var result = ActivateOnlineAsync(licenseKey).GetAwaiter().GetResult();
            return result.Item1 ? "OK" : result.Item2;
        }

        public static async Task<(bool, string)> ActivateOnlineAsync(string licenseKey, string apiUrl = null)
        {
            licenseKey = (licenseKey ?? "").Trim();
            if (licenseKey.Length == 0) return (false, "Kunci lisensi belum diisi.");
            string baseUrl = ResolveBaseUrl(apiUrl);
            if (baseUrl == null) return (false, NoServerMessage);
            string body = "{" + JsonPair("licenseKey", licenseKey) + "," + JsonPair("hardwareId", GetHardwareId()) + "," + JsonPair("appVersion", PintasApp.CurrentVersion) + "}";
            try
            {
                ServiceReply reply = await SendAsync("POST", baseUrl + "/api/license/activate", body, 30000).ConfigureAwait(false);
                return ApplyLicenseReply(reply, licenseKey, "Lisensi berhasil diaktivasi.");
            }
            catch (Exception ex)
            {
                return (false, ConnectionMessage(ex));
            }
        }

        public static async Task<(bool, string)> VerifyHeartbeatAsync(string apiUrl = null)
        {
            string licenseKey = ActiveLicenseKey;
            if (licenseKey.Length == 0) return (false, "Belum ada kunci lisensi tersimpan di perangkat ini.");
            string baseUrl = ResolveBaseUrl(apiUrl);
            if (baseUrl == null) return (false, NoServerMessage);
            string body = "{" + JsonPair("licenseKey", licenseKey) + "," + JsonPair("hardwareId", GetHardwareId()) + "," + JsonPair("securityToken", Current.SecurityToken) + "}";
            try
            {
                ServiceReply reply = await SendAsync("POST", baseUrl + "/api/license/heartbeat", body, 30000).ConfigureAwait(false);
                return ApplyLicenseReply(reply, licenseKey, "Lisensi tersinkron dengan server.");
            }
            catch (Exception ex)
            {
                return (false, ConnectionMessage(ex));
            }
        }

        public static async Task SyncAiConfigOnlineAsync()
        {
            string licenseKey = ActiveLicenseKey;
            string baseUrl = ResolveBaseUrl(null);
            if (licenseKey.Length == 0 || baseUrl == null) return;
            string body = "{" + JsonPair("licenseKey", licenseKey) + "," + JsonPair("hardwareId", GetHardwareId()) + "}";
            try
            {
                ServiceReply reply = await SendAsync("POST", baseUrl + "/api/ai/config", body, 15000).ConfigureAwait(false);
                if (!reply.Ok || ExtractJsonVal(reply.Body, "success") != "true") return;
                lock (Sync)
                {
                    PintasLicenseInfo info = Current;
                    info.AiApiUrl = ExtractJsonVal(reply.Body, "aiApiUrl");
                    info.AiApiKey = ExtractJsonVal(reply.Body, "aiApiKey");
                    info.AiModel = ExtractJsonVal(reply.Body, "aiModel");
                    info.AiFallbackKey = ExtractJsonVal(reply.Body, "aiFallbackKey");
                }
            }
            catch { }
        }

        public static void ClearLocalLicense()
        {
            lock (Sync)
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StoreKeyPath, true))
                    {
                        if (key != null)
                            foreach (string name in LicenseValueNames) key.DeleteValue(name, false);
                    }
                }
                catch { }
                current = null;
                verifiedThisSession = false;
            }
        }

        public static async Task<AppUpdateInfo> CheckForUpdateAsync(bool explicitCheck)
        {
            string baseUrl = ResolveBaseUrl(null);
            if (baseUrl == null) return new AppUpdateInfo { ErrorMessage = NoServerMessage };
            try
            {
                ServiceReply reply = await SendAsync("GET", baseUrl + "/api/update/latest?versionCode=" + PintasApp.CurrentVersionCode, null, 15000).ConfigureAwait(false);
                if (!reply.Ok)
                    return new AppUpdateInfo { ErrorMessage = ExtractJsonVal(reply.Body, "message") ?? "Server pembaruan menjawab HTTP " + reply.Status + "." };
                int versionCode;
                int.TryParse(ExtractJsonVal(reply.Body, "versionCode"), out versionCode);
                AppUpdateInfo info = new AppUpdateInfo
                {
                    LatestVersion = ExtractJsonVal(reply.Body, "latestVersion"),
                    VersionCode = versionCode,
                    ReleaseDate = ExtractJsonVal(reply.Body, "releaseDate"),
                    DownloadUrl = ExtractJsonVal(reply.Body, "downloadUrl"),
                    Changelog = ExtractJsonVal(reply.Body, "changelog"),
                    IsMandatory = ExtractJsonVal(reply.Body, "isMandatory") == "true"
                };
                int dismissed;
                if (!explicitCheck && info.HasUpdate && !info.IsMandatory && int.TryParse(ReadStoreValue("UpdateDismissedVersionCode"), out dismissed) && info.VersionCode <= dismissed)
                    return null;
                return info;
            }
            catch (Exception ex)
            {
                return new AppUpdateInfo { ErrorMessage = ConnectionMessage(ex) };
            }
        }

        public static bool IsAppUpdateDismissed()
        {
            int dismissed;
            return int.TryParse(ReadStoreValue("UpdateDismissedVersionCode"), out dismissed) && dismissed > PintasApp.CurrentVersionCode;
        }

        internal static void DismissAppUpdate(int versionCode)
        {
            WriteStoreValues("UpdateDismissedVersionCode", versionCode.ToString());
        }

        public static void LaunchSilentUpdate(string setupPath)
        {
            if (string.IsNullOrEmpty(setupPath) || !File.Exists(setupPath))
                throw new FileNotFoundException("Berkas installer pembaruan tidak ditemukan.", setupPath);
            Process.Start(new ProcessStartInfo(setupPath, "/VERYSILENT /SUPPRESSMSGBOXES /NORESTART /CLOSEAPPLICATIONS") { UseShellExecute = true });
        }

        public static async Task<string> CallAiAsync(string prompt, string systemPrompt, int timeoutMs)
        {
            string url = ActiveApiUrl;
            if (string.IsNullOrEmpty(url)) throw new InvalidOperationException(NoServerMessage);

            StringBuilder messages = new StringBuilder();
            if (!string.IsNullOrEmpty(systemPrompt))
                messages.Append("{" + JsonPair("role", "system") + "," + JsonPair("content", systemPrompt) + "},");
            messages.Append("{" + JsonPair("role", "user") + "," + JsonPair("content", prompt) + "}");
            string body = "{" + JsonPair("licenseKey", ActiveLicenseKey) + "," + JsonPair("hardwareId", GetHardwareId()) + "," +
                JsonPair("model", ActiveModelName) + ",\"messages\":[" + messages + "]}";

            string primaryKey = ActiveApiKey;
            string fallbackKey = ActiveFallbackKey;
            string[] keysToTry = fallbackKey.Length > 0 && fallbackKey != primaryKey ? new[] { primaryKey, fallbackKey } : new[] { primaryKey };
            Exception lastEx = null;
            foreach (string apiKey in keysToTry)
            {
                ServiceReply reply;
                try
                {
                    reply = await SendAsync("POST", url, body, timeoutMs,
                        "x-pintas-key", "pk_" + apiKey, "x-pintas-license", ActiveLicenseKey, "x-pintas-fp", GetHardwareId()).ConfigureAwait(false);
                }
                catch (WebException ex) when (ex.Status == WebExceptionStatus.Timeout)
                {
                    lastEx = new Exception("Waktu koneksi habis (lebih dari " + (timeoutMs / 1000) + " detik). Silakan coba lagi.", ex);
                    continue;
                }
                catch (Exception ex)
                {
                    lastEx = new Exception("Layanan AI tidak dapat dihubungi: " + ex.Message, ex);
                    continue;
                }
                if (!reply.Ok)
                {
                    lastEx = new Exception(ExtractJsonVal(reply.Body, "message") ?? "Layanan AI menjawab HTTP " + reply.Status + ".");
                    continue;
                }
                string content = ExtractJsonVal(reply.Body, "content");
                if (!string.IsNullOrEmpty(content)) return content;
                lastEx = new Exception("Respons layanan AI kosong.");
            }
            throw lastEx;
        }

        public static string ExtractJsonVal(string json, string key)
        {
            if (string.IsNullOrEmpty(json) || string.IsNullOrEmpty(key)) return null;
            string token = "\"" + key + "\"";
            for (int at = json.IndexOf(token, StringComparison.Ordinal); at >= 0; at = json.IndexOf(token, at + token.Length, StringComparison.Ordinal))
            {
                int i = at + token.Length;
                while (i < json.Length && char.IsWhiteSpace(json[i])) i++;
                if (i >= json.Length || json[i] != ':') continue;
                i++;
                while (i < json.Length && char.IsWhiteSpace(json[i])) i++;
                if (i >= json.Length) return null;
                if (json[i] == '"') return ReadJsonString(json, i + 1);
                int end = i;
                while (end < json.Length && json[end] != ',' && json[end] != '}' && json[end] != ']' && !char.IsWhiteSpace(json[end])) end++;
                string raw = json.Substring(i, end - i);
                return raw == "null" ? null : raw;
            }
            return null;
        }

        private static string ReadJsonString(string json, int start)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = start; i < json.Length; i++)
            {
                char c = json[i];
                if (c == '"') break;
                if (c != '\\' || i + 1 >= json.Length)
                {
                    sb.Append(c);
                    continue;
                }
                char e = json[++i];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        int code;
                        if (i + 4 < json.Length && int.TryParse(json.Substring(i + 1, 4), System.Globalization.NumberStyles.HexNumber, null, out code))
                        {
                            sb.Append((char)code);
                            i += 4;
                        }
                        else sb.Append(e);
                        break;
                    default: sb.Append(e); break;
                }
            }
            return sb.ToString();
        }

        private static string JsonPair(string name, string value)
        {
            StringBuilder sb = new StringBuilder("\"" + name + "\":\"");
            foreach (char c in value ?? "")
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 32) sb.AppendFormat("\\u{0:x4}", (int)c);
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }

        private static (bool, string) ApplyLicenseReply(ServiceReply reply, string licenseKey, string successText)
        {
            string message = ExtractJsonVal(reply.Body, "message");
            string status = ExtractJsonVal(reply.Body, "status");
            bool success = reply.Ok && ExtractJsonVal(reply.Body, "success") == "true";
            lock (Sync)
            {
                PintasLicenseInfo info = Current;
                if (success)
                {
                    int daysLeft;
                    info.LicenseKey = licenseKey;
                    info.Status = status ?? "active";
                    info.CustomerName = ExtractJsonVal(reply.Body, "customerName");
                    info.CustomerEmail = ExtractJsonVal(reply.Body, "customerEmail");
                    info.Tier = ExtractJsonVal(reply.Body, "tier");
                    info.ExpiresAt = ExtractJsonVal(reply.Body, "expiresAt");
                    info.DaysLeft = int.TryParse(ExtractJsonVal(reply.Body, "daysLeft"), out daysLeft) ? daysLeft : (int?)null;
                    info.SecurityToken = ExtractJsonVal(reply.Body, "securityToken") ?? info.SecurityToken;
                    info.LastVerified = DateTime.Now;
                    verifiedThisSession = info.IsActive;
                    WriteStoreValues("LicenseKey", info.LicenseKey, "Status", info.Status, "CustomerName", info.CustomerName, "CustomerEmail", info.CustomerEmail,
                        "Tier", info.Tier, "ExpiresAt", info.ExpiresAt, "SecurityToken", info.SecurityToken);
                }
                else if (licenseKey == info.LicenseKey)
                {
                    info.Status = string.Equals(status, "active", StringComparison.OrdinalIgnoreCase) ? null : status;
                    verifiedThisSession = false;
                    WriteStoreValues("Status", info.Status);
                }
                info.Message = !string.IsNullOrEmpty(message) ? message : success ? successText : "Server lisensi menolak permintaan (HTTP " + reply.Status + ").";
                return (success && info.IsActive, info.Message);
            }
        }

        private static string ResolveBaseUrl(string apiUrl)
        {
            string url = !string.IsNullOrWhiteSpace(apiUrl) ? apiUrl.Trim().TrimEnd('/') : HostingApiBaseUrl;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) return null;
            return url;
        }

        private static string ConnectionMessage(Exception ex)
        {
            WebException webEx = ex as WebException;
            if (webEx != null && webEx.Status == WebExceptionStatus.Timeout)
                return "Waktu koneksi ke server Pintas habis. Periksa koneksi internet Anda lalu coba lagi.";
            return "Tidak dapat menghubungi server Pintas: " + ex.Message;
        }

        private static Task<ServiceReply> SendAsync(string method, string url, string body, int timeoutMs, params string[] headers)
        {
            return Task.Run(() =>
            {
                try { ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12; } catch { }
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.Accept = "application/json";
                request.Timeout = timeoutMs;
                request.ReadWriteTimeout = timeoutMs;
                request.KeepAlive = false;
                for (int i = 0; i + 1 < headers.Length; i += 2) request.Headers.Add(headers[i], headers[i + 1] ?? "");
                if (body != null)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    request.ContentType = "application/json";
                    request.ContentLength = bytes.Length;
                    using (Stream stream = request.GetRequestStream()) stream.Write(bytes, 0, bytes.Length);
                }
                try
                {
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                        return ReadReply(response);
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse)
                {
                    using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                        return ReadReply(response);
                }
            });
        }

        private static ServiceReply ReadReply(HttpWebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return new ServiceReply { Status = (int)response.StatusCode, Body = reader.ReadToEnd() };
        }

        private static PintasLicenseInfo LoadLocalLicense()
        {
            return new PintasLicenseInfo
            {
                LicenseKey = ReadStoreValue("LicenseKey"),
                Status = ReadStoreValue("Status"),
                CustomerName = ReadStoreValue("CustomerName"),
                CustomerEmail = ReadStoreValue("CustomerEmail"),
                Tier = ReadStoreValue("Tier"),
                ExpiresAt = ReadStoreValue("ExpiresAt"),
                SecurityToken = ReadStoreValue("SecurityToken")
            };
        }

        private static string ReadStoreValue(string name)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(StoreKeyPath))
                    return key?.GetValue(name) as string;
            }
            catch { return null; }
        }

        private static void WriteStoreValues(params string[] namesAndValues)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StoreKeyPath))
                {
                    for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
                    {
                        if (string.IsNullOrEmpty(namesAndValues[i + 1])) key.DeleteValue(namesAndValues[i], false);
                        else key.SetValue(namesAndValues[i], namesAndValues[i + 1]);
                    }
                }
            }
            catch { }
        }
    }
}
