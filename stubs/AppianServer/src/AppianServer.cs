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
	public class Server : StandIns.Listener
	{
		private readonly string _authorization;
		private readonly string _folder;
		private readonly string _prefix;
		private int _lastId;

		/// <summary>
		/// Listens on http://127.0.0.1:port/suite/webapi/ for the user and password given, and
		/// writes what it receives below the folder.
		/// </summary>
		public Server(int port, string user, string password, string folder) : base("http://127.0.0.1:" + port + "/suite/webapi/")
		{
			_prefix = "http://127.0.0.1:" + port + "/suite/";
			_authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
			_folder = folder;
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

		protected override string Answer(HttpListenerRequest request, byte[] body, out int status)
		{
			status = 200;
			try
			{
				var method = request.Url.AbsolutePath.Substring(request.Url.AbsolutePath.LastIndexOf('/') + 1);
				if (request.Headers["AUTHORIZATION"] != _authorization)
					status = 401;
				else if (method == "UploadDocument")
					return upload(JObject.Parse(Encoding.UTF8.GetString(body)));
				else if (method == "CreateRecord" && request.QueryString["RecordTypeName"] != null)
					createRecord(request.QueryString["RecordTypeName"], Encoding.UTF8.GetString(body));
				else
					status = 404;
			}
			catch (Exception e)
			{
				status = 400;
				return e.Message;
			}
			return "";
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
