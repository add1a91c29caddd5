using System;
using UnityEngine;

/// <summary>Starts the game at the splash and reads one command a line until quit.</summary>
static class Program
{
    static void Main()
    {
        Host.Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string said;
            try
            {
                said = Host.Do(line);
            }
            catch (Exception e)
            {
                said = "error: " + (e.InnerException ?? e).Message;
            }
            if (said != "") Console.WriteLine(said);
        }
    }
}
