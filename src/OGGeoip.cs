/*
 * Answers country-detection requests through a callback. A persisted successful result is served
 * directly; otherwise a remote endpoint is queried with Basic authentication. Init must run before
 * DetectCountry, because it loads m_db from the datastore. The coroutine parses the response into
 * m_db, which saves itself, and then reports m_db's state. Backdoor buttons toggle logging, print
 * the cached record and trigger detection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public delegate void OnCountryDetect (bool isDetectSuccess, string iso_code, string geoname_id, GeoipData.Names names);
public class OGGeoip : BasePlugin, IOGGeoip
{
	public GeoipDb m_db;
	private static OnCountryDetect bkd;

	public override void Init()
	{
		m_db = TechMgr.Datastore.GetModel<GeoipDb> ();
	}

	public void DetectCountry (OnCountryDetect onCountryDetect)
	{
		if (!OGKey.EnableAllTech || !OGKey.EnableOGGeoip) 
		{
			Debug.Log ("[OGGeoip] DetectCountry :: EnableAllTech or EnableOGGeoip false");
			// When the features are disabled, the callback gets false, empty strings and null
			// names, so receivers must check the flag before reading names.
			onCountryDetect (false, string.Empty, string.Empty, null); 
			return;
		}

		// Once a success is stored, no further request is made; only a failed or never-run
		// detection reaches the network.
		if (!m_db.isDetectSuccess) 
		{
			// The coroutine is started by its method name, so this string must match
			// DetectCountryCoroutine.
			StartCoroutine ("DetectCountryCoroutine", onCountryDetect);
		} 
		else
		{
			onCountryDetect (true, m_db.country.iso_code, m_db.country.geoname_id, m_db.country.names);
		}
	}
		
	private IEnumerator DetectCountryCoroutine(OnCountryDetect onCountryDetect)
	{
		Dictionary<string, string> header = new Dictionary<string, string> ();
		// The user id and license key are joined as "id:key", ASCII-encoded and Base64-encoded
		// into the Basic header.
		header.Add ("Authorization", "Basic " + System.Convert.ToBase64String (Encoding.ASCII.GetBytes (OGKey.OGGeoipUserID + ":" + OGKey.OGGeoipLicenseKey)));
		WWW www = new WWW (OGKey.OGGeoipUrl, null, header);
		yield return www;

		if (!string.IsNullOrEmpty (www.error)) {
			if (m_logEnabled)
				Debug.LogWarning ("[OGGeoip] :: DetectCountry - www.error = \n\n" + www.error + "\n");

			// On a network error, the callback still receives the previously cached values,
			// flagged false.
			onCountryDetect (false, m_db.country.iso_code, m_db.country.geoname_id, m_db.country.names); 
		} else {
			// Parse or save exceptions are only logged, and the callback then reports whatever
			// m_db holds after the attempt.
			try 
			{
				m_db.SaveToDisk(SimpleJSON.JSONNode.Parse(www.text));
			}

			catch (System.Exception ex)
			{
				Debug.LogWarning("Exception caught: " + ex);
			}

			onCountryDetect (m_db.isDetectSuccess, m_db.country.iso_code, m_db.country.geoname_id, m_db.country.names);
		}
		// The request is disposed on both branches, after the callback has run.
		www.Dispose ();
	}

	public override void _RegisterBackdoor ()
	{
		// When the features are disabled, none of the backdoor buttons are registered.
		if (!OGKey.EnableAllTech || !OGKey.EnableOGGeoip)
			return;
		
		TechMgr.Backdoor.AddTitle ("[ OGGeoip ]");

		TechMgr.Backdoor.AddButton ("Enable/Disable Logs", () => 
		{
			m_logEnabled = !m_logEnabled;
			TechMgr.Backdoor.SetStatus ("Geoip LogEnabled = " + m_logEnabled);
		});

		TechMgr.Backdoor.AddButton ("Print GeoipDb", () => 
		{
			if (!OGKey.EnableAllTech || !OGKey.EnableOGGeoip) 
			{
				Debug.Log ("[OGGeoip] DetectCountry :: EnableAllTech or EnableOGGeoip false");
				return; 
			}

			TechMgr.Backdoor.SetStatus ("Print GeoipDb");

			Debug.Log ("[OGGeoip] :: Print GeoipDb \n" + 
				"\n ==  isDetectSuccess " 	+ m_db.isDetectSuccess +
				"\n ==  iso_code " 		+ m_db.country.iso_code +
				"\n ==  geoname_id " 		+ m_db.country.geoname_id +
				"\n ==  names.ja " 		+ m_db.country.names.ja +
				"\n ==  names.es " 		+ m_db.country.names.es +
				"\n ==  names.zh_CN " 		+ m_db.country.names.zh_CN +
				"\n ==  names.en " 		+ m_db.country.names.en +
				"\n ==  names.de " 		+ m_db.country.names.de +
				"\n ==  names.fr " 		+ m_db.country.names.fr +
				"\n ==  names.pt_BR " 		+ m_db.country.names.pt_BR +
				"\n ==  names.ru " 		+ m_db.country.names.ru + "\n\n");
		});

		TechMgr.Backdoor.AddButton ("Detect Country", () => 
		{
			TechMgr.Backdoor.SetStatus ("Detect ...");

			// This goes through DetectCountry, so a cached success answers immediately without a
			// request.
			DetectCountry((bool isDetectSuccess, string iso_code, string geoname_id, GeoipData.Names names) =>
			{
				TechMgr.Backdoor.SetStatus ("Detect Done");

				Debug.Log ("[OGGeoip] :: DetectCountry isDetectSuccess " + isDetectSuccess + 	
				"\n\n ==  iso_code " 		+ iso_code  +
				"\n ==  geoname_id " 		+ geoname_id +
				"\n ==  names.en " 		+ names.en + "\n\n");
			});
		});
	}
}
