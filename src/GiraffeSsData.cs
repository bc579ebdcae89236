/*
 * Chooses and loads the animations a giraffe's sprite plays and, for instances that are not the
 * main giraffe, moves and resizes a collider child to fit each pose. Init finds the child sprite.
 * The main instance reloads the level-dependent set through SetGiraffeSsAnimation and loads the
 * sub_ set, while other instances only find their collider. All animation fields are static, so
 * one load serves every instance and a reload replaces them for all. Each GetSs method assigns one
 * animation, falling back to simpler ones where a set lacks an entry, and clears
 * AnimationFinished.
 */
using UnityEngine;
 using System;
 using System.Xml.Schema;

public class GiraffeSsData : MonoBehaviour {
	/// <summary>
	/// Collider offsets and scales per pose, used only by non-main instances; only x and y are
	/// copied from these, and each call sets z itself.
	/// </summary>
	private static Vector3 POS_STAY_1 = new Vector3(0.0f, -0.5f, 0.0f);
	private static Vector3 SCALE_STAY_1 = new Vector3(1.0f, 3.0f, 1.0f);
	private static Vector3 POS_STAY_3 = new Vector3(0.0f, -1.0f, 0.0f);
	private static Vector3 SCALE_STAY_3 = new Vector3(1.0f, 2.0f, 1.0f);
	private static Vector3 POS_WALK = new Vector3(0.0f, -0.5f, 0.0f);
	private static Vector3 SCALE_WALK = new Vector3(1.3f, 3.0f, 1.0f);
	private static Vector3 POS_DOWN = new Vector3(0.0f, -1.8f, 0.0f);
	private static Vector3 SCALE_DOWN = new Vector3(3.0f, 1.0f, 1.0f);

	/// <summary>
	/// level picks which numbered animation set SetGiraffeSsAnimation loads.
	/// </summary>
	public int level;
	public int _id;
	/// <summary>
	/// An _id equal to this marks the main giraffe; any other value makes the instance use the sub_
	/// animations and the collider.
	/// </summary>
	public int GIRAFFE_MAIN = -1;
	public Transform cldr;
	public SsSprite _sprite;

	//Giraffe
	public static SsAnimation stay_1;
	/// <summary>
	/// Static, so every instance shares one set and SetGiraffeSsAnimation replaces it for all of
	/// them.
	/// </summary>
	public static SsAnimation stay_2;
	public static SsAnimation stay_3;
	public static SsAnimation walk; 
	public static SsAnimation attack_1;
	public static SsAnimation attack_2;
	public static SsAnimation mix;
	public static SsAnimation trans;

	//Other
	public static SsAnimation sub_stay_1;
	/// <summary>
	/// These are loaded only in the main instance's Init, so sub instances depend on the main one
	/// having run Init first.
	/// </summary>
	public static SsAnimation sub_stay_2;
	public static SsAnimation sub_stay_3;
	public static SsAnimation sub_walk;
	public static SsAnimation sub_down;
	public static SsAnimation sub_damage;


	//Function(-Stay)--------------------------------
	protected void Init(){
		//Rendered Ss
		_sprite = transform.Find("sprite").gameObject.GetComponent<SsSprite>();
	
		//Anime
		if(_id == GIRAFFE_MAIN){
			// Only the main instance loads the level-dependent set here.
			SetGiraffeSsAnimation(); //Big-Anime
		}else{
			// Only non-main instances get cldr here; the pose methods that touch cldr depend on
			// it.
			cldr = transform.Find("collider").gameObject.transform;
		}

		

		if(_id == GIRAFFE_MAIN){ //メイン
			// The sub set always loads the g_1 files and, unlike LoadAnimation, tries no
			// language-suffixed name.
			sub_stay_1 = Resources.Load("sspj/Export/assets/g_1_stay_1_run_ssa") as SsAnimation;
			sub_stay_2 = Resources.Load("sspj/Export/assets/g_1_stay_2_run_ssa") as SsAnimation;
			sub_stay_3 = Resources.Load("sspj/Export/assets/g_1_stay_3_run_ssa") as SsAnimation;
			sub_walk = Resources.Load("sspj/Export/assets/g_1_walk_run_ssa") as SsAnimation;
			sub_down = Resources.Load("sspj/Export/assets/g_1_down_run_ssa") as SsAnimation;
			sub_damage = Resources.Load("sspj/Export/assets/g_1_damage_run_ssa") as SsAnimation;
		}
	}

	//Anime読み込みメソッド
	public SsAnimation LoadAnimation(string path){
		// Example: a path ending g_3_walk_run with prefix _es tries ..._run_es_ssa first, then
		// ..._run_ssa; if both are missing the result is null.
		SsAnimation anime = Resources.Load(path + Data.prefix + "_ssa") as SsAnimation;
		//ファイル名がない場合は端子なしを代わりに使用
		if(anime == null){
			anime = Resources.Load(path + "_ssa") as SsAnimation;
		}
		return anime;
	}

	public void SetGiraffeSsAnimation(){
		// Dropping the static references before UnloadUnusedAssets lets the previous level's
		// animations count as unused so they can be freed.
		stay_1 = null;
		stay_2 = null;
		stay_3 = null;
		walk = null;
		attack_1 = null;
		attack_2 = null;
		mix = null;
		trans = null;
		Resources.UnloadUnusedAssets();

		//キリンの進化状態を調べる
		int lv_max_normal = level + 1;
		// Example: level 2 loads files starting g_3_; any level at or above Data.LEVEL_NORMAL_MAX
		// loads the set numbered LEVEL_NORMAL_MAX.
		if(level >= Data.LEVEL_NORMAL_MAX){ //進化Maxの場合
			lv_max_normal = Data.LEVEL_NORMAL_MAX;
		}

		//Anime読み込み
		stay_1 = LoadAnimation("sspj/Export/assets/g_"+ lv_max_normal +"_stay_1_run");
		stay_2 = LoadAnimation("sspj/Export/assets/g_"+ lv_max_normal +"_stay_2_run");
		stay_3 = LoadAnimation("sspj/Export/assets/g_"+ lv_max_normal +"_stay_3_run");
		walk = LoadAnimation("sspj/Export/assets/g_"+ lv_max_normal +"_walk_run");

		// Each load may return null when neither file exists; GetSsStay2 and GetSsStay3 check for
		// that, while the other setters assign the value as is.
		attack_1 = LoadAnimation("sspj/Export/assets/g_"+ lv_max_normal +"_attack_1_run");
		attack_2 = LoadAnimation("sspj/Export/assets/g_"+ lv_max_normal +"_attack_2_run");
		mix = LoadAnimation("sspj/Export/assets/g_"+ lv_max_normal +"_mix_run");
		trans = LoadAnimation("sspj/Export/assets/g_"+ lv_max_normal +"_trans_run");
	}

	public void GetSsStay1 (){
		//キリン
		if(_id == GIRAFFE_MAIN){
			_sprite.Animation = stay_1;
		}else{
			// Only x and y come from the constants; the z position and z scale are set to 0 here.
			cldr.localPosition = new Vector3( POS_STAY_1.x, POS_STAY_1.y, 0.0f );
			cldr.localScale = new Vector3( SCALE_STAY_1.x, SCALE_STAY_1.y, 0.0f );
			_sprite.Animation = sub_stay_1;
		}
		// Every setter clears AnimationFinished, so a completion handler must be assigned after
		// the call that picks the animation.
		_sprite.AnimationFinished = null;
	}
	
	public void GetSsStay2 (){
		//キリン
		if(_id == GIRAFFE_MAIN){
			// A set without stay_2 falls back to stay_1.
			if(stay_2 == null){
				GetSsStay1();
			}else{
				_sprite.Animation = stay_2;
			}
		}else{
			cldr.localPosition = new Vector3( POS_STAY_1.x, POS_STAY_1.y, 0.0f );
			cldr.localScale = new Vector3( SCALE_STAY_1.x, SCALE_STAY_1.y, 0.0f );
			_sprite.Animation = sub_stay_2;
		}
		_sprite.AnimationFinished = null;
	}
	
	public void GetSsStay3 (){
		//キリン
		if(_id == GIRAFFE_MAIN){
			if(stay_3 == null){
				// Range(0, 2) on ints yields 0 or 1, so a missing stay_3 becomes stay_1 or stay_2
				// with even odds, and stay_2 may in turn fall back to stay_1.
				int n = UnityEngine.Random.Range(0, 2);
				if(n == 0)GetSsStay1();
				else if(n == 1)GetSsStay2();
			}else{
				_sprite.Animation = stay_3;
			}
		}else{
			cldr.localPosition = new Vector3( POS_STAY_3.x, POS_STAY_3.y, 0.0f );
			cldr.localScale = new Vector3( SCALE_STAY_3.x, SCALE_STAY_3.y, 0.0f );
			_sprite.Animation = sub_stay_3;
		}
		_sprite.AnimationFinished = null;
	}

	public void GetSsWalk(){
		//キリン
		if(_id == GIRAFFE_MAIN){
			// At levels 7 and 10 the main giraffe plays stay_1 instead of walk.
			if(level==7 || level==10){
				_sprite.Animation = stay_1;
			}else{
				_sprite.Animation = walk;
			}
		}else{
			cldr.localPosition = new Vector3( POS_WALK.x, POS_WALK.y, 0.0f );
			// Unlike the stay poses, walk keeps the z scale at 1.
			cldr.localScale = new Vector3( SCALE_WALK.x, SCALE_WALK.y, 1.0f );
			_sprite.Animation = sub_walk;
		}
		
		_sprite.AnimationFinished = null;
	}
	
	public void GetSsAttack1 (){
		// The attack, mix and trans setters take no _id branch and play the main set on any
		// instance.
		_sprite.Animation = attack_1;
		_sprite.AnimationFinished = null;
	}
	
	public void GetSsAttack2 (){
		_sprite.Animation = attack_2;
		_sprite.AnimationFinished = null;
	}
	
	public void GetSsMix(){
		_sprite.Animation = mix;
		_sprite.AnimationFinished = null;
	}
	
	public void GetSsTrans(){
		_sprite.Animation = trans;
		_sprite.AnimationFinished = null;
	}
	
	public void GetSsDamage (){
		// Damage collapses the collider's x and y scale to zero; it relies on cldr, which Init
		// sets only for non-main instances.
		cldr.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
		_sprite.Animation = sub_damage;
		_sprite.AnimationFinished = null;
	}
	
	public void GetSsDown (){
		cldr.localPosition = new Vector3( POS_DOWN.x, POS_DOWN.y, 0.0f );
		cldr.localScale = new Vector3( SCALE_DOWN.x, SCALE_DOWN.y, 1.0f );
		_sprite.Animation = sub_down;
		_sprite.AnimationFinished = null;
	}
	
	public void GetSsEnding (int n){
		// Loads an ending animation by number, outside the cached sets, with the same
		// suffix-then-plain fallback as LoadAnimation, and leaves AnimationFinished unchanged.
		Resources.UnloadUnusedAssets();
		_sprite.Animation = Resources.Load("sspj/Export/assets/ending_" + n + "_run" + Data.prefix + "_ssa") as SsAnimation;
		//端子ありファイルが見つからなかった場合は端子なしを使用
		if(_sprite.Animation == null){
			_sprite.Animation = Resources.Load("sspj/Export/assets/ending_" + n + "_run_ssa") as SsAnimation;
		}
	}
}
