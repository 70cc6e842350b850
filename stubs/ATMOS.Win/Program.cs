// Stand-in for ATMOS.Win, the desktop application that the updater closes, replaces and starts again.
using System;

namespace ATMOS.Win
{
    class Program
    {
        static void Main()
        {
            Console.WriteLine("ATMOS.Win stand-in started");
        }
    }
}
