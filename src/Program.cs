/*
 * Updates a desktop application in place by closing it, downloading fresh copies of its files into
 * the working directory and starting it again. Running instances are killed first so that the
 * files they hold can be replaced. Each of the five files is downloaded and swapped on its own, so
 * a failure on one file does not stop the others. The application is restarted even if some
 * downloads failed.
 */
using System;

namespace AlvaLin
{
    class Program
    {
        static void Main(string[] args)
        {
            System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcessesByName("ATMOS.Win");
            foreach (System.Diagnostics.Process proc in procs)
            {
                proc.Kill();
                // Waiting for exit lets the process release its locks on the executable and DLLs
                // before they are overwritten.
                proc.WaitForExit();
            }
            Console.WriteLine(@"
                 _____________________   ________    _________
                /  _  \__    ___/     \  \_____  \  /   _____/
                /  /_\  \|    | /  \ /  \  /   |   \ \_____  \ 
            /    |    \    |/    Y    \/    |    \/        \
            \____|__  /____|\____|__  /\_______  /_______  /
                    \/              \/         \/        \/ 
            ");
            System.Threading.Thread.Sleep(1000);
            string baseUrl = args.Length > 0 ? args[0] : "https://updates.example/appfiles/master/";
            string[] fileNames = { "MELNERAUtilities.dll", "ATMOS.Win.exe", "ATMOS.Module.dll", "ATMOS.Module.Win.dll", "Model.xafml" };
            foreach (string fileName  in fileNames)
            {
                string currentPath = Environment.CurrentDirectory;
                string replaceFile = currentPath + string.Format("\\{0}", fileName);
                string url = baseUrl + fileName;
                try
                {
                    Console.WriteLine("Bat dau tai file " + fileName);
                    Uri preparedUri = new Uri(url);
                    System.Net.WebClient client = new System.Net.WebClient();
                    System.Net.ServicePointManager.Expect100Continue = true;
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                    client.Headers.Add("User-Agent", "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/46.0.2490.33 Safari/537.36");
                    // Downloading to a ".new" file first means the existing file is only touched
                    // after the download succeeds.
                    client.DownloadFile(preparedUri, replaceFile + ".new");
                    if (System.IO.File.Exists(replaceFile))
                    {
                        // File.Move throws if the destination exists, so the old file is deleted
                        // first.
                        System.IO.File.Delete(replaceFile);
                    }
                    System.IO.File.Move(replaceFile + ".new", replaceFile);
                    Console.WriteLine("Hoan thanh tai file: " + fileName);
                    Console.WriteLine("-------------------------------");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Phat sinh loi! Hay kiem tra ket noi internet.");
                    Console.WriteLine(ex);
                    // Waits for a key press and then carries on with the next file.
                    Console.ReadKey();
                }
            }
            System.Threading.Thread.Sleep(3000);
            System.Diagnostics.Process.Start("ATMOS.Win.exe");
        }
    }
}
