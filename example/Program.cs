// The start: runs the game from its title screen and reads one command a line from standard input
// until it ends: tap <Component> <method> [args], drag <cell> <cell> ..., hold <object> <seconds>,
// wait <seconds>, show. After each command it prints what changed on screen.
using System;

public static class Program
{
	public static void Main() {
		Host.Register();
		Console.Write(Host.Start());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			try {
				Console.Write(Host.Command(line));
			} catch (Exception e) {
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
	}
}
