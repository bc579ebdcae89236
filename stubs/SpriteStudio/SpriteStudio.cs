// Stand-in for the SpriteStudio player: SsAnimation (a frame count and rate, no art), SsSprite (plays it), SsAssetDatabase, SsAnimePlayDirection.
using UnityEngine;

public enum SsAnimePlayDirection
{
	Forward,
	Reverse,
}

public class SsAnimation : Object
{
	public int frameCount;
	public float frameRate;

	public SsAnimation(string name, int frameCount, float frameRate)
	{
		this.name = name;
		this.frameCount = frameCount;
		this.frameRate = frameRate;
	}
}

public class SsAssetDatabase : Object
{
}

public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback(SsSprite sprite);

	SsAnimation _animation;
	bool playing;
	int playsLeft;

	public float _animeFrame;
	public float _startAnimeFrame;
	public float _endAnimeFrame;
	// 0 loops.
	public int PlayCount;
	public SsAnimePlayDirection PlayDirection;
	public bool hFlip;
	public AnimationCallback AnimationFinished;

	// Setting it resets the play range to the whole animation at frame 0.
	public SsAnimation Animation
	{
		get { return _animation; }
		set
		{
			_animation = value;
			_animeFrame = _startAnimeFrame = 0f;
			_endAnimeFrame = value == null ? 0f : value.frameCount - 1;
		}
	}

	public void Play()
	{
		playing = true;
		playsLeft = PlayCount;
	}

	public void Pause() { playing = false; }

	public bool IsPlaying() { return playing; }

	// The frame stays where it is.
	public void SetPlayDirection(SsAnimePlayDirection dir, bool keepFrame) { PlayDirection = dir; }

	// Moves the frame toward _endAnimeFrame in the play direction; there it loops, or stops and calls AnimationFinished.
	void Update()
	{
		if (!playing || _animation == null)
		{
			return;
		}
		float step = _animation.frameRate * Time.deltaTime;
		bool forward = PlayDirection == SsAnimePlayDirection.Forward;
		_animeFrame += forward ? step : -step;
		if (forward ? _animeFrame < _endAnimeFrame : _animeFrame > _endAnimeFrame)
		{
			return;
		}
		if (PlayCount == 0 || --playsLeft > 0)
		{
			_animeFrame = _startAnimeFrame;
			return;
		}
		_animeFrame = _endAnimeFrame;
		playing = false;
		if (AnimationFinished != null)
		{
			AnimationFinished(this);
		}
	}
}
