// Stand-in for an M-Files server's web service: not M-Files. It keeps one vault in memory, loaded
// from a JSON file, and serves the calls that the connector's client makes, no more.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace MFilesServer
{
	/// <summary>
	/// One object of the vault: its properties (PropertyValue JSON) and files.
	/// </summary>
	public class VaultObject
	{
		public int Type { get; set; }
		public int ID { get; set; }
		public int Version { get; set; }
		public bool CheckedOut { get; set; }
		public JArray Properties { get; set; }
		public List<VaultFile> Files { get; set; } = new List<VaultFile>();

		/// <summary>
		/// The state before the check-out, for undoing it.
		/// </summary>
		internal VaultObject Saved { get; set; }

		public JToken Property(int id)
		{
			return Properties.FirstOrDefault(p => (int)p["PropertyDef"] == id)?["TypedValue"];
		}

		internal VaultObject Copy()
		{
			return new VaultObject { Type = Type, ID = ID, Version = Version, Properties = (JArray)Properties.DeepClone(), Files = Files.Select(f => new VaultFile { ID = f.ID, Title = f.Title, Extension = f.Extension, Content = f.Content }).ToList() };
		}
	}

	public class VaultFile
	{
		public int ID { get; set; }
		public string Title { get; set; }
		public string Extension { get; set; }
		public byte[] Content { get; set; }
	}

	/// <summary>
	/// Thrown to answer a request with an error status and the web service's error body.
	/// </summary>
	class ServiceException : Exception
	{
		public ServiceException(int status, string message) : base(message)
		{
			Status = status;
		}

		public int Status { get; }
	}

	public class Server : StandIns.Listener
	{
		private const int ClassProperty = 100;
		private const int SingleFileProperty = 22;

		private readonly JObject _vault;
		private readonly HashSet<string> _tokens = new HashSet<string>();
		private readonly Dictionary<int, byte[]> _uploads = new Dictionary<int, byte[]>();

		/// <summary>
		/// Listens on http://127.0.0.1:port/REST/ with the vault that the JSON file describes.
		/// </summary>
		public Server(int port, string vaultFile) : base("http://127.0.0.1:" + port + "/REST/")
		{
			_vault = JObject.Parse(System.IO.File.ReadAllText(vaultFile));
			var objects = (JArray)_vault["Objects"] ?? new JArray();
			Objects = objects.Select((o, i) => new VaultObject { Type = (int)o["Type"], ID = i + 1, Version = 1, Properties = (JArray)o["Properties"] }).ToList();
		}

		public List<VaultObject> Objects { get; }

		public static void Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("Usage: MFilesServer.exe <port> <vault.json>");
				Environment.Exit(2);
			}
			new Server(int.Parse(args[0]), args[1]).Start();
			Console.WriteLine("M-Files stand-in listening on http://127.0.0.1:" + args[0] + "/REST/");
			Thread.Sleep(Timeout.Infinite);
		}

		protected override string Answer(HttpListenerRequest request, byte[] body, out int status)
		{
			var method = request.QueryString["_method"] ?? request.HttpMethod;
			var path = request.Url.AbsolutePath.Substring("/REST/".Length).TrimEnd('/');
			status = 200;
			JToken answer;
			try
			{
				if (!(method == "POST" && path == "server/authenticationtokens") && !_tokens.Contains(request.Headers["X-Authentication"] ?? ""))
					throw new ServiceException(403, "Not authenticated.");
				answer = route(method, path.Split('/'), request.QueryString, body);
			}
			catch (Exception e)
			{
				status = e is ServiceException ? ((ServiceException)e).Status : 400;
				answer = new JObject { ["Exception"] = new JObject { ["Message"] = e.Message, ["InnerException"] = null } };
			}
			return answer.ToString(Newtonsoft.Json.Formatting.None);
		}

		private JToken route(string method, string[] path, System.Collections.Specialized.NameValueCollection query, byte[] body)
		{
			var route = method + " " + string.Join("/", path.Select(p => p.All(char.IsDigit) ? "#" : p));
			switch (route)
			{
				case "POST server/authenticationtokens":
					return login(json(body));
				case "GET server/vaults":
					return new JArray(_vault["Vaults"].Select(v => new JObject { ["Name"] = v["Name"] }));
				case "GET structure/objecttypes":
					return _vault["ObjectTypes"];
				case "GET structure/objecttypes/#":
					return find("ObjectTypes", int.Parse(path[2]));
				case "GET structure/classes":
					var objectType = query["objtype"];
					return new JArray(_vault["Classes"].Where(c => objectType == null || (string)c["ObjectType"] == objectType));
				case "GET structure/classes/#":
					return find("Classes", int.Parse(path[2]));
				case "GET structure/properties/#":
					return find("PropertyDefs", int.Parse(path[2]));
				case "GET valuelists/#/items":
					return new JObject { ["Items"] = find("ValueLists", int.Parse(path[1]))["Items"] };
				case "POST files":
					var uploadId = _uploads.Count + 1;
					_uploads[uploadId] = body;
					return new JObject { ["UploadID"] = uploadId };
				case "POST objects/#":
					return version(createObject(int.Parse(path[1]), (JObject)json(body)));
				case "GET objects.aspx":
					return new JObject { ["Items"] = new JArray(search(query).Select(version)) };
			}
			var obj = Objects.FirstOrDefault(o => path.Length > 3 && path[0] == "objects" && o.Type.ToString() == path[1] && o.ID.ToString() == path[2]);
			if (obj == null)
				throw new ServiceException(404, "Not found: " + method + " " + string.Join("/", path));
			switch (route)
			{
				case "GET objects/#/#/latest/properties":
					return new JArray(obj.Properties.Select(p => withDisplayValue((JObject)p)));
				case "POST objects/#/#/latest/properties":
					setProperties(obj, (JArray)json(body));
					return version(obj);
				case "GET objects/#/#/latest/checkedout":
					return new JObject { ["Value"] = obj.CheckedOut ? 2 : 0 };
				case "PUT objects/#/#/latest/checkedout":
					checkOut(obj, (int)json(body)["Value"] != 0);
					return version(obj);
				case "DELETE objects/#/#/latest":
					undoCheckOut(obj);
					return new JObject();
				case "POST objects/#/#/latest/files":
					obj.Files.Add(new VaultFile { ID = obj.Files.Select(f => f.ID).DefaultIfEmpty().Max() + 1, Title = "", Extension = "", Content = body });
					return version(obj);
			}
			var file = obj.Files.FirstOrDefault(f => path.Length == 7 && f.ID.ToString() == path[5]);
			if (file != null && route == "PUT objects/#/#/latest/files/#/title")
				file.Title = (string)json(body);
			else if (file != null && route == "PUT objects/#/#/latest/files/#/content")
				file.Content = body;
			else
				throw new ServiceException(404, "Not found: " + method + " " + string.Join("/", path));
			return version(obj);
		}

		private JToken json(byte[] body)
		{
			return JToken.Parse(Encoding.UTF8.GetString(body));
		}

		private JToken find(string collection, int id)
		{
			var item = _vault[collection].FirstOrDefault(i => (int)i["ID"] == id);
			if (item == null)
				throw new ServiceException(404, collection + " has no item " + id + ".");
			return item;
		}

		/// <summary>
		/// The stub compares only the user name and password with the vault file's Users and
		/// ignores any other field of the body. The M-Files web service's authentication body also
		/// carries fields such as VaultGuid.
		/// </summary>
		private JToken login(JToken authentication)
		{
			if (!_vault["Users"].Any(u => (string)u["Username"] == (string)authentication["Username"] && (string)u["Password"] == (string)authentication["Password"]))
				throw new ServiceException(403, "Wrong user name or password.");
			var token = Guid.NewGuid().ToString("N");
			_tokens.Add(token);
			return new JObject { ["Value"] = token };
		}

		private VaultObject createObject(int type, JObject creationInfo)
		{
			var obj = new VaultObject { Type = type, ID = Objects.Count(o => o.Type == type) + 1, Version = 1, Properties = new JArray() };
			setProperties(obj, (JArray)creationInfo["PropertyValues"]);
			foreach (var upload in creationInfo["Files"] ?? new JArray())
			{
				byte[] content;
				if (!_uploads.TryGetValue((int)upload["UploadID"], out content))
					throw new ServiceException(400, "No upload " + upload["UploadID"] + ".");
				obj.Files.Add(new VaultFile { ID = obj.Files.Count + 1, Title = (string)upload["Title"], Extension = (string)upload["Extension"], Content = content });
			}
			Objects.Add(obj);
			return obj;
		}

		/// <summary>
		/// Sets each value, replacing the one of the same property. Outside a check-out the object
		/// gets a new version.
		/// </summary>
		private void setProperties(VaultObject obj, JArray values)
		{
			foreach (var value in values)
			{
				obj.Properties.Where(p => (int)p["PropertyDef"] == (int)value["PropertyDef"]).ToList().ForEach(p => p.Remove());
				obj.Properties.Add(value);
			}
			if (!obj.CheckedOut && Objects.Contains(obj))
				obj.Version++;
		}

		private void checkOut(VaultObject obj, bool checkOut)
		{
			if (checkOut && !obj.CheckedOut)
			{
				obj.Saved = obj.Copy();
				obj.Version++;
			}
			obj.CheckedOut = checkOut;
		}

		private void undoCheckOut(VaultObject obj)
		{
			if (!obj.CheckedOut)
				throw new ServiceException(400, "The object is not checked out.");
			obj.Version = obj.Saved.Version;
			obj.Properties = obj.Saved.Properties;
			obj.Files = obj.Saved.Files;
			obj.CheckedOut = false;
		}

		/// <summary>
		/// Objects of the type ("o") and class ("p100") whose name property equals ("p&lt;id&gt;")
		/// or starts with ("p&lt;id&gt;^") the value, ignoring case.
		/// </summary>
		private IEnumerable<VaultObject> search(System.Collections.Specialized.NameValueCollection query)
		{
			// The stub's search reads only "o", "p100" and the first other "p" key as one name
			// condition; a missing p100 makes int.Parse throw, which answers 400. The M-Files web
			// service's objects.aspx also accepts other conditions, such as the "q" quick search,
			// which this stub does not read.
			var classId = int.Parse(query["p" + ClassProperty]);
			var nameKey = query.AllKeys.First(k => k.StartsWith("p") && k != "p" + ClassProperty);
			var nameProperty = int.Parse(nameKey.TrimStart('p').TrimEnd('^'));
			var value = query[nameKey] ?? "";
			return Objects.Where(o => o.Type.ToString() == query["o"] && classOf(o) == classId).Where(o =>
			{
				var name = (string)o.Property(nameProperty)?["Value"] ?? "";
				return nameKey.EndsWith("^") ? name.StartsWith(value, StringComparison.OrdinalIgnoreCase) : name.Equals(value, StringComparison.OrdinalIgnoreCase);
			}).ToList();
		}

		private int classOf(VaultObject obj)
		{
			return (int?)obj.Property(ClassProperty)?["Lookup"]?["Item"] ?? -1;
		}

		private JObject version(VaultObject obj)
		{
			var objClass = _vault["Classes"].FirstOrDefault(c => (int)c["ID"] == classOf(obj));
			var title = objClass == null ? null : obj.Property((int)objClass["NamePropertyDef"])?["Value"];
			return new JObject
			{
				["ObjVer"] = new JObject { ["ID"] = obj.ID, ["Type"] = obj.Type, ["Version"] = obj.Version },
				["Title"] = title,
				["Files"] = new JArray(obj.Files.Select(f => new JObject { ["ID"] = f.ID })),
				["SingleFile"] = (bool?)obj.Property(SingleFileProperty)?["Value"] ?? false
			};
		}

		/// <summary>
		/// The value as the client shows it: a lookup's item name, else the value as text.
		/// </summary>
		private JObject withDisplayValue(JObject value)
		{
			var result = (JObject)value.DeepClone();
			var typedValue = (JObject)result["TypedValue"];
			var def = find("PropertyDefs", (int)result["PropertyDef"]);
			var items = (int)result["PropertyDef"] == ClassProperty ? _vault["Classes"] : _vault["ValueLists"].FirstOrDefault(l => (int)l["ID"] == (int?)def["ValueList"])?["Items"];
			var lookups = typedValue["Lookups"] is JArray ? typedValue["Lookups"].ToList() : typedValue["Lookup"] is JObject ? new List<JToken> { typedValue["Lookup"] } : null;
			typedValue["DisplayValue"] = lookups != null
				? string.Join("; ", lookups.Select(l => (string)items?.FirstOrDefault(i => (int)i["ID"] == (int)l["Item"])?["Name"]))
				: typedValue["Value"]?.ToString() ?? "";
			return result;
		}
	}
}
