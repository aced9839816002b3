// Shared by the stand-in servers in stubs/: a loopback HTTP listener that answers each request
// with JSON and prints a line for it.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace StandIns
{
	public abstract class Listener
	{
		private readonly HttpListener _listener = new HttpListener();

		protected Listener(string prefix)
		{
			_listener.Prefixes.Add(prefix);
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
					respond(context);
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			_listener.Close();
		}

		/// <summary>
		/// The JSON answer to one request, and its status.
		/// </summary>
		protected abstract string Answer(HttpListenerRequest request, byte[] body, out int status);

		private void respond(HttpListenerContext context)
		{
			byte[] body;
			using (var stream = new MemoryStream())
			{
				context.Request.InputStream.CopyTo(stream);
				body = stream.ToArray();
			}
			int status;
			var bytes = Encoding.UTF8.GetBytes(Answer(context.Request, body, out status));
			Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + status);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}
}
