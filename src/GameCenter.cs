/*
 * Runs one fight scene as the shared Instance: it picks a random map, queues fighter names per
 * side, spawns fighters in pairs and scores each KO. Awake calls 开始游戏 to fill the queues and name
 * lookups, and Start waits a second before calling SpawnPlayer. SpawnPlayer replaces fallen
 * fighters from the queues, flies them in, registers their voice phrases, and finally links them
 * as opponents and sets GameStart. SetGameover clears GameStart and scores, then later shows the
 * win text, loads the Offline scene or spawns again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Windows.Speech;

/**
 * 游戏场景类，用来管理场景中游戏对象，游戏的状态，游戏的剩余时间等
 * 需要注意的是，该类为游戏的中心，游戏的很多状态将在游戏中心工作。
 */
public class GameCenter : MonoBehaviour
{
    /// <summary>
    /// In test mode both lists are copied into the queues; otherwise side one's queue comes from
    /// the 中转 object and only this second list is used.
    /// </summary>
    public List<PlayerName> PlayerOrder1=new List<PlayerName>();
    public List<PlayerName> PlayerOrder2 = new List<PlayerName>();
    public Queue<string> PlayerOrder1queue=new Queue<string>();
    public Queue<string> PlayerOrder2queue = new Queue<string>();

    public List<GameObject> 残影;
    int index = 0;
    /// <summary>
    /// Hands out afterimages round robin. The index moves before it is read, so with three images
    /// the calls return 1, 2, 0, 1. Each image turns fully opaque at once and then fades out over
    /// 0.8 seconds; a negative flipX mirrors it.
    /// </summary>
    public GameObject Get残影(int flipX)
    {
        index++;
        if (index > 残影.Count - 1) index = 0;
        var 这个残影 = 残影[index];
        这个残影.GetComponent<SpriteRenderer>().DOFade(1, 0).OnComplete(() => 这个残影.GetComponent<SpriteRenderer>().DOFade(0, 0.8f));
        if (flipX < 0) 残影[index].GetComponent<SpriteRenderer>().flipX = true;
        else 残影[index].GetComponent<SpriteRenderer>().flipX = false;
        return 残影[index];
    }

    public bool IsAnimationBegin = false;

    #region 语音
    [Header("语音")]
    [Tooltip("语音系统")]
    KeywordRecognizer keywordRecognizer;

    public ConfidenceLevel mConfidenceLevel = ConfidenceLevel.Medium;

    Dictionary<string, UnityAction> keywords = new Dictionary<string, UnityAction>();
    public void 语音重置()
    {
        keywordRecognizer?.Dispose();
        keywordRecognizer = null;
        keywords.Clear();
    }
    public void 语音增加(List<Speech> speech)
    {
        foreach (Speech a in speech)
        {
            语音增加(a);
        }
    }
    /// <summary>
    /// A phrase that is already known, for example from the other fighter, gets this action chained
    /// onto the existing one, so one recognition runs both.
    /// </summary>
    public void 语音增加(Speech speech)
    {
        if (!keywords.ContainsKey(speech.Name_))
            keywords.Add(speech.Name_, new UnityAction(() => speech.action.Invoke()));
        else
            keywords[speech.Name_] += new UnityAction(() => speech.action.Invoke());
    }
    public void 语音输入初始化()
    {
        // The recognizer is built from the keywords known at that moment; 语音重置 drops it before the
        // next pair's phrases are added.
        if (keywordRecognizer == null && keywords.Count > 0)
        {
            keywordRecognizer = new KeywordRecognizer(keywords.Keys.ToArray());
            keywordRecognizer.OnPhraseRecognized += M_RecognitionListener;
            keywordRecognizer.Start();
        }
    }
    private void OnDestroy()
    {
        语音重置();
    }
    void M_RecognitionListener(PhraseRecognizedEventArgs args)
    {
        // The recognizer reports only phrases it was built with, and 语音重置 disposes of it whenever
        // the dictionary is cleared, so this lookup finds its key.
        keywords[args.text].Invoke();
        Debug.Log("语音开始:" + args.text);
    }
    #endregion

    public List<SceneData> SceneDatas;
    public Vector3 ZeroPos=new Vector3 (0,0,-10);

    public Transform NormalBack;


    public SceneData NowSceneDate;
    public bool IsBoundery=true;
    public Vector2 Bounder;
    public bool IsServerBuild = false;
    public bool IsTestMod = false;

    public Transform SpawnPoint1;
    public Transform SpawnPoint2;
    public TMP_Text PlayerList;
    public TMP_Text NetData;
    public TMP_Text youwin;
    public TMP_Text 攻击欲望;




    public bool GameStart = false;
    /**
     * 游戏中心对象
     */
    public static GameCenter Instance;
    public List<GameObject> Players;
    public Dictionary<string, GameObject> AllPlayers;
    public Dictionary<string, GameObject> AllPrefab;
    public List<GameObject> spawnPrefabs;

    public GameObject OnlinePlayer1;
    public GameObject OnlinePlayer2;

    public Player_Base OnlinePlayer1Player_Base;
    public Player_Base OnlinePlayer2Player_Base;
    public List<GameObject> maps = new List<GameObject>();



    /**
     * 左边玩家血条
     */
    public  Slider LeftHealthBar;
    /**
    * 右边玩家血条
    */
    public Slider RightHealthBar;
    public ProCamera2D MyCamera;
    public ProCamera2DShake MyCamera_Shake;
    public GameObject Winner;
    public int ScorePlayer1 = 0;
    public int ScorePlayer2 = 0;
    public bool GameOver = false;
    public Image DarkBack;
    public 计分 ScorePlayer1UI;
    public 计分 ScorePlayer2UI;
    private void Awake()
    {
        开始游戏();
    }
    /// <summary>
    /// Outside test mode the side-one queue is taken from the 中转 object, which is then destroyed;
    /// that object must exist or GetComponent is called on null. Instance is set before the map and
    /// lookups are built.
    /// </summary>
    public void 开始游戏()
    {
        if (!IsTestMod)
        {
            var ZhongZhuan = GameObject.Find("中转");
            if (PlayerOrder1queue.Count > 0) PlayerOrder1queue.Clear();
            PlayerOrder1queue = ZhongZhuan.GetComponent<中转>().AllPlayers;
            Destroy(ZhongZhuan);
        }
        Instance = this;
        SpawnMap();
        InitAction();
    }
    /// <summary>
    /// Called after a KO: a side whose fighter has no health left gives the round to the other
    /// side. If both have none, both sides score.
    /// </summary>
    public void AddScore()
    {
        if (OnlinePlayer1Player_Base.CurrentHealth <= 0)
        {
            ScorePlayer2++;
            ScorePlayer2UI.AddWinTimes();
        }
        if (OnlinePlayer2Player_Base.CurrentHealth <= 0)
        {
            ScorePlayer1++;
            ScorePlayer1UI.AddWinTimes();
        }
    }

    public Tweener 抛物线(Vector3 start, Vector3 mid, Vector3 end,float Flytime ,Transform obj,float rotateAngle=0)
    {
       return MyTools.抛物线(start, mid, end, Flytime, obj);
    }
    /// <summary>
    /// Fills the first empty slot, and once both are filled further calls do nothing. In test mode,
    /// filling the second slot spawns the pair at once.
    /// </summary>
    public void AddPlayer(GameObject player)
    {
        if (OnlinePlayer1 == null) OnlinePlayer1 = player;
        else if (OnlinePlayer2 == null) { OnlinePlayer2 = player; if (IsTestMod) SpawnPlayer(); }
    }
    /// <summary>
    /// At once the flags change, scores are added and the KO sound plays. At one second the banner
    /// shrinks from triple size while moving to six units above playerpos. At four seconds the
    /// camera resets and the screen darkens, and at 4.4 seconds the outcome is picked.
    /// </summary>
    public void SetGameover(Player_Base playerpos)
    {
        GameStart = false;
        GameOver = true;
        AddScore();
        DarkTonic.MasterAudio.MasterAudio.PlaySound("KO");

        DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("winner自配音");
            Winner.transform.localScale = new Vector3(3, 3);
            Winner.transform.DOMove(playerpos.transform.position + new Vector3(0,6,0), 0.3f);
            Winner.transform.DOScale(1, 0.4f);
        }).AppendInterval(3).AppendCallback(()=> {
            MyCamera.RemoveAllCameraTargets();
            MyCamera.transform.position = ZeroPos;
            GameOver = false;
            DarkBack.DOFade(1, 0.3f);
        }) .AppendInterval(0.4f).AppendCallback(()=> {
            // The player wins when side two has lost its last fighter. If side one has lost its
            // last instead, the game returns to the Offline scene. Otherwise the next fighters are
            // spawned.
            if (PlayerOrder2queue.Count <= 0&&OnlinePlayer2Player_Base.CurrentHealth<=0)
            {
                // Side two is tested first, so when both fighters fall together and side two's
                // queue is empty, the player still wins.
                youwin.gameObject.SetActive(true);
            }
            else if(!(PlayerOrder1queue.Count > 0)&&OnlinePlayer1Player_Base.CurrentHealth<=0)
            {
                SceneManager.LoadScene("Offline");
            }
            else
            {
                SpawnPlayer();
            }
        });
    }
    /// <summary>
    /// Keys are GameObject names, so every entry in Players and spawnPrefabs needs a unique name or
    /// Add throws. Each queued name must also match a Players entry.
    /// </summary>
    public void InitAction()
    {
        if(IsTestMod)
        {
            foreach (var a in PlayerOrder1)
            {
                PlayerOrder1queue.Enqueue(a.ToString());
            }
            foreach (var a in PlayerOrder2)
            {
                PlayerOrder2queue.Enqueue(a.ToString());
            }
        }
        else foreach (var a in PlayerOrder2)
        {
            PlayerOrder2queue.Enqueue(a.ToString());
        }
        

        AllPlayers = new Dictionary<string, GameObject>();
        foreach (var a in Players)
        {
            AllPlayers.Add(a.name, a);
        }
        AllPrefab = new Dictionary<string, GameObject>();
        foreach (var a in spawnPrefabs)
        {
            AllPrefab.Add(a.name, a);
        }
    }
    /// <summary>
    /// Hides every map, destroys background copies tiled in an earlier round, then shows one map at
    /// random; the int Random.Range excludes its upper bound, so any index from 0 to Count-1 can
    /// come up. Both tile trackers restart at that map.
    /// </summary>
    public void SpawnMap()
    {
        foreach(var a in SceneDatas)
        {
                        a.Map.SetActive(false);
        }
        foreach (var a in maps)
        {
            Destroy(a);
        }
        NowSceneDate = SceneDatas[UnityEngine.Random.Range(0, SceneDatas.Count)];
        leftimage = NowSceneDate.Map.transform;
        rightimage = NowSceneDate.Map.transform;
        IsBoundery = NowSceneDate.IsBoundery;

        NowSceneDate.Map.SetActive(true);
        var boundaries = Camera.main.GetComponent<ProCamera2DNumericBoundaries>();
        Bounder = new Vector2(boundaries.LeftBoundary, boundaries.RightBoundary);
    }
    /// <summary>
    /// Clears the last pair's phrases, hides the banner, fades the dark screen out after one second
    /// and spawns at four seconds. Only a side whose fighter is missing or at zero health gets a
    /// new one, dequeued from its queue; an empty queue makes Dequeue throw.
    /// </summary>
    public void SpawnPlayer()
    {
        语音重置();

        Winner.transform.localScale = Vector3.zero;
        DOTween.Sequence().AppendInterval(1)
            .AppendCallback(()=> {
                DarkBack.DOFade(0, 0.5f);
            }).AppendInterval(3).AppendCallback(()=> {
            if (OnlinePlayer1Player_Base == null||OnlinePlayer1Player_Base.CurrentHealth<=0)
            {
                string aimplayer = Players[UnityEngine.Random.Range(0, Players.Count)].name;
                aimplayer = PlayerOrder1queue.Dequeue();
                var a = Instantiate(AllPlayers[aimplayer]);
                a.transform.position = SpawnPoint1.position + new Vector3(-10, 10, 0);
                OnlinePlayer1 = a;
                OnlinePlayer1.transform.position = SpawnPoint1.position + new Vector3(-10, 10, 0);
            }
            if (OnlinePlayer2Player_Base == null || OnlinePlayer2Player_Base.CurrentHealth <= 0)
            {
                string aimplayer = Players[UnityEngine.Random.Range(0, Players.Count)].name;
                aimplayer = PlayerOrder2queue.Dequeue();
                var a = Instantiate(AllPlayers[aimplayer]);
                a.transform.position = SpawnPoint2.position + new Vector3(10, 10, 0);
                OnlinePlayer2 = a;
                OnlinePlayer2.transform.position = SpawnPoint2.position + new Vector3(10, 10, 0);
            }
            OnlinePlayer1Player_Base = OnlinePlayer1.GetComponent<Player_Base>();
            OnlinePlayer2Player_Base = OnlinePlayer2.GetComponent<Player_Base>();




// With spawn point S and Ground_Offset 0, a new side-one fighter starts at S+(-10,10), ends at S
// and arcs through S+(-5,15), ten above the midpoint. A surviving fighter arcs from where it
// stands.
var startpos = OnlinePlayer1.transform.position;
var endpos = SpawnPoint1.position + new Vector3(0, OnlinePlayer1Player_Base.Ground_Offset, 0);
var midpot = (startpos + endpos) / 2 + new Vector3(0, 10, 0);
抛物线(startpos, midpot, endpos, 1, OnlinePlayer1.transform, 1).OnComplete(() =>
{
    // The animator is enabled only on landing, and the bar then animates to CurrentHealth over
    // MaxHealth in one second.
    OnlinePlayer1Player_Base.animator.enabled = true;
    LeftHealthBar.DOValue(OnlinePlayer1Player_Base.CurrentHealth / OnlinePlayer1Player_Base.MaxHealth, 1, false);
});

startpos = OnlinePlayer2.transform.position;
endpos = SpawnPoint2.position + new Vector3(0, OnlinePlayer2Player_Base.Ground_Offset, 0);
midpot = (startpos + endpos) / 2 + new Vector3(0, 10, 0);
抛物线(startpos, midpot, endpos, 1, OnlinePlayer2.transform, 1).OnComplete(() =>
{
    OnlinePlayer2Player_Base.animator.enabled = true;
    RightHealthBar.DOValue(OnlinePlayer2Player_Base.CurrentHealth / OnlinePlayer2Player_Base.MaxHealth, 1, false); 

    MyCamera.RemoveAllCameraTargets();
        MyCamera.AddCameraTarget(OnlinePlayer1.transform,1,1);
        MyCamera.AddCameraTarget(OnlinePlayer2.transform,1,1);
    });
        // Ready shows at once and is destroyed after 0.8 seconds; GO appears a second later and
        // lasts one second.
        DOTween.Sequence().AppendCallback(() => {
            Destroy(Instantiate(AllPrefab["Ready"]), 0.8f);
        }).AppendInterval(1).AppendCallback(()=> { Destroy(Instantiate(AllPrefab["GO"]), 1f); });
        DarkTonic.MasterAudio.MasterAudio.PlaySound("readygo");

            // Because 语音重置 ran at the start of SpawnPlayer, the recognizer built here holds only
            // this pair's phrases.
            语音增加(OnlinePlayer1Player_Base.AllSpeech);
            语音增加(OnlinePlayer2Player_Base.AllSpeech);
            语音输入初始化();
            }).OnComplete(()=> {
                // Side one gets the left bar with its behavior tree off; side two gets the right
                // bar with its tree on, and each fighter points at the other. GameStart is set
                // last, so tasks polling it see a fully linked pair.
                OnlinePlayer1Player_Base.IsRight = false;
                OnlinePlayer1Player_Base.OpponentPlayer = OnlinePlayer2.transform;
                OnlinePlayer1Player_Base.Myslider = LeftHealthBar;
                OnlinePlayer1Player_Base.MyBTAI.BT.enabled = false;
                OnlinePlayer1Player_Base.OpponentPlayerBase = OnlinePlayer2Player_Base;

                OnlinePlayer2Player_Base.IsRight = true;
                OnlinePlayer2Player_Base.OpponentPlayer = OnlinePlayer1.transform;
                OnlinePlayer2Player_Base.Myslider = RightHealthBar;
                OnlinePlayer2Player_Base.MyBTAI.BT.enabled = true;
                OnlinePlayer2Player_Base.OpponentPlayerBase = OnlinePlayer1Player_Base;

                
                this.GameStart = true;
            });

    }



    Transform leftimage;
    Transform rightimage;
    public void Start()
    {
        // The one-second wait plus SpawnPlayer's own four seconds puts the first fighters on
        // screen about five seconds in.
        DOTween.Sequence().AppendInterval(1).AppendCallback(() => SpawnPlayer());
    }


    private void Update()
    {
        // On an unbounded map, once the camera is more than 0.3 right of the right tile, a copy is
        // placed ImageBounder further right, and the left side works the same way. With
        // ImageBounder 20 and the right tile at x 0, a camera at 0.5 adds a tile at 20; the next
        // one waits until the camera passes 20.3. At most one tile is added per frame.
        if (!IsBoundery)
        {
            if (rightimage)
            {
                if (Camera.main.transform.position.x - rightimage.position.x > 0.3f)
                {
                    rightimage = Instantiate(rightimage.gameObject).transform;
                    rightimage.name = rightimage.name;
                    rightimage.position = rightimage.transform.position + new Vector3(NowSceneDate.ImageBounder, 0, -0.1f);
                    maps.Add(rightimage.gameObject);
                }
                else if (Camera.main.transform.position.x - leftimage.position.x < -0.3f)
                {
                    leftimage = Instantiate(leftimage.gameObject).transform;
                    leftimage.name = leftimage.name;
                    leftimage.position = leftimage.transform.position - new Vector3(NowSceneDate.ImageBounder, 0, -0.1f);
                    maps.Add(leftimage.gameObject);
                }
            }
        }
        if(GameStart)
        {
            // Shows side two's 攻击欲望 each frame while a round runs.
            攻击欲望.text = string.Format("{0}", OnlinePlayer2Player_Base.攻击欲望);
        }
        

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
