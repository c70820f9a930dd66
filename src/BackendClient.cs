namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Penulisan ulang bergaya lewat gateway AI Pintas; dipanggil dari thread latar (Task.Run), jadi menunggu jawabannya.
    /// </summary>
    internal static class BackendClient
    {
        private const int StyledTextTimeoutMs = 120000;

        public static string GenerateStyledText(string prompt, string systemPrompt)
        {
            return PintasLicenseManager.CallAiAsync(prompt, systemPrompt, StyledTextTimeoutMs).GetAwaiter().GetResult();
        }
    }
}
