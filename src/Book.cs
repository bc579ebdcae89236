/*
 * Drives the picture-book screen, which shows one giraffe level per page. Open reads the saved
 * state in Data to set the volume icon, the stats text, the completion gauge and the giraffe for
 * the player's current level. The prev and next handlers then move page and redraw through
 * SetValiableText and SetGiraffe, whose per-level tables must cover the same levels. The touch
 * flag gates the buttons: it is cleared while an info view or a Query prefab is open, and set
 * again when that object is destroyed. Query results come back through public callbacks passed by
 * name, and leaving goes through OnClickBack to the Manager.
 */
using UnityEngine;

public class Book : MonoBehaviour {
#region s Variable
	
	public Manager manager;
	
	public UISprite current;
	public UISprite vol_sprite;
	public GameObject retry;

	public GameObject giraffe;
	public TextMesh desc;
	public TextMesh status;
	public TextMesh comp;
	public SsSprite comp_gauge;
	
	public TextMesh turn;
	public TextMesh counter;
	
	public GameObject update_info;
	
	public UISprite prev;
	public UISprite next;
	
	/// <summary>
	/// Index of the level currently shown. The prev and next handlers keep it between 0 and
	/// Data.LEVEL_MAX - 1.
	/// </summary>
	public int page;
	public int count;
	
	/// <summary>
	/// Query prefab instance created by LoadQuery. It is non-null only between LoadQuery and
	/// DestroyQuery.
	/// </summary>
	public Query _query;
	public InfoView info;
	/// <summary>
	/// Input gate checked by the button handlers. It is false while an info view or a query dialog
	/// is open.
	/// </summary>
	public bool touch;
	
	public UISprite back;
	public SsSprite info_botton;
	
	/// <summary>
	/// Static, so it outlives each book instance. OnClickBack increments it on every exit, and both
	/// the ad load in Open and the ad show in OnClickBack happen only when it is odd. Starting from
	/// 0, the first visit shows no ad, the second does, and the pattern alternates from there.
	/// </summary>
	static int interstitial_count = 0;
	
	// 0:もともと寸胴だった体のサイズ上限
	private static float[] _giraffe_scale = new float[]{
		        1f, // 0 
		        0.9f, // 1 
		        0.9f, // 2 
		        0.8f, // 3 
		        0.65f, // 4 
		        0.8f, // 5 
		        0.5f, // 6 
		        0.6f, // 7 
		        0.6f, // 8 
		        0.6f, // 9 
		        0.5f, // 10 
		        0.5f, // 11 
		        0.5f, // 12 
				};
	
	/// <summary>
	/// Horizontal offset of the sprite child for each level, read by SetGiraffe together with the
	/// scale and frame tables. Like those tables it has 13 entries, so valid levels are 0 to 12.
	/// </summary>
	private static int[] _giraffe_pos_x = new int[]{
		         0, // 0 
		         0, // 1 
		         5, // 2 
		         0, // 3 
		        -10, // 4 
		        -25, // 5 
		        -20, // 6 
		         20, // 7 
		        -60, // 8 
		        -10, // 9 
		        -20, // 10 
		         0, // 11 
		         20, // 12 
				};
	
	/// <summary>
	/// Indexed by level like _giraffe_pos_x; SetGiraffe reads the y offset from it.
	/// </summary>
	private static int[] _giraffe_pos_y = new int[]{
		        0, // 0 
		        -15, // 1 
		        -5, // 2 
		        -25, // 3 
		        -50, // 4 
		        -5, // 5 
		        -110, // 6 
		        -75, // 7 
		        -50, // 8 
		        -70, // 9 
		        -55, // 10 
		        -60, // 11 
		        -80, // 12 
				};
	
	/// <summary>
	/// Start animation frame for each level. Only level 7 starts away from frame 0, at frame 5.
	/// </summary>
	private static int[] _giraffe_frame = new int[]{
				0, 0, 0, 0, 0,0, 0, 5, 0, 0, // 0~9
				0, 0, 0
				};
	
//=========================
	
	private static string[,] _giraffeDesc = new string[,]{
				{"ここに住むきりんは二足歩行が主流。\n",
				 "好奇心旺盛だがズル賢い一面もあり、疲れ\n",
				 "ると足が痛いフリをしてすぐ休む。\n",
				 "本来みんな変わらぬ存在のはずだが一匹の\n",
				 "きりんだけ傲慢さが目立つ。\n",
				 "妄想癖があり常に自分は他のきりんよりも\n",
				 "強く、そして美しいと考えている。\n",
				 "汗っかきで眩しいのが苦手。"},
		
				{"きりんはもっと早く動くために足を強靭に\n",
				 "進化させた。代わりに手は体内に引っ込み\n",
				 "ややバランスが取りづらくなってしまった\n",
				 "が移動速度は格段に上がった。\n",
				 "ぴょんぴょんと飛び跳ねながら標的に近寄\n",
				 "り、すさまじく発達したその足で勢いよく\n",
				 "蹴り上げる。\n",
				 "きりんは若干の気恥ずかしさを感じている。" },
		
				{"今のバランスのまま飛び跳ね続けるのは\n",
				 "きりんにとって苦痛なようだ。\n",
				 "きりんは体をのけぞり後ろ足を生やした。\n",
				 "四足->二足->四足はいささか不思議だが\n",
				 "きりんの目標は達成されている。\n",
				 "顔は後ろ足のお尻の部分に隠されているの\n",
				 "は気恥ずかしさからだろう。\n",
				 "攻撃するときにこんにちはするのが特徴だ。", },
		
				{"視界が悪く衝突や転倒を繰り返したため、\n",
				 "胴体部が内臓を保護するためにブヨブヨと\n",
				 "膨れ上がりクッションの代わりになってい\n",
				 "る。しかしこれ以上のダメージを避けるた\n",
				 "めきりんは仕方なく頭部を出すことにした。\n",
				 "きりんの本体は体内を自由に動きまわれる\n",
				 "ようだが、まだ完全な分離はされておらず\n",
				 "攻撃時に皮膚が飛散している。"},
		
				{"長い年月足を酷使しているため更に筋肉が\n",
				 "発達している。\n",
				 "体はますますブヨブヨとしているが、きり\n",
				 "ん本体との分離は完全にされ忙しく体内を\n",
				 "移動しているのが分かる。\n",
				 "他のきりんの吸収は本体自ら体内に引きず\n",
				 "り込んでおり、自らを居住と化すその様は\n",
				 "まさに神秘と呼べる。"},
		
				{"きりんの体は肥大化しすぎてしまった。\n",
				 "自らの傲慢さ故に膨れ上がった体によって\n",
				 "本体は押し出され気絶している。\n",
				 "足はその重みに耐えきれずまともに立って\n",
				 "いられなくなってしまった。体内で邪悪な\n",
				 "何かがうごめいている。\n",
				 "生まれるかもしれない。。 薄れゆく意識の\n",
				 "中できりんはそう思った。"},
		
				{"体にも意識はある。今のままだとあまりに\n",
				 "も卵に負担がかかり過ぎているため、体は\n",
				 "羽を生やし卵と足への負担を軽減させるこ\n",
				 "とにした。\n",
				 "「早く大きくなりなさい。」そう願いを込\n",
				 "められた卵。\n",
				 "吸収は卵からではなく負担の少ない下半身\n",
				 "からされている。",},
		
				{"想像以上にダメージを受けた卵は薄い本体\n",
				 "との接着部分が一気に破裂してしまい、\n",
				 "本体は液体の飛び出る勢いによってどこか\n",
				 "遠くへ飛ばされた。\n",
				 "残された胴体部分はパニック状態になり、\n",
				 "ひたすらバタバタと暴れまわっている。\n",
				 "完成前の中身はドプドプと飛び出ており、\n",
				 "地獄絵図と化している。"},
		
				{"中身がほとんどなくなり卵はすっかりしぼ\n",
				 "んでしまった。\n",
				 "胴体は再度卵を孵化(ふか)させるために今度\n",
				 "は卵の数を増やした。\n",
				 "ただし、養分を万遍なく行きわたらせるため\n",
				 "吸収する際にすべての卵を通過させなければ\n",
				 "ならなくなってしまった。\n",
				 "あと本体も戻ってきた。\n"},
		
				{"卵の数が増えてきた。\n",
				 "なるべく優先度の高い卵を中心に置き、\n",
				 "衝撃に備えている。\n",
				 "全身が卵だらけで照れるきりん。\n",
				 "吸収するときにすべての卵を通過するが\n",
				 "その際に思わず笑ってしまうこともある。\n",
				 "選ばれたことへの期待と不安を抱えながら、\n",
				 "もうすぐ孵化のときを迎えようとしている。"},
		
				{"もう卵の中にはいられない。\n",
				 "きりんは外でそのときを待つことにした。\n",
				 "孵化の兆しを見せない卵はまるでしもべの\n",
				 "ように卵を囲んでいる。\n",
				 "誰にも一度はある選ばれたような感覚。\n",
				 "行き過ぎた変化は身を滅ぼすかもしれないが\n",
				 "きりんはもう後戻りできない。\n",
				 "不安の中ひたすら吸収を続ける。"},
		
				{"一見何も変わらないが、世界は間違いなく\n",
				 "変わっている。\n",
				 "別に大きな変化を望んだわけではないけど\n",
				 "不満や要望が蓄積して大きなエネルギーが\n",
				 "集まったんだろう。\n",
				 "以前として過去からは批判されているが、\n",
				 "もうこの変化は止められない。\n",
				 "次からきりんも批判する側だ。"},
		
				{"一見何も変わらないが、世界は間違いなく\n",
				 "変わっている。\n",
				 "何も知らない中立的だったその他の卵。\n",
				 "変化に流されるまま形は変わっても中身は\n",
				 "変わらない。\n",
				 "大半の存在がいつの時代も何かに板挟みで、\n",
				 "それは卵の護衛も同じだ。", ""}
				};
				
		
	/// <summary>
	/// English descriptions. A rectangular array needs every row to hold the same number of
	/// strings, so shorter texts are padded with empty strings, which add nothing when
	/// GetGiraffeDesc joins a row.
	/// </summary>
	private static string[,] _giraffeDesc_en = new string[,]{
				{"Walking on two legs is the dominant mode for giraffes\n",
				 "living here. They burst with curiosity, but also have\n",
				 "a wily side — when they get tired they'll pretend their\n",
				 "feet hurt and take a break. They're usually pretty\n",
				 "uniform, but one giraffe's arrogance stands out in\n",
				 "particular. He has this daydreaming habit, thinks\n",
				 "he's stronger and more handsome than the others.\n",
				 "He hates when his sweat makes him shiny."},
		
				{"To move faster, Giraffe has evolved his legs to be\n",
				 "tougher. But now he has a hard time keeping balance\n",
				 "since his arms were sucked into his body. Even so, \n",
				 "his speed has increased remarkably. He approaches \n",
				 "his target, tremendously developed legs kicking \n",
				 "energetically as he hops. He is slightly embarrassed. \n",
				 "\n", ""},
		
				{"It seems that continuing to bounce around off-kilter \n",
				 "like that would have been agonizing. Giraffe has bent \n",
				 "backwards and grown hind legs. It's a bit weird to go\n",
				 "from four to two and back to four, but Giraffe has \n",
				 "accomplished what he set out to do. However, he's \n",
				 "now embarrassed because his face is hidden behind \n",
				 "his butt. His defining trait is saying hello when he \n",
				 "attacks."},
		
				{"Due to repeated collisions and tumbles thanks to poor \n",
				 "visibility, his body has puffed up to cushion his internal \n",
				 "organs. In order to avoid any further damage, there was \n",
				 "nothing to do but poke his head out. Giraffe can move \n",
				 "about freely inside himself, but he is not completely\n",
				 "separate yet. When he attacks his skin flakes. \n",
				 "\n", ""},
		
				{"Extended rough use has rendered his legs even more \n",
				 "muscular. His body has gotten more and more flabby,\n",
				 "but he is now separate and can bustle about inside \n",
				 "himself. The fact that his body absorbs other giraffes\n",
				 "and becomes their habitat of its own accord can only\n",
				 "be called a mystery.\n",
				 "\n", ""},
		
				{"Giraffe's body has grown too large. Bloated in its \n",
				 "arrogance, it squeezed him out, and he fainted. The \n",
				 "body's legs can no longer bear its weight. Something \n",
				 "wicked squirms inside. \"It may soon be born...\" Giraffe \n",
				 "thought as his consciousness faded. \n",
				 "\n", "\n", ""},
		
				{"The body is also conscious. At this point the burden on \n",
				 "the egg would have been too great, so his body grew \n",
				 "wings. The egg is supplicated to mature. Absorption \n",
				 "occurs not through the egg, but via the lower body, \n",
				 "with its lesser burden.\n",
				 "\n", "\n", ""},
		
				{"The thin connection between Giraffe himself and the \n",
				 "incredibly damaged egg has ruptured and in the ensuing \n",
				 "rush of fluid, he was shot off somewhere far away. The \n",
				 "body left behind went into panic mode and is on a \n",
				 "desperate rampage. Its underdeveloped insides glop \n",
				 " out in a vision of hell.\n",
				 "\n", ""},
		
				{"The egg, containing barely anything now, has withered. \n",
				 "The body has increased its number of eggs to attempt\n",
				 "another incubation. However, in order to split the \n",
				 "nutrients equally, absorbed giraffes must pass through \n",
				 "each egg. Also, Giraffe himself has returned. \n",
				 "\n", "\n", ""},
	
				{"The number of eggs has increased. The high priority \n",
				 "egg is kept on the inside to defend against impacts.\n",
				 "His entire body covered in eggs, Giraffe blushes. \n",
				 "Absorbed giraffes pass through all the eggs, and \n",
				 "he sometimes laughs at this, in spite of himself. \n",  
				 "It seems like he will hatch soon, and he experiences \n",
				 "both anticipation and anxiety at being the chosen one.\n", ""},
		
				{"Giraffe can no longer remain inside his egg. He\n",
				 "decides to wait for the big moment outside. The eggs\n",
				 "that don't seem to show any signs of hatching encircle\n",
				 "the main egg like servants. Everyone's had that feeling\n",
				 "of being the chosen one at least once. The mutations \n",
				 "have gone too far and may destroy him, but there's no \n",
				 "going back now. Anxious though he may be, he \n",
				 "single-mindedly continues absorbing."},
		
				{"At a glance it doesn't seem like the world has changed \n",
				 "much, but it has, without a doubt. Giraffe hadn't wished\n",
				 "for a particularly big change, but his dissatisfaction \n",
				 "and amibition built up, and energy amassed. As usual, \n",
				 "the past may not like it, but these changes can't be \n",
				 "stopped. Next time Giraffe may not like it either.\n",
				 "\n",
				 ""},
		
				{"At a glance it doesn't seem like the world has changed \n",
				 "much, but it has, without a doubt. And here are the other, \n",
				 "neutral eggs, ignorant of all things. Their shape was \n",
				 "swept up in the change, but their contents were not. No \n",
				 "matter the era, most beings are caught between a rock \n",
				 "and a hard place. That goes for the guardian of the eggs \n",
				 "as well.  ", ""}
				};
				
		
	/// <summary>
	/// Spanish descriptions, ten strings per row under the same padding rule. The row count must
	/// match the other tables, because GetGiraffeDesc indexes all three by level.
	/// </summary>
	private static string[,] _giraffeDesc_es = new string[,]{
				{"Andar sobre dos patas es lo que está de moda entre \n",
				 "las jirafas que viven aquí.\n",
				 "Están llenas de curiosidad, pero son también muy \n",
				 "pícaras: cuando se cansan, fingen que están heridas\n",
				 "y se echan a descansar. Suelen estar todas cortadas \n",
				 "por, el mismo patrón, pero entre ellas destaca una de\n",
				 "lo más arrogante. Se cree más guapa y fuerte que \n",
				 "todas las demás. Odia ver su sudor brillar.", "", ""},
		
				{"Para moverse más rápido, la jirafa ha desarrollado \n",
				 "sus piernas. Sin embargo, ahora le cuesta mantener \n",
				 "el equilibrio, ya que sus brazos se le han hundido en \n",
				 "el cuerpo. Aun así, su velocidad ha aumentado \n",
				 "considerablemente. Se acerca a su objetivo a un trote \n",
				 "exageradamente enérgico a causa de sus poderosas \n",
				 "piernas, lo que suele darle algo de corte.", "",  "", ""},
		
				{"Parece que aún sigue dando tumbos con una total falta \n",
				 "de equilibrio, como si estuviera agonizando. La jirafa \n",
				 "se ha estirado hacia atrás y ha desarrollado patas \n",
				 "traseras. Sí, es bastante raro el pasar de cuatro a dos \n",
				 "patas y de nuevo a cuatro otra vez, pero es ese justo el \n",
				 "objetivo que tenía la jirafa. Sin embargo, ahora está \n",
				 "avergonzada porque su cara está oculta en su trasero. \n",
				 "Su rasgo más peculiar es el decir hola cuando ataca.", "", ""},
		
				{"A causa de los trompazos provocados por su falta de \n",
				 "visibilidad, su cuerpo se ha inflamado para servir de \n",
				 "colchón a sus órganos internos. A fin de evitar más \n",
				 "daños, no ha encontrado otro remedio sino sacar su \n",
				 "cabeza. La jirafa puede moverse libremente en su \n",
				 "mismo interior, pero no está completamente separada \n",
				 "aún. Cuando ataca, su piel se dispersa.\n",
				 "", "", ""},
		
				{"A causa de su intenso uso los músculos de sus patas \n",
				 "se han desarrollado en extremo. Su cuerpo se ha vuelto \n",
				 "cada vez más fofo, pero ahora está separada y puede \n",
				 "moverse a su gusto en su interior. El hecho de que su \n",
				 "cuerpo absorba otras jirafas y este se convierta en su \n",
				 "hábitat es todo un misterio.\n",
				 "\n", "", "" , ""},
		
				{"El cuerpo de la jirafa tiene dimensiones descomunales. \n",
				 "Su arrogancia desmedida la ha exprimido del todo y se \n",
				 "ha desmayado. Sus patas ya no pueden soportar su \n",
				 "peso. Algo raro se estremece en su interior. \n",
				 "\"Podría nacer de un momento a otro\", pensó la jirafa \n",
				 "al tiempo que perdía la conciencia.\n",
				 "\n", "", "" , ""},
		
				{"Su cuerpo mismo ha adquirido conciencia. La carga del \n",
				 "huevo se ha hecho demasiado grande, así que su \n",
				 "cuerpo ha desarrollado alas. \"Crece cuanto antes\", \n",
				 "le dice al huevo. La absorción no se produce a través \n",
				 "del huevo, sino mediante la parte inferior del cuerpo, \n",
				 "menos pesada.\n",
				 "\n", "", "", ""},
		
				{"La delgada conexión entre la jirafa y el huevo dañado \n",
				 "terriblemente se ha roto, y con el consiguiente correr\n",
				 "de fluidos ha sido disparado bien lejos. El cuerpo \n",
				 "que ha quedado atrás ha entrado en pánico y se ha \n",
				 "vuelto loco. Su interior poco desarrollado se ha \n",
				 "visto invadido de visiones abismales.\n",
				 "\n", "", "", ""},
		
				{"El huevo, que a duras penas contiene ahora todo, se ha \n",
				 "marchitado. El cuerpo ha aumentado su número de \n",
				 "huevos en un intento de incubar otro. Sin embargo, \n",
				 "a fin de aumentar los nutrientes de modo equitativo, \n",
				 "las jirafas absorbidas deben pasar por cada huevo. \n",
				 "Además, la misma jirafa ha vuelto.\n",
				 "\n", "", "", ""},
	
				{"El número de huevos se ha incrementado. El huevo \n",
				 "con más prioridad se esconde en el interior para \n",
				 "ser protegido de los impactos. Su cuerpo entero \n",
				 "se ha cubierto de huevos, de lo cual se \n", 
				 "avergüenza la jirafa. \n",
				 "Las jirafas absorbidas pasan a través de todos los \n",
				 "huevos, de lo cual se ríe a veces, a despecho de sí \n",
				 "mismo. Parece como que vaya a romper la cáscara \n",
				 "pronto, y está experimentando tanto la expectación \n",
				 "como la ansiedad de ser el primer escogido."},
		
				{"La jirafa ya no puede permanecer dentro del huevo. \n",
				 "Ha decido esperar el gran momento fuera. Los \n",
				 "huevos no parecen dar signo de haber roto el \n",
				 "cascarón para ofrecerse como siervos al huevo \n",
				 "principal. Todos ellos se sienten los elegidos. \n",
				 "Las mutaciones se han producido con toda velocidad \n",
				 "y podrían destruirle, pero ya no hay vuelta atrás. \n",
				 "Por mucha ansiedad que sienta, continúa absorbiendo.\n",
				 "",  ""},
		
				{"A simple vista no parece que el mundo haya cambiado \n",
				 "mucho, pero ha cambiado, está claro. La jirafa no \n",
				 "deseaba ningún cambio en particular, pero su \n",
				 "insatisfacción y ambición se han acumulado y se ha \n",
				 "amasado una gran energía. Por mucho que se \n",
				 "critique el pasado, ya no puede cambiarse. \n",
				 "\n", "Lo mismo para la siguiente jirafa.\n", "", "" },
		
				{"A simple vista, no parece que el mundo haya cambiado, \n",
				 "pero lo ha hecho, está claro. Y aquí están los otros \n",
				 "huevos que permanecían neutrales y lo desconocen \n",
				 "todo. Su forma se ha borrado con el cambio, pero no \n",
				 "su contenido. No importa la época: la mayoría de \n",
				 "las criaturas han caído atrapadas entre una roca y \n",
				 "un lugar duro. \n",
				 "También los guardias de los huevos.\n", "", "" }
				};
	
	// Update is called once per frame
	void Update () {
		
		// Refreshes the arrows every frame while count is a multiple of 3. Open declares a local
		// count, so nothing sets this field.
		if(count % 3 == 0) SetPrevNextView();
	
	}
#endregion
#region e Variable
#endregion
#region s Event
	
	/// <summary>
	/// Called by the Manager each time the book is shown. It fills the views from Data and sets
	/// touch only at the end, so the buttons stay inert until it has run.
	/// </summary>
	public void Open(Manager m){
	
		// Loads an ad on odd counts so that OnClickBack can show it when the player leaves; see
		// interstitial_count.
		if(interstitial_count % 2 == 1) WebMediator.LoadInterstitial();
		
		manager = m;
	
		if(Data.volume_off == Data.NO)
			vol_sprite.spriteName = "b_vol_on" + Data.prefix;
		else
			vol_sprite.spriteName = "b_vol_off" + Data.prefix;
		
		// Opens on the player's own level, so SetPrevNextView draws the current icon fully opaque.
		page = Data.level;
			
		SetValiableText(page);
		
		update_info.SetActive(false);
		
		int percentage = 99;
		int count = 0;
		 
		// Counts unlocked levels starting from 1. Level 0 is not checked here and is counted by
		// the +1 below.
		for(int i = 1; i < Data.LEVEL_MAX; i++){
			
			if(Data.giraffe_enabled[i] == Data.YES) count++;
			
		}
		
		// Example: with LEVEL_MAX at 13 and 5 of levels 1 to 12 unlocked, (5 + 1) / 13 = 0.4615,
		// which the int cast truncates to 46 percent.
		float dpercent 
			= (count * 1.0f + 1) / (Data.LEVEL_MAX * 1.0f);
		percentage = (int)(dpercent * 100);
		comp.text = percentage + "%";
		comp_gauge.Animation = Resources.Load("sspj/Export/assets/x_comp_gauge_run" + Data.prefix + "_ssa") as SsAnimation;
		// The percentage is used directly as the gauge animation frame.
		comp_gauge._animeFrame = percentage;
		
		info_botton.Animation = Resources.Load("sspj/Export/assets/x_botton_info_run_ssa") as SsAnimation;
		
		SetPrevNextView();
		
		// Retry is hidden unless the player has reached the last level.
		if(Data.level < Data.LEVEL_MAX -1){
			retry.SetActive(false);
		}

		SetGiraffe(page);
		
		// A non-empty prefix marks an English or Spanish build, and the longer text there is
		// shrunk to 83 percent of its current size.
		if(Data.prefix != string.Empty){
			desc.characterSize *= 0.83f;
		}
	
		current.spriteName = "icon_current" + Data.prefix;
		
		back.spriteName = "b_back" + Data.prefix;
		
		touch = true;
		
	}
	
	/// <summary>
	/// Moves back one page. Unlike OnClickNext, it does not check lower levels against
	/// giraffe_enabled.
	/// </summary>
	public void OnClickPrev(){
		
		if(touch && page > 0){
			manager.PlayClickSE();
			
			page--;
			SetValiableText(page);
			
			SetGiraffe(page);
		}
	}
	
	/// <summary>
	/// Advances only when the next level is unlocked in Data.giraffe_enabled; otherwise the click
	/// is ignored and no sound plays. The bounds check runs first, so page + 1 stays inside the
	/// array.
	/// </summary>
	public void OnClickNext(){
		
		if(touch && page < Data.LEVEL_MAX - 1){
			if(Data.giraffe_enabled[page + 1] == Data.YES){
				manager.PlayClickSE();
				
				page++;
				SetValiableText(page);
				
				SetGiraffe(page);
			}
		}
	}
	
	/// <summary>
	/// Dims an arrow to 30 percent alpha when it cannot be used. Prev is dimmed on page 0, and next
	/// is dimmed on the last page or when the next level is locked. The current icon is opaque only
	/// on the player's own level.
	/// </summary>
	public void SetPrevNextView(){
		
		update_info.SetActive(false);
		
		if(page == 0){
			prev.color = new Color(1f,1f,1f,0.3f);
		}else{
			prev.color = new Color(1f,1f,1f,1f);
		}
		
		if(page == Data.LEVEL_MAX - 1){
			next.color = new Color(1f,1f,1f,0.3f);
		}else{
			// Reached only when page is below the last index, so page + 1 is in range.
			if(Data.giraffe_enabled[page + 1] == Data.YES){
				next.color = new Color(1f,1f,1f,1f);
			}else{
				next.color = new Color(1f,1f,1f,0.3f);			
			}
		}
		
		if(page == Data.level){
			current.color = new Color(1f,1f,1f,1f);
		}else{
			current.color = new Color(1f,1f,1f,0.3f);
		}
	}
	
	/// <summary>
	/// The branches below read volume_off after Data.ChangeVolume has run. Data.ending decides
	/// which music resumes or pauses: the bad ending uses the main game's BGM, and other endings
	/// use the ending player.
	/// </summary>
	public void OnClickVolume(){
		if(touch){
			
			Data.ChangeVolume();
			
			if(Data.volume_off == Data.NO){
				vol_sprite.spriteName = "b_vol_on" + Data.prefix;
				if(Data.ending == Data.ENDING_BAD){
					manager.game_main.ReplayBGM();
				}else{
					// Resumes the second ending track if it was chosen. Otherwise the first track
					// plays only when the ending player already has a clip, so nothing starts if
					// no ending music was set up.
					if(manager.ending.bgm_2){
						manager.ending.PlayEndingBGM(manager.ending.clip_ending_2);
					}else if(manager.ending._audio.clip != null){
						manager.ending.PlayEndingBGM(manager.ending.clip_ending_1);
					}
				}
			}else{
				vol_sprite.spriteName = "b_vol_off" + Data.prefix;
				if(Data.ending == Data.ENDING_BAD){
					manager.game_main.PauseBGM();
				}else{
					manager.ending.PauseEndingBGM();
				}
			}
		}
	}
	
	/// <summary>
	/// Opens the info view from a prefab and blocks input. The view keeps a reference back to this
	/// book, and touch comes back only through BackFromInfo.
	/// </summary>
	public void OnClickAlpaca(){
		if(touch){
			touch = false;
			
			Object obj
	            = Resources.Load( "prefab/InfoView" );
	        GameObject gameObject
	            = Instantiate( obj ) as GameObject;
	        info = gameObject.GetComponent<InfoView>();	
			info.book = this;
	        
		}
		
	}
	
	/// <summary>
	/// Expects info to have been set by OnClickAlpaca. It destroys that view and re-enables input.
	/// </summary>
	public void BackFromInfo(){
		Destroy(info.gameObject);
		touch = true;
	}
	
	/// <summary>
	/// RunQuery receives this game object and the callback method names as strings, so
	/// RevieweCallback and NoCallBack must keep exactly these names.
	/// </summary>
	public void OnClickReview(){
		if(touch){
			
			touch = true;
			manager.PlayClickSE(); 
			
			// LoadQuery clears touch after the line above has set it, so input stays blocked until
			// a callback runs DestroyQuery.
			LoadQuery();
			_query.RunQuery(Query.REVIEW,gameObject,"RevieweCallback",0,"NoCallBack",0);
			
		}
	}
	
	/// <summary>
	/// Same query flow as OnClickReview, except that Query.RESET leads to ResetCallback.
	/// </summary>
	public void OnClickRetry(){
		if(touch){
			touch = true;
			manager.PlayClickSE(); 
			
			LoadQuery();
			_query.RunQuery(Query.RESET,gameObject,"ResetCallback",0,"NoCallBack",0);		
			
		}
	
	}
	
	/// <summary>
	/// Works only in the Japanese build, where Data.prefix is empty, and opens an external page.
	/// </summary>
	public void OnClickEvent(){
		if(touch && Data.prefix == string.Empty){
			
			manager.PlayClickSE(); 
	        Application.OpenURL("http://mivera.example/event/giraffe");
	        
        }
	}
	
	/// <summary>
	/// Opens a fixed store listing.
	/// </summary>
	public void OnClickGame(){
		if(touch){
			
			manager.PlayClickSE();        
			
			string url = string.Empty;
			
			url = "https://play.google.com/store/apps/developer?id=MIVERA";
			
	        Application.OpenURL(url);
		}
	}
	
	/// <summary>
	/// Opens a fixed social page.
	/// </summary>
	public void OnClickInfo(){
		if(touch){
			
			manager.PlayClickSE();        
			
			string url = "https://twitter.com/miveradev";
			
	        Application.OpenURL(url);
		}
	}
	
	/// <summary>
	/// Closes the query first, then picks a store link. When Data.amazon is set, it chooses one of
	/// two URLs by whether the system language is Japanese; otherwise it opens a market: URI for
	/// the same package.
	/// </summary>
	public void RevieweCallback(int ignore){
		
		DestroyQuery();
		
		if(Data.amazon){
			if(Application.systemLanguage == SystemLanguage.Japanese ){
		        Application.OpenURL("http://www.amazon.co.jp/gp/mas/dl/android?p=com.Renlevel.Giraffe");
			}else{
		        Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.Renlevel.Giraffe");
			}
		}else{
	        Application.OpenURL("market://details?id=com.Renlevel.Giraffe");
		}
	}
	
	/// <summary>
	/// Restarts the game once the reset query is confirmed, then leaves the book through
	/// OnClickBack, which also advances the interstitial counter.
	/// </summary>
	public void ResetCallback(int ignore){
			
		DestroyQuery();
		
		// ズーム戻す
		Camera.main.fieldOfView = 35;
		
		// Data.GameRetry runs first because the gauge lines below read Data.exp.
		Data.GameRetry();
		
		manager.game_main.gm.giraffe.Stop();
		manager.game_main.gm.giraffe.Run();
		
		// Converts exp into gauge units for the first level. For example, a gauge max of 200 and a
		// LEVEL_EXP[0] of 50 give an exp of 10 a width of 40.
		int g_w = Data.exp * (manager.game_main.exp_gauge.max / Data.LEVEL_EXP[0]);
		manager.game_main.exp_gauge.SetGauge(g_w,false,true);
		manager.game_main.exp_gauge.SetExpText(Data.exp,Data.LEVEL_EXP[0]);
	
		OnClickBack();
	}
	
	/// <summary>
	/// Cancel path for both queries; it only closes the dialog.
	/// </summary>
	public void NoCallBack(int ignore){
	
		DestroyQuery();
	}
	
	/// <summary>
	/// Instantiates the Query prefab and blocks input until DestroyQuery runs.
	/// </summary>
	public void LoadQuery(){
		touch = false;
		Object obj
            = Resources.Load( "prefab/Query" );
        GameObject gameObject
            = Instantiate( obj ) as GameObject;
        _query = gameObject.GetComponent<Query>();	
		_query.book = this;
	}
	
	public void DestroyQuery(){
		// Does nothing when no query exists, so a second call leaves touch unchanged.
		if(_query != null){
			Destroy(_query.gameObject);
			_query = null;
			touch = true;
		}
	
	}
	
	/// <summary>
	/// Shows the ad loaded in Open on odd counts, then increments the counter. Because the
	/// increment comes after the test, the parity checked here matches the one Open saw on the same
	/// visit.
	/// </summary>
	public void OnClickBack(){
		
			if(interstitial_count % 2 == 1) WebMediator.ShowInterstitial();	
		
			interstitial_count++;
		
			manager.BackToMain();
	}
	
	/// <summary>
	/// Picks the language from Data.prefix: empty means Japanese, _es means Spanish, and anything
	/// else means English. Levels and rounds are shown 1-based, and level must be a valid index
	/// into Data.LEVEL_H and Data.LEVEL_W.
	/// </summary>
	public void SetValiableText(int level){
		
		if(Data.prefix == string.Empty){
		status.text = "レベル "  + (level + 1)
				    + "\n高さ : " + Data.LEVEL_H[level] + "m"
				    + "\n体重 : " + Data.LEVEL_W[level] + "kg";
		}else if(Data.prefix == "_es"){
		status.text = "Nivel "  + (level + 1)
				    + "\nEstatura : " + Data.LEVEL_H[level] + "m"
				    + "\nPeso : " + Data.LEVEL_W[level] + "kg";		
		}else{
		status.text = "Level "  + (level + 1)
				    + "\nHeight : " + Data.LEVEL_H[level] + "m"
				    + "\nWeight : " + Data.LEVEL_W[level] + "kg";
		}
			    
		if(Data.prefix == string.Empty){
			turn.text = (Data.game_turn+ 1) + "周目";
			counter.text = Data.total_giraffe_count + "匹" + "\n吸収したよ";
		}else if(Data.prefix == "_es"){
			
			// From game_turn 100, which is round 101 and up, the number moves to its own line.
			if(Data.game_turn < 100){
				turn.text = "Vuelta " + (Data.game_turn+ 1);
			}else{
				turn.text = "Vuelta \n" + (Data.game_turn+ 1);
			}
			
			counter.text = Data.total_giraffe_count + "\nabsorbed";
		}else{
			if(Data.game_turn < 100){
				turn.text = "Round " + (Data.game_turn+ 1);
			}else{
				turn.text = "Round \n" + (Data.game_turn+ 1);
			
			}
			counter.text = Data.total_giraffe_count + "\nabsorbed";
		}
	    
	    
		desc.text =  GetGiraffeDesc(level);
	}

	/// <summary>
	/// Swaps the page's giraffe. It loads the localized stay animation for level + 1 and falls back
	/// to the unlocalized asset when that load returns null. It pauses the sprite before assigning
	/// the animation, then applies the level's start frame, uniform x/y scale and x/y offset from
	/// the tables. level must lie within the tables' 13 entries.
	/// </summary>
	public void SetGiraffe(int level){

		SsSprite sprite = giraffe.transform.Find("sprite").gameObject.GetComponent<SsSprite>();
		
		SsAnimation ssa 
			= Resources.Load("sspj/Export/assets/g_"+ (level+1) + "_stay_1_run" + Data.prefix + "_ssa") as SsAnimation;
		
		if(ssa == null) ssa
			= Resources.Load("sspj/Export/assets/g_"+ (level+1) + "_stay_1_run_ssa") as SsAnimation;
		
		sprite.Pause();
		
		sprite.Animation = ssa;
		sprite._animeFrame = _giraffe_frame[level];
		sprite._endAnimeFrame = 0;
		
		float scale = _giraffe_scale[level];
		giraffe.transform.localScale = new Vector3(scale,scale,giraffe.transform.localScale.z);
		
		float move = _giraffe_pos_x[level];
		
		sprite.transform.localPosition = new Vector3(move,_giraffe_pos_y[level],sprite.transform.localPosition.z);
	}
	
	/// <summary>
	/// Joins every string in the level's row of the table for the current language, using the same
	/// prefix rules as SetValiableText. The padding entries are empty and add nothing to the text.
	/// </summary>
	public string GetGiraffeDesc(int level){
	
		string text 
			= string.Empty;
			
		if(Data.prefix == string.Empty){
			for(int i = 0; i < _giraffeDesc.GetLength(1); i++){
				text += _giraffeDesc[level,i];
			}
		}else if(Data.prefix == "_es"){
			for(int i = 0; i < _giraffeDesc_es.GetLength(1); i++){
				text += _giraffeDesc_es[level,i];
			}
		}else{
			for(int i = 0; i < _giraffeDesc_en.GetLength(1); i++){
				text += _giraffeDesc_en[level,i];
			}
		}
		return text;
	}
	
	
#endregion
#region e Event
#endregion
#region s Support
#endregion
#region e Support
#endregion
}
