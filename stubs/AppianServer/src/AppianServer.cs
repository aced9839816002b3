// Stand-in for an Appian server: not Appian. It serves the two webapi calls that the connector
// makes, UploadDocument and CreateRecord, and keeps what it receives as files in a folder.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace AppianServer
{
	public class Server
	{
		private readonly HttpListener _listener = new HttpListener();
		private readonly string _authorization;
		private readonly string _folder;
		private readonly string _prefix;
		private int _lastId;

		/// <summary>
		/// Listens on http://127.0.0.1:port/suite/webapi/ for the user and password given, and
		/// writes what it receives below the folder.
		/// </summary>
		public Server(int port, string user, string password, string folder)
		{
			_prefix = "http://127.0.0.1:" + port + "/suite/";
			_authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
			_folder = folder;
			_listener.Prefixes.Add(_prefix + "webapi/");
		}

		public static void Main(string[] args)
		{
			if (args.Length != 4)
			{
				Console.Error.WriteLine("Usage: AppianServer.exe <port> <user> <password> <folder>");
				Environment.Exit(2);
			}
			new Server(int.Parse(args[0]), args[1], args[2], args[3]).Start();
			Console.WriteLine("Appian stand-in listening on http://127.0.0.1:" + args[0] + "/suite/webapi/");
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start()
		{
			_listener.Start();
			new Thread(() =>
			{
				// GetContext fails once the listener is closed, and that ends the loop.
				while (true)
				{
					HttpListenerContext context;
					try
					{
						context = _listener.GetContext();
					}
					catch (Exception)
					{
						return;
					}
					handle(context);
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			_listener.Close();
		}

		private void handle(HttpListenerContext context)
		{
			var request = context.Request;
			var status = 200;
			string answer = "";
			try
			{
				var method = request.Url.AbsolutePath.Substring(request.Url.AbsolutePath.LastIndexOf('/') + 1);
				string body;
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				if (request.Headers["AUTHORIZATION"] != _authorization)
					status = 401;
				else if (method == "UploadDocument")
					answer = upload(JObject.Parse(body));
				else if (method == "CreateRecord" && request.QueryString["RecordTypeName"] != null)
					createRecord(request.QueryString["RecordTypeName"], body);
				else
					status = 404;
			}
			catch (Exception e)
			{
				status = 400;
				answer = e.Message;
			}
			Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + status);
			var bytes = Encoding.UTF8.GetBytes(answer);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json; charset=UTF-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>
		/// Writes each content as Repository/ParentFolder/Name.Extension, the second and later ones
		/// as Name_2.Extension and so on, and answers the new document's info.
		/// </summary>
		private string upload(JObject query)
		{
			var relativeFolder = (string)query["Repository"] + "/" + ((string)query["ParentFolder"]).Trim('/');
			var directory = Path.Combine(_folder, relativeFolder);
			Directory.CreateDirectory(directory);
			var name = (string)query["Name"];
			var path = "/" + relativeFolder + "/" + name;
			var isNew = true;
			var number = 0;
			foreach (var content in (JArray)query["Content"])
			{
				var fileName = name + (++number > 1 ? "_" + number : "") + "." + (string)content["Extension"];
				if (number == 1)
				{
					path = "/" + relativeFolder + "/" + fileName;
					isNew = !System.IO.File.Exists(Path.Combine(directory, fileName));
				}
				System.IO.File.WriteAllBytes(Path.Combine(directory, fileName), Convert.FromBase64String((string)content["Data"]));
			}
			var id = Interlocked.Increment(ref _lastId);
			return new JObject
			{
				["FolderId"] = "folder-" + id,
				["Id"] = "doc-" + id,
				["Path"] = path,
				["Url"] = _prefix + "doc/" + id,
				["IsNew"] = isNew
			}.ToString();
		}

		/// <summary>
		/// Writes the record as records/RecordTypeName/FolderId.json.
		/// </summary>
		private void createRecord(string recordType, string body)
		{
			var directory = Path.Combine(_folder, "records", recordType);
			Directory.CreateDirectory(directory);
			System.IO.File.WriteAllText(Path.Combine(directory, (string)JObject.Parse(body)["FolderId"] + ".json"), body);
		}
	}
}
