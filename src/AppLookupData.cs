/*
 * Serializable shapes for an app lookup response: a count plus results with version and URL.
 */
using System;

[Serializable]
public class AppLookupData
{
	public int resultCount;
	public AppLookupResult[] results;
}

[Serializable]
public class AppLookupResult
{
    public string version;  // ex) 1.0.0
    public string trackViewUrl;  // app URL
}
