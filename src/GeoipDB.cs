/*
 * Caches the country-detection result and fills it from a parsed JSON response. SaveToDisk copies
 * the country code, the geoname id and eight localized names only when the response has a
 * non-empty country iso_code, and sets isDetectSuccess to match. It then persists the model
 * through the datastore in every case.
 */
using System;
using UnityEngine;
[Serializable]
public class GeoipDb
{
    public class CountryData
    {
        public string iso_code = string.Empty;
        public string geoname_id = string.Empty;
        public GeoipData.Names names = new GeoipData.Names();
    }
    public bool isDetectSuccess;
    public GeoipDb.CountryData country = new GeoipDb.CountryData();
    public void SaveToDisk(SimpleJSON.JSONNode body)
    {
		if (body == null)
        {
            isDetectSuccess = false;
        }
        else
        {
            // The iso code acts as a gate: if it is null or empty, detection is marked failed and
            // the previously stored country fields stay untouched.
            string iso_code = (string)body ["country"] ["iso_code"];
            if (string.IsNullOrEmpty (iso_code))
            {
                isDetectSuccess = false;
            }
            else
            {
	            country.iso_code	= (string) body ["country"] ["iso_code"];
	            country.geoname_id  = (string) body ["country"] ["geoname_id"];
	            country.names.ja    = (string) body ["country"] ["names"] ["ja"];
	            country.names.es    = (string) body ["country"] ["names"] ["es"];
	            // JSON keys use hyphens (zh-CN, pt-BR), while the fields use underscores.
	            country.names.zh_CN	= (string) body ["country"] ["names"] ["zh-CN"];
	            country.names.en	= (string) body ["country"] ["names"] ["en"];
				country.names.de	= (string) body ["country"] ["names"] ["de"];
				country.names.fr	= (string) body ["country"] ["names"] ["fr"];
				country.names.pt_BR	= (string) body ["country"] ["names"] ["pt-BR"];
				country.names.ru	= (string) body ["country"] ["names"] ["ru"];
				isDetectSuccess = true;
            }
        }

        // This runs on every branch, including a null body, so a failed flag is persisted too.
        TechMgr.Datastore.SaveModelToDisk<GeoipDb> ();
    }
}
