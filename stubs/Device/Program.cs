// The phone stand-in's start: reads the user's commands, one a line, until quit or the end of the
// input, and prints the screen after each. An exception the app leaves unhandled ends it with 1.
using System;

namespace IxriNor.Handset
{
    public static class Program
    {
        public static int Main()
        {
            Phone phone = null;
            try
            {
                phone = new Phone(Console.Out, Console.Error);
                Print(phone);
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim().Length == 0)
                        continue;
                    Console.WriteLine("> " + line.Trim());
                    try
                    {
                        phone.Command(line);
                    }
                    catch (PhoneException e)
                    {
                        Console.WriteLine("error: " + e.Message);
                        continue;
                    }
                    if (phone.Closed)
                    {
                        Console.WriteLine("app: closed");
                        break;
                    }
                    Print(phone);
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("crash: " + e);
                return 1;
            }
            finally
            {
                phone?.Dispose();
            }
        }

        static void Print(Phone phone)
        {
            foreach (var line in phone.Screen())
                Console.WriteLine(line);
        }
    }
}
