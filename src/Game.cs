/*
 * Runs a pet-raising game from one scene object: it plays an intro, loads the pets of the current
 * pen from PlayerPrefs, and routes every UI tap through buttonDown. Saved state lives entirely in
 * PlayerPrefs, behind properties that read and write on each access, and each pen is stored as a
 * comma-wrapped id list such as ",0,1,2,3,". Popups, money text and help hints share one input
 * lock, lock_time, which counts down in FixedUpdate and makes buttonDown ignore taps while it is
 * set. DOTween callbacks do the delayed work, so many purchases change money only after their
 * animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

using UnityEngine.Advertisements;


using admob;

public class Game : MonoBehaviour{
	/// <summary>
	/// Set in Start so other scripts can reach this controller.
	/// </summary>
	public static Game instance ;
	private const string key0 = "";//key0
	public bool clearRms = false;
	private Animator ani;
	public Text score_lab;
	public Transform cav;
	public GameObject gameScence;
	public Transform flash;

	/// <summary>
	/// Two containers for pet objects; addSn fills the first up to 8 children before using the
	/// second, and sortSn picks one by currentAct_index.
	/// </summary>
	public Transform[] sn_items;

	/// <summary>
	/// Most ids a pen may hold; isNull_farm reports a pen as having room while it lists fewer than
	/// this.
	/// </summary>
	private const int farm_cap = 16;//最大类别
	/// <summary>
	/// Number of pen slots that removeId_farm searches, and with farm_cap it bounds the id range
	/// scanned by tapSell_ (16 x 12 = 192 ids).
	/// </summary>
	private const int farm_total_count = 12;

	public bool test ;
	
	private enum State{
		mainMenu,
		playing,
		pause,
		over
	}
	private State game_state;

	/// <summary>
	/// 0 for the home page, 1 for the pen page; sortSn uses it as an index into sn_items.
	/// </summary>
	[HideInInspector] public int currentAct_index = 0;

	/// <summary>
	/// Remaining FixedUpdate ticks during which buttonDown ignores input.
	/// </summary>
	private float lock_time = 0;
	public AudioClip[] sounds;
	public AudioSource[] auSources;

	//admob
	private Admob ad;
	private string banner_id = "YOUR_ADMOB_BANNER_ID";
	private string inster_id = "YOUR_ADMOB_INTERSTITIAL_ID";
	private string video_id = "YOUR_ADMOB_REWARDED_VIDEO_ID";

	/// <summary>
	/// Pet whose info window is open; the heat_cont and sell_sn buttons act on it.
	/// </summary>
	private GameObject choose_sn;
	private int time_a;

	//farm
	private int farmNob_pre = -1;

	//--attrib--
	private int bc_width=1280;
	/// <summary>
	/// Indexed by a pet's grade (0, 1 or 2) for the info window label.
	/// </summary>
	private string[] grade_str = {"普通","白银","黄金"};
	/// <summary>
	/// Price to finish hatching at once, indexed by egg grade.
	/// </summary>
	private int[] hatch_val = new int[]{1000,2000,4000};

	[HideInInspector]
	//载入需要显示在界面的上的文字信息队列
	public List<Info> info_list = new List<Info>(5);
	/// <summary>
	/// 1 plays sounds, 0 mutes; saved under "sound".
	/// </summary>
	int sounded = 1; //音效开关


	/// <summary>
	/// Per-pet key prefixes; removedId deletes each prefix with the pet id appended.
	/// </summary>
	private string[] sn_key = {"birth","sex","hunger","eat_time","begin_time","begin_weight","weight","heat","grade","head_type","combin"};
	/// <summary>
	/// Buffer reused by sortSn on each pass.
	/// </summary>
	private List<Transform> sort_list = new List<Transform>(8);
	void Start () {
		// Wipes saves before anything reads them.
		if(clearRms) PlayerPrefs.DeleteAll();
		instance = this;
		showFlash();//闪场景
		setSound();
		StartCoroutine(showHelpInfo_list());
		// Both coroutines run for the life of the object.
		StartCoroutine(sortSn());
		// Reapplies the saved sleep state and its overlay.
		doSleep(Sleep);

		initAd();
	}

	//移动闪场景过去游戏场景
	private void intoGame(){
		// Fades the splash background over 1 s, then destroys the splash and builds the game; pets
		// are loaded before showGameSence so a finished hatch lands in a built pen.
		flash.Find("bc").GetComponent<Image>().DOFade(0,1f).OnComplete(()=>{
			Destroy(flash.gameObject);
			loadSns();
			showGameSence();
			showStartInfo();

		});
	}

	private void showFlash(){
		flash.gameObject.SetActive(true);
		// Only the first run shows the story text; its typewriter ends by calling intoGame, and
		// later runs wait 3 s instead.
		if(PlayerPrefs.GetInt("flash0",0) == 0){
			PlayerPrefs.SetInt("flash0",1);
			var bg = flash.Find("bc1");
			bg.gameObject.SetActive(true);
			var text = "在遥远的骚星上,有种物种因外貌蠢萌,乖巧可爱,深受骚星女孩子喜爱,因需求量巨大而被大量饲养......";
			StartCoroutine(showWord(text,bg.Find("text")));
		}else{
			delay_do(()=>{
				intoGame();
			},3);
		}
	}

	//打字机效果
	IEnumerator showWord(string info,Transform tr){
		// Reveals two characters every 0.2 s with a click sound; when the count reaches the length
		// it waits 2 s, fades the panel over 1 s, then waits 3 s more before intoGame.
		var tex = tr.GetComponent<Text> ();
		int strLen = info.Length;
		Debug.Log ("startStr len=" + strLen);
		int len = 0;
		while(true){
			len+=2;
			if(len < strLen){
				tex.text = info.Substring(0,len);
				sound_click(2);
				yield return new WaitForSeconds(0.2f);
			}else{
				//结束一会儿，文字淡出，背景也淡出
				delay_do(()=>{
					float time = 1f;
					var bc = flash.Find("bc1");
					var img = bc.Find("img");
					var text = bc.Find("text");
					bc.GetComponent<Image>().DOFade(0,time);
					img.GetComponent<Image>().DOFade(0,time);
					text.GetComponent<Text>().DOFade(0,time);
					delay_do(()=>{//等文字淡出结束
							intoGame();
					},2 + time);
				},2);
				yield break;
			}
		}
	}


	private void showStartInfo(){
		// Shown once per save; the flag is set before the panel is built.
		if(PlayerPrefs.GetInt("start_help",0) == 0){
			PlayerPrefs.SetInt("start_help",1);
			var obj = Tool.loadTr("start_info");
			obj.localScale = Vector2.zero;
			obj.localPosition =Vector2.zero;
			obj.DOScale(Vector2.one,1f);
			Tool.addBt_act(obj);
		}
	}
	private void setSn_initPt(){
		// Walks both containers so every pet records its current spot; openPosition calls this
		// before turning the grid off.
		for(int i = 0;i<2;i++){
			Transform tr = sn_items[i];
			for(int j = tr.childCount-1;j>=0;j--){
				var sn = tr.GetChild(j).GetComponent<Pet>();
				sn.setInitPt();
			}
		}
	}
	IEnumerator showHelpInfo_list(){
		while(true){
			// Shows the oldest hint, waits for its duration, then removes it; the -1 returned for
			// a missing target gives no real wait, so that entry is dropped and the queue moves
			// on.
			if(info_list.Count > 0){
				var info = info_list[0];
				float t = showHelpInfo(info.Info_str,info.Target,info.Type,info.Time);
				yield return new WaitForSeconds(t);
				info_list.RemoveAt(0);
				Debug.Log ("show info over");
			}
			// Polls every 0.5 s when the queue is empty and also pauses between hints.
			yield return new WaitForSeconds(0.5f);
		}
	}


	//avoid pause game with Time.timeScale
	public void delay_do(TweenCallback func,float de_time){
		// Uses a tween on this object's own x position purely as a timer; the callback fires when
		// it completes, and after the first call x is already 0 so nothing visibly moves.
		transform.DOMoveX (0,de_time).OnComplete (func);
	}

	public void lock_screen(float time){
		// Converts seconds to FixedUpdate ticks at 0.02 s each, Unity's default fixed step; 0.5 s
		// gives 25 ticks.
		lock_time = time / 0.02f;
	}

	//--sound
	private void setSound(){
		// Sound defaults to on for a new save, and the settings toggle is synced to the stored
		// value.
		sounded = PlayerPrefs.GetInt("sound",1);
		var tog = cav.Find ("set/sound").GetComponent<Toggle> ();
		if(sounded == 1){
			tog.isOn = true;
		}else{
			tog.isOn = false;
		}
	}
	/// <summary>
	/// Called from the settings toggle; saves its new state.
	/// </summary>
	public void changeSound(){
		var tog = cav.Find ("set/sound").GetComponent<Toggle> ();
		sounded = tog.isOn ? 1 : 0;
		PlayerPrefs.SetInt ("sound",sounded);
	}

	/// <summary>
	/// All sound helpers share auSources[0], so a new clip replaces whatever is playing.
	/// </summary>
	private void playSound(AudioSource aus){
		if(sounded == 0) return;
		aus.Play ();
	}
	private void sound_bc(){
		var aus = auSources [0];
		aus.loop = true;
		aus.clip = sounds [0];
		playSound (aus);
	}
	/// <summary>
	/// Index picks the clip from sounds; callers pass 2, 5, 6 or 8.
	/// </summary>
	public void sound_click(int index = 2){
		var aus = auSources [0];
		aus.clip = sounds [index];
		playSound (aus);
	}
	private void sound_ok(){
		var aus = auSources [0];
		aus.clip = sounds [0];
		playSound (aus);
	}
	private void sound_fail(){
		var aus = auSources [0];
		aus.clip = sounds [1];
		playSound (aus);
	}

	//--ad

	private void initAd(){
		// The rewarded-video listener is added before init so no event is missed; the interstitial
		// loads at once and the video 1 s later.
		ad = Admob.Instance();//get instance
		ad.rewardedVideoEventHandler += onRewardedVideoEvent;//add Listener
		ad.initAdmob(banner_id,inster_id);
		ad.loadInterstitial ();

		delay_do(()=>{
			ad.loadRewardedVideo (video_id);
		},1);
	}



	private void onRewardedVideoEvent(string eventName,string msg){
		Debug.Log ("handler onRewardedVideoEvent---" + eventName + "  rewarded: " + msg);
	}

	public void showInster(){
		// Shows a ready interstitial and requests the next one 5 s later; otherwise only requests
		// a load for the next tap.
		if(ad.isInterstitialReady()){
			ad.showInterstitial ();
			delay_do(()=>{
				ad.loadInterstitial ();
			},5);
		}else{
			ad.loadInterstitial ();
		}
	}
	private void showVideoAd(){
		// Same pattern as showInster, for the rewarded video.
		if(ad.isRewardedVideoReady() ) {
			ad.showRewardedVideo ();
			delay_do(()=>{
				ad.loadRewardedVideo (video_id);
			},5);
		}else {
			ad.loadRewardedVideo (video_id);
		}
	}


	/// <summary>
	/// Callback for the Unity Ads placement; only a finished view pays $800, and test mode then
	/// overrides the balance to 50000.
	/// </summary>
	private void HandleShowResult(ShowResult result){
		switch (result){
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			Money += 800;
			if(test)	Money = 50000;
			showMoneyStr ("+$800",GameObject.Find ("showAd").transform);//闪过
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	private void showUnityAd(){
		// Uses the Unity Ads placement named "rewardedVideo"; if it is not ready the player gets a
		// try-later message.
		if(Advertisement.IsReady("rewardedVideo")){
			var options = new ShowOptions{ resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo",options);
		}else{
			showInfo("暂时没准备好,请稍候再试");
		}
	}
	
	/// <summary>
	/// 0 awake, 1 asleep; addBian checks it and doSleep writes it.
	/// </summary>
	public int Sleep{ get{ return PlayerPrefs.GetInt("sleep",0);} set{ PlayerPrefs.SetInt("sleep",value);} }
	/// <summary>
	/// New saves start with 5000. The setter also refreshes the on-screen "money" label found by
	/// name.
	/// </summary>
	public int Money{get{ return PlayerPrefs.GetInt("money", 5000); } 
		set{ 
			PlayerPrefs.SetInt("money",value);
			GameObject.Find("money").GetComponent<Text>().text = "$" + value;
		}
	}

	//special
	public string SellSpe_info{get{ return PlayerPrefs.GetString("sellSpe_info","-"); } set{ PlayerPrefs.SetString("sellSpe_info",value);	}}//day+grade,sex,weight
	/// <summary>
	/// Day of the month of the last offer roll.
	/// </summary>
	private int SellSpe_day{ get{ return PlayerPrefs.GetInt("sellSpe_day",0); } set{ PlayerPrefs.SetInt("sellSpe_day",value);	}}
	/// <summary>
	/// "-" while no egg is hatching; otherwise the hatch finish time as DateTime text.
	/// </summary>
	public string Hatch_point{ get{ return PlayerPrefs.GetString ("hatch_time","-");} set{ PlayerPrefs.SetString ("hatch_time",value);}}

	/// <summary>
	/// A new save starts with one grade-0 egg and none of the others.
	/// </summary>
	public int Egg0{get{ return PlayerPrefs.GetInt ("egg0",1);} set{ PlayerPrefs.SetInt ("egg0",value);}}
	public int Egg1{get{ return PlayerPrefs.GetInt ("egg1",0);} set{ PlayerPrefs.SetInt ("egg1",value);}}
	public int Egg2{get{ return PlayerPrefs.GetInt ("egg2",0);} set{ PlayerPrefs.SetInt ("egg2",value);}}
	public int SellSpe_count{ get{ return PlayerPrefs.GetInt ("sellSpe",1);} set{ PlayerPrefs.SetInt ("sellSpe",value);}}

	/// <summary>
	/// Number of unlocked pens, starting at 1; pens 0 to Farm_count - 1 can be opened.
	/// </summary>
	public int Farm_count{get{ return PlayerPrefs.GetInt ("farm_count", 1);} set{ PlayerPrefs.SetInt ("farm_count",value);}}
	public int Farm_cur{get{ return PlayerPrefs.GetInt ("farm_cur");} set{ PlayerPrefs.SetInt ("farm_cur", value); }}

	/// <summary>
	/// Pen and grade chosen when an egg starts, read back by newSn when it hatches.
	/// </summary>
	public int HatchFarm{get{ return PlayerPrefs.GetInt("hatch_farm",0);} set{ PlayerPrefs.SetInt("hatch_farm",value);}}
	public int HatchGrade{get{ return PlayerPrefs.GetInt("hatch_grade",0);} set{ PlayerPrefs.SetInt("hatch_grade",value);}}

	/// <summary>
	/// Fill level from 0 to 1, clamped above at 1 only; the setter redraws the feed bar, turning it
	/// red at 0.2 or below and transparent at exactly 0, and queues a one-time hint the first time
	/// it drops that low.
	/// </summary>
	public float Food{
		set{ 
			if(value > 1) value = 1;
			PlayerPrefs.SetFloat("food",value);

			var pr = gameScence.transform.Find("up/food");
			pr.GetComponent<Slider>().value = value;
			var img = pr.GetChild (1).GetChild (0).GetComponent<Image> ();
			img.color = Color.white;
			if(value <= 0.2f){
				if(PlayerPrefs.GetInt("food_info",0) == 0){
					PlayerPrefs.SetInt("food_info",1);
					info_list.Add(new Info("点击饲料条，购买饲料",GameObject.Find("food").transform,0,4));
				}
				img.color = Color.red;
				if(value == 0){
					img.color = new Color(1f,1f,1f,0);
				}
			}
		}get{ return PlayerPrefs.GetFloat("food",1); } 
	}
	
	//hatch something-------------------
	private bool isHatching(){
		// Hatch_point is "-" exactly when no egg is in progress.
		if(Hatch_point == "-"){
			return false;	
		}
		return true;
	}

	private int getFreeNob(){
		// An id counts as used when a "sex" key exists for it; scans ids 0 to 999 and logs an
		// error and returns 0 if all are taken.
		for(int i = 0;i<1000;i++){
			if(PlayerPrefs.GetInt ("sex" + i, -1) == -1){
				return i;
			}
		}
		Debug.LogError ("err");
		return 0;
	}

	//全部等级都一样
	private int GetSex_type(){
		// 0 or 1, used as the sex_type index (male, female) everywhere.
		return Random.Range(0,2);
	}

	private void newSn(){
		// Switches the display to the pen the egg was started from, so the pet appears there and
		// addId_farm below writes to that pen.
		if(Farm_cur != HatchFarm){
			loadFarm(HatchFarm);
		}
		int grade_res = HatchGrade;//set grade
		int sex_type = GetSex_type();
		// Head variant is drawn from the count allowed for this grade and sex, e.g. grade 0 and
		// sex 0 gives 0 to 9.
		int head_type = Random.Range(0,getHeadType_max(grade_res,sex_type));

		int nober = getFreeNob ();
		
		addSn (nober,sex_type,grade_res,head_type, true);
		addId_farm (Farm_cur, nober);
		showInfo ("蛋已孵化");
	}

	/// <summary>
	/// Number of head variants per grade and sex: grade 0 has 10 or 9, grade 1 has 2, grade 2 has 1
	/// for sex 0 and 2 for sex 1; any other grade gives 0, and Random.Range(0,0) then yields 0.
	/// </summary>
	private int getHeadType_max(int grade,int sex_type){
		int num = 0;
		switch (grade){
		case 0:
			num =  sex_type == 0 ? 10 : 9;
			break;
		case 1:
			num = 2;
			break;
		case 2:
			num =  sex_type == 0 ? 1 : 2;
			break;
		}
		return num;
	}
	
	private Transform addSn(int nob,int sex_type,int grade,int head_type,bool flash = false){
		if(sex_type <0){
			Debug.LogError ("err:sex=" + sex_type + ",nob=" + nob);
		}
		// Prefab path from the pet's traits, e.g. grade 1, sex 1, head 0 gives "grade1/1/sn0".
		var res = "grade" + grade + "/" + sex_type + "/sn" + head_type;
		var sn = Instantiate (Resources.Load (res)) as GameObject;
		// The same "grade_sex_head" key is what showHandBook checks to list seen pets.
		PlayerPrefs.SetInt (grade + "_" + sex_type + "_" + head_type, 1);//记忆，用于骚脑图鉴
		sn.SetActive (true);
		sn.name = "sn";

		var sn_script = sn.GetComponent<Pet>();
		sn_script.Nober = nob;
		sn_script.Sex = sex_type;
		sn_script.Grade = grade;
		sn_script.Head_type = head_type;

		var tr = sn.transform;
		var fa = sn_items[0];
		// First container holds 8 pets; the rest go to the second.
		if(fa.childCount >= 8)
			fa = sn_items[1];
		tr.SetParent (fa);
		tr.localScale = new Vector2(0.7f,0.7f);
		tr.localPosition = Vector2.zero;

		if(flash) flashSn (tr);

		return tr;
	}

	private void loadSns(){
		// A missing pen 0 list marks a brand-new save: pen 0 gets ids 0 to 3 and four grade-0
		// pets, two head types in each sex.
		if(PlayerPrefs.GetString("farm0",string.Empty) == string.Empty){//start,load ,creat 4 Sn
			setFarm_str (0,",0,1,2,3,");
			Farm_cur = 0;
			addSn (0,0,0,0,true);
			addSn (1,1,0,0,true);
			addSn (2,0,0,1,true);
			addSn (3,1,0,1,true);
			gameScence.transform.Find("up/farm").GetChild(0).GetComponent<Text>().text = "饲养圈1";
			Debug.Log ("first 4 sn");

			// Grid layout arranges the new pets, then after 0.5 s it is turned off so pets keep
			// those spots as their start points.
			openPosition(true);
			delay_do(()=>{
					openPosition(false);
			},0.5f);
		}else{
			loadFarm(Farm_cur);
		}
	}

	//write down farm list(save archive) farm0-f
	private void setFarm_str(int no,string str){
		PlayerPrefs.SetString("farm" + no,str);
	}
	private string getFarm_str(int no){
		// An unwritten pen reads as ",", the empty list.
		return PlayerPrefs.GetString("farm" + no,",");
	}

	private string getFarm_ids(int farm_no){
		// Strips the wrapping commas: ",0,1,2," becomes "0,1,2", while the empty list "," is
		// returned unchanged.
		var str = getFarm_str(farm_no);
		if(str.Length > 1)
			return str.Substring(1,str.Length-2);
		else
			return str;
	}

	private void loadFarm(int farm_nob,int screen_index = 0,bool loaded = false){
		// Skips rebuilding when the pen is already shown unless loaded forces it.
		if(farm_nob!= farmNob_pre || loaded){
			farmNob_pre = farm_nob;
			clearFarm ();
			Farm_cur = farm_nob;
			// Label shows the pen number counting from 1.
			gameScence.transform.Find("up/farm").GetChild(0).GetComponent<Text>().text = "饲养圈" + (farm_nob + 1);
			//加载指定索引的饲养场
			string farm_ids = getFarm_ids(farm_nob);

			Debug.Log ("load farm=" + farm_nob + ":" + farm_ids);
			// Empty pen: returns before the page move and grid layout steps below.
			if(farm_ids == ","){//空
				return ;
			}
			//取出精灵数据，显示
			string[] str = farm_ids.Split(',');
			if(str.Length > farm_cap){
				Debug.LogWarning ("err:" + str.Length);
			}
			for(int i = 0;i<str.Length;i++){
				// Each pet's traits come from its per-id keys; a missing sex reads as -1, which
				// addSn logs as an error.
				int nob_id = int.Parse(str[i]);
				int sex = PlayerPrefs.GetInt("sex" + nob_id,-1);
				int lv = PlayerPrefs.GetInt("grade" + nob_id);
				int head_type = PlayerPrefs.GetInt("head_type" + nob_id);
				addSn (nob_id,sex,lv,head_type);
			}
			// Moves to the requested page, then lets the grid arrange the pets for 0.4 s before
			// freezing them.
			toActs(screen_index);
			openPosition(true);//重新排列
			delay_do(()=>{
					openPosition(false);
			},0.4f);
		}
	}

	private void doSleep(int type){
		// Applies the state to every pet in both containers, saves it, and fades the overlay to
		// alpha 0 or 0.5; buttonDown later reads that alpha to toggle.
		for(int j = 0;j<2;j++){
			Transform tr = sn_items[j];
			for(int i = tr.childCount-1;i>=0;i--){
					var sn = tr.GetChild(i).GetComponent<Pet>();
				sn.toSleep(type);
			}
		}
		Sleep = type;
		gameScence.transform.Find("sleep").GetChild(0).GetComponent<Image>().DOFade(type*0.5f,0.3f);
		lock_screen(0.5f);
	}
	//bool set true when load a farm
	//when add a new sn ,only set false then true
	private void openPosition(bool b = true){
		// Pets record their positions while the grid still holds them, before the layout is
		// released.
		if(!b){//close
			setSn_initPt();
		}
		for(int i = 0;i<2;i++){
			sn_items[i].GetComponent<GridLayoutGroup>().enabled = b;
		}
	}

	//type 0 home,1 farm 
	private void toActs(int index){
		var tra = GameObject.Find ("acts").transform;
		// Page 1 sits one page width to the left, so the container shifts by -width; anything else
		// returns to page 0.
		if(index == 1){//farm act
			float width = getAct_width();
			tra.localPosition = new Vector2(-width,0);
			currentAct_index = 1;
		}else{
			tra.localPosition = Vector2.zero;
			currentAct_index = 0;
		}
	}


	private void clearFarm(){
		// Also removes every bian object and resets their count.
		for(int j = 0;j<2;j++)	Tool.clearChild (sn_items[j],true);
		clearBian();
	}

	//removeIdlist  id
	private void removeId_farm(int id){
		// Searching for ",id," rather than the bare id keeps id 3 from matching inside 13:
		// ",1,3,13," becomes ",1,13,". Only the first pen holding it is changed.
		string str_id = "," + id + ",";
		for(int i = 0;i<farm_total_count;i++){
			string farm_data = getFarm_str(i);
			if(farm_data.Length > 1){
				if(farm_data.Contains(str_id)){
					string new_str = farm_data.Replace(str_id,",");
					setFarm_str(i,new_str);
					Debug.Log ("remove id=" + id + ",data=" + new_str);
					break;
				}
			}
		}
	}
	//addIdlist
	private void addId_farm(int farm_no,int id){
		string str0 = getFarm_str(farm_no);
		// Appending "id," keeps the wrapping commas, e.g. "," plus 5 gives ",5,".
		string newstr = str0+ id + ",";
		setFarm_str(farm_no,newstr);
		Debug.Log (" add:" + farm_no + ",farm data=" + newstr);
	}
	public float flashSn(Transform sn,float a = 0,float t = 0.3f){
		for(int i = 0;i<2;i++){
			// Blinks the first two child images with 14 yoyo loops of t.
			sn.GetChild(i).GetComponent<Image>().DOFade(a,t).SetLoops(14,LoopType.Yoyo);
		}
		// Locks input for 8 steps, 2.4 s at the default t of 0.3, while the 14 loops run for 4.2
		// s.
		float time = t*8;
		lock_screen(time);
		return time;
	}
	//others
	public void showMoneyStr(string info,Transform tr,TweenCallback func = null){
		var moneys = cav.Find ("money_str");
		moneys.gameObject.SetActive (true);
		var tes = moneys.GetComponent<Text> ();
		tes.color = Color.black;
		tes.text = info;
		// Places the floating text over the target, converted into canvas coordinates.
		moneys.localPosition = Tool.get_coord (tr,cav);
		
		float t=1.5f;
		tes.DOFade(0,t);
		// Rises 100 units while fading over 1.5 s; the callback runs when this ends, which is
		// where callers apply money changes.
		moneys.DOLocalMoveY (100,t).SetRelative();
		if(func != null)	delay_do(func,t);

		lock_screen(t);
		sound_ok();
	}

	private float showHelpInfo(string info,Transform target,int type = 0,float time = 4f){
		// Returns -1 so the hint queue can skip a missing target.
		if(!target){//target == null
			Debug.LogWarning ("warn:target=null");
			return -1;
		}

		var sn_script = target.GetComponent<Pet> ();
		// A pet that is being pointed at stops its tweens and cannot be dragged until the hint is
		// removed.
		if(sn_script){
			target.DOKill();
			sn_script.canDrag = false;
		}

		var hobj = Instantiate (Resources.Load ("help_info")) as GameObject;
		hobj.SetActive (true);
		var tr = hobj.transform;
		tr.SetParent (cav);
		var hand = tr.Find ("hand");
		var cir = tr.Find ("cir");//for remove bt
		var text = tr.Find ("text");
		tr.localPosition = Vector2.zero;
		tr.localScale = Vector2.one;
		text.GetComponent<Text>().text = info;
		hand.localPosition = Tool.get_coord (target,cav);
		// The circle sits on the hand's spot and is used only by type 2.
		cir.localPosition = hand.localPosition;

		switch(type){
		// Type 0 blinks the hand, type 1 moves it twice to the pen's "eat" spot, type 2 hides the
		// hand and blinks the circle instead.
		case 0:
			hand.GetComponent<Image>().DOFade(1,0.3f).SetLoops(6,LoopType.Yoyo);
			break;
		case 1:
			hand.DOMove(Tool.get_coord(sn_items[0].parent.Find("eat"),cav),0.5f).SetLoops(2,LoopType.Restart);
			break;
		case 2:
			hand.gameObject.SetActive(false);
			cir.gameObject.SetActive(true);
			cir.GetComponent<Image>().DOFade(1,0.3f).SetLoops(6,LoopType.Yoyo);
			break;
		}
		// Removes the hint and restores dragging after its duration, matching the input lock set
		// below.
		delay_do(()=>{
			Destroy(hobj);
			if(sn_script){
				sn_script.canDrag = true;
			}
		},time);

		lock_screen(time);
		return time;
	}
	
	
	/// <summary>
	/// Shared alert popup; the type picks the message, and an unknown type leaves the previous
	/// text.
	/// </summary>
	public void showAlert(int type = 0){
		var tr = cav.Find ("alert");
		tr.localScale = Vector2.zero;
		tr.gameObject.SetActive (true);
		var text = tr.GetChild (0).GetComponent<Text>();
		switch (type) {
		case 0:
			text.text = "玩家大大,没钱了!";
			break;
		case 1:
			text.text = "饲料不足,请点击饲料条购买！";
			break;
		case 2:
			text.text = "骚脑不提供同性恋～～";
			break;
		case 3:
			text.text = "每次只能孵化一只蛋";
			break;
		case 4://cell not fertile
			text.text = "没有蛋在孵化";
			break;
		case 5:
			text.text = "要双方发情才能交配\n(发情会脸部发红)";
			break;
		case 6:
			text.text = "10kg以上才能出售";
			break;
		case 7:
			text.text = "当前饲养圈满了,切换饲养圈或去市场购买吧";
			break;
		case 8:
			text.text = "还没开通,敬请期待";
			break;
		case 9:
			text.text = "没有信息发布";
				break;
		case 10://loved doing
			text.text = "交配后要等24小时以后才能再交配";
			break;
		case 11:
			text.text = "没蛋了(通过交配或购买得到)";
			break;
		}
		

		// Grows in 0.5 s, holds 2 s, then shrinks in 0.3 s, close to the 3 s input lock.
		tr.DOScale(Vector2.one,0.5f).OnComplete(()=>{
				tr.DOScale(Vector2.zero,0.3f).SetDelay(2);
		});
		lock_screen(3);

		sound_fail();
	}

	/// <summary>
	/// Same popup as showAlert but with free text, and an optional callback that runs after 3 s.
	/// </summary>
	public void showInfo(string info,TweenCallback func = null){
		var tr = cav.Find ("alert");
		tr.localScale = Vector2.zero;
		tr.gameObject.SetActive (true);
		var text = tr.GetChild (0).GetComponent<Text>();
		text.text = info;
		float t = 3f;
		tr.DOScale(Vector2.one,0.5f).OnComplete(()=>{
			tr.DOScale(Vector2.zero,0.3f).SetDelay(2);
		});
		if(func !=null){
			delay_do(func,t);
		}
		lock_screen(t);
		sound_click (5);
	}
	//--sn
	public void showSn_info(GameObject obj){
		var sn_script = obj.GetComponent<Pet> ();
		var window = cav.Find ("sn");
		window.gameObject.SetActive (true);
		var info = window.Find ("info");
		var grade = info.Find ("grade");
		var weight = info.Find ("weight");
		var heat = info.Find ("heat");
		var hunger = info.Find ("hunger").GetChild(0);
		var sell_money = window.Find("sell_sn").GetChild(0);
		var life = info.Find("life");
		var sex = info.Find("sex");
		var nob = info.Find("nob");


		grade.GetComponent<Text>().text = "等级：" + grade_str[sn_script.Grade];
		weight.GetComponent<Text> ().text = "重量：" + sn_script.Weight.ToString("0.00")+"kg";

		//heat
		string heat_time =  sn_script.Heat_time;
		var heattext = heat.GetComponent<Text> ();
		if(!sn_script.isHeating ()){
			heattext.text = "发情：否";
			heattext.color = Color.black;
		}else{
			// Minutes of heat left: heat_inv minus seconds since heat began, divided by 60; e.g.
			// 7200 - 1800 = 5400 s gives 90 minutes.
			int h = (int)(sn_script.heat_inv - Tool.getSecondToNow(heat_time));
			h = h / 60;
			heattext.text = "发情：" + h + "分";
			// Turns red once the minutes left fall to heatWarn_hour hours or fewer.
			if(h <= sn_script.heatWarn_hour * 60){
				heattext.color = Color.red;
			}else{
				heattext.color = Color.black;
			}
		}

		//hungry
		float hungry = sn_script.Hunger;
		hunger.GetComponent<Slider>().value = hungry;
		var fill = hunger.GetChild(1).GetChild(0);
		var img = fill.GetComponent<Image>();
		img.color = Color.white;
		// Same bar colors as the Food setter: red at 0.2 or below, transparent at 0.
		if(hungry <= 0.2f){
			img.color = Color.red;
			if(hungry == 0){
				img.color = new Color(1,1,1,0);
			}
		}
		//life
		life.GetComponent<Text> ().text = "时长：" + (int)(Tool.getSecondToNow(sn_script.Birth_time)/60) + "分";
		string[] sex_str = {"雄","雌"};
		sex.GetComponent<Text> ().text =  sex_str[sn_script.Sex];
		nob.GetComponent<Text> ().text = "编号：" + sn_script.Nober;

		//set sell price
		float val = getPrice (sn_script.Nober);
		sell_money.GetComponent<Text> ().text = "$" + (int)val;
		// Pets under 10 kg have the sell button hidden; sell_sn checks the same limit.
		if(sn_script.Weight < 10){
			sell_money.parent.gameObject.SetActive(false);
		}else{
			sell_money.parent.gameObject.SetActive(true);
		}


		//remember the current sn
		choose_sn = obj;
	}

	private void showGameSence(){
		// Also refreshes money and feed, and hatches a finished egg.
		game_state = State.playing;
		gameScence.SetActive (true);
		GameObject.Find("money").GetComponent<Text>().text = "$" + Money;
		GameObject.Find("food").GetComponent<Slider>().value = Food;

		Add_baby ();
	}

	private void Add_baby(){
		if(isHatching()){
			// The code treats a non-negative result as finished.
			float phase = Tool.getSecondToNow(Hatch_point) / 60;
			if(phase >= 0){
				newSn();
				Hatch_point = "-";
				Debug.Log ("new baby---------");
			}
		}
	}

	//nob = -1 , use current farm
	private bool isNull_farm(int nob = -1){
		// -1 means the pen currently shown.
		if(nob == -1)
			nob = Farm_cur;
		var farm_ids = getFarm_ids(nob);
		// Returns true when the pen has room, not only when it is empty: an empty list returns at
		// once, and otherwise it counts entries against farm_cap, so 4 ids gives true and 16 gives
		// false.
		if(farm_ids.Length <= 1) return true;

		string[] str = farm_ids.Split(',');
		if(str.Length < farm_cap){
			return true;
		}
		return false;
	}

	//-----------操作界面
	//---hatch act
	private void Hatch(Transform tran){
		
		// Checks in order: one egg at a time, room in the current pen, then stock of the chosen
		// egg.
		if(isHatching()){//only one
			showAlert (3);
			return;
		}
		
		if(!isNull_farm()){
			showAlert(7);
			return;
		}
		
		// The egg grade comes from the parent object's name, "0" to "2".
		int egg_no = int.Parse(tran.parent.name);
		
		if(egg_no == 0 && Egg0<= 0){
			showAlert(11);
			return;
		}
		
		if(egg_no == 1 && Egg1 <= 0){
			showAlert(11);
			return;
		}
		
		if(egg_no == 2 && Egg2 <= 0){
			showAlert(11);
			return;
		}
		HatchGrade = egg_no;
		HatchFarm = Farm_cur;
		//start hatch
		var hs = cav.Find("egg/time");
		var tex = hs.GetComponent<Text>();

		var o = Instantiate(Resources.Load("egg" + egg_no)) as GameObject;
		o.name = "hatch" + egg_no;
		var egg = o.transform;
		egg.SetParent(cav.Find("egg"));
		egg.localPosition = Tool.get_coord(tran,cav.Find("egg"));
		egg.localScale = Vector2.zero;
		// Hatch time in minutes: 30, 60 or 90 by grade; the egg stock drops and its button label
		// updates.
		int time = 30;
		switch(egg_no){
		case 0:
			time = 30;
			Egg0--;
			cav.Find ("egg/bts/0").GetChild (1).GetComponent<Text> ().text = "x" + Egg0;
			break;
		case 1:
			time = 60;
			Egg1--;
			cav.Find ("egg/bts/1").GetChild (1).GetComponent<Text> ().text = "x" + Egg1;
			break;
		case 2:
			time = 90;
			Egg2--;
			cav.Find ("egg/bts/2").GetChild (1).GetComponent<Text> ().text = "x" + Egg2;
			break;
		}
		float t = 0.5f;
		egg.DOLocalMove(new Vector2(0,100),t);
		// The finish time is saved only when the grow animation ends, along with the countdown
		// text and the finish-now price.
		egg.DOScale(Vector2.one,t).OnComplete(()=>{
			egg.GetComponent<Image>().DOFade(0.2f,1).SetDelay(1).OnComplete(()=>{
					Destroy(egg.gameObject);
			});
			tex.text = time + "分";
			Hatch_point = System.DateTime.Now.AddMinutes(time).ToString();
			var ti = cav.Find("egg/egging").GetChild(0).GetComponent<Text>();
			ti.color = Color.black;
			ti.text = "孵蛋中。。";
			var over = cav.Find("egg/finish_egg");
			over.gameObject.SetActive(true);
			over.GetChild(0).GetComponent<Text>().text = "$" + hatch_val[HatchGrade];
		});
		sound_ok();
		lock_screen(t+0.1f);
	}
	
	private void showEgg(){
		cav.Find("egg").gameObject.SetActive(true);
		var bts = cav.Find("egg/bts");
		int[] valArr = new int[]{Egg0,Egg1,Egg2};
		for(int i = 0;i<bts.childCount;i++){
			var bt = bts.GetChild(i);
			bt.GetChild(1).GetComponent<Text>().text = "x" + valArr[i];
		}
		var ts = cav.Find("egg/time");
		var tex = ts.GetComponent<Text>();
		tex.text = "-";
		var ti = cav.Find("egg/egging").GetChild(0).GetComponent<Text>();
		ti.text = "孵蛋器";
		ti.color = new Color(0,0,0,0.3f);
		var over = cav.Find("egg/finish_egg");
		over.gameObject.SetActive(false);
		// A finished egg hatches as soon as the window opens; otherwise the negated result is
		// shown as minutes left.
		if(isHatching()){
			float phase = Tool.getSecondToNow(Hatch_point) / 60;
			if(phase >= 0){
				newSn();
				Hatch_point = "-";
			}else{//hatching
				tex.text = (int)-phase + "分";
				ti.color = Color.black;
				ti.text = "孵蛋中...";
				over.gameObject.SetActive(true);
				over.GetChild(0).GetComponent<Text>().text = "$" + hatch_val[HatchGrade];
			}
		}

		// One-time hint pointing at the first egg button.
		if(PlayerPrefs.GetInt("egg_info",0) == 0){
			PlayerPrefs.SetInt("egg_info",1);
			delay_do(()=>{
				showHelpInfo("点击进行孵蛋",bts.GetChild(0).GetChild(0),0);
			},0.5f);
		}
	}

	private void showFarm(){
		var window = cav.Find ("farm");
		window.gameObject.SetActive (true);

		var its = window.Find ("items");
		// Each button's index j is also the pen number.
		for(int j = 0;j<its.childCount;j++){
			var bt = its.GetChild(j);
			var text = bt.GetChild(0).GetComponent<Text>();

			// Unlocked pens are green with room or red when full; locked pens get alpha 0.2, which
			// buttonDown's alpha > 0.8 check rejects.
			if(j < Farm_count){
				if(isNull_farm(j)){
					text.color = Tool.getColor(55,169,55);
				}else{
					text.color = Color.red;
				}
			}else{
				text.color = new Color(0,0,0,0.2f);
			}
		}
	}

	private string getSellSpe_str(){
		//str
		string[] grade = new string[]{"普通, ","白银, ","黄金, "};
		string[] sex = new string[]{"雄性, ","雌性, "};
		// Reads grade and sex by index from the "grade,sex,weight,count" text; the count shown
		// comes from SellSpe_count.
		string[] arr = SellSpe_info.Split (',');
		int sex_type = int.Parse (arr [1]);
		int grade_res = int.Parse (arr [0]);
		string str = "某人重金求购骚脑" + SellSpe_count + "只: " + grade [grade_res] + sex [sex_type] + arr[2]+"kg以上";
		return str;
	}

	private void showSell_spe(){
		System.DateTime now = System.DateTime.Now;
		int day = now.Day;

		//query today's info
		var window = cav.Find ("sell_spe");
		window.gameObject.SetActive (true);
		window.Find ("snView").gameObject.SetActive (false);
		// Rolls a new offer the first time the window opens on a new day of the month; half the
		// time there is none.
		if(SellSpe_day != day){
			SellSpe_day = day;
			int val = UnityEngine.Random.Range (0, 2);
			if(val == 0){
				//init
				int weight = UnityEngine.Random.Range (3,45);
				int grade = UnityEngine.Random.Range (0, 3);
				int sex = UnityEngine.Random.Range (0, 2);
				SellSpe_count = UnityEngine.Random.Range (1, 4);
				SellSpe_info = grade + "," + sex + "," + weight+","+SellSpe_count;
			}else{
				SellSpe_info = "-";
			}
		}
		//view
		if(SellSpe_info == "-"){
			var window_text = window.Find ("info/text").GetComponent<Text>();
			window_text.text = "今天没求购信息";
			window.Find("sell_").gameObject.SetActive(false);
			window.Find("snView").gameObject.SetActive(false);
			Debug.Log ("not buy info-----");
		}else{

			var window_text = window.Find ("info/text").GetComponent<Text>();
			window_text.text = getSellSpe_str();
			//btAct
			window.Find("sell_").gameObject.SetActive(true);
		}
	}
	
	private void showSell(){
		var window = cav.Find("sell");
		window.gameObject.SetActive(true);
		var up = window.Find("up");
		
		int[] vals = new int[]{Egg0,Egg1,Egg2};
		for(int i = 0;i<3;i++){
			var text = up.Find(i+"").GetChild(0).GetChild(0).GetComponent<Text>();
			text.text = "x" + vals[i];
		}
		var text_farm = up.Find("3").GetChild(0).GetChild(0).GetComponent<Text>();
		text_farm.text = "x" + Farm_count;
		
		//methods
		var bt_buy = GameObject.Find("buy_farm").transform;
		// Next pen costs 1000 plus 200 per owned pen, e.g. 2 pens gives $1400.
		var val = 1000 + Farm_count*200;
		bt_buy.GetChild(0).GetComponent<Text>().text = "$" + val;
	}
	
	
	//handBook
	private void showHandBook(){
		var window = cav.Find ("handBook");
		window.gameObject.SetActive (true);
		Transform[] pages = new Transform[3];
		for(int i = 0;i<3;i++){
			pages[i] = GameObject.Find("hb"+i).transform;
		}
		// Adds an icon for each grade page, both sexes and head types 0 to 14 whose seen key addSn
		// has set.
		for(int i = 0;i<3;i++){
			for(int j = 0;j<2;j++){
				for(int k = 0;k<15;k++){//typ
					if(PlayerPrefs.GetInt(i+"_"+j+"_"+k,0) != 0){
						var img = Instantiate (Resources.Load ("head_img")) as GameObject;
						img.name = "head";
						var tran = img.transform;
						tran.SetParent(pages[i]);
						tran.localScale = Vector2.one;
						var spr = getHead_img(i,j,k);
						img.GetComponent<Image>().sprite = spr;
					}
				}
			}
		}
	}
	
	private void speSell_ok(){
		SellSpe_count--;
		var window = cav.Find ("sell_spe"); 
		var content = window.Find ("snView").GetChild(0).GetChild (0);
		int num = content.childCount;
		// The offer stays open while more are wanted and offers remain; otherwise the offer is
		// reset to "-" and the window closes after the message.
		if (SellSpe_count > 0 && num > 0) {
			window.Find ("info/text").GetComponent<Text> ().text = getSellSpe_str ();
		} else {
			showInfo ("交易完成",()=>{
				SellSpe_info = "-";
				sellSpe_back ();
			});
		}
	}

	private Sprite getHead_img(int grade,int sex,int headType){
		var spri = Resources.Load("head/"+grade+"/"+sex+"/m"+headType,typeof(Sprite)) as Sprite;
		return spri;
	}



	/// <summary>
	/// Deletes every per-pet key in sn_key for this id and drops the id from its pen list; removeSn
	/// also destroys the shown object.
	/// </summary>
	public void removedId(int id,bool removeSn = true){
		if(removeSn)	removeSn_acts (id);
		for(int j = 0;j<sn_key.Length;j++)	PlayerPrefs.DeleteKey(sn_key[j]+id);
		removeId_farm (id);
	}
	private void removeSn_acts(int id){
		for(int j = 0;j<2;j++){
			var tra = sn_items[j];
			for(int i = tra.childCount-1;i>=0;i--){
				var cur = tra.GetChild(i);
				int nob = cur.GetComponent<Pet>().Nober;
				if(nob == id){
					// Destroyed at once so the hierarchy is updated before returning; only the
					// first match is removed.
					DestroyImmediate(cur.gameObject);
					return;
				}
			}
		}
	}

	private void tapSell_(){
		Debug.Log ("into tapsell_");
		var arr = SellSpe_info.Split(',');
		int sex_res = int.Parse(arr[1]);
		int grade_res = int.Parse(arr[0]);
		float weight_res =  float.Parse(arr[2]);
		var window = cav.Find("sell_spe").Find("snView");
		
		var content = window.GetChild(0).GetChild(0);
		int len = farm_cap*farm_total_count;
		bool has = false;//是否有符合条件的
		// Checks every id in the 0 to 191 range; missing grade or sex read as -1 and so never
		// match.
		for(int i = 0;i<len;i++){
			int grade = PlayerPrefs.GetInt ("grade" + i,-1);
			int sex = PlayerPrefs.GetInt ("sex"+i,-1);
			float weight = PlayerPrefs.GetFloat ("weight" + i);
			if(grade == grade_res && sex == sex_res && weight >= weight_res){
				var offer = Instantiate(Resources.Load("head_img")) as GameObject ;
				offer.transform.SetParent(content);
				Tool.addBt_act(offer.transform);
				int hType = PlayerPrefs.GetInt("head_type" + i);
				offer.GetComponent<Image>().sprite = getHead_img(grade_res,sex_res,hType);
				offer.transform.localScale = Vector2.one;
				int val = (int)getPrice(i);
				// Bonus is 30% plus 10% per grade, e.g. a $10000 pet of grade 2 adds $5000.
				int bonus = (int)(val*(0.3f + grade_res*0.1f));
				offer.transform.GetChild(0).GetComponent<Text>().text = "$" + val;
				offer.transform.GetChild(1).GetComponent<Text>().text = "+$" + bonus;
				// Name carries "total,id"; the sell_spe tag branch in buttonDown splits it.
				offer.name = (val+bonus) + "," + i;
				has = true;
			}
		}
		if(!has){
			showInfo("没有符合条件的骚脑");
		}else{
			window.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Once a second reorders the shown container by screen height, so lower pets are drawn later
	/// and overlap higher ones.
	/// </summary>
	private IEnumerator sortSn(){
		while(true){
			var sns = sn_items [currentAct_index];
			int no = sns.childCount;
			if(no > 1){
				sort_list.Clear ();
				for(int i = 0;i<no;i++){
					sort_list.Add (sns.GetChild (i));
				}
				sort_list.Sort (compare);
				for(int i = 0;i<no;i++){
					sort_list [i].SetSiblingIndex (i);
				}
			}
			yield return new WaitForSeconds (1f);
		}
	}

	private int compare(Transform tr0,Transform tr1){
		Vector3 v0 = tr0.position;
		Vector3 v1 = tr1.position;
		// Reversed comparison sorts higher y first.
		return v1.y.CompareTo (v0.y);
	}
	
	//----------------spe
	private int bian_no = 0;
	private void clearBian(){
		bian_no = 0;
		for(int i = 0;i<2;i++){
			var fa = sn_items[i].parent;
			for(int j = 0;j<fa.childCount;j++){
				var cur = fa.GetChild(j);
				if(cur.name == "bian0" || cur.name == "bian1" || cur.name == "bian2"){
					Destroy(cur.gameObject);
				}
			}
		}
	}

	//add a bian
	public void addBian(Transform sn){
		// No new bian while farm_cap are out, while asleep, or while the pet cannot be dragged;
		// otherwise a 1 in 7 chance.
		if(bian_no >= farm_cap || Sleep == 1) return;
		if(! sn.GetComponent<Pet>().canDrag) return;
		int v = Random.Range(0,7);
		if(v == 1){
			Transform par = sn.parent.parent;
			Vector2 sn_pos = Tool.get_coord(sn,par);
			// Prefab name ends in the pet's grade; placed 100 units below the pet and early among
			// its siblings.
			var o = Tool.loadTr("bian"+ sn.GetComponent<Pet>().Grade);
			o.SetParent(par);
			o.localPosition = new Vector2(sn_pos.x,sn_pos.y-100);
			Tool.addBt_act(o);
			o.SetSiblingIndex(1);
			sound_click(6);
			bian_no++;
		}
	}
	private void tapBian(Transform bian){
		bian_no--;
		string str = bian.name;
		// Reward factor is the trailing grade digit plus 1, so "bian2" gives 3.
		int grade = int.Parse(str.Substring(str.Length-1,1))+1;
		switch(UnityEngine.Random.Range(0,4)){
			case 0:
				showInfo("没消化的饲料",()=>{
					var to_tr = gameScence.transform.Find("up/food");
					if(Food >= 1){
						showMoneyStr("饲料已满",to_tr,()=>{
								Destroy (bian.gameObject);
						});
					}else{
						// Feed gain is 1 to 9 percent times the factor, e.g. factor 2 and roll 5
						// adds 0.1.
						int food = UnityEngine.Random.Range(1,10) * grade;
						showMoneyStr("+"+food + "%",to_tr,()=>{
							Food += food/100f;
							Destroy (bian.gameObject);
						});
					}
				});
				break;
		case 1:
			showInfo("不知哪吃的金钱",()=>{
				var to_tr = gameScence.transform.Find("up/money");
				// Money gain is 1 to 199 times the factor.
				int sub_money = UnityEngine.Random.Range(1,200)*grade;
				showMoneyStr("+$" + sub_money,to_tr,()=>{
						Money += sub_money;
						Destroy (bian.gameObject);
				});
			});
			break;
		case 2:
			showInfo("一条小广告",()=>{
				showInster();
			});
			Destroy (bian.gameObject);
			break;
		case 3:
			Destroy (bian.gameObject);
			showInfo("什么也没有");
			break;
		}
	}

	private float getPrice(int sn_id){
		int grade = PlayerPrefs.GetInt ("grade"+sn_id);
		// Price is weight in grams times 0.5 plus 0.2 per grade, e.g. 12 kg at grade 1 gives 12000
		// x 0.7 = 8400.
		float weight = PlayerPrefs.GetFloat ("weight"+sn_id) * 1000;
		float val = weight * (0.5f + grade * 0.2f);
		return val;
	}

	//special sell--
	private void sellSpe_back(){
		var spe = cav.Find ("sell_spe");
		var content = spe.Find ("snView").GetChild (0).GetChild (0);
		// Removes the offer icons so tapSell_ can rebuild them next time.
		Tool.clearChild (content,false);
		spe.gameObject.SetActive (false);
	}

	private float getAct_width(){
		var tra = GameObject.Find ("acts").transform;
		var bc = tra.Find ("0/bc");
		var rtra = bc.GetComponent<RectTransform> ();
		float width = rtra.rect.width;
		return width;
	}

	//选中某个后在mainwindow上显示相关操作，缓动
	public void buttonDown(GameObject obj){
		// Every tap is ignored while a popup or animation holds the input lock.
		if(lock_time > 0) return;

		sound_click();

		//market
		if(obj.tag == "iap"){
			this.showAlert(8);
			return;
		}

		// Pen buttons are named by pen number; only opaque labels, meaning unlocked pens, load.
		if(obj.tag == "farm"){//feed
			var txt_farm = obj.transform.GetChild(0).GetComponent<Text>();
			var col = txt_farm.color;
			if(col.a > 0.8f){
				int nob = int.Parse(obj.name);
				loadFarm(nob);
				cav.Find("farm").gameObject.SetActive(false);
			}
			return;
		}
		
		if(obj.tag == "sell_spe"){//sell special
			//获取出售信息，并移除这只sn,从土地数据中移除

			string[] arr = obj.name.Split(',');
			int val = int.Parse(arr[0]);
			int id = int.Parse(arr[1]);
			Debug.Log("sell sn id=" + id);

			// Money and removal happen when the text animation ends; the offer is destroyed at
			// once so speSell_ok counts only the remaining offers.
			showMoneyStr("+$"+val,obj.transform,()=>{
				removedId(id);
				Money += val;
				DestroyImmediate (obj.gameObject);
				speSell_ok ();
			});
			return;
		}

		//各种组件=======================
		switch(obj.name){
		case "handBook":
			showHandBook();
			break;
		case "farm":
			showFarm();
			break;
		case "egg":
			showEgg();
			break;
		case "finish_egg":
			if(!isHatching()){
				showAlert(4);
				return;
			}
			int mon = Tool.getBtMoney(obj.transform);
			if(Money >= mon){
				// Cleared at once so Add_baby or showEgg cannot hatch the same egg again before
				// the callback runs.
				Hatch_point = "-";//clear old data
				cav.Find("egg/time").GetComponent<Text>().text = "-";
				var ti = cav.Find("egg/egging").GetChild(0).GetComponent<Text>();
				ti.text = "孵蛋器";
				ti.color = new Color(0,0,0,0.3f);
				showMoneyStr("-$"+mon,obj.transform,()=>{
					Money-=mon;
					obj.gameObject.SetActive(false);
					newSn();
					cav.Find("egg").gameObject.SetActive(false);
				});
			}else{
				showAlert(0);//no money
			}
			break;
		case "egg1":
		case "egg2":
		case "egg0":
			Hatch(obj.transform);
			break;
		//special
		case "set":
			cav.Find("set").gameObject.SetActive(true);
			break;
		case "sell":
			showSell();
			break;
		case "sell_spe":
			showSell_spe();
			break;									
		case "sell_"://check sell
			tapSell_();
			//hide tap bt
			obj.gameObject.SetActive(false);
			break;
		case "sell0":
			int money = Tool.getBtMoney(obj.transform);
			if(Money >= money){
				showMoneyStr("-$"+money,obj.transform,()=>{
					Money -=money;
					Egg0+=1;//egg+1
					var text = cav.Find("sell/up/0").GetChild(0).GetChild(0).GetComponent<Text>();
					text.text = "x" + Egg0;
				});
			}else{
				showAlert(0);//no money
			}
			break;
		case "sell1":
			money = Tool.getBtMoney(obj.transform);
			if(Money >= money){
				showMoneyStr("-$"+money,obj.transform,()=>{
					Money -=money;
					Egg1+=1;//egg+1
					var text = cav.Find("sell/up/1").GetChild(0).GetChild(0).GetComponent<Text>();
					text.text = "x" + Egg1;
				});
			}else{
				showAlert(0);//no money
			}
			break;
		case "sell2":
			money = Tool.getBtMoney(obj.transform);
			if(Money >= money){
				showMoneyStr("-$"+money,obj.transform,()=>{
					Money -=money;
					Egg2+=1;//egg+1
					var text = cav.Find("sell/up/2").GetChild(0).GetChild(0).GetComponent<Text>();
					text.text = "x" + Egg2;
				});
			}else{
				showAlert(0);//no money
			}
			break;
		case "buy_farm":
			int val = Tool.getBtMoney(obj.transform);
			if(Money >= val){
				showMoneyStr("-$"+val,obj.transform,()=>{
					Money -= val;
					Farm_count++;
					var text = cav.Find("sell/up/3").GetChild(0).GetChild(0).GetComponent<Text>();
					text.text = "x" + Farm_count;
				});
			}else{
				showAlert(0);//no money
			}
			break;
		case "buy_food":
			if(Food >= 1){
				showInfo("饲料已满");
				return;
			}
			// A full refill costs $3000; with Food at 0.4 the missing 0.6 costs $1800.
			float total_food_val = 3000;
			float tless = 1-Food;
			int fd_val = (int)(tless * total_food_val);
			Debug.Log("buy_food money=" + fd_val);
			if(Money >= fd_val){
				showMoneyStr("-$"+fd_val,obj.transform,()=>{
					Food = 1;//增加饲料
					Money = Money-fd_val;
				});
			}else if(Money > 0){
				showMoneyStr("-$"+Money,obj.transform,()=>{
					float cut_food = Money/total_food_val;
					Food += cut_food;//增加部分饲料
					Money = 0;
				});
			}else{
				showAlert(0);//no money
			}
			break;


		case "clear":
			// Wipes all saves, then marks the intro and start help as seen so they are skipped,
			// and rebuilds a new game awake.
			PlayerPrefs.DeleteAll();

			PlayerPrefs.SetInt("flash0",1);
			PlayerPrefs.SetInt("start_help",1);//closed start_help
			clearFarm();
			cav.Find("set").gameObject.SetActive(false);

			showGameSence();
			loadSns();
			doSleep(0);
			break;
		
		case "heat_cont":
			int money_val = Tool.getBtMoney(obj.transform);
			if(Money >= money_val){
				showMoneyStr("-$"+money_val,obj.transform,()=>{
					Money = Money-money_val;
					choose_sn.GetComponent<Pet>().startHeating();
					//close windows
					obj.gameObject.SetActive(false);
					cav.Find("sn").gameObject.SetActive(false);
				});
			}else{
				showAlert(0);//no money
			}
			break;
		case "sell_sn":
			if(choose_sn.GetComponent<Pet>().Weight < 10){
				showAlert(6);
			}else{
				int money_val2 = Tool.getBtMoney(obj.transform);
				showMoneyStr("+$"+money_val2,obj.transform,()=>{
					Money = Money+money_val2;
					choose_sn.GetComponent<Pet>().Die(2);
					//close windows
					cav.Find("sn").gameObject.SetActive(false);
				});
			}
			break;
		case "into1":
				var acts = GameObject.Find ("acts").transform;
				var bc = acts.Find ("0/bc");
				var rtra = bc.GetComponent<RectTransform> ();
				float width = rtra.rect.width;
				currentAct_index = 1;
				//play ani
				acts.DOLocalMoveX(-width,0.5f);
				lock_screen(0.5f);
			break;
		case "into0":
			float t = 0.5f;
			var acts_tr = GameObject.Find ("acts").transform;
			currentAct_index = 0;
			//play ani
			acts_tr.DOLocalMoveX(0,t);
			lock_screen(t);
			Debug.Log ("current act index=" + currentAct_index);
			break;
		case "showAd":
			showUnityAd();
			break;
		case "back":
			obj.transform.parent.gameObject.SetActive(false);
			showGameSence();
			break;
		case "backSell_spe":
			sellSpe_back();
			break;
		case "backHB":
			for(int i = 0;i<3;i++){
				Tool.clearChild(GameObject.Find("hb" +i).transform, false);
			}
			obj.transform.parent.gameObject.SetActive(false);
			showGameSence();
			break;
		case "start_info":
			// Closing the start panel queues a hint on the first pet of the first container.
			obj.transform.DOScale(0,0.3f).OnComplete(()=>{
				Destroy(obj.gameObject);
				info_list.Add(new Info("点击我,显示信息",sn_items[0].GetChild(0),0));
			});
			break;
		
		case "bian1":
		case "bian2":
		case "bian0":
			tapBian(obj.transform);
			// Hidden at once so it cannot be tapped again; tapBian's callbacks destroy it later.
			obj.gameObject.SetActive(false);
			break;
		case "sleep":
			if(PlayerPrefs.GetInt("sleep_info",0) == 0){
				PlayerPrefs.SetInt("sleep_info",1);
				showInfo("休眠,进入缓生长状态");
			}
			float time = 0.3f;
			var img = obj.transform.GetChild(0).GetComponent<Image>();
			float a0 = img.color.a;
			// The overlay alpha tells the current state: above 0.1 means asleep, so the tap wakes
			// the pets.
			if(a0 > 0.1f){
				doSleep(0);
			}else{
				doSleep (1);
			}
			lock_screen (0.5f);
			sound_click(8);
			break;
		}

	}

	void OnApplicationFocus(bool b){
		Debug.Log("--------focus=" + b);
	}

	void FixedUpdate(){
		// One tick per fixed step, ending the lock set by lock_screen.
		if(lock_time > 0) lock_time--;
	}
}
