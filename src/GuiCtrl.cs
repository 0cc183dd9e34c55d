/*
 * Decides whether a texture is drawn with alpha blending. A forced setting wins outright.
 * Otherwise a Texture2D counts as blended only when its format is one of the seven alpha formats
 * listed in HasAlpha. The RenderTexture overload accepts only ARGB32.
 */
using UnityEngine;

[System.Serializable]
public class GuiCtrl : MonoBehaviour
{	
	public static bool GetAlphablend( 
	                                 Texture2D tex, 
	                                 ForceAlphaBlend setting )
	{
		if( setting._isForce )
			return setting._alphablend;
		
		if( HasAlpha(tex) )
			return true;
		
		return false;
	}
	
	public static bool HasAlpha( Texture2D tex )
	{
		TextureFormat format = tex.format;
		if( format == TextureFormat.Alpha8 ||
				format == TextureFormat.ARGB4444 ||
				format == TextureFormat.RGBA32 ||
				format == TextureFormat.ARGB32 ||
				format == TextureFormat.DXT5 ||
				format == TextureFormat.PVRTC_RGBA2 ||
				format == TextureFormat.PVRTC_RGBA4 )
						return true;
		
		return false;
	}
	
	public static bool HasAlpha( RenderTexture tex )
	{
		RenderTextureFormat renderFormat = tex.format;
		if( renderFormat == RenderTextureFormat.ARGB32 )
						return true;
		
		return false;
	}
}
