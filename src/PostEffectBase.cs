/*
 * Lazily creates a material from the camera's shader and caches it, returning null while the
 * shader is missing or unsupported.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
public class PostEffectBase : MonoBehaviour
{
	public Shader shader;
	Material _material;

	public Material _Material
	{
		get{
			// A null result is not cached, so each access retries.
			if(_material==null)
			{
				_material=GenerateMaterial(shader);
			}

			return _material;
		}
	}

	protected Material GenerateMaterial(Shader shader)
	{
		if(shader==null)
			return null;

		if(!shader.isSupported)
			return null;

		Material material=new Material(shader);
		material.hideFlags=HideFlags.DontSave;
		if(material)
			return material;
		
		return null;
	}
}
