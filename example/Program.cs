// The start: PlayerPrefs in prefs.txt (or the path given first), commands read from standard input.
public static class Program
{
	public static void Main(string[] args)
	{
		Host host = new Host(args.Length > 0 ? args[0] : "prefs.txt", System.Console.Out);
		host.Run(System.Console.In);
	}
}
