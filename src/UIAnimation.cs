/*
 * Flipbook for a UI Image. While playing, it sets the image's overrideSprite to the next sprite in
 * sources each time the elapsed time reaches 1/fps seconds, and it loops back to the first sprite
 * after the last.
 */
using UnityEngine;

using UnityEngine.UI;

//动画播放类
public class UIAnimation : MonoBehaviour
{
    public int curFrame;
    private float fpsTime;
	public Sprite[] sources;
	public Image image;

    //间隔播放时间
    private float fps = 10;

    //延迟时间
    private float delayTime;

    //是否自动播放
    private bool autoPlay = true;

	//是否播放动画
	private bool isPlay = false;

	public bool AutoPlay{
		set{
			autoPlay = value;
		}
		get{
			return autoPlay;
		}
	}

	public float Fps{
		set{
			this.fps = value;
			this.fpsTime = 1.0f/this.fps;
		}
		get{
			return fps;
		}
	}

	
    void Awake()
    {
        curFrame = 0;

        // fps defaults to 10, giving 0.1 s per frame; the Fps setter recomputes this, and an Fps
        // of 0 gives infinity, so no frame ever advances.
        fpsTime = 1.0f / this.fps;
		this.image = this.transform.GetComponent<Image> ();

        // autoPlay is read only here, so setting AutoPlay afterwards neither starts nor stops
        // playback.
        if (autoPlay)
        {
            this.isPlay = true;
        }
    }

	void Update () 
    {
        if (!isPlay) return;

        delayTime += Time.deltaTime;
        
        if(delayTime >= fpsTime)
        {
            // Time past the frame length is dropped rather than carried over, so on uneven frames
            // playback runs slightly slower than fps.
            delayTime = 0.0f;
            // The index moves before a sprite is shown, so the first sprite shown is sources[1],
            // and sources[0] appears only after wrapping.
            curFrame += 1;

            if (curFrame > sources.Length - 1)
            {
                curFrame = 0;
            }
			
			this.image.overrideSprite = sources[curFrame];
        }
	}

	//播放
	public void Play()
	{
		this.isPlay = true;
	}

	//停止
	public void Stop()
	{
		this.isPlay = false;
	}

}
