/*
 * Holds a campus formatting preset as public fields with defaults, and converts it to and from
 * JSON text without a serializer. ToJson writes one line per field with invariant-culture numbers.
 * FromJson starts from a fresh default instance and overwrites each field it can find through the
 * private Str, Num and Bool regex lookups. Each lookup scans the whole text for its own key, so
 * field order and unknown keys do not matter, and a missing or unreadable value leaves the default
 * in place.
 */
using System;
using System.Text;
using System.Windows.Media;
using System.Windows;
using Microsoft.Win32;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using ColorConverter = System.Windows.Media.ColorConverter;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using IOFile = System.IO.File;
using IODirectory = System.IO.Directory;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Drawing;
namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Preset format kampus.
    ///
    /// JSON dibuat via string builder + parser regex ringan (bukan
    /// JavaScriptSerializer / System.Text.Json) agar mendukung .NET Framework
    /// tanpa dependensi tambahan.
    /// </summary>
    public class CampusPreset
    {
        /// <summary>
        /// Each default below is also what FromJson keeps when its key is absent or unreadable.
        /// Changing one therefore changes both a new preset and the result of loading an incomplete
        /// file.
        /// </summary>
        public string Name = "Universitas";
        public double MarginKiri = 4.0;
        public double MarginAtas = 4.0;
        public double MarginKanan = 3.0;
        public double MarginBawah = 3.0;
        public string FontName = "Times New Roman";
        public double FontSizeBody = 12;
        public double FontSizeBab = 14;
        public double LineSpacing = 1.5;
        public double FirstLineIndentCm = 1.0;
        public string Hierarchy = "Abjad-Angka-Angka";
        public bool CoverPlain = true;
        public bool FrontRoman = true;
        public bool ChapterBottom = true;
        public double SafetyMarginCm = 1.5;
        public bool EnableShortcuts = true;
        public string ShortcutBab = "1";
        public string ShortcutSubBab = "2";
        public string ShortcutAnakSub = "3";
        public string ShortcutPoin = "4";
        public bool AutoEnterBody = true;

        // ===== Serialisasi format =====
        public string ToJson()
        {
            // Numbers are written with the invariant culture so the decimal separator is a dot,
            // the only separator the Num pattern accepts. Under a culture that uses a comma, 1.5
            // would be written as 1,5 and read back as 1.
            var sb = new StringBuilder();
            sb.AppendLine("{");
            sb.AppendLine(string.Format("  \"name\": \"{0}\",", Escape(Name)));
            sb.AppendLine(string.Format("  \"marginKiri\": {0},", MarginKiri.ToString(CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Format("  \"marginAtas\": {0},", MarginAtas.ToString(CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Format("  \"marginKanan\": {0},", MarginKanan.ToString(CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Format("  \"marginBawah\": {0},", MarginBawah.ToString(CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Format("  \"fontName\": \"{0}\",", Escape(FontName)));
            sb.AppendLine(string.Format("  \"fontSizeBody\": {0},", FontSizeBody.ToString(CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Format("  \"fontSizeBab\": {0},", FontSizeBab.ToString(CultureInfo.InvariantCulture)));
            // The 0.0# format keeps one or two decimals: 2 is written as 2.0, 1.5 stays 1.5, and
            // 1.234 becomes 1.23.
            sb.AppendLine(string.Format("  \"lineSpacing\": {0},", LineSpacing.ToString("0.0#", CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Format("  \"firstLineIndentCm\": {0},", FirstLineIndentCm.ToString(CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Format("  \"hierarchy\": \"{0}\",", Escape(Hierarchy)));
            sb.AppendLine(string.Format("  \"coverPlain\": {0},", CoverPlain ? "true" : "false"));
            sb.AppendLine(string.Format("  \"frontRoman\": {0},", FrontRoman ? "true" : "false"));
            sb.AppendLine(string.Format("  \"chapterBottom\": {0},", ChapterBottom ? "true" : "false"));
            sb.AppendLine(string.Format("  \"safetyMarginCm\": {0},", SafetyMarginCm.ToString(CultureInfo.InvariantCulture)));
            sb.AppendLine(string.Format("  \"enableShortcuts\": {0},", EnableShortcuts ? "true" : "false"));
            sb.AppendLine(string.Format("  \"shortcutBab\": \"{0}\",", Escape(ShortcutBab)));
            sb.AppendLine(string.Format("  \"shortcutSubBab\": \"{0}\",", Escape(ShortcutSubBab)));
            sb.AppendLine(string.Format("  \"shortcutAnakSub\": \"{0}\",", Escape(ShortcutAnakSub)));
            sb.AppendLine(string.Format("  \"shortcutPoin\": \"{0}\",", Escape(ShortcutPoin)));
            // The last property has no trailing comma, so the object closes as valid JSON.
            sb.AppendLine(string.Format("  \"autoEnterBody\": {0}", AutoEnterBody ? "true" : "false"));
            sb.AppendLine("}");
            return sb.ToString();
        }

        public static CampusPreset FromJson(string json)
        {
            // Starting from the defaults means null or empty input, or any absent key, yields
            // default values.
            var p = new CampusPreset();
            if (string.IsNullOrEmpty(json)) return p;
            // Key matching ignores letter case. The quote required before each key keeps name from
            // matching inside fontName.
            p.Name = Str(json, "name", p.Name);
            p.MarginKiri = Num(json, "marginKiri", p.MarginKiri);
            p.MarginAtas = Num(json, "marginAtas", p.MarginAtas);
            p.MarginKanan = Num(json, "marginKanan", p.MarginKanan);
            p.MarginBawah = Num(json, "marginBawah", p.MarginBawah);
            p.FontName = Str(json, "fontName", p.FontName);
            p.FontSizeBody = Num(json, "fontSizeBody", p.FontSizeBody);
            p.FontSizeBab = Num(json, "fontSizeBab", p.FontSizeBab);
            p.LineSpacing = Num(json, "lineSpacing", p.LineSpacing);
            p.FirstLineIndentCm = Num(json, "firstLineIndentCm", p.FirstLineIndentCm);
            p.Hierarchy = Str(json, "hierarchy", p.Hierarchy);
            p.CoverPlain = Bool(json, "coverPlain", p.CoverPlain);
            p.FrontRoman = Bool(json, "frontRoman", p.FrontRoman);
            p.ChapterBottom = Bool(json, "chapterBottom", p.ChapterBottom);
            p.SafetyMarginCm = Num(json, "safetyMarginCm", p.SafetyMarginCm);
            p.EnableShortcuts = Bool(json, "enableShortcuts", p.EnableShortcuts);
            p.ShortcutBab = Str(json, "shortcutBab", p.ShortcutBab);
            p.ShortcutSubBab = Str(json, "shortcutSubBab", p.ShortcutSubBab);
            p.ShortcutAnakSub = Str(json, "shortcutAnakSub", p.ShortcutAnakSub);
            p.ShortcutPoin = Str(json, "shortcutPoin", p.ShortcutPoin);
            p.AutoEnterBody = Bool(json, "autoEnterBody", p.AutoEnterBody);
            return p;
        }

        private static string Escape(string s)
        {
            // Backslashes are doubled before quotes are escaped; in the reverse order, the
            // backslash added before a quote would itself be doubled. Line feeds are dropped, and
            // carriage returns become the two characters \r.
            if (s == null) return "";
            return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "").Replace("\r", "\\r");
        }

        private static string Str(string json, string key, string fallback)
        {
            // The pattern captures everything between the quotes after the key and steps over any
            // backslash pair, so an escaped quote does not end the value. The captured text is
            // returned as written, with its backslash sequences still in place.
            var m = System.Text.RegularExpressions.Regex.Match(
                json, "\"" + key + "\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : fallback;
        }
        private static double Num(string json, string key, double fallback)
        {
            // The pattern accepts an optional sign and digits with at most one dot, such as 4,
            // -1.5 or .5. A quoted value such as "4" does not match, so the fallback is returned.
            var m = System.Text.RegularExpressions.Regex.Match(
                json, "\"" + key + "\"\\s*:\\s*([-+]?[0-9]*\\.?[0-9]+)",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            double d;
            if (m.Success && double.TryParse(m.Groups[1].Value, System.Globalization.NumberStyles.Any,
                                              System.Globalization.CultureInfo.InvariantCulture, out d))
                return d;
            return fallback;
        }
        private static bool Bool(string json, string key, bool fallback)
        {
            // Only a bare true or false matches, in any letter case. TRUE reads as true, while a
            // quoted "true" leaves the fallback.
            var m = System.Text.RegularExpressions.Regex.Match(
                json, "\"" + key + "\"\\s*:\\s*(true|false)",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return m.Success ? (m.Groups[1].Value.ToLowerInvariant() == "true") : fallback;
        }
    }
}
