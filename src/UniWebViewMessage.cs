using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Message received from `UniWebView`. The message is generated based on a native web view's URL request, which starts with "uniwebview://".
/// </summary>
public struct UniWebViewMessage
{
	public UniWebViewMessage(string rawMessage) : this() {
		this.rawMessage = rawMessage;
		// Only the first "://" ends the scheme; a later one stays in the path or an argument.
		string[] schemeParts = rawMessage.Split(new [] {"://"}, 2, StringSplitOptions.None);
		if (schemeParts.Length >= 2) {
			scheme = schemeParts[0];
			string pathAndQuery = string.Empty;
			for (int i = 1; i < schemeParts.Length; i++) {
				pathAndQuery += schemeParts[i];
			}
			// Only the first "?" separates path from query; text after a second "?" is dropped.
			string[] pathAndQueryParts = pathAndQuery.Split("?"[0]);
			// Trailing slashes are removed, so "comein/" and "comein" give the same path.
			path = pathAndQueryParts[0].TrimEnd("/"[0]);
			args = new Dictionary<string, string>();
			if (pathAndQueryParts.Length > 1) {
				string[] argsStrs = pathAndQueryParts[1].Split("&"[0]);
				foreach (string argStr in argsStrs) {
					string[] argPair = argStr.Split ("="[0]);
					// Pairs without "=" are skipped, "a=b=c" keeps value "b", and a repeated key
					// keeps its last value.
					if (argPair.Length > 1) {
						args[argPair[0]] = WWW.UnEscapeURL(argPair[1]);
					}
				}
			} 
		} else {
			// With no "://", scheme, path and args stay null.
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
	/// <summary>
	/// Raw message string passed from the URL.
	/// </summary>
	public string rawMessage { get; private set; }
	/// <summary>
	/// Scheme part. "uniwebview" in this version for all messages.
	/// </summary>
	public string scheme { get; private set; }
	/// <summary>
	/// Path part. Represents an action identifier.
	/// </summary>
	public string path { get; private set; }
	/// <summary>
	/// Arguments key value pairs.
	/// </summary>
	public Dictionary<string, string> args { get; private set; }
}
