// The main scene that Unity would load, built in code: camera, stages, 中转, GameCenter and its prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;
using TMPro;

public static class Scene
{
    public static readonly string[] DefaultPlayers = { "卡牌", "巨脚" };
    public static readonly string[] DefaultOpponents = { "花露水", "高坚果" };

    // endless: null keeps both stages for GameCenter to pick from; true or false keeps only that one.
    public static GameCenter Build(string[] players, string[] opponents, bool? endless = null)
    {
        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<ProCamera2D>();
        var shake = camera.AddComponent<ProCamera2DShake>();
        // The shake gets one preset, named Hit.
        shake.ShakePresets = new List<ShakePreset> { new ShakePreset { name = "Hit" } };
        var bounds = camera.AddComponent<ProCamera2DNumericBoundaries>();
        bounds.LeftBoundary = -30;
        bounds.RightBoundary = 30;

        // A prefab is built for every PlayerName, not only the chosen ones, keyed by the enum
        // name. Each of the nine names has rows in Fighters.Table and Skills.
        var prefabs = Enum.GetNames(typeof(PlayerName)).ToDictionary(n => n, Fighters.Build);
        var relay = new GameObject("中转").AddComponent<中转>();
        // A name missing from PlayerName throws KeyNotFoundException here. Stack pushes in list
        // order, so the last name ends on top: 巨脚 for the default players.
        relay.压入(Stack(players.Select(p => prefabs[p])), Stack(opponents.Select(p => prefabs[p])));

        var center = new GameObject("GameCenter");
        // The object stays inactive while fields are filled, so GameCenter's Awake and OnEnable,
        // which Unity runs on activation, find them set.
        center.SetActive(false);
        var gc = center.AddComponent<GameCenter>();
        gc.SceneDatas = new List<SceneData>();
        // null adds EndlessStage then Stage, true adds only EndlessStage, and false adds only
        // Stage.
        if (endless != false)
        {
            gc.SceneDatas.Add(Stage("EndlessStage", false));
        }
        if (endless != true)
        {
            gc.SceneDatas.Add(Stage("Stage", true));
        }
        // Unlike the stack above, this keeps the opponents in the given order.
        gc.PlayerOrder2 = opponents.Select(p => (PlayerName)Enum.Parse(typeof(PlayerName), p)).ToList();
        gc.SpawnPoint1 = new GameObject("SpawnPoint1").transform;
        // The spawn points stand 5 to either side of the middle, at the same height.
        gc.SpawnPoint1.position = new Vector3(-5, -3.92f, 0);
        gc.SpawnPoint2 = new GameObject("SpawnPoint2").transform;
        gc.SpawnPoint2.position = new Vector3(5, -3.92f, 0);
        gc.LeftHealthBar = new GameObject("LeftHealthBar").AddComponent<Slider>();
        gc.RightHealthBar = new GameObject("RightHealthBar").AddComponent<Slider>();
        gc.PlayerList = Text("PlayerList");
        gc.NetData = Text("NetData");
        gc.youwin = Text("youwin");
        gc.youwin.text = "You win";
        gc.youwin.gameObject.SetActive(false);
        gc.攻击欲望 = Text("攻击欲望");
        gc.MyCamera = camera.GetComponent<ProCamera2D>();
        gc.MyCamera_Shake = shake;
        gc.Winner = new GameObject("Winner");
        gc.Winner.AddComponent<SpriteRenderer>();
        gc.DarkBack = new GameObject("DarkBack").AddComponent<Image>();
        gc.ScorePlayer1UI = Score("ScorePlayer1UI");
        gc.ScorePlayer2UI = Score("ScorePlayer2UI");
        // Ten 残影 objects start with fully clear sprites.
        gc.残影 = Enumerable.Range(0, 10).Select(i => new GameObject("残影" + i)).ToList();
        gc.残影.ForEach(o => o.AddComponent<SpriteRenderer>().color = Color.clear);
        gc.Players = prefabs.Values.ToList();
        gc.spawnPrefabs = Fighters.Effects();
        center.SetActive(true);
        return gc;
    }

    static Stack<GameObject> Stack(IEnumerable<GameObject> items)
    {
        var stack = new Stack<GameObject>();
        foreach (var item in items)
        {
            stack.Push(item);
        }
        return stack;
    }

    static SceneData Stage(string name, bool bounded)
    {
        var map = new GameObject(name);
        map.transform.position = new Vector3(0, 0, 5);
        map.AddComponent<SpriteRenderer>();
        map.AddComponent<BackGround>();
        // Every stage gets the same distances: ImageBounder 20 and PlayerDistance 9.
        return new SceneData { Map = map, IsBoundery = bounded, ImageBounder = 20, PlayerDistance = 9 };
    }

    static TMP_Text Text(string name)
    {
        return new GameObject(name).AddComponent<TMP_Text>();
    }

    static 计分 Score(string name)
    {
        var score = new GameObject(name).AddComponent<计分>();
        // The score text sits on the counter's own object.
        score.分数 = score.gameObject.AddComponent<TMP_Text>();
        return score;
    }
}
