using System;

namespace example
{
    class Program
    {
        static void Main(string[] args)
        {
            // Prints each argument in the language selected in lang.mdb.
            foreach (string arg in args)
            {
                Console.WriteLine(lang.Tool.Lang.Translate("", arg, ""));
            }
        }
    }
}
