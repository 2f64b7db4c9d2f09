/*
 * Entry point that runs in a single-threaded COM apartment; Main does no work.
 */
using System;

namespace caltaVan
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
        }
    }
}
