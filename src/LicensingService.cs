/*
 * Plain data holders with no behaviour beyond computed flags: one holds a license record (key,
 * customer, tier, status, expiry, token, AI endpoint settings), the other the result of an update
 * check. Status flags are derived from the Status string rather than stored.
 */
using System;

namespace AsistenSkripsi.TaskPane
{
    public class PintasLicenseInfo
    {
        public string LicenseKey   { get; set; }
        public string CustomerName { get; set; }
        public string CustomerEmail{ get; set; }
        public string Tier         { get; set; }
        public string Status       { get; set; }
        public string ExpiresAt    { get; set; }
        public int?   DaysLeft     { get; set; }
        public string SecurityToken{ get; set; }
        public DateTime LastVerified { get; set; }

        public string AiApiKey     { get; set; }
        public string AiApiUrl     { get; set; }
        public string AiModel      { get; set; }
        public string AiFallbackKey{ get; set; }

        /// <summary>
        /// Needs both a non-empty key and a case-insensitive "active" status; for example, Status
        /// "ACTIVE" with a null key is not active, not suspended and not expired, so IsUnlicensed
        /// reports true.
        /// </summary>
        public bool IsActive    => !string.IsNullOrEmpty(LicenseKey) &&
                                   string.Equals(Status, "active",    StringComparison.OrdinalIgnoreCase);
        public bool IsSuspended => string.Equals(Status, "suspended", StringComparison.OrdinalIgnoreCase);
        public bool IsExpired   => string.Equals(Status, "expired",   StringComparison.OrdinalIgnoreCase);
        public bool IsUnlicensed=> !IsActive && !IsSuspended && !IsExpired;
        public bool IsValid     => IsActive;
        public string PlanName  => Tier ?? "";
        public string Message   { get; set; }
    }

    public class AppUpdateInfo
    {
        public string  LatestVersion { get; set; }
        public int     VersionCode   { get; set; }
        public string  ReleaseDate   { get; set; }
        public string  DownloadUrl   { get; set; }
        public string  Changelog     { get; set; }
        public bool    IsMandatory   { get; set; }
        /// <summary>
        /// True only when VersionCode is strictly greater than 360, so a code of exactly 360
        /// reports no update.
        /// </summary>
        public bool    HasUpdate     => VersionCode > 360;
        public string  ErrorMessage  { get; set; }
    }
}
