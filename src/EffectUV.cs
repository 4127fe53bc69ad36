/*
 * Scrolls the main texture of this object's shared material. Each frame it adds speed times frame
 * time to the texture offset, and it wraps each axis back by 10 once that axis passes 10 in
 * magnitude. Awake disables the component when there is no renderer, shared material or main
 * texture, and disabling the component resets the offset to zero.
 */
using UnityEngine;

/// <summary>
/// UV动画
/// </summary>
public class EffectUV : EffectTool
{
    private Material _mainMaterial;
    public float scrollSpeedX;
    public float scrollSpeedY;

    private float _offsetX;
    private float _offsetY;

    /// <summary>
    /// Zeroes the offsets without setting active, because it does not call the base method.
    /// </summary>
    public override void restart()
    {
        _offsetX = _offsetY = 0;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        if (null == GetComponent<Renderer>() || null == GetComponent<Renderer>().sharedMaterial || null == GetComponent<Renderer>().sharedMaterial.mainTexture)
        {
            enabled = false; 
        }
        else
        {
            // sharedMaterial is the material asset itself, so the scrolling shows on every
            // renderer that uses it.
            _mainMaterial = GetComponent<Renderer>().sharedMaterial; 
        }
    }

    /// <summary>
    /// 不可用
    /// </summary>
    void OnDisable()
    {
        _offsetX = _offsetY = 0;

        if (null != _mainMaterial)
            _mainMaterial.mainTextureOffset = new Vector2(_offsetX, _offsetY);
    }

    /// <summary>
    /// 刷新Update
    /// </summary>
    void Update()
    {
        if (_mainMaterial == null)
            _mainMaterial = GetComponent<Renderer>().sharedMaterial;

        if (null != _mainMaterial)
        {
            float dt = Time.deltaTime;
            _offsetX += dt * scrollSpeedX;
            _offsetY += dt * scrollSpeedY;

            // Example: 10.3 becomes 0.3 and -10.3 becomes -0.3, so the offset stays within about
            // ±10 instead of growing without bound.
            _offsetX = Mathf.Abs(_offsetX) > 10f ? (_offsetX - 10f * Mathf.Sign(_offsetX)) : _offsetX;
            _offsetY = Mathf.Abs(_offsetY) > 10f ? (_offsetY - 10f * Mathf.Sign(_offsetY)) : _offsetY;

            _mainMaterial.mainTextureOffset = new Vector2(_offsetX, _offsetY);
        }
    }
}
