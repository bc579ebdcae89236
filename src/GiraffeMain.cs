/*
 * The player's giraffe: it extends Giraffe with a queue of other giraffes to attack or merge with.
 * GiraffeManager passes touched giraffes to Attack or Mix, which check states and either make the
 * touched one current_food or append it to next_food. OnAttack and OnMix then run toward
 * current_food each frame and start the doAttack or doMix coroutine on arrival, and
 * SetNextAttackFood shifts the queue forward. A merge recharges the eaten slot and adds experience
 * through the manager, which may call LevelUp, a timed sequence that dims the background, swaps
 * the animation set and refreshes the gauge.
 */
using UnityEngine;
using System.Collections;

public class GiraffeMain : Giraffe
{
	public Giraffe current_food = null;
	public Giraffe[] next_food = new Giraffe[Data.GIRAFFE_FOOD_MAX];

	public GameObject back;

	public GameObject ending_pos;
	public AudioClip jump_clip;
	protected override void Awake ()
	{
		_id = GIRAFFE_MAIN;
		jump_clip = Instantiate (Resources.Load ("se/jump")) as AudioClip;

		base.Awake ();
	}

	/// <summary>
	/// This hides Giraffe.Run rather than overriding it, so it runs only when called through a
	/// GiraffeMain reference; it syncs level with Data.level and loads that level's animations
	/// before the base start-up.
	/// </summary>
	public void Run ()
	{
		level = Data.level;

		SetGiraffeSsAnimation ();

		base.Run ();
	}

	public void Ending (int n)
	{
		state = STATE.ENDING;
		
		transform.position = new Vector3 (ending_pos.transform.position.x, ending_pos.transform.position.y, GetZ ());
		
		GetSsEnding (n);

		_sprite.hFlip = false;

		_sprite._startAnimeFrame = 0;
		_sprite._animeFrame = 0;

		_sprite.PlayCount = 1;
		// Only ending 1 keeps PlayCount 1; every other ending gets 0, as the stay and walk
		// animations do.
		if (n != 1) {
			_sprite.PlayCount = 0;
		}

		_sprite.Play ();
		_sprite._animeFrame = 0;
	}

	public void DoAttack ()
	{
		StartCoroutine (doAttack ());
	}
	
	IEnumerator doAttack ()
	{
		// f holds the target from the start, because OnAttack calls SetNextAttackFood right after
		// DoAttack and so replaces current_food before the hit lands.
		Giraffe f = current_food;

		// When the current animation set has a second attack, it plays first and delays the strike
		// by this level's ATTACK_STOP_TIME.
		if (GiraffeSsData.attack_2 != null) {
			GetSsAttack2 ();
			_sprite.PlayCount = 1;
			_sprite.Play ();
			
			ChangeDir (target);

			yield return new WaitForSeconds (ATTACK_STOP_TIME [level]);
		}

		PlayAttack ();
	
		if (state == STATE.ATTACK) {
			GetSsAttack1 ();
			_sprite.PlayCount = 1;
			_sprite.Play ();
		}
		ChangeDir (target);
	
		// DAMAGE_STOP_TIME is zero for levels 0 to 6 and 10 to 12, so the hit lands at once there;
		// levels 7, 8 and 9 wait 0.3, 0.5 and 0.6 s.
		yield return new WaitForSeconds (DAMAGE_STOP_TIME [level]);

		f.Damage ();

		yield return new WaitForSeconds (0.6f);

		// Wanders again only once the queue has emptied; otherwise OnAttack heads for the next
		// food.
		if (current_food == null) {
			ChangeTarget ();
		}

	}

	public void DoMix (Giraffe food)
	{
		// A food that is no longer down can't be merged, so the queue advances past it.
		if (food.state != STATE.DOWN) {
			SetNextAttackFood ();
			
			if (current_food == null && state != STATE.LEVEL_UP) {
				ChangeTarget ();
			}
			
		} else {
			// Skipped while the mix animation is already set, which keeps a second doMix from
			// starting.
			if (_sprite.Animation != GiraffeSsData.mix) {
				StartCoroutine (doMix (food));
			}
		}
	}
	
	IEnumerator doMix (Giraffe food)
	{
		ChangeDir (food.transform.position);
		// The eaten giraffe is hidden and marked MIX, which keeps UpdateGiraffe from restoring it
		// during the merge.
		food.Stop ();
 		food.state = STATE.MIX;
		
		GetSsMix ();
		_sprite.PlayCount = 1;
		_sprite.Play ();
		
		transform.position = food.transform.position;
		
		ChangeDir (food.transform.position);
		gm.game_main.PlayMix ();	

		yield return new WaitForSeconds (MIX_STOP_TIME [level]);
		
		GetSsWalk ();
		_sprite.PlayCount = 0;
		_sprite.Play ();
		
		ChangeDir (target);
		
		// Charging with CHARGE_MAX puts a normal slot back on a timed wait, or switches a special
		// slot off.
		gm.Charge (food._id, GiraffeManager.CHARGE_MAX);
		
		SetNextAttackFood ();

		// UpdateExp may start LevelUp, which is why the check below excludes LEVEL_UP.
		gm.UpdateExp ();

		if (current_food == null && state != STATE.LEVEL_UP) {
			ChangeTarget ();
		}

	}

	public override void OnAttack ()
	{
		// Dashes at 20 units per second, twenty times the level 0 walk speed.
		transform.position = Vector3.MoveTowards (transform.position, target, 20f * Time.deltaTime);
		float z = GetZ ();
		transform.position = new Vector3 (transform.position.x, transform.position.y, z);
		target.z = z;

		float dis = Vector3.Distance (transform.position, target);

		if (dis < 1f) {	
			// The hit starts only if current_food isn't already damaged; the queue advances
			// immediately so the next arrival targets the next food.
			if (current_food != null && current_food.state != STATE.DAMAGE) {
				DoAttack ();
				SetNextAttackFood ();
			}

		} else {
			GetSsWalk ();
			_sprite.PlayCount = 0;
			ChangeDir (target);
		}
	}

	public override void OnMix ()
	{
		transform.position = Vector3.MoveTowards (transform.position, target, 20f * Time.deltaTime);
		float z = GetZ ();
		transform.position = new Vector3 (transform.position.x, transform.position.y, z);
		target.z = z;

		float dis = Vector3.Distance (transform.position, target);

		if (dis < 1f) {	
			if (current_food != null && current_food.state != STATE.MIX) {
				DoMix (current_food);
			}
		} else {
			GetSsWalk ();
			_sprite.PlayCount = 0;
			_sprite.Play ();
			ChangeDir (target);
		}
	}

	public bool Attack (Giraffe food)
	{
		// Refuses a food already damaged, down or queued, and refuses while levelling up or
		// merging.
		if (food.state != STATE.DAMAGE && state != STATE.LEVEL_UP && food.state != STATE.DOWN && state != STATE.MIX && CheckAttackFood (food)) {
			SetAttackFood (food);
			state = STATE.ATTACK;

			return true;
		}

		return false;
	}
	
	public bool Mix (Giraffe food)
	{
		if (state != STATE.LEVEL_UP && state != STATE.ATTACK && food.state != STATE.DAMAGE && food.state != STATE.MIX) {
			SetAttackFood (food);
			state = STATE.MIX;

			return true;
		}

		return false;
	}

	public bool CheckAttackFood (Giraffe food)
	{
		// Scans only up to the first null, since the queue is kept packed at the front.
		for (int n = 0; n < next_food.Length && next_food[n] != null; n++) {
			if (next_food [n] == food) {
				return false;
			}
		}

		return true;
	}

	public bool SetAttackFood (Giraffe food)
	{
		// A food becomes current only when nothing is current and the queue is empty; touching the
		// current food again just refreshes target; otherwise it takes the first free queue slot,
		// or is dropped when all slots are full.
		if (current_food == null) {
			if (next_food [0] == null) {
				current_food = food;
				target = food.transform.position;

				return true;
			}
			
		} else if (current_food == food) {
			current_food = food;
			target = food.transform.position;
			
			return false;
		}
		
		
		for (int n = 0; n < next_food.Length; n++) {
			if (next_food [n] == null) {
				next_food [n] = food;
				break;
			}
		}

		return false;
	}

	/// <summary>
	/// Example: with queue [A, B, null], current becomes A, B moves to index 0, the loop stops at i
	/// = 2 and index 1 is cleared, leaving [B, null, null].
	/// </summary>
	public void SetNextAttackFood ()
	{
		current_food = next_food [0];
		next_food [0] = null;

		int i = 0;
		for (i = 1; i < next_food.Length && next_food [i] != null; i++) {
			next_food [i - 1] = next_food [i];
		}
		next_food [i - 1] = null;

		if (current_food != null) {
			target = current_food.transform.position;
		}
	}

	public void ClearNextAttackFood ()
	{
		current_food = null;

		for (int n = 0; n < next_food.Length && next_food[n] != null; n++) {
			next_food [n] = null;
		}
	}

	public void RemoveNextAttackFood (int id)
	{
		int index = -1;
		for (int n = 0; n < next_food.Length && next_food[n] != null; n++) {
			if (next_food [n]._id == id) {
				index = n;
				next_food [n] = null;
			}
		}

		if (index != -1) {
			int n;
			for (n = index + 1; n < next_food.Length && next_food[n] != null; n++) {
				next_food [n - 1] = next_food [n];
			}
			next_food [n - 1] = null;
			// After the shift current_food is set to the new queue head.
			current_food = next_food [0];
			
			if (current_food != null) {
				target = current_food.transform.position;
			}
		}
	}

	public void LevelUp ()
	{
		// Prevents a second sequence while one is running.
		if (state != STATE.LEVEL_UP) {
			StartCoroutine (levelUp ());
		}
	}
	
	IEnumerator levelUp ()
	{
		state = STATE.LEVEL_UP;

		GetSsStay1 ();

		Renderer back_renderer = back.GetComponent <Renderer> ();

		yield return new WaitForSeconds (1.0f);

		// The background darkens in steps of 0.8, 0.6 and 0.4 over about 0.4 s, and brightens back
		// in the same steps later.
		back_renderer.material.color = new Color (0.8f, 0.8f, 0.8f, 1f);
		
		yield return new WaitForSeconds (0.2f);
		
		back_renderer.material.color = new Color (0.6f, 0.6f, 0.6f, 1f);
		
		yield return new WaitForSeconds (0.2f);
		
		back_renderer.material.color = new Color (0.4f, 0.4f, 0.4f, 1f);


		yield return new WaitForSeconds (1f);

		// At level 8 the view widens by 1 degree five times, 0.1 s apart; below 9 it is 35 and
		// otherwise 40, the split GiraffeManager.Run also applies.
		if (Data.level == 8) {
			for (int i = 0; i < 5; i++) {
				yield return new WaitForSeconds (0.1f);
				
				Camera.main.fieldOfView += 1f;
			}

		} else if (Data.level < 9) {
			Camera.main.fieldOfView = 35;

		} else {
			Camera.main.fieldOfView = 40;

		}


		GetSsTrans ();
		_sprite.PlayCount = 1;
		_sprite.Play ();

		yield return new WaitForSeconds (LEVELUP_STOP_TIME [level]);
		
		back_renderer.material.color = new Color (0.6f, 0.6f, 0.6f, 1f);
		
		yield return new WaitForSeconds (0.2f);
		
		back_renderer.material.color = new Color (0.8f, 0.8f, 0.8f, 1f);
		
		yield return new WaitForSeconds (0.2f);
		
		back_renderer.material.color = new Color (1.0f, 1.0f, 1.0f, 1f);
		
		yield return new WaitForSeconds (1f);

		// level is synced only after the transformation, so LEVELUP_STOP_TIME above was read with
		// the old level.
		level = Data.level;
		SetGiraffeSsAnimation ();
		
		SetStayPause ();

		// Frame equals exp times gauge max over the level's requirement: 50 of 100 with max 300
		// gives 150, and reverse play rewinds the full gauge down to it.
		float exp = Data.exp * 1.0f * (gm.game_main.exp_gauge.max * 1.0f / Data.LEVEL_EXP [Data.level] * 1.0f);
		gm.game_main.exp_gauge.SetGauge ((int)exp, false, true);
		gm.game_main.exp_gauge.SetExpText (Data.exp, Data.LEVEL_EXP [Data.level]);

		// Targets queued before the level-up are dropped, so current_food is null and the giraffe
		// starts wandering.
		ClearNextAttackFood ();

		if (current_food == null && state != STATE.LEVEL_UP) {
			ChangeTarget ();
		}
	}

	void JumpSe() {
		_audio.PlayOneShot(jump_clip);
	}
}
