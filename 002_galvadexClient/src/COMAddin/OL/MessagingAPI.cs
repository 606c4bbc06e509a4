/*
 * Posts the auth token as JSON to the API's authenticate resource and returns the session token
 * taken from the response body, or null.
 */
using System.Text.RegularExpressions;
using RestSharp;

namespace galvadex.Client.COMAddin.OL
{
	public class MessagingAPI
	{
		public static string Authenticate(string msgApiUrl, string authToken)
		{
			var rest = new RestClient(msgApiUrl);
			var restRequest = new RestRequest(Method.POST);
			restRequest.RequestFormat = DataFormat.Json;
			restRequest.Resource = "authenticate";
			restRequest.AddBody(new { authToken });

			var response = rest.Execute(restRequest);
			// Matches sessionToken case-insensitively, without a JSON parser.
			var regex = new Regex("\"sessionToken\":\"([^\"]+)\"", RegexOptions.IgnoreCase);
			var match = regex.Match(response.Content);
			if (!match.Success)
				return null;

			return match.Groups[1].Value;
		}
	}
}
