/*
 * Sends documents and their metadata to a remote server over HTTP, using connection settings held
 * by the instance. CreateDocument uploads a serialized document for a folder and returns the
 * DocumentInfo parsed from the reply. UpdateMetadata posts the job's field values for a
 * DocumentInfo to an endpoint named after the job's template. Both build their requests through
 * createRequest, which sets the address, fixed headers and Basic credentials.
 */
namespace Torlatix.Connectors.AppianConnector.Models
{
	using System;
	using System.Diagnostics;
	using System.Net;
	using System.Text;

	using Torlatix.Connectors.AppianConnector.Extensions;
	using Torlatix.Connectors.Dms.Models;

	internal class AppianRepository
	{
		private RepositoryConnectionSettings _settings;

		internal AppianRepository(RepositoryConnectionSettings settings)
		{
			_settings = settings;
		}

		internal DocumentInfo CreateDocument(Folder folder, DocumentCreationJob job)
		{
			Trace.TraceInformation("Creating document...");
			HttpWebRequest request = createRequest(Const.UploadDocument);
			Trace.TraceInformation("Adding json body to request...");
			request.AddJsonBody(JsonConvert.SerializeDocument(_settings.Repository, folder, job));

			DocumentInfo response = null;
			Trace.TraceInformation("Getting response...");
			using (var webResponse = (HttpWebResponse)request.GetResponse())
			{
				Trace.TraceInformation("Deserializing response...");
				response = JsonConvert.DeserializeDocumentInfo(webResponse);
				webResponse.Close();
			}

			return response;
		}

		internal void UpdateMetadata(DocumentInfo info, DocumentCreationJob job)
		{
			Trace.TraceInformation("updating metadata...");
			// The endpoint is the CreateRecord constant followed directly by the template name,
			// with no separator added here.
			HttpWebRequest request = createRequest(Const.CreateRecord + job.Template.Name);
			Trace.TraceInformation("Adding json body to request...");
			request.AddJsonBody(JsonConvert.SerializeMetadata(info, job.Fields));
			Trace.TraceInformation("Getting response...");
			// The response body is never read; GetResponse throws WebException on error status
			// codes.
			using (var webResponse = request.GetResponse())
			{
				webResponse.Close();
			}
		}

		private string getAutorizationString()
		{
			// Joins username and password with a colon, then encodes the UTF-8 bytes as Base64 for
			// HTTP Basic authentication.
			return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(_settings.Credentials.Username + ":" + _settings.Credentials.Password));
		}

		private HttpWebRequest createRequest(string methodName)
		{
			string serverUri = _settings.Server;
			serverUri = serverUri.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || serverUri.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? serverUri : "https://" + serverUri;

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serverUri + Const.EndpointPrefix + methodName);
			request.Method = Const.HttpMethod;
			request.UserAgent = Const.UserAgent;
			request.ContentType = Const.ContentType;
			request.Headers.Add(Const.HeaderAuthorization, getAutorizationString());
			return request;
		}
	}
}
