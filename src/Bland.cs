/*
 * Blurs the camera image by shrinking it and running alternating vertical and horizontal passes of
 * the material. It then copies the result to the screen.
 */
using UnityEngine;
[ExecuteInEditMode]
public class Bland : PostEffectBase {
	public static float BlurRadius =1.0f;
	public  static  int downSample =3;
	public  static int iteration =3;
	//迭代次数
	public  static Bland instance;
	void Awake(){
		instance = this;
	}
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		if(_Material){
			// Each shift halves the size: with downSample 3, a 1920x1080 image becomes 240x135.
			RenderTexture buffer0 = RenderTexture.GetTemporary(source.width >> downSample, source.height >> downSample, 0, source.format);
			RenderTexture buffer1 =RenderTexture.GetTemporary(source.width >> downSample, source.height >> downSample, 0, source.format);
			Graphics.Blit(source,buffer0);
			// Each iteration blurs vertically, then horizontally, ending back in buffer0.
			for(int i=0;i<iteration;i++){
				_Material.SetVector("_offsets",new Vector4(0,BlurRadius,0,0));
				Graphics.Blit(buffer0,buffer1,_Material);
				_Material.SetVector("_offsets",new Vector4(BlurRadius,0,0,0));
				Graphics.Blit(buffer1,buffer0,_Material);
			}	
			Graphics.Blit(buffer0,destination);
			RenderTexture.ReleaseTemporary(buffer0);
			RenderTexture.ReleaseTemporary(buffer1);
		 }
	}
	
}
