/*
 * Holds per-language country names used by GeoipDb and the detection callback; each field defaults
 * to empty rather than null.
 */
using System;
using UnityEngine;
[Serializable]
public class GeoipData
{
	public class Names
	{
		public string   ja		= string.Empty;
		public string   es 		= string.Empty;
		public string   zh_CN 	= string.Empty;
		public string   en 		= string.Empty;
		public string   de 		= string.Empty;
		public string   fr 		= string.Empty;
		public string   pt_BR 	= string.Empty;
		public string   ru 		= string.Empty;
	}
}
