// Starts the host with a script of user steps and prints the scene at the end.
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: example/run.sh SCRIPT");
                return 2;
            }
            Host host = new Host();
            host.Run(File.ReadAllLines(args[0]));
            Console.Write(host.Report());
            return 0;
        }
    }
}
