/*
 * Simulates one draggable UI pet whose whole life state (weight, hunger, heat, sex, grade,
 * timestamps) is kept in PlayerPrefs under keys ending in its number, so Nober has to be set
 * before any of that state means anything. FixedUpdate calls FlushInfo on a fixed tick. FlushInfo
 * rebuilds weight from a stored starting weight and time, kills the pet outside 0.5–50, advances a
 * heat/rest cycle, and updates hunger tints and tips. Dropping the pet after a drag either feeds
 * it at the feeding edge or tries to mate it with a nearby pet, which rolls an egg grade. Sleep
 * mode slows every rate fivefold.
 */
using UnityEngine;
using System;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

public class Pet : MonoBehaviour,IPointerDownHandler,IDragHandler,IEndDragHandler,IPointerUpHandler
{
    /// <summary>
    /// Weight gained per second while fed: 0.6 per hour. setSleepData overwrites it on every flush.
    /// </summary>
    float grow_speed = 0.00016666666f;
    /// <summary>
    /// Starting weight, and also the floor: FlushInfo kills the pet once its computed weight falls
    /// below this.
    /// </summary>
    float init_weight = 0.5f;
    float hunger_speed = 0;
    /// <summary>
    /// Seconds one meal lasts, 3600*(5+Grade): 18000 s at grade 0. It sets grow_point and the
    /// hunger ratio.
    /// </summary>
    int grow_duration;
    [HideInInspector]
    public int heat_inv;//发情idle间隔
    public int heatWarn_hour;//发情警告时间
    [HideInInspector]
    public Vector2 init_pt;//初始位置
    /// <summary>
    /// Food one meal costs at grade 0. Eat and OnEndDrag scale it by (1+Grade).
    /// </summary>
    float food_inv = 0.1f;//一次饲料g
    /// <summary>
    /// Suffix of every PlayerPrefs key below. Two pets given the same number share all stored
    /// state.
    /// </summary>
    int nober_ = 0;//鼠蛇编号
    /// <summary>
    /// Cleared while the pet sleeps, eats or mates. It blocks dragging, wandering in move, and
    /// being chosen as a mate in Combin.
    /// </summary>
    public bool canDrag = true;
    /// <summary>
    /// Date string when the current meal runs out, Eat_time plus grow_duration. It is recomputed
    /// only in Start and Eat.
    /// </summary>
    string grow_point;//预计增长结束时间

    /// <summary>
    /// Spot where the last press began. reBackPosition and the return tweens after feeding and
    /// mating move back here.
    /// </summary>
    Vector2 pre_pt;

    
    /// <summary>
    /// Tick counters for FixedUpdate. time_move starts at 2950, so the first wander fires after 50
    /// ticks.
    /// </summary>
    int time_flush = 0,//1秒
        time_bian = 0,
        time_move = 2950;

    
    /// <summary>
    /// Reads Grade and Eat_time for this number. getGrowTimePoint needs a stored date here, not the
    /// "-" default, and the Nober setter stores one for new pets.
    /// </summary>
    void Start()
    {
        heat_inv = 3600*(24+Grade);//发情idle间隔
        grow_duration = 3600*(5+Grade);//饥饿耗时 2700
        heatWarn_hour = 5;//发情警告时间
        
        hunger_speed = grow_speed*0.5f;
        grow_point = getGrowTimePoint();
    }

    public void setInitPt()
    {
        init_pt = transform.localPosition;
    }
    /// <summary>
    /// type 1 puts the pet to sleep and any other value wakes it. Both paths rebase growth at the
    /// end.
    /// </summary>
    public void toSleep(int type = 1)
    {
        
        if(type == 1)
        {
            float time = 1;
            transform.DOKill();
            // Each call picks its own wait of 0.5–1 s before the 1 s walk back to init_pt.
            float delay = UnityEngine.Random.Range(0.5f,1);
            transform.DOLocalMove(init_pt,time).SetDelay(delay);

            Game.instance.Sleep = 1;
            Game.instance.lock_screen(time);
            
            canDrag = false;
            
            
        }
        else
        {
            Game.instance.Sleep = 0;
            // time_move fires at multiples of 3000, so wandering resumes 100 ticks after waking.
            time_move = 2900;
            canDrag = true;
            
        }
        // Freezes the current Weight as the new base at the current time. Growth before the switch
        // keeps the old rate, and later growth uses the rate setSleepData gives on the next flush.
        changeGrow_start();
        
        
        
    }
    /// <summary>
    /// Rebuilds every rate from the base values on each call, so the test ×10 and sleep ÷5 factors
    /// never stack over repeated flushes. Example, grade 1 asleep: heat_inv 90000*5 = 450000 s,
    /// grow_duration 21600*5 = 108000 s.
    /// </summary>
    public void setSleepData(int type = 0)
    {
        int d = Game.instance.test == true ? 10:1;
        grow_speed = 0.00016666666f * d;
        heat_inv = 3600*(24+Grade);//发情idle间隔
        grow_duration = 3600*(5+Grade);//饥饿耗时 2700
        heatWarn_hour = 5;//发情警告时间
        
        hunger_speed = grow_speed*0.5f;
        if(type == 1)
        {
            int timeUp = 5;
            grow_speed /= timeUp;
            heat_inv *= timeUp;
            grow_duration *= timeUp;
            
            hunger_speed /= timeUp;
        }
    }
    public int Nober
    {
        get
        {
            return nober_;
        }
        set
        {
            
            nober_ = value;
            
            // No birth stamp under the new number marks a new pet. It is stamped, given the
            // starting weight, and fed, and Eat also charges food.
            if(Birth_time =="-")
            {
                Birth_time = System.DateTime.Now.ToString();
                Weight = init_weight;
                Eat();
            }
        }
    }
    /// <summary>
    /// Each property below reads or writes PlayerPrefs under a prefix plus nober_, and returns its
    /// default when the key is absent.
    /// </summary>
    public string Birth_time
    {
        get
        {
            return PlayerPrefs.GetString("birth"+nober_,"-");
        }
        set
        {
            PlayerPrefs.SetString("birth"+nober_,value);
        }
    }
    /// <summary>
    /// 0 during heat and 1 once the pet has mated or its heat has run out. Together with Heat_time
    /// it tells which phase the pet is in.
    /// </summary>
    public int Combined
    {
        get
        {
            return PlayerPrefs.GetInt("combin"+nober_,0);
        }
        set
        {
            PlayerPrefs.SetInt("combin"+nober_,value);
        }
    }
    public int Head_type
    {
        get
        {
            return PlayerPrefs.GetInt("head_type"+nober_,0);
        }
        set
        {
            PlayerPrefs.SetInt("head_type"+nober_,value);
        }
    }
    public int Grade
    {
        get
        {
            return PlayerPrefs.GetInt("grade"+nober_,0);
        }
        set
        {
            PlayerPrefs.SetInt("grade"+nober_,value);
        }
    }
    /// <summary>
    /// Combin only checks that two values differ, so an unset -1 still differs from 0 or 1.
    /// </summary>
    public int Sex//-1未开始,0公，1母
    {
        get
        {
            return PlayerPrefs.GetInt("sex"+nober_,-1);
        }
        set
        {
            PlayerPrefs.SetInt("sex"+nober_,value);
        }
    }
    public string Eat_time//喂食时间
    {
        get
        {
            return PlayerPrefs.GetString("eat_time"+nober_,"-");
        }
        set
        {
            PlayerPrefs.SetString("eat_time"+nober_,value);
        }
    }
    /// <summary>
    /// Written by changeGrow_start together with Begin_weight. FlushInfo measures all growth from
    /// this pair.
    /// </summary>
    public string Begin_time//开始增长重量或开始发情时间
    {
        get
        {
            return PlayerPrefs.GetString("begin_time"+nober_,"-");
        }
        set
        {
            PlayerPrefs.SetString("begin_time"+nober_,value);
        }
    }
    public float Begin_weight//开始增长时初始重量
    {
        get
        {
            return PlayerPrefs.GetFloat("begin_weight"+nober_,init_weight);
        }
        set
        {
            PlayerPrefs.SetFloat("begin_weight"+nober_,value);
        }
    }
    public float Weight//体重
    {
        get
        {
            return PlayerPrefs.GetFloat("weight"+nober_,init_weight);
        }
        set
        {
            PlayerPrefs.SetFloat("weight"+nober_,value);
            // Size follows weight. 0.5 gives scale 0.715, 10 gives 1.0, 50 gives 2.2.
            float scale = 0.7f+value*0.03f;
            gameObject.transform.localScale = new Vector2(scale,scale);
        }
    }
    /// <summary>
    /// Start of the current phase, either heat (Combined 0) or rest after it (Combined 1). Each
    /// phase lasts heat_inv seconds.
    /// </summary>
    public string Heat_time//发情进入时间或与异性交配结束时间
    {
        get
        {
            return PlayerPrefs.GetString("heat"+nober_,"-");
        }
        set
        {
            PlayerPrefs.SetString("heat"+nober_,value);
        }
    }
    public float Hunger//增长
    {
        get
        {
            // Not clamped, so it goes below 0 once more than grow_duration has passed since
            // eating.
            return PlayerPrefs.GetFloat("hunger"+nober_,1);
        }
        set
        {
            PlayerPrefs.SetFloat("hunger"+nober_,value);
        }
    }
    string getGrowTimePoint()
    {
        DateTime d = DateTime.Parse(Eat_time);
        // Example: eaten at 12:00 at grade 0 while awake gives 17:00.
        d = d.AddSeconds(grow_duration);
        return d.ToString();
    }
    private bool openHeat()//是否发情
    {
        if(Heat_time == "-")//未开始
            return false;
        return true;
    }
    public bool isHeating()//是否正在发情
    {
        if(Heat_time != "-" && Combined == 0)return true;
        return false;
    }
    public void SetLegAnimated(bool b)
    {
        transform.Find("leg").GetComponent<Animator>().enabled = b;
    }
    void FlushInfo()
    {
        // Sleep state comes first so every rate below matches the current mode.
        setSleepData(Game.instance.Sleep);
        float weight = 0;
        float bgw = Begin_weight;
        string bg_time = Begin_time;
        float grow_second = Tool.getSecondToNow(bg_time);
        string now_time = DateTime.Now.ToString();
        //最大饥饿
        float grow_max_second = Tool.getSecond(now_time,grow_point);
        if(grow_max_second <= 0)
        {
            // Example at grade 0: base 0.5, 4 h after the base time: 0.5 + 14400/6000 = 2.9.
            weight = (bgw+grow_speed*grow_second);
        }
        else
        {
            float count_second = 0;
            // Base time minus grow_point. It is negative when growth began before the meal ran
            // out.
            float reduce_second = Tool.getSecond(bg_time,grow_point);
            if(reduce_second <= 0)
            {
                // Growth up to grow_point, minus the time since it, so weight rises then falls at
                // the same rate. Meal from T, base T, now T+6h: 18000 - 3600 = 14400 s, weight
                // 2.9.
                count_second = Tool.getSecond(grow_point,bg_time)+Tool.getSecond(grow_point,now_time);
            }
            else
            {
                // Growth began after the meal ran out, so this is negative and weight only falls.
                count_second = Tool.getSecond(bg_time,now_time);
            }
            weight = (bgw+grow_speed*count_second);
            if(weight < init_weight)
            {
                Die(0);
                return;
            }
        }
        Weight = weight;
        if(weight >= 50)
        {
            Die(3);
            return;
        }

        // Once heat has begun the pet cycles forever: heat for heat_inv, then rest for heat_inv,
        // then heat again.
        if(openHeat())
        {
            float heat_second = Tool.getSecondToNow(Heat_time);
            if(heat_second > heat_inv)
            {
                if(Combined == 0)
                {
                    // Heat ran out without mating. One unit is taken off the growth base as the
                    // penalty.
                    Begin_weight--;
                    // finishCombin resets Heat_time and calls FlushInfo again. The nested call
                    // sees heat_second near 0, so it does not come back here.
                    finishCombin();
                }
                else
                {
                    // Rest phase is over, so heat starts again.
                    startHeating();
                }
            }
            if(isHeating())
            {
                transform.Find("head").GetComponent<Image>().color = new Color(1f,0.73f,0.73f,1);
                // Grade cancels out: 3600*(24+G) - 3600*(5+G) is 68400 s (19 h) awake. Asleep
                // heat_inv is five times larger, but this offset is not.
                int warn_second = heat_inv-3600*(heatWarn_hour+Grade);
                if(heat_second >= warn_second)
                {
                    // 50 yoyo loops of 0.3 s flash the head for about 15 s, restarted on each
                    // flush in the warning window.
                    transform.Find("head").GetComponent<Image>().DOColor(Color.white, 0.3f).SetLoops(50, LoopType.Yoyo);
                    // These flags are global, not per number, so each tip appears once for all
                    // pets.
                    if(PlayerPrefs.GetInt("heat1_info",0) == 0)
                    {
                        PlayerPrefs.SetInt("heat1_info",1);
                        Game.instance.info_list.Add(new Info("快让我交配,不然我要瘦1kg了",transform,2));
                    }
                }
            }
        }
        float eat_second = Tool.getSecondToNow(Eat_time);
        // Example at grade 0 awake: 16200 s after eating gives 1 - 0.9 = 0.1, so the hungry branch
        // starts 4.5 h after a meal.
        Hunger = 1-eat_second/grow_duration;
        if(Hunger <= 0.1f)
        {
            // Pets less than 1 over the floor also stop walking and lose their tween.
            if(weight-init_weight < 1)
            {
                SetLegAnimated(false);
                transform.DOKill();
                if(PlayerPrefs.GetInt("hunger_info",0) == 0)
                {
                    PlayerPrefs.SetInt("hunger_info",1);
                    Game.instance.info_list.Add(new Info("我没活力了,再不吃东西,要饿死了",transform,2));
                }
            }
            else
            {
                if(PlayerPrefs.GetInt("hunger0_info",0) == 0)
                {
                    PlayerPrefs.SetInt("hunger0_info",1);
                    Game.instance.info_list.Add(new Info("我腿变绿了,表示饿了,快拖我到进食区喂食",transform,2,5));
                }
            }
            Transform leg = transform.Find("leg");
            // Green leg tint marks hunger. Eat sets it back to white.
            leg.GetComponent<Image>().color = Tool.getColor(200,255,204,255);
        }
        
        
        
        if(weight >= 5)
        {
            // Range(0,2) gives 0 or 1. A pet of at least 5 that has never been in heat has an even
            // chance on each flush.
            int heat_roll = UnityEngine.Random.Range(0,2);
            if(heat_roll == 0 && !openHeat())//发情
            {
                startHeating();
                if(PlayerPrefs.GetInt("heat_info",0) == 0)
                {
                    PlayerPrefs.SetInt("heat_info",1);
                    Game.instance.info_list.Add(new Info("我脸色变红,发情了,拖我到发情的异性上交配,不然24小时后会瘦1kg的",transform,2,7));
                }
            }
        }
    }
    /// <summary>
    /// Opens a heat phase. It is called by the random start and at the end of a rest phase.
    /// </summary>
    public void startHeating()//进入发情
    {
        Heat_time = System.DateTime.Now.ToString();
        Combined = 0;
        
        transform.Find("head").GetComponent<Image>().color = new Color(1f,0.73f,0.73f,1);
    }
    /// <summary>
    /// Marks the pet as mated and starts its rest phase. It stops any head flashing and reruns
    /// FlushInfo with the new state.
    /// </summary>
    void finishCombin()
    {
        Heat_time = System.DateTime.Now.ToString();
        Combined = 1;
        Image head = transform.Find("head").GetComponent<Image>();

        head.DOKill();
        head.color = Color.white;
        FlushInfo();
    }
    public void Die(int type)
    {
        string str = string.Empty;
        // Picks the message by type. Other values leave it empty.
        switch(type)
        {
            case 0:
                str = "我体重低于0.5kg，我饿死了";
                break;
            case 1:
                str = "发情24小时内没让我与异性交配，我死了";
            break;
            case 2:
                str = "欧耶!";
            break;
            case 3:
                str = "我体重大于50kg，胖死了";
            break;
        }
        Game.instance.info_list.Add(new Info(str,transform,2));
        // The message shows for 4 s. Then the pet is removed from Game, shrunk for 0.5 s under a
        // screen lock, and destroyed.
        Game.instance.delay_do(
        delegate{
            Game.instance.removedId(nober_,false);
            transform.DOScale(Vector2.zero,0.5f).OnComplete(delegate{
                Destroy(gameObject);
            });
            Debug.Log("die:"+nober_);
            Game.instance.lock_screen(0.5f);
        }
        ,4f);
    }
    ////////拖动
    void changeGrow_start()
    {
        
        // Current Weight becomes the base, so past growth is kept and new growth counts from now.
        Begin_weight = Weight;
        Begin_time = DateTime.Now.ToString();
    }
    public void Eat()
    {
        // Refills hunger and restarts the meal clock, which moves grow_point forward.
        Hunger = 1;
        Eat_time = System.DateTime.Now.ToString();
        grow_point = getGrowTimePoint();

        changeGrow_start();
        // Example: grade 2 costs 0.1*3 = 0.3 food.
        float food_cost = food_inv*(1+Grade);
        Game.instance.Food -= food_cost;
        Transform leg = transform.Find("leg");
        leg.GetComponent<Image>().color = Color.white;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pre_pt = transform.localPosition;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // Movement under 5 units since the press counts as a tap and shows the info panel, not a
        // drag.
        float d = (transform.localPosition-(Vector3)pre_pt).magnitude;
        if(d < 5)
        {
            Game.instance.showSn_info(gameObject);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if(canDrag == false)return;
        var position = eventData.position;
        Vector2 localPos = new Vector2();
        // 使用RectTransformUtility.ScreenPointToLocalPointInRectangle T将屏幕坐标转化为具体的ui组件可以使用的坐标，并且进行了区域限制
        RectTransformUtility.ScreenPointToLocalPointInRectangle
            (transform.parent.GetComponent<RectTransform>(), position, eventData.enterEventCamera, out localPos);
        // Stops the wander path so it does not pull against the pointer.
        transform.DOKill();
        
        // Outside this band the whole update is skipped, not clamped. The pet stays at its last
        // in-band spot.
        if(localPos.y >= -180 && localPos.y <= 180)
            transform.localPosition = localPos;

    }
    

    /// <summary>
    /// Looks for a mate among the items of the current act within 50 units. Only the first matching
    /// pet of the other sex is used. With no match the pet returns to pre_pt.
    /// </summary>
    void Combin()
    {
        bool b = false;
        var par_acts = Game.instance.gameScence.transform.Find("mid/acts");
        var current_act = par_acts.GetChild(Game.instance.currentAct_index);
        var par_items = current_act.Find("items");
        for(int i = 0,len = par_items.childCount;i < len;++i)
        {
            var r = par_items.GetChild(i);
            if(r == transform)continue;
            float dis = (transform.localPosition-r.localPosition).magnitude;
            if(dis < 50)
            {
                Pet script = r.GetComponent<Pet>();
                // Pets that are busy sleeping, eating or mating are passed over.
                if(!script.canDrag)continue;
                // Both pets must be in heat. Otherwise an alert shows and the scan goes on.
                if(!isHeating() || !script.isHeating())//未发情
                {
                    Game.instance.showAlert(5);
                }
                else
                {
                    if(Sex != script.Sex)
                    {
                        r.DOKill();
                        script.canDrag = false;
                        canDrag = false;

                        // Sex decides which side of the partner this pet settles on, 10 units
                        // above or below.
                        int offset_y = Sex == 0 ? 10:-10;
                        Vector2 mate_pt = new Vector2(r.localPosition.x+5,r.localPosition.y+offset_y);
                        transform.DOLocalMove(mate_pt,0.3f).OnComplete(
                        delegate{
                            Game.instance.flashSn(this.transform,0.3f);
                            Game.instance.delay_do(delegate{
                                Game.instance.flashSn(r,0.3f);
                            },0.3f);
                            // Fades for 10 yoyo loops of 1 s, then walks back, frees both pets and
                            // hatches the egg.
                            GetComponent<Image>().DOFade(0.7f,1).SetLoops(10, LoopType.Yoyo)
                            .OnComplete(
                            delegate{
                                transform.DOLocalMove(pre_pt,0.5f).OnComplete(
                                delegate{
                                    script.canDrag = true;
                                    canDrag = true;
                                    //成功生成egg
                                    int egg_grade = createEgg(Grade,script.Grade);
                                    Debug.Log("egg_type="+egg_grade);
                                    var g = Instantiate(Resources.Load ("egg"+egg_grade)) as GameObject;
                                    Game.instance.sound_click(7);
                                    Transform egg_tr = g.transform;
                                    egg_tr.SetParent(Game.instance.cav);
                                    egg_tr.localScale = Vector2.zero;
                                    Transform female = r;
                                    // The egg appears 50 units below whichever pet has Sex 1.
                                    if(Sex == 1){female = transform;}
                                    Vector2 egg_pt = Tool.get_coord(female,Game.instance.cav);
                                    egg_tr.localPosition = new Vector2(egg_pt.x,egg_pt.y-50);

                                    egg_tr.DOScale(Vector2.one,0.5f).OnComplete(
                                    delegate{
                                        egg_tr.DOLocalMove(new Vector2(0,-300),0.5f).SetDelay(0.5f).OnComplete(
                                        delegate{
                                            egg_tr.DOScale(Vector2.zero,0.3f).OnComplete(delegate{
                                                Destroy(egg_tr.gameObject);
                                            });
                                        });
                                        

                                    });
                                });
                            });
                            r.GetComponent<Image>().DOFade(0.2f,1).SetDelay(0.5f).SetLoops(10, LoopType.Yoyo);
                        });
                        // Both pets are marked as mated right away, while the animation is still
                        // running.
                        b = true;
                        finishCombin();
                        script.finishCombin();
                        Debug.Log("combin ok");
                        break;
                    }
                    else
                    {
                        Game.instance.showAlert(2);
                    }
                }
            }
        }
        if(b == false)
        {
            reBackPosition();
        }
    }
    int createEgg(int grade0,int grade1)
    {
        // Each table row sums to 50, so the summed weights total 100. Grades 0 and 1 give
        // (48,38,14): a roll of 1–48 gives egg 0, 49–86 egg 1, and 87–100 egg 2.
        Vector3 p = Tool.getCombinRate(grade0,grade1);
        int b = UnityEngine.Random.Range(1,101);
        Debug.Log("create egg rate="+p);
        if(b <= p.x)
        {
            Game.instance.Egg0 ++;
            return 0;
        }
        else if(b <= p.x+p.y)
        {
            Game.instance.Egg1 ++;
            return 1;
        }
        else
        {
            Game.instance.Egg2 ++;
            return 2;
        }
    }
    void reBackPosition()
    {
        transform.DOLocalMove(pre_pt,0.5f);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if(canDrag == false)return;
        var position = eventData.position;
        Vector2 localPos = new Vector2();

        RectTransformUtility.ScreenPointToLocalPointInRectangle
            (Game.instance.cav.GetComponent<RectTransform>(), position, eventData.enterEventCamera, out localPos);
        bool b = false;
        // Feeding edge, in canvas coordinates: left of -450 in act 0, right of 450 in any other
        // act.
        int x = 450;
        if(Game.instance.currentAct_index == 0)
        {
            if(localPos.x <= -x)
            {
                b = true;
            }
        }
        else
        {
            if(localPos.x >= x)
            {
                b = true;
            }
        }
        if(b)
        {
            // Food must be strictly more than the cost, so an exact balance is refused.
            if(Game.instance.Food > food_inv*(1+Grade))
            {
                canDrag = false;
                Eat();
                Game.instance.sound_click(3);
                // The pet stays locked for 30 s, then walks back over 0.5 s and becomes draggable
                // again.
                transform.DOLocalMove(pre_pt,0.5f).SetDelay(30).OnComplete(
                delegate{
                    canDrag = true;
                });
            }
            else
            {
                Game.instance.showAlert(1);
                reBackPosition();
            }
        }
        else
        {
            Combin();
        }
    }


    float move()
    {
        // -1 means no walk was started.
        if(Game.instance.Sleep == 1 || canDrag == false)return -1;
        SetLegAnimated(true);
        float duration = 59;
        
        Vector3[] vs = new Vector3[3];
        for(int i = 0;i < 3;++i)
        {
            // Integer Range excludes its max, so points fall on a 100-unit grid with x in
            // -400..400 and y in -200..200.
            int rx = UnityEngine.Random.Range(-4,5)*100;
            int ry = UnityEngine.Random.Range(-2,3)*100;
            vs[i] = new Vector3(rx,ry,0);
        }
        // 59 s is shorter than the 60 s move cycle, so one path ends before the next begins.
        transform.DOLocalPath(vs,duration,PathType.CatmullRom,PathMode.Full3D,10);

        return duration;
    }
    private void FixedUpdate()
    {
        // At a 0.02 s fixed step, 1500 ticks is 30 s. time_flush starts at 0, so the first tick
        // already refreshes.
        if(time_flush % (60*25) == 0)
        {
            time_flush = 0;
            FlushInfo();
        }
        time_flush ++;
        // Only pets weighing at least 1 call addBian, every 500 ticks.
        if(Weight >= 1)
        {
            if(time_bian % 500 == 0)
            {//每10s事件
                time_bian = 0;
                Game.instance.addBian(transform);
            }
            time_bian ++;
        }
        // 3000 ticks, about 60 s, between wanders.
        if(time_move % (60*50) == 0)
        {
            time_move = 0;
            move();
        }
        time_move ++;
    }
}
