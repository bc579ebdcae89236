/*
 * Drives a sprite animation as a progress bar: the animation frame is the gauge value, so
 * SetGaugeMax takes the frame count as max and SetGauge either jumps to a frame or plays toward
 * it, while SetExpText writes the matching numbers to a text mesh.
 */
using UnityEngine;

public class Gauge : MonoBehaviour
{

	public SsAssetDatabase _ssDataBase;
	public SsSprite _sprite;
	public int min;
	public int max = 300;

	public TextMesh exp_text;

	void Start () {
	
	}

	public void SetGaugeMax ()
	{
		max = _sprite.Animation.frameCount;
	}

	public void SetExpText (int exp, int exp_max)
	{
		// Shows "-/-" once the next level would reach LEVEL_MAX.
		if (Data.level + 1 < Data.LEVEL_MAX) {
			exp_text.text = exp + "/" + exp_max;
		} else {
			exp_text.text = "-/-";
		}
	}
	
	/// <summary>
	/// Animated moves play once and stop at frame val; a reverse move installs ReverseFinished so
	/// the sprite goes back to forward play after reaching it.
	/// </summary>
	public void SetGauge (int val, bool immediate, bool reverse)
	{
		if (immediate) {
			_sprite._animeFrame = val;
			_sprite.AnimationFinished = null;
		} else {
			_sprite.PlayCount = 1;
			_sprite._endAnimeFrame = val;
			
			if (reverse == false) {
				if (_sprite.PlayDirection != SsAnimePlayDirection.Forward) {
					_sprite.PlayDirection = SsAnimePlayDirection.Forward;
				}
				_sprite.AnimationFinished = null;

				if (_sprite.IsPlaying () == false) {
					_sprite.Play ();
				}
			} else {
				_sprite.SetPlayDirection (SsAnimePlayDirection.Reverse, true);
				_sprite.AnimationFinished = new SsSprite.AnimationCallback (this.ReverseFinished);
				
				if (_sprite.IsPlaying () == false) {
					_sprite.Play ();
				}

			}
		}
	}
	
	public void ReverseFinished (SsSprite sprite)
	{
		_sprite.SetPlayDirection (SsAnimePlayDirection.Forward, true);
		_sprite.AnimationFinished = null;
	}
}
