namespace LorsaRix_Common_WPF
{
    public static class GuiException
    {
        /// <summary>
        /// The program's name, the title of the licensing windows.
        /// </summary>
        public static string ProgramName { get; set; }
    }
}
