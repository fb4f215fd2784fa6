// The match scenes as the Unity editor would have composed them (see Scenes.cs).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The maze, two units a cell: # wall, 1-4 a player, a-d the chest of player 1-4, $ a money bag,
    /// D the door and p its two plates, B the back door and T the trigger behind it, M the minotaur.
    /// The navigation mesh covers the main maze: not the walls, the doors, nor the rooms behind them.
    /// </summary>
    public static readonly string[] Maze =
    {
        "#############",
        "#a1.$..B,T4d#",
        "#b2..$.######",
        "#.###p.....M#",
        "#...#.####D##",
        "#...#p..#,$,#",
        "#c3.....#,,,#",
        "#...$...#,,,#",
        "#############",
    };

    public static Vector3 Cell(int column, int row) => new Vector3(-12 + 2 * column, 8 - 2 * row);

    static IEnumerable<(char, Vector3)> Cells(string marks) =>
        from r in Enumerable.Range(0, Maze.Length)
        from c in Enumerable.Range(0, Maze[r].Length)
        where marks.Contains(Maze[r][c])
        select (Maze[r][c], Cell(c, r));

    static Vector3 Find(char mark) => Cells(mark.ToString()).First().Item2;

    static GameObject Body(string name, Vector3 position, string sprite, float size, bool trigger = false, string tag = null, Transform parent = null)
    {
        GameObject go = Make(name, position, parent);
        if (tag != null) go.tag = tag;
        go.AddComponent<SpriteRenderer>().sprite = Art(sprite);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Wall(string name, Vector3 position, float width)
    {
        GameObject wall = Body(name, position, "wall", 2);
        wall.GetComponent<BoxCollider2D>().size = new Vector2(width, 2);
        wall.layer = LayerMask.NameToLayer("Walls");
        return wall;
    }

    /// <summary>Scene 1 with the ring timer, scene 3 with the text clock.</summary>
    static void Match(bool textClock)
    {
        for (int r = 0; r < Maze.Length; r++)
            for (int c = 0; c < Maze[r].Length; c++)
                if (Maze[r][c] == '#' && (c == 0 || Maze[r][c - 1] != '#'))
                {
                    int run = Maze[r].Substring(c).TakeWhile(m => m == '#').Count();
                    Wall($"Wall{r}.{c}", (Cell(c, r) + Cell(c + run - 1, r)) / 2, 2 * run);
                }

        GameObject bag = Body("MoneyBag", Vector3.zero, "money bag", 0.5f, true, "MoneyBag");
        Add<BlockPickup>(bag, "timeToBlock", 2);
        Engine.MakePrefab(bag);
        foreach ((char _, Vector3 at) in Cells("$")) Body("Bag", at, "money bag", 0.5f, true, "MoneyBag");

        var camera = Make("Main Camera", Find('1') + new Vector3(0, 0, -10)).AddComponent<Camera>();
        var chests = new TreasureChestScript[4];
        var players = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            int id = i + 1;
            chests[i] = Add<TreasureChestScript>(Body($"Chest{id}", Find("abcd"[i]), "treasure chest", 1),
                "moneyText", Label($"ChestMoney{id}", null, "0"));
            chests[i].moneyText.transform.position = new Vector3(200 + 300 * i, 40);
            players[i] = MakePlayer(id, chests[i].transform, bag.transform, camera).transform;
        }
        Add<FollowPlayer>(camera.gameObject, "player", players[0], "followSpeed", 1);

        GameObject door = Wall("Door", Find('D'), 2);
        door.AddComponent<DoorScript>();
        Add<DoorDestoryUi>(door, "UiButtons", new List<GameObject> { Picture("DoorHint", null, "stand on both plates").gameObject });
        foreach ((char _, Vector3 at) in Cells("p"))
            Body("Plate", at, "pressure plate", 1.6f, true, "PreasurePlate", door.transform).AddComponent<PreasurePlate>();
        GameObject backDoor = Wall("BackDoor", Find('B'), 2);
        Add<BehindPreasurePlate>(Body("BehindPlate", Find('T'), "pressure plate", 1.6f, true), "door", backDoor);

        GameObject hints = Ui("HintButton", new Vector3(1200, 40));
        hints.AddComponent<Button>().onClick.AddListener(Add<DestroyUiButtons>(hints,
            "UiButtonDisplay", new List<GameObject> { Picture("Hint1", null, "move").gameObject, Picture("Hint2", null, "steal").gameObject }).DestoryUiDisplay);

        Image circle = Picture("MinimapCircle", null, "minimap");
        circle.transform.position = new Vector3(1160, 600);
        circle.rectTransform.rect = new Rect(0, 0, 200, 200);
        Add<Minimap>(Ui("Minimap", circle.transform.position), "centerMap", Make("MapCentre", Vector3.zero).transform, "players", players,
            "circularMiniMap", circle, "innerMargin", 10, "treasureIcon", Picture("TreasureIcon", null, "treasure"),
            "playerIcons", Enumerable.Range(1, 4).Select(id => Picture($"Icon{id}", null, $"player{id} icon")).ToArray());

        if (GameObject.FindGameObjectWithTag("NavMesh") == null) NavigationMesh();
        GameObject minotaur = Body("Minotaur", Find('M'), "minotaur", 1.2f, true, "Minotaur");
        minotaur.AddComponent<Animator>();
        Add<AStarMinotaur>(minotaur, "players", players, "speed", 1);

        if (textClock)
            Add<Main>(Ui("Clock", new Vector3(640, 680)), "timeText", Label("ClockText", null, "01:00"), "allTreasures", chests, "maxTimeInMinutes", 1);
        else
            Add<CircularTimer>(Ui("Timer", new Vector3(640, 680)), "timerVisual", Picture("TimerRing", null, "ring"),
                "allTreasures", chests, "timeUntillGameEnds", new Vector3(0, 0, 30), "sceneToLoadWhenGameIsOver", 2);
        Add<RestartGame>(Make("Restart", Vector3.zero), "maxTimeBetweenPresses", 0.5f);

        Dressing();
    }

    /// <summary>Scene 2: an icon for each player, shown when it won, and the hint to confirm.</summary>
    static void WinScreen()
    {
        GameObject[] Row(string name, string sprite, float y, bool active) => Enumerable.Range(1, 4).Select(id =>
        {
            Image image = Picture(name + id, null, sprite + id);
            image.transform.position = new Vector3(160 + 320 * (id - 1), y);
            image.gameObject.SetActive(active);
            return image.gameObject;
        }).ToArray();
        Add<WinScreen>(Ui("WinScreen", new Vector3(640, 360)), "playerIcons", Row("WinnerIcon", "winner ", 400, false),
            "buttons", Row("ConfirmHint", "press steal, player ", 240, true),
            "restartGame", Add<RestartGame>(Make("Restart", Vector3.zero), "maxTimeBetweenPresses", 0.5f));
    }

    /// <summary>
    /// Two triangles a cell over the floor, one unit beyond the players along +z. It is kept
    /// across scene loads by Temp_NevMeshSaver, so a later match finds it in place.
    /// </summary>
    static void NavigationMesh()
    {
        var corners = new List<Vector3>();
        var triangles = new List<int>();
        int Corner(Vector3 at)
        {
            if (!corners.Contains(at)) corners.Add(at);
            return corners.IndexOf(at);
        }
        foreach ((char _, Vector3 centre) in Cells(".$p123abcM"))
        {
            Vector3 at = centre + new Vector3(0, 0, 1);
            int a = Corner(at + new Vector3(-1, -1)), b = Corner(at + new Vector3(1, -1));
            int c = Corner(at + new Vector3(1, 1)), d = Corner(at + new Vector3(-1, 1));
            triangles.AddRange(new[] { a, b, c, a, c, d });
        }
        GameObject navMesh = Make("NavMesh", Vector3.zero);
        navMesh.tag = "NavMesh";
        navMesh.layer = LayerMask.NameToLayer("NavMesh");
        navMesh.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "maze floor", vertices = corners.ToArray(), triangles = triangles.ToArray() };
        Add<Temp_NevMeshSaver>(navMesh, "navMeshes", new[] { navMesh.transform });
    }

    static GameObject MakePlayer(int id, Transform chest, Transform bag, Camera camera)
    {
        GameObject player = Body($"Player{id}", Find((char)('0' + id)), $"player{id}", 0.8f, false, "Player");
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        Transform centre = Make($"BackpackCentre{id}", player.transform.position, player.transform).transform;
        GameObject backpack = Body($"Backpack{id}", player.transform.position, "backpack", 1, true, "Backpack", centre);
        ParticleSystem Effect(string name) => Make(name + id, player.transform.position, player.transform).AddComponent<ParticleSystem>();
        Text money = Label($"Money{id}", null, "0");
        money.transform.position = new Vector3(200 + 300 * (id - 1), 680);
        return Add<Player>(player, "id", id, "moneyText", money, "myTreasureChest", chest, "backPackRotationCenter", centre,
            "backpack", backpack.transform, "moneyPrefab", bag, "moneyBag", bag, "followingCamera", camera,
            "maxSpeedNormal", 0.08f, "accelerationNormal", 0.6f, "decelerationNormal", 0.3f,
            "maxSpeedSway", 0.04f, "accelerationSway", 0.4f, "decelerationSway", 0.3f, "rayLength", 0.5f, "maxMoneySway", 10,
            "stealAmountPercentage", 10, "stealCooldown", 1, "rotationSpeed", 10, "moneyThrowAmount", 1, "dropDistance", 1.5f,
            "minBackPackSize", new Vector3(0.6f, 0.6f, 1), "maxBackPackSize", new Vector3(1.2f, 1.2f, 1),
            "minBackPackPos", new Vector3(0, -0.5f, 0), "maxBackPackPos", new Vector3(0, -0.8f, 0), "storeMoneyInChestRange", 2.5f,
            "particlesLeft", Effect("TrailLeft"), "particlesRight", Effect("TrailRight"), "moneyParticles", Effect("MoneyFx"),
            "treasureChestParticles", Effect("ChestFx"), "dustParticles", Effect("DustFx"),
            "moneySound", Sound("coin"), "treasureSound", Sound("chest"), "stoneSound", Sound("stone"), "sneakyVoice", Sound("sneaky")).gameObject;
    }

    static AudioClip Sound(string name) => new AudioClip { name = name };

    /// <summary>Props that carry the visual scripts.</summary>
    static void Dressing()
    {
        GameObject floor = Make("FloorTile", Cell(3, 6) + new Vector3(0, 0, 1));
        floor.AddComponent<SpriteRenderer>();
        floor.AddComponent<Visual_ChanceRotate>();
        Add<Visual_ChooseSprite>(floor, "possibleSprites", Arts("floor a", "floor b"), "UCS", Art("floor cracked"), "UCC", 0.2f);
        GameObject pillar = Make("Pillar", Cell(6, 3));
        pillar.AddComponent<SpriteRenderer>().sprite = Art("pillar");
        pillar.AddComponent<Visual_DepthOnY>();
        Add<Visual_RandomFlip>(pillar, "FlipY", true);
        GameObject torch = Make("Torch", Cell(3, 3));
        torch.AddComponent<SpriteRenderer>().sprite = Art("torch");
        torch.AddComponent<AudioSource>();
        torch.AddComponent<Visual_FlickeringTransparency>();
        Add<Visual_TimedFlickerToOtherSprite>(torch, "originalSprite", Art("torch"), "flickerSprite", Art("torch bright"),
            "flickerTime", 0.2f, "minimumTimeBetweenFlickers", 0.5f, "maximumTimeBetweenFlickers", 1.5f);
        Add<AssignRandomAudioClip>(torch, "possibleClips", new[] { Sound("crackle 1"), Sound("crackle 2") });
        GameObject pebble = Make("Pebble", Vector3.zero);
        pebble.AddComponent<SpriteRenderer>().sprite = Art("pebble");
        Engine.MakePrefab(pebble);
        Add<Visual_SpawnProps>(Make("Room", Cell(10, 6)), "Prop", pebble, "RoomWidth", 6, "RoomHeight", 6, "PropsAmount", 3, "wallSize", 2);
    }
}
