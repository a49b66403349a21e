// Stand-in for the game's save server (SaveData.php and GetSaveData.php): an HTTP server on 127.0.0.1,
// on a free port, that keeps the posted fields by gamecenterID and answers them as one JSON object, or "none".
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public class SaveServer
{
	public readonly string url;

	public readonly Dictionary<string, Dictionary<string, string>> saves = new Dictionary<string, Dictionary<string, string>> ();

	readonly HttpListener listener = new HttpListener ();

	public SaveServer ()
	{
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();

		listener.Prefixes.Add (url + "/");
		listener.Start ();
		Task.Run (Serve);
	}

	async Task Serve ()
	{
		while (true) {
			HttpListenerContext context = await listener.GetContextAsync ();
			NameValueCollection form = HttpUtility.ParseQueryString (new StreamReader (context.Request.InputStream).ReadToEnd ());
			Dictionary<string, string> fields = form.AllKeys.ToDictionary (key => key, key => form [key]);
			string answer = "saved";

			lock (saves) {
				if (context.Request.Url.AbsolutePath == "/SaveData.php") {
					saves [fields ["gamecenterID"]] = fields;
				} else if (context.Request.Url.AbsolutePath == "/GetSaveData.php") {
					answer = saves.TryGetValue (fields ["gamecenterID"], out Dictionary<string, string> saved) ? JsonSerializer.Serialize (saved) : "none";
				} else {
					context.Response.StatusCode = 404;
					answer = "not found";
				}
			}

			byte[] body = Encoding.UTF8.GetBytes (answer);
			context.Response.OutputStream.Write (body, 0, body.Length);
			context.Response.Close ();
		}
	}
}
