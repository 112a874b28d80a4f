/*
 * Captures the material, shader and first bound texture from the first skinned mesh renderer under
 * this object. If there is none, it uses a plain mesh renderer instead. BeHit hands these, with
 * this object and the value 0.15, to Utility.BeHitEffect for the hit flash.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitEffect : MonoBehaviour
{
	//受击闪光需要该脚本
	[Tooltip("单位的渲染器 要高亮显示受击一定要加上")]
	public List<Renderer> renders = new List<Renderer>();
	public Material mat;

	public Shader shader;
	public Texture texture;

	public void Start()
	{
		FindRenders();
	}

	public void BeHit(params object[] args)
	{
		// The flash runs only once FindRenders has found a material and shader, and texture may
		// still be null.
		if (mat != null && shader != null)
		{
			Utility.BeHitEffect(gameObject, mat, shader, texture, 0.15f);
		}
	}

	public void FindRenders()
	{
		renders.Clear();
		var render = transform.GetComponentInChildren<SkinnedMeshRenderer>();
		if (render != null)
		{
			// Renderer.material returns this renderer's own material instance, so the cached mat
			// is not the shared asset.
			mat = render.material;
			shader = mat.shader;

			// Walks the texture properties in order and keeps the first non-null one. If none is
			// bound, texture keeps its previous value.
			foreach (var p in mat.GetTexturePropertyNames())
			{
				var t = mat.GetTexture(p);
				if(t != null)
				{
					texture = t;
					break;
				}
			}
		}

		if (render == null)
		{
			var sRender = transform.GetComponentInChildren<MeshRenderer>();
			if (sRender != null)
			{
				mat = sRender.material;
				shader = mat.shader;

				foreach (var p in mat.GetTexturePropertyNames())
				{
					var t = mat.GetTexture(p);
					if (t != null)
					{
						texture = t;
						break;
					}
				}
			}
		}
	}
}
