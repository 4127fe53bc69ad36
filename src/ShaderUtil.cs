/*
 * On Awake, assigns the configured shader to this object's MeshRenderer shared material, which
 * changes it for every renderer sharing that material.
 */
using UnityEngine;

public class ShaderUtil : MonoBehaviour
{
    public Shader shader;
    static ShaderUtil instance;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        MeshRenderer mr = transform.GetComponent<MeshRenderer>();
        mr.sharedMaterial.shader = shader;
    }
}
