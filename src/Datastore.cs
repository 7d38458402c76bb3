/*
 * Serializable holder of string settings that Unity's JsonUtility fills from JSON. Each public
 * field takes the value of the JSON key with exactly the same name.
 */
using System;
using UnityEngine;

[Serializable]
public class Datastore{
	public string banr_adgen;
	public string banr_admob;
	public string banr_adx;
	public string banr_fan;
	public string inst_adgen;
	public string inst_admob;
	public string inst_adx;
	public string inst_fan;
	public string inst_imobile;
	public string rect_adgen;
	public string rect_admob;
	public string rect_adx;
	public string rect_fan;
	public string movie_and_aplv_prio;
	public string movie_and_maio_prio;
	public string movie_and_unad_prio;
	public string movie_ios_aplv_prio;
	public string movie_ios_maio_prio;
	public string movie_ios_unad_prio;

	/// <summary>
	/// Keys that are absent from the JSON leave their fields at null, and extra keys are ignored.
	/// </summary>
	public static Datastore CreateFromJSON(string jsonString){
		return JsonUtility.FromJson<Datastore>(jsonString);
	}
}
