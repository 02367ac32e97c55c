// The engine stand-in is static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A test through the start: its saved prefs in a temporary file, what it prints, the screen.
public abstract class StartTest : System.IDisposable
{
	protected readonly string prefs = System.IO.Path.GetTempFileName();
	protected readonly System.IO.StringWriter log = new System.IO.StringWriter();
	protected Host host;

	public void Dispose()
	{
		UnityEngine.PlayerPrefs.path = null;
		System.IO.File.Delete(prefs);
	}

	protected string Screen { get { return host.Screen(); } }
	protected bool Shows(string text) { return Screen.Contains("\"" + text + "\""); }
	protected dataPass Data { get { return UnityEngine.GameObject.Find("persistence").GetComponent<dataPass>(); } }
}
