using System;
using System.IO;

namespace RuskoNieJeHanba
{
    public enum DetectorMode
    {
        Cpu,
        Disabled
    }

    public enum RoiType
    {
        Entry,
        Exit
    }

    public static class ErrorLogger
    {
        /// <summary>
        /// Dopisuje błąd do pliku errors.log w folderze pomocniczym (ApplicationData).
        /// </summary>
        public static void Log(Exception ex)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Localization.Helper_FileName);
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "errors.log"), DateTime.Now + " " + ex + Environment.NewLine);
        }
    }
}
