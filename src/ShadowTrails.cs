/*
 * Draws fading afterimages of a moving character. Awake caches the child mesh filters, the skinned
 * renderers and the parent Animator. Each Update first redraws every stored snapshot with
 * Graphics.DrawMesh and lowers its material's _Alpha, dropping entries that have reached zero.
 * Then, while the Animator's Speed is above 0.5 and enough time has passed, it appends a fresh
 * snapshot of every mesh at its current world matrix.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadowTrails : MonoBehaviour 
{

    private MeshFilter[] meshFilter;
    private SkinnedMeshRenderer[] skinMeshRender;
    private Animator animt;
    /// <summary>
    /// Time of the last snapshot. It is compared against createSpeed frames' worth of time, so the
    /// spacing between snapshots follows the frame rate.
    /// </summary>
    private float previousTime;

    /// <summary>
    /// Higher values space snapshots further apart: with 5 and a 0.016 s frame, a new set is added
    /// about every 0.08 s.
    /// </summary>
    [Range(1, 10)]
    public float createSpeed = 5f;
    /// <summary>
    /// Alpha lost per second; an afterimage starting at alpha 1 disappears after about 0.67 s at
    /// 1.5.
    /// </summary>
    public float fadeOutSpeed = 1.5f;

    
    struct MeshInfo
    {
        // 当前网格
        public Mesh _mesh;
        // 3D物体的位置
        public Matrix4x4 _matrix;
        // 材质
        public Material _material;
        // 网格由BakeMesh生成
        public bool _baked;
    }

    // 拖尾列表
    List<MeshInfo> meshList = new List<MeshInfo>();


    // Use this for initialization
    void Awake () {
        animt = GetComponentInParent<Animator>();
        // 得到所有带MeshFilter组件的对象
        meshFilter = GetComponentsInChildren<MeshFilter>();
        skinMeshRender = GetComponentsInChildren<SkinnedMeshRenderer>();
    }

    // Update is called once per frame
    void Update() {

        // Graphics.DrawMesh renders only for the current frame, so each snapshot must be submitted
        // again every Update until it has faded.
        for (int i = 0; i < meshList.Count; i++)
        {
            // 渲染网格
            Graphics.DrawMesh(meshList[i]._mesh, meshList[i]._matrix, meshList[i]._material, gameObject.layer);

            // 设置透明度属性
            float alpha = 0;
            if (meshList[i]._material.GetFloat("_Alpha") > 0)
            {
                alpha = meshList[i]._material.GetFloat("_Alpha") - fadeOutSpeed * Time.deltaTime;
                meshList[i]._material.SetFloat("_Alpha", alpha > 0 ? alpha : 0);
            }
            else
            {
                Destroy(meshList[i]._material);
                if (meshList[i]._baked)
                {
                    Destroy(meshList[i]._mesh);
                }
                meshList.RemoveAt(i);
                i--;
            }
        }

        // 产生残影
        if (animt.GetFloat("Speed") > 0.5 && Time.time - previousTime >= createSpeed*Time.deltaTime)
        {
            // Plain meshes reuse the filter's mesh and only freeze its transform matrix.
            foreach (MeshFilter _mf in meshFilter)
            {
                MeshInfo _meshInfo=new MeshInfo();
                _meshInfo._mesh = _mf.mesh;
                _meshInfo._matrix = _mf.transform.localToWorldMatrix;
                _meshInfo._material = new Material(Shader.Find("Shader Forge/XRay"));
                // 加入表中
                meshList.Add(_meshInfo);
            }
            foreach (SkinnedMeshRenderer _smr in skinMeshRender)
            {
                Mesh mesh = new Mesh();
                // BakeMesh copies the skinned mesh in its current pose into a new Mesh, so the
                // afterimage keeps that pose instead of following the animation.
                _smr.BakeMesh(mesh);
                MeshInfo _meshInfo = new MeshInfo();
                _meshInfo._mesh = mesh;
                _meshInfo._baked = true;
                _meshInfo._matrix = _smr.transform.localToWorldMatrix;
                _meshInfo._material = new Material(Shader.Find("Shader Forge/XRay"));
                meshList.Add(_meshInfo);
            }
            // 记录产生残影的时间
            previousTime = Time.time;
        }

    }
}
