using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One POST of form fields to the game's server. Each Send posts again; the reply is in response.
/// The object destroys itself once done, unless it failed and shouldRetry keeps it for a resend.
/// </summary>
public class TorlevikRequest : MonoBehaviour
{
	public delegate void RequestDelegate(TorlevikRequest request);

	public event RequestDelegate requestComplete;
	public event RequestDelegate requestFailed;

	public bool shouldRetry;

	private string url;
	private Dictionary<string, string> parameters;

	public WWW response { get; private set; }

	public void Configure(string url, Dictionary<string, string> parameters)
	{
		this.url = url;
		this.parameters = parameters;
	}

	public void Send()
	{
		StartCoroutine(Post());
	}

	private IEnumerator Post()
	{
		// The fields go as a url-encoded form, as WWWForm would send them.
		List<string> fields = new List<string>();
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> field in parameters)
			{
				fields.Add(System.Uri.EscapeDataString(field.Key) + "=" + System.Uri.EscapeDataString(field.Value ?? ""));
			}
		}
		response = new WWW(url, System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields.ToArray())));
		yield return response;

		if (string.IsNullOrEmpty(response.error))
		{
			if (requestComplete != null)
			{
				requestComplete(this);
			}
			Destroy(gameObject);
		}
		else
		{
			Debug.Log("Request failed: " + url + " " + response.error);
			if (requestFailed != null)
			{
				requestFailed(this);
			}
			if (!shouldRetry)
			{
				Destroy(gameObject);
			}
		}
	}
}
