/*
 * Base behaviour for a wandering giraffe sprite: the state field picks what Update does each frame
 * while running is set. Run and Stop show or hide the sprite and move its collider between layers,
 * and both end in a stay pose. In STAY it now and then picks a random point inside the manager's
 * area and walks there; Damage pushes it to a nearby point, after which SetDown reports it down to
 * the GiraffeManager. Static tables indexed by level give walking speed and the pauses GiraffeMain
 * waits on.
 */
using UnityEngine;

public class Giraffe : GiraffeSsData
{
	public enum STATE
	{
		NONE = 0,
		STAY = 1,
		WALK = 2,
		ATTACK = 3,
		DAMAGE = 4,
		MIX = 5,
		DOWN = 6,
		LEVEL_UP = 7,
		ENDING = 8,
		MAX = 9,
	}
		
	/// <summary>
	/// OnWalk halves this and scales it by frame time, so level 0 moves 1 unit per second.
	/// </summary>
	static protected int[] WALK_SPEED = { 
	2, 4, 6, 3, 4, 2,  
	3, 4, 4, 3, 2, 
	2, 2, 
	};
	
	static protected float[] ATTACK_STOP_TIME = { 
	0.2f, 0.2f, 0.2f, 0.4f, 0.5f, 0.2f, 
	0.2f, 0.3f, 0.3f, 0.2f, 0.2f, 
	0.2f, 0.2f, 
	};
	
	static protected float[] MIX_STOP_TIME = { 
	0.6f, 0.6f, 0.6f, 
	0.6f, 0.6f, 0.6f, 
	0.6f, 0.6f, 1f, 
	1f, 0.6f, 
	0.5f, 0.5f, 
	};
	
	static protected float[] DAMAGE_STOP_TIME = { 
	0f, 0f, 0f, 
	0f, 0f, 0f, 
	0f, 
	0.3f, 0.5f, 0.6f, 
	0f, 0f, 0f, 
	};

	static protected int[] LEVELUP_STOP_TIME = { 
	4, 3, 4, 
	4, 4, 4, 
	4, 4, 4, 
	4, 4, 
	};

	public GiraffeManager gm;
	public GameObject pos_base;
	public AudioSource _audio;
	public AudioClip clip_attack;
	private AudioClip clip_pull;

	// movement
	public STATE state = STATE.NONE;
	public Vector3 target;
	public bool running = false;
	
	/// <summary>
	/// Init runs first, then Stop, so every giraffe starts hidden and idle until Run is called.
	/// </summary>
	protected virtual void Awake ()
	{
		Init ();
		
		Stop ();
	}
	
	public void Run ()
	{
		running = true;

		_audio = gameObject.GetComponent <AudioSource> ();
		
		transform.position = new Vector3 (transform.position.x, transform.position.y, GetZ ());
		_sprite.gameObject.GetComponent <Renderer> ().enabled = true;
		
		if (cldr != null) {
			cldr.gameObject.layer = 0;
		}

		// Level 0 always starts in the first stay animation; other levels pick one at random.
		if (level == 0) {
			GetSsStay1 ();

			_sprite.PlayCount = 0;
			_sprite.Play ();
		
			state = STATE.STAY;
		} else {
			SetStayPause ();
		}

	}
	
	public void Stop ()
	{
		running = false;
		
		_sprite.gameObject.GetComponent <Renderer> ().enabled = false;
		
		if (cldr != null) {
			// Layer 2 is Unity's Ignore Raycast layer, so a stopped giraffe can't be picked by
			// raycasts; Run puts it back on layer 0, and GiraffeManager.ShowVideoReward reads this
			// layer to tell running giraffes apart.
			cldr.gameObject.layer = 2;
		}
		
		state = STATE.NONE;
		
		SetStayPause ();

	}
	
	void Update()
	{
		if (running) {
			if (state == STATE.STAY) {
				OnStay ();
				
			} else if (state == STATE.WALK) {
				OnWalk ();
			
			} else if (state == STATE.DAMAGE) {
				OnDamage ();
			
			} else if (state == STATE.ATTACK) {
				OnAttack ();
			
			} else if (state == STATE.MIX) {
				OnMix ();
			
			}
		}
	}
	
	public void SetStayPause ()
	{
		// The integer Random.Range excludes its upper bound, so n is 0, 1 or 2 and one of the
		// three stay animations is chosen.
		int n = Random.Range (0, 3);
		
		if (n == 0) {
			GetSsStay1 ();

		} else if (n == 1) {
			GetSsStay2 ();
		
		} else if (n == 2) {
			GetSsStay3 ();
		
		}
		
		_sprite.PlayCount = 0;
		_sprite.Play ();
		
		state = STATE.STAY;
	}
	
	/// <summary>
	/// Depth follows height: a giraffe 2 units above pos_base gets z equal to the base z plus 2.2.
	/// </summary>
	protected float GetZ ()
	{
		float diff = transform.position.y - pos_base.transform.position.y;
		return pos_base.transform.position.z + diff * 1.1f;
	}
	
	/// <summary>
	/// Down resets the manager's restore counter for this slot.
	/// </summary>
	public void SetDown ()
	{
		state = STATE.DOWN;
		
		gm.Down (_id);
		
		GetSsDown ();

		ChangeDir (target);
	}
	

	void OnStay ()
	{
		// Each frame in STAY has a 1 in 200 chance to switch pose and another 1 in 200 to start
		// walking, so the rate depends on frame rate.
		int n = Random.Range (0, 200);
		
		if (n == 1) {
			SetStayPause ();
		} else if (n == 10) {
			// change target
			ChangeTarget ();
		}
	}
	
	void OnWalk ()
	{
		transform.position = Vector3.MoveTowards (transform.position, target, WALK_SPEED [level] * Time.deltaTime * 0.5f);
		float z = GetZ ();
		transform.position = new Vector3 (transform.position.x, transform.position.y, z);
		// target.z follows the corrected depth so the arrival distance below is not thrown off by
		// z.
		target.z = z;
		if (0.5 > Vector3.Distance (transform.position, target)) {
			SetStayPause ();
		}
	}


	void OnDamage ()
	{
		// A damaged giraffe drifts at 1 unit per second toward the knock-back point set by Damage,
		// and goes down once within 0.5 units.
		transform.position = Vector3.MoveTowards (this.transform.position, target, 2f * Time.deltaTime * 0.5f);

		if (0.5f > Vector3.Distance (transform.position, target) || transform.position == target) {
			if (state != STATE.DOWN) {
				SetDown ();
			}
		}
	}

	public virtual void OnMix ()
	{
	}

	public virtual void OnAttack ()
	{
	}

	public void ChangeTarget ()
	{
		// Ignored while stopped, so hidden giraffes never start walking.
		if (running) {
			target = GetNextTarget ();
			
			state = STATE.WALK;
			
			GetSsWalk ();
			
			ChangeDir (target);
			
			_sprite.PlayCount = 0;
			_sprite.Play ();
			
			_sprite.AnimationFinished = null;
		}
	}
	
	protected void ChangeDir (Vector3 t)
	{
		// Equal x leaves the flip as it was; hFlip is set when the target lies to the right.
		if (transform.position.x < t.x) {
			_sprite.hFlip = true;
		} else if (transform.position.x > t.x) {
			_sprite.hFlip = false;
		}
	}
	
	/// <summary>
	/// y is drawn within 6 units of the current height, clamped between area_bottom and area_top_l;
	/// x is drawn anywhere between the top-left and top-right markers; the current z is kept and
	/// OnWalk corrects it.
	/// </summary>
	Vector3 GetNextTarget ()
	{
		float size = 6.0f;
		
		float ymin = (transform.position.y - size < gm.area_bottom.position.y) ? gm.area_bottom.position.y : transform.position.y - size;
		float ymax = (transform.position.y + size > gm.area_top_l.position.y) ? gm.area_top_l.position.y : transform.position.y + size;
		
		float y = Random.Range (ymin, ymax);
		
		float xcrr = (y - pos_base.transform.position.y) / 10.0f;
		
		ymin = (transform.position.x - size < gm.area_top_l.position.x) ? gm.area_top_l.position.x - xcrr : transform.position.x - size;
		ymax = (transform.position.x + size > gm.area_top_r.position.x) ? gm.area_top_r.position.x + xcrr : transform.position.x + size;
		
		float x = Random.Range (gm.area_top_l.position.x, gm.area_top_r.position.x);
		
		float z = (gm.area_top_l.position.y - y) / 7 + 1;
		
		return new Vector3 (x, y, transform.position.z);
	}
	
	public void Damage ()
	{
		state = STATE.DAMAGE;
		
		GetSsDamage ();
		_sprite.PlayCount = 0;
		_sprite.Play ();

		// Knock-back goes 1.2 units away from the main giraffe horizontally and 0.7 upward.
		if (gm.giraffe.transform.position.x > transform.position.x) {
			target = new Vector3 (transform.position.x - 1.2f, transform.position.y + 0.7f, transform.position.z);
		} else {
			target = new Vector3 (transform.position.x + 1.2f, transform.position.y + 0.7f, transform.position.z);
		}

		ChangeDir (target);
	}

	public void PlayAttack ()
	{
		if (Data.volume_off == Data.NO) {
			// The attack sound restarts only if the clip is at time 0 or past a third of its
			// length, so repeated calls during its first third are ignored.
			if (_audio.time == 0 || _audio.time > _audio.clip.length / 3) {
				_audio.Stop ();
				_audio.clip = clip_attack;
				_audio.Play ();
			}
		}
	}

	public void PlayPull ()
	{
		if (Data.volume_off == Data.NO) {
			_audio.Stop ();
			_audio.clip = clip_pull;
			_audio.Play ();
		}
	}
}
