namespace AsistenSkripsi.TaskPane.Lang
{
    /// <summary>
    /// Karakter dan potongan teks yang dipakai DialogPerbaikiRevisi untuk membersihkan teks komentar dan jawaban AI.
    /// </summary>
    public static class Constants
    {
        public const string NEWLINE = "\n";
        public const string NEWLINE_WIN = "\r\n";
        public const string SPACE = " ";
        public const string ELLIPSIS = "...";
        public const string BACKTICK = "```";

        public const char CHAR_NEWLINE = '\n';
        public const char CHAR_CR = '\r';
        public const char CHAR_TAB = '\t';
        public const char CHAR_VTAB = '\v';
        public const char CHAR_BELL = '\a';
        public const char CHAR_SPACE = ' ';
        public const char CHAR_BACKTICK = '`';
    }
}
